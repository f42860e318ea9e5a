/*
 * Checks the Enumeration base on small types declared here. Colour has two static values with
 * distinct ids. Circle and Square both derive from Shape with id 7, which gives the assembly-wide
 * validity check a duplicate to find.
 */
using System;
using System.Linq;
using Enumerations;
using Xunit;

namespace Security.Tests
{
    public class Colour : Enumeration
    {
        public static readonly Colour Red = new Colour(1, "Red");
        public static readonly Colour Green = new Colour(2, "Green");

        public Colour() { }
        private Colour(int id, string name) : base(id, name) { }
    }

    public abstract class Shape : Enumeration
    {
        protected Shape() { }
        protected Shape(int id, string name) : base(id, name) { }
    }

    public class Circle : Shape { public Circle() : base(7, "Circle") { } }
    public class Square : Shape { public Square() : base(7, "Square") { } }

    public class EnumerationTests
    {
        [Fact]
        public void EnumerateAndFind()
        {
            // Enumerate returns the static values in declaration order; both lookups throw a plain
            // Exception when nothing matches, and the name lookup is case-sensitive.
            Assert.Equal(new[] { Colour.Red, Colour.Green }, Enumeration.Enumerate<Colour>().ToArray());
            Assert.Same(Colour.Green, Enumeration.FindByValue<Colour>(2));
            Assert.Same(Colour.Red, Enumeration.FindByName<Colour>("Red"));
            Assert.Throws<Exception>(() => Enumeration.FindByValue<Colour>(3));
            Assert.Throws<Exception>(() => Enumeration.FindByName<Colour>("red"));
        }

        [Fact]
        public void AssertEnumerationsAreValidNamesTheDuplicateIdsOfAFamily()
        {
            // The duplicate is reported against the base type Shape with its id, while Colour,
            // whose ids differ, is not mentioned.
            var ex = Assert.Throws<DuplicateEnumerationIdsException>(
                () => Enumeration.AssertEnumerationsAreValid(typeof(Shape).Assembly));
            Assert.Contains("Security.Tests.Shape, Id: 7", ex.Message);
            Assert.DoesNotContain("Colour", ex.Message);
        }
    }
}
