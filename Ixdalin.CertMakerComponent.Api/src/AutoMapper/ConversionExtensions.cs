/*
 * Static extension methods that convert between the CalveDor driver models, the certificate models
 * and this API's DTOs, in both directions. Each method starts from ServiceStack's
 * AutoMappingUtils.ConvertTo, which copies properties whose names match, and then sets by hand
 * only the properties whose names differ, such as IpAddress to PanelIpAddress or Name to UserName.
 * The methods share no state and can be called in any order. The dealer conversions also turn the
 * logo from bytes into a Bitmap and back.
 */
using System.Drawing;
using System.IO;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.CertificatesV2;
using ServiceStack;
using CalveDorDotNet = CalveDor.DriverInterfaces;

namespace Ixdalin.CertMakerComponent.Api.AutoMapper
{
    public static class ConversionExtensions
    {
        /// <summary>
        /// This overload and the DiffieHellman and TcpTls overloads below differ only in source
        /// type. Each copies IpAddress and Port into PanelIpAddress and PanelPort by hand because
        /// the names don't match.
        /// </summary>
        public static NetworkConnection ToDto(this CalveDorDotNet.Model.UdpConnectionInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<NetworkConnection>(from);
            result.PanelIpAddress = from.IpAddress;
            result.PanelPort = from.Port;

            return result;
        }

        public static NetworkConnection ToDto(this CalveDorDotNet.Model.DiffieHellmanConnectionInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<NetworkConnection>(from);
            result.PanelIpAddress = from.IpAddress;
            result.PanelPort = from.Port;

            return result;
        }

        public static NetworkConnection ToDto(this CalveDorDotNet.Model.TcpTlsConnectionInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<NetworkConnection>(from);
            result.PanelIpAddress = from.IpAddress;
            result.PanelPort = from.Port;

            return result;
        }

        public static WylessConnection ToDto(this CalveDorDotNet.Model.WylessConnectionInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<WylessConnection>(from);
            result.PanelIpAddress = from.IpAddress;
            result.PanelPort = from.Port;

            return result;
        }

        /// <summary>
        /// The source's CloudUriOverride and the target's OverrideUri have different names, so the
        /// auto-mapping leaves OverrideUri unset and it is copied here.
        /// </summary>
        public static IntrusionCloudConnection ToDto(this CalveDorDotNet.Model.CloudConnectionInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<IntrusionCloudConnection>(from);
            result.OverrideUri = from.CloudUriOverride;

            return result;
        }

        /// <summary>
        /// Undoes the Wyless renaming: PanelIpAddress and PanelPort go back to the plain IpAddress
        /// and Port names of the response.
        /// </summary>
        public static WylessAddressResponse ToDto(this WylessConnection from)
        {
            var result = AutoMappingUtils.ConvertTo<WylessAddressResponse>(from);
            result.IpAddress = from.PanelIpAddress;
            result.Port = from.PanelPort;

            return result;
        }

        /// <summary>
        /// Flattens the three nested connection objects into flat fields of the response.
        /// IntrusionCloudConnection, NetworkConnection, WylessConnection and AuthorizedUsers must
        /// all be non-null, or these lines throw NullReferenceException.
        /// </summary>
        public static CertificateResponse ToDto(this SecurityCertificate from)
        {
            var result = AutoMappingUtils.ConvertTo<CertificateResponse>(from);
            result.IntrusionCloudConnectionAllowed = from.IntrusionCloudConnection.Allowed;
            result.IntrusionCloudConnectionDeviceIdentifier = from.IntrusionCloudConnection.PanelCloudId;
            result.NetworkConnectionAllowed = from.NetworkConnection.Allowed;
            result.NetworkConnectionPanelIpAddress = from.NetworkConnection.PanelIpAddress;
            result.NetworkConnectionPanelPort = from.NetworkConnection.PanelPort;
            result.WylessConnectionCollectionAllowed = from.WylessConnection.Allowed;
            result.WylessConnectionPanelIpAddress = from.WylessConnection.PanelIpAddress;
            result.WylessConnectionPanelPort = from.WylessConnection.PanelPort;

            // ConvertAll builds a new list with one auto-mapped User for each authorized user, in
            // the same order.
            result.AuthorizedUsers = from.AuthorizedUsers.ConvertAll(u => AutoMappingUtils.ConvertTo<User>(u));

            return result;
        }

        public static User ToDto(this CalveDorDotNet.Model.PanelUser from)
        {
            var result = AutoMappingUtils.ConvertTo<User>(from);
            result.UserName = from.Name;

            return result;
        }

        public static ProductInfo ToDto(this CalveDorDotNet.Model.Product from)
        {
            var result = AutoMappingUtils.ConvertTo<ProductInfo>(from);
            // A plain cast to the enum; a number with no named ProductIds member still converts
            // without error.
            result.ProductId = (ProductIds)from.ProductId;

            return result;
        }

        public static DealerInfo ToDto(this CalveDorDotNet.Interfaces.DealerData from)
        {
            var result = AutoMappingUtils.ConvertTo<DealerInfo>(from);
            // A null or zero-length byte array skips the Bitmap, so Logo keeps whatever the
            // auto-mapping gave it.
            if (from.LogoByteArray != null && from.LogoByteArray.Length > 0)
            {
                // GDI+ reads the stream for as long as the bitmap lives, so it is left open.
                result.Logo = new Bitmap(new MemoryStream(from.LogoByteArray));
            }

            return result;
        }

        public static CalveDorDotNet.Interfaces.DealerData ToDto(this DealerInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<CalveDorDotNet.Interfaces.DealerData>(from);

            var imageConverter = new ImageConverter();
            // The converter refuses a null Logo, so no logo stays null.
            result.LogoByteArray = from.Logo == null ? null : (byte[])imageConverter.ConvertTo(from.Logo, typeof(byte[]));

            return result;
        }

        /// <summary>
        /// Maps the summary and then clears SupportsWyless for the six listed products, whatever
        /// the source said. For example, a B426 source with SupportsWyless true comes out false.
        /// Any other product keeps the mapped value.
        /// </summary>
        public static PanelSummary ToPanelSummary(this CalveDor.DriverInterfaces.Model.PanelSummary from)
        {
            var panelSummary = AutoMappingUtils.ConvertTo<PanelSummary>(from);

            switch (from.ProductId)
            {
                case ProductIds.AmaxE16:
                case ProductIds.AMaxE32:
                case ProductIds.B426:
                case ProductIds.Amax3000:
                case ProductIds.Amax4000:
                case ProductIds.Control4104:
                    panelSummary.SupportsWyless = false;
                    break;
            }

            return panelSummary;
        }

        public static Ixdalin.RSC.Certificates.Dealer ToCertificateDealer(this DealerInfo from)
        {
            var result = AutoMappingUtils.ConvertTo<Ixdalin.RSC.Certificates.Dealer>(from);

            var imageConverter = new ImageConverter();
            // Logo goes to the converter without the null check used in the DealerData conversion
            // above.
            result.LogoByteArray = (byte[])imageConverter.ConvertTo(from.Logo, typeof(byte[]));

            return result;
        }
    }
}
