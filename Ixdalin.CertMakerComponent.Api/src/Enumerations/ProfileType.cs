/*
 * A fixed set of certificate profiles built on the Enumeration base: two static instances,
 * RscProfile and GenericSdkProfile, each backed by a private nested subclass. Each subclass fixes
 * its profile's abilities, namely which connection kinds it supports, the mode 2 user level, the
 * profile type id and the product list. The two profiles differ in cellular and cloud support, in
 * user level and in id. Their product lists are identical. Callers read these values from the
 * shared instances.
 */
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using global::Enumerations;

namespace Ixdalin.CertMakerComponent.Api.Enumerations
{
    public abstract class ProfileType : Enumeration
    {
        /// <summary>
        /// The two shared profile instances. The nested classes are private, so code outside this
        /// class reaches those profiles only through these fields.
        /// </summary>
        public static ProfileType RscProfile = new RscProfileType();
        public static ProfileType GenericSdkProfile = new GenericSdkProfileType();

        public abstract bool IsEthernetSupported { get; }

        public abstract bool IsCellularSupported { get; }

        public abstract bool IsCloudSupported { get; }

        public abstract Mode2ConnectionUsers Mode2ConnectionUser { get; }

        public abstract string ProfileTypeId { get; }

        public abstract List<ProductIds> SupportedProducts { get; }

        /// <summary>
        /// Unlike the protected constructor, this one passes no value or name to the Enumeration
        /// base.
        /// </summary>
        public ProfileType()
        {
        }

        /// <summary>
        /// Value and name go to the Enumeration base; each profile has a value of its own.
        /// </summary>
        protected ProfileType(int value, string name) : base(value, name)
        {
        }

        #region Nested type: RscProfileType

        /// <summary>
        /// RSC profile, value 1: supports all three connection kinds and grants full control as the
        /// mode 2 user.
        /// </summary>
        private class RscProfileType : ProfileType
        {
            public RscProfileType()
                : base(1, "RSC")
            {
            }

            public override bool IsEthernetSupported
            {
                get { return true; }
            }

            public override bool IsCellularSupported
            {
                get { return true; }
            }

            public override bool IsCloudSupported
            {
                get { return true; }
            }

            public override Mode2ConnectionUsers Mode2ConnectionUser
            {
                get { return Mode2ConnectionUsers.FullControl; }
            }

            // For RSC certificates, profile type is "REMOTE_CONTROL"
            public override string ProfileTypeId
            {
                // Fixed profile type id written for RSC certificates.
                get { return "REMOTE_CONTROL"; }
            }

            public override List<ProductIds> SupportedProducts
            {
                get
                {
                    // A new list is built on each get, so a caller that changes it affects no one
                    // else.
                    return new List<ProductIds>()
                           {
                               ProductIds.B8512G,
                               ProductIds.B9512G,
                               ProductIds.B4512,
                               ProductIds.B5512,
                               ProductIds.B3512,
                               ProductIds.B3512,
                               ProductIds.B426,
                               ProductIds.AmaxE16,
                               ProductIds.Solution2000,
                               ProductIds.AMaxE32,
                               ProductIds.Solution3000,
                               ProductIds.D9412GV4,
                               ProductIds.D7412GV4
                           };
                }
            }
        }

        #endregion

        #region Nested type: GenericSdkProfileType

        /// <summary>
        /// Generic SDK profile, value 2: supports Ethernet only and grants view-only access as the
        /// mode 2 user.
        /// </summary>
        private class GenericSdkProfileType : ProfileType
        {
            public GenericSdkProfileType()
                : base(2, "GenericSDK")
            {
            }

            public override bool IsEthernetSupported
            {
                get { return true; }
            }

            public override bool IsCellularSupported
            {
                get { return false; }
            }

            public override bool IsCloudSupported
            {
                get { return false; }
            }

            public override Mode2ConnectionUsers Mode2ConnectionUser
            {
                get { return Mode2ConnectionUsers.Viewonly; }
            }

            // For GenericSdk certificates, profile type is the GUID of GenericSdk
            public override string ProfileTypeId
            {
                // Fixed GUID string used as the profile type id for Generic SDK certificates.
                get { return "4AF2CA9C-3E6F-4A2B-BFCF-7D89A48FF08D"; }
            }

            public override List<ProductIds> SupportedProducts
            {
                get
                {
                    // The same products as the RSC list, also rebuilt on every read.
                    return new List<ProductIds>()
                           {
                               ProductIds.B8512G,
                               ProductIds.B9512G,
                               ProductIds.B4512,
                               ProductIds.B5512,
                               ProductIds.B3512,
                               ProductIds.B3512,
                               ProductIds.B426,
                               ProductIds.AmaxE16,
                               ProductIds.Solution2000,
                               ProductIds.AMaxE32,
                               ProductIds.Solution3000,
                               ProductIds.D9412GV4,
                               ProductIds.D7412GV4
                           };
                }
            }
        }

        #endregion
    }
}
