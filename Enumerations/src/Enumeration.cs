using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace Enumerations
{
    /// <summary>
    ///     Thrown when multiple enums define the same ids.
    /// </summary>
    [Serializable]
    public class DuplicateEnumerationIdsException : Exception
    {
        public DuplicateEnumerationIdsException()
        {
        }

        public DuplicateEnumerationIdsException(string message)
            : base(message)
        {
        }

        public DuplicateEnumerationIdsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected DuplicateEnumerationIdsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    ///     Enumeration class. Mimics C++ enum functionality.
    /// </summary>
    [Serializable]
    public abstract class Enumeration : IEnumeration, IComparable
    {
        /// <summary>
        ///     The value associated with this enum instance
        /// </summary>
        private readonly int _id;

        /// <summary>
        ///     The value represented as a string. Used for reflection.
        /// </summary>
        private readonly string _name;

        /// <summary>
        ///     Empty constructor used for reflection
        /// </summary>
        protected Enumeration()
        {
        }

        /// <summary>
        ///     Contructor
        /// </summary>
        /// <param name="id">The integer value for contructing the enumeration</param>
        /// <param name="name">The name</param>
        protected Enumeration(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public int Id
        {
            // Both fields are readonly, so Id and Name never change after construction.
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Compares only Id, so two instances with the same Id but different names are equal.
        /// </summary>
        protected bool Equals(Enumeration other)
        {
            return _id == other._id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Values of different types never compare equal, even with the same Id.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Enumeration) obj);
        }

        /// <summary>
        /// Matches Equals, which looks only at Id. Values of different types with the same Id share
        /// a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }

        /// <summary>
        ///     Enumerate all enumeration values for the supplied type
        /// </summary>
        /// <param name="type">
        ///     The type of the enumeration i.e. with the IEnumeration interface implemented
        /// </param>
        public static IEnumerable Enumerate(Type type)
        {
            // Creates one throwaway instance per public static field only to pass to GetValue,
            // which ignores it for static fields, so the type needs a public parameterless
            // constructor. Every public static field is returned, whatever its type.
            return (from info in type.GetFields(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Static)
                let instance = Activator.CreateInstance(type)
                select new {info, instance})
                .Select(e => e.info.GetValue(e.instance));
        }

        /// <summary>
        ///     A generic way to Enumerate all enumeration values for the supplied type
        /// </summary>
        /// <typeparam name="T">
        ///     The type of the enumeration i.e. with the IEnumeration interface implemented
        /// </typeparam>
        public static IEnumerable<T> Enumerate<T>() where T : Enumeration, new()
        {
            var type = typeof(T);
            // The sequence is lazy, so every call to Enumerate, FindByValue or FindByName reflects
            // over the fields again.
            var enumValues = from info in type.GetFields(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Static)
                let instance = new T()
                select new {info, instance};
            // OfType keeps only fields whose value is a T, so public static fields of other types
            // or null values are dropped rather than failing.
            return enumValues.Select(e => e.info.GetValue(e.instance)).OfType<T>();
        }

        /// <summary>
        ///     Find a value for the supplied enum type
        /// </summary>
        /// <typeparam name="T">The type to find the enumeration for</typeparam>
        /// <param name="value">The integer value of the enumeration</param>
        public static T FindByValue<T>(int value) where T : Enumeration, new()
        {
            // On a duplicate Id, the field listed first by reflection wins. A missing Id throws a
            // plain Exception rather than returning null.
            var instance = Enumerate<T>().FirstOrDefault(i => i.Id == value);
            if (instance == null)
            {
                var message = string.Format("Could not find value = {0} for Enumeration {1}", value, typeof(T));
                throw new Exception(message);
            }
            return instance;
        }

        /// <summary>
        ///     Find a value for the supplied enum type
        /// </summary>
        /// <typeparam name="T">The type to find the enumeration for</typeparam>
        /// <param name="name">The name of the enumeration</param>
        public static T FindByName<T>(string name) where T : Enumeration, new()
        {
            // The name match is exact and case-sensitive. A null name matches a value whose name
            // is null.
            var instance = Enumerate<T>().FirstOrDefault(i => i.Name == name);
            if (instance == null)
            {
                var message = string.Format("Could not find name = {0} for Enumeration {1}", name, typeof(T));
                throw new Exception(message);
            }
            return instance;
        }

        public virtual int CompareTo(object other)
        {
            // Orders by Id only. Throws if other is null or not an Enumeration, and does not check
            // that the types match.
            return Id.CompareTo(((Enumeration) other).Id);
        }

        /// <summary>
        ///     Not for production use but useful when building unit tests with many
        ///     enumerations.
        /// </summary>
        /// <remarks>
        ///     This method has ZERO impact at runtime. The intended use is
        ///     to call it from a unit test with the enumAssembly specified,
        ///     to ensure all your enumerations (ids) are unique. It does mean you
        ///     need to manually compile the assembly which contains your enumerations.
        ///     Quite often it helps to build all the enumerations in a separate project
        ///     which does not have any other source files.
        /// </remarks>
        /// <param name="enumAssembly">
        ///     The assembly containing all your enumerations.
        /// </param>
        public static void AssertEnumerationsAreValid(Assembly enumAssembly)
        {
            // Duplicates are checked only within one concrete type or one abstract family, never
            // across separate enumeration types.
            var values = new List<EnumValues>();

            // Find all non-abstract classes
            // which derive directly from Enumeration
            foreach (
                var type in
                    enumAssembly.GetTypes()
                        .Where(
                            t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof (Enumeration)) &&
                                 t.BaseType == typeof (Enumeration)))
            {
                // Public static fields that hold no IEnumeration are passed over.
                var instances = (from e in Enumerate(type).OfType<IEnumeration>()
                    select new EnumValues
                    {
                        Type = type,
                        Id = e.Id,
                        Name = e.Name
                    });
                var list = instances.ToList();
                // For each Id, the first value is kept and every later one is reported, so an Id
                // used three times gives two entries.
                values.AddRange(from x in list
                    group x by x.Id
                    into grp
                    from e in grp.Skip(1)
                    select e);
            }

            // Find all abstract classes
            // which derive directly from Enumeration
            foreach (
                var abstractType in
                    enumAssembly.GetTypes()
                        .Where(
                            t =>
                                t.IsClass && t.IsAbstract && t.IsSubclassOf(typeof (Enumeration)) &&
                                t.BaseType == typeof (Enumeration)))
            {
                // Takes every concrete descendant at any depth, not only direct subclasses. Each
                // becomes one value, read from a new instance made by its parameterless
                // constructor.
                var clazz = enumAssembly.GetTypes()
                    .Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(abstractType))
                    .ToList();
                // Entries carry the abstract base type, so the check catches Ids that collide
                // across the sibling subclasses of one base.
                var instances = clazz.Select(indirectlyDerivedType => Activator.CreateInstance(indirectlyDerivedType) as IEnumeration).Select(e => new EnumValues
                {
                    Type = abstractType,
                    Id = e.Id,
                    Name = e.Name
                });
                var list = instances.ToList();
                values.AddRange(from x in list
                    group x by x.Id
                    into grp
                    from e in grp.Skip(1)
                    select e);
            }
            // One exception lists all duplicates found, one per line, using the EnumValues
            // ToString format.
            if (values.Any())
            {
                var error = new StringBuilder();
                error.AppendLine("The following enums Ids are already in use:");
                error.Append(string.Join(Environment.NewLine, values));
                throw new DuplicateEnumerationIdsException(error.ToString());
            }
        }

        private class EnumValues
        {
            public Type Type { get; set; }

            public int Id { get; set; }

            public string Name { get; set; }

            public override string ToString()
            {
                return string.Format("{0}, Id: {1}, Name: {2}", Type, Id, Name);
            }
        }
    }

    public interface IEnumeration : IComparable
    {
        int Id { get; }
        string Name { get; }

        string ToString();

        bool Equals(object obj);

        int GetHashCode();
    }
}
