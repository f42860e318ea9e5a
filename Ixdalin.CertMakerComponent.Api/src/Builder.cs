/*
 * Builds encrypted remote-access certificates for panels and answers the queries a client makes
 * before building one. Every panel, dealer, user and product lookup goes through one panel info
 * driver. That driver is created lazily by a replaceable factory from the panel system and
 * connection string given to the constructor. Connection details arrive from the driver as
 * encrypted JSON and are decrypted by the driver cryptographer. They are then either checked for
 * missing fields by the Determine…Support methods or copied into a certificate. A finished
 * certificate is serialized to JSON and encrypted with the certificate cryptographer. Both
 * cryptographers and the protocol provider can be swapped through internal properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Ixdalin.Core.Enumerations;
using Ixdalin.CertMakerComponent.Api.AutoMapper;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.Api.Exceptions;
using Ixdalin.CertMakerComponent.Api.Properties;
using Ixdalin.CertMakerComponent.Api.Validators;
using CalveDor.DriverInterfaces.Crytography;
using CalveDor.DriverInterfaces.Enumerations;
using CalveDor.DriverInterfaces.Exceptions;
using CalveDor.DriverInterfaces.Interfaces;
using CalveDor.DriverInterfaces.Model;
using Ixdalin.RSC.Certificates;
using Ixdalin.RSC.CertificatesV2;
using FluentValidation;
using ServiceStack;
using ServiceStack.Text;

namespace Ixdalin.CertMakerComponent.Api
{
    /// <summary>
    /// Holds no per-request state apart from the cached driver and the cached product list, so one
    /// instance serves repeated calls; neither cache is ever cleared.
    /// </summary>
    public class Builder : IBuilder
    {
        private readonly PanelSystems _panelSystems;
        private readonly string _connectionString;
        private readonly string _hostingSystem;
        /// <summary>
        /// Created on the first use of PanelInfoDriver and then kept for the life of the instance.
        /// </summary>
        private IPanelInfoDriver _panelInfoDriver;
        private INetworkProtocolStrategyProvider _networkProtocolStrategyProvider;
        private ICryptographer _driverCryptographer;
        private IStringCryptographer _certificateCryptographer;
        private readonly Bitmap _defaultDealerLogo;
        private readonly CertificateParametersValidator _certificateParametersValidator;
        /// <summary>
        /// Cached result of GetSupportedProductIds; null until the first call.
        /// </summary>
        private List<Product> _supportedProducts;
        /// <summary>
        /// Version of the assembly containing this code, stamped into each certificate's
        /// BuilderInfo.
        /// </summary>
        private readonly Version _version;

        public Builder(PanelSystems panelSystems, string connectionString, string hostingSystem)
        {
            // Sets ServiceStack's static date format, so it applies to every other ToJson/FromJson
            // call in the process too, including the certificate JSON produced by
            // SerializeAndEncrypt.
            JsConfig.DateHandler = DateHandler.ISO8601;

            _panelSystems = panelSystems;
            _connectionString = connectionString;
            _hostingSystem = hostingSystem;

            _certificateParametersValidator = new CertificateParametersValidator();
            // Read once and kept, so every caller of GetDefaultDealerLogo and every dealer without
            // a logo gets this same Bitmap instance.
            _defaultDealerLogo = Resources.defaultLogo;

            // Public and settable so another factory can be supplied; it only takes effect if set
            // before the first use of PanelInfoDriver, because the driver is cached.
            PanelInfoDriverFactory = new PanelInfoDriverFactory();

            _version = Assembly.GetExecutingAssembly().GetName().Version;
        }

        public IPanelInfoDriverFactory PanelInfoDriverFactory { get; set; }

        /// <summary>
        /// The first access calls the factory and every later access returns that same driver, even
        /// if PanelInfoDriverFactory has been replaced since.
        /// </summary>
        private IPanelInfoDriver PanelInfoDriver
        {
            get
            {
                if (_panelInfoDriver == null)
                {
                    _panelInfoDriver = PanelInfoDriverFactory.Make(_panelSystems, _connectionString);
                }
                return _panelInfoDriver;
            }
        }

        private readonly INetworkProtocolStrategyProvider _standardNetworkProtocolStrategyProvider = new NetworkProtocolStrategyProvider();

        /// <summary>
        /// Assigning null restores the standard provider, because the getter falls back whenever
        /// the override field is null.
        /// </summary>
        internal INetworkProtocolStrategyProvider NetworkProtocolStrategyProvider
        {
            get { return _networkProtocolStrategyProvider ?? _standardNetworkProtocolStrategyProvider; }
            set { _networkProtocolStrategyProvider = value; }
        }

        private readonly ICryptographer _standardDriverCryptographer =
            new RijndaelCryptographer(new byte[32], new byte[16]);

        /// <summary>
        /// Same fallback rule as NetworkProtocolStrategyProvider; this one decrypts the connection
        /// info strings returned by the driver.
        /// </summary>
        internal ICryptographer DriverCryptographer
        {
            get { return _driverCryptographer ?? _standardDriverCryptographer; }
            set { _driverCryptographer = value; } 
        }

        private readonly IStringCryptographer _standardStringCryptographer = new StringCryptographer("CERTIFICATE_PASSPHRASE_PLACEHOLDER");

        /// <summary>
        /// Same fallback rule; this one encrypts the serialized certificate in SerializeAndEncrypt.
        /// </summary>
        internal IStringCryptographer CertificateCryptographer
        {
            get { return _certificateCryptographer ?? _standardStringCryptographer; }
            set { _certificateCryptographer = value; } 
        }

        /// <summary>
        /// Combines the panel name and remote user enabling flag with the results of
        /// GetConnections; only a NotFoundException from the first summary lookup is translated,
        /// while failures inside GetConnections propagate unchanged.
        /// </summary>
        public PanelDetail GetPanelDetail(object panelId, Mode2ConnectionUsers mode2ConnectionUser)
        {
            CalveDor.DriverInterfaces.Model.PanelSummary panelSummary;
            try
            {
                panelSummary = PanelInfoDriver.GetPanelSummary(panelId);

                switch (panelSummary.ProductId)
                {
                    case ProductIds.Amax3000:
                    case ProductIds.Amax4000:
                    case ProductIds.Control4104:
                        panelSummary.SupportsWyless = false;
                        break;
                    default:
                        break;
                }
            }
            catch (NotFoundException ex)
            {
                throw new EntityNotFoundException(String.Format("No panel with id {0}", panelId), typeof(PanelSummary), ex);
            }


            // GetConnections fetches the summary again on its own, once per connection type.
            var connections = GetConnections(panelId, mode2ConnectionUser);

            return new PanelDetail
            {
                PanelName = panelSummary.PanelName,
                Connections = connections,
                SupportsRemoteEnableUserOnPanel = panelSummary.SupportsRemoteUserAccessEnabling
            };
        }

        /// <summary>
        /// Validation runs outside the try, so a validation failure reaches the caller unwrapped;
        /// any later failure, including a missing panel or dealer, is wrapped in
        /// CreateCertificateException.
        /// </summary>
        public CertificateResponse CreateCertificate(object panelId, CertificateParameters certificateParameters)
        {
            _certificateParametersValidator.ValidateAndThrow(certificateParameters);
            
            try
            {
                var securityCertificate = MakeCertificate(panelId, certificateParameters);

                // The DTO built from the certificate then has its Certificate property set to the
                // encrypted JSON of the whole certificate.
                var dto = securityCertificate.ToDto();
                dto.Certificate = SerializeAndEncrypt(securityCertificate);

                return dto;
            }
            catch (Exception ex)
            {
                throw new CreateCertificateException("Error creating profile", ex);
            }
        }

        public List<User> GetPanelUsers(object panelId)
        {
            return
                PanelInfoDriver.GetPanelUsersEligibleForRemoteSecurityApplication(panelId).ConvertAll(u => u.ToDto());
        }

        /// <summary>
        /// Serializes with ServiceStack, so dates follow the ISO 8601 setting made in the
        /// constructor; the encrypted bytes become the certificate payload returned by
        /// CreateCertificate.
        /// </summary>
        internal byte[] SerializeAndEncrypt(SecurityCertificate securityCertificate)
        {
            var unencrypted = securityCertificate.ToJson();
            return CertificateCryptographer.Encrypt(unencrypted);
        }

        /// <summary>
        /// Assembles the unencrypted certificate in this order: base fields from the panel summary,
        /// parameters and dealer, then each connection the parameters enable, then the authorized
        /// users, and finally the panel's named areas, doors and outputs.
        /// </summary>
        internal SecurityCertificate MakeCertificate(object panelId, CertificateParameters certificateParameters)
        {
            CalveDor.DriverInterfaces.Model.PanelSummary panelSummary;
            try
            {
                panelSummary = PanelInfoDriver.GetPanelSummary(panelId);
            }
            catch (NotFoundException ex)
            {
                throw new EntityNotFoundException(string.Format("Panel with id {0} not found", panelId), typeof(PanelSummary), ex);
            }

            // Each call gets a new GUID and the local creation time as 24-hour text to the second;
            // GetDealerInfo throws EntityNotFoundException when no dealer is stored, which aborts
            // the whole certificate.
            var securityCertificate = new SecurityCertificate
            {
                BuilderInfo = new BuilderInfo
                {
                    BuilderVersion = _version.ToString(), 
                    CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    HostingSystem = _hostingSystem,
                    MachineCreatedOn = Environment.MachineName,
                    WindowsLogin = Environment.UserName
                },
                CertificateType = certificateParameters.CertificateType,
                ExpirationDate = certificateParameters.ExpirationDate,
                PanelName = panelSummary.PanelName,
                ProductId = panelSummary.ProductId,
                StartDate = certificateParameters.EffectiveDate,
                CertificateGuid = Guid.NewGuid(), 
                DealerInfo = GetDealerInfo().ToCertificateDealer(),
                CertificateVersion = "V2"
            };

            // The protocol is chosen from the product ID; Mode2ConnectionUser is only required by
            // the Diffie-Hellman and TcpTls protocols, so a UDP panel may leave it empty.
            if (certificateParameters.EnableNetworkConnection)
            {
                securityCertificate.NetworkConnection = GetNetworkConnection(panelId, securityCertificate.ProductId,
                    certificateParameters.Mode2ConnectionUser);
            }

            if (certificateParameters.EnableWylessConnection)
            {
                // Cellular and cloud connections always need Mode2ConnectionUser, because the
                // driver calls for them take it as a required value.
                if (!certificateParameters.Mode2ConnectionUser.HasValue)
                {
                    throw new InvalidOperationException("mode2ConnectionUser must be specified for Cellular");
                }
                var wylessConnectionInfo = DecryptConnectionInfo<WylessConnectionInfo>(PanelInfoDriver.GetWylessConnectionInfo(panelId, certificateParameters.Mode2ConnectionUser.Value));
                securityCertificate.WylessConnection = wylessConnectionInfo.ToDto();
                // Every connection copied into the certificate is marked allowed.
                securityCertificate.WylessConnection.Allowed = true;
            }

            if (certificateParameters.EnableCloudConnection)
            {
                if (!certificateParameters.Mode2ConnectionUser.HasValue)
                {
                    throw new InvalidOperationException("mode2ConnectionUser must be specified for Cloud");
                }
                var cloudConnectionInfo = DecryptConnectionInfo<CloudConnectionInfo>(PanelInfoDriver.GetCloudConnectionInfo(panelId, certificateParameters.Mode2ConnectionUser.Value));
                securityCertificate.IntrusionCloudConnection = cloudConnectionInfo.ToDto();
                securityCertificate.IntrusionCloudConnection.Allowed = true;
            }

            // ConvertTo copies matching properties by name from each panel user into a UserInfo.
            securityCertificate.AuthorizedUsers = certificateParameters.AuthorizedPanelUsers.ConvertAll(u => u.ConvertTo<UserInfo>());

            // add panel entities ( may fail )
            try
            {
                // Only entities with a non-empty name are kept; for example, areas 1 named Front
                // and 2 with an empty name yield a one-item AreaInfoList.
                var panelEntities =
                    PanelInfoDriver.GetPanelEntities(panelId, new List<EntityTypes>
                    {
                        EntityTypes.ValidArea,
                        EntityTypes.ValidDoor,
                        EntityTypes.ValidOutput
                    });

                // A null result leaves all three lists unset. Any exception from the lookup does
                // the same, since the catch below discards it and the certificate is still
                // returned.
                if (panelEntities != null)
                {
                    securityCertificate.AreaInfoList = panelEntities.Where(e => e.EntityType == EntityTypes.ValidArea && !String.IsNullOrEmpty(e.EntityName)).Select(
                        e => new AreaInfo()
                        {
                            Number = e.EntityId,
                            Text = e.EntityName,
                        }).ToList();


                    securityCertificate.DoorInfoList = panelEntities.Where(e => e.EntityType == EntityTypes.ValidDoor && !String.IsNullOrEmpty(e.EntityName)).Select(
                        e => new DoorInfo()
                        {
                            Number = e.EntityId,
                            Text = e.EntityName,
                        }).ToList();

                    securityCertificate.OutputInfoList = panelEntities.Where(e => e.EntityType == EntityTypes.ValidOutput && !String.IsNullOrEmpty(e.EntityName)).Select(
                        e => new OutputInfo()
                        {
                            Number = e.EntityId,
                            Text = e.EntityName,
                        }).ToList();
                }
            }
            catch (Exception)
            {

            }

            return securityCertificate;
        }

        /// <summary>
        /// Allowed is set only for the three handled protocols; Unsupported, and any protocol value
        /// not listed, returns the freshly constructed NetworkConnection unchanged.
        /// </summary>
        private NetworkConnection GetNetworkConnection(object panelId, ProductIds productId, Mode2ConnectionUsers? mode2ConnectionUser)
        {
            var protocol = NetworkProtocolStrategyProvider.DetermineProtocol(productId);

            var networkConnection = new NetworkConnection();

            switch (protocol)
            {
                case NetworkProtocolStrategies.Udp:
                    networkConnection =
                        DecryptConnectionInfo<UdpConnectionInfo>(PanelInfoDriver.GetUdpConnectionInfo(panelId)).ToDto();
                    networkConnection.Allowed = true;
                    break;
                case NetworkProtocolStrategies.DiffieHellman:
                    if (!mode2ConnectionUser.HasValue)
                    {
                        throw new InvalidOperationException("mode2ConnectionUser must be specified for Diffie-Hellman");
                    }
                    networkConnection =
                        DecryptConnectionInfo<DiffieHellmanConnectionInfo>(
                            PanelInfoDriver.GetDiffieHellmanConnectionInfo(panelId, mode2ConnectionUser.Value)).ToDto();
                    networkConnection.Allowed = true;
                    break;
                case NetworkProtocolStrategies.TcpTls:
                    if (!mode2ConnectionUser.HasValue)
                    {
                        throw new InvalidOperationException("mode2ConnectionUser must be specified for TcpTls ");
                    }
                    networkConnection =
                        DecryptConnectionInfo<TcpTlsConnectionInfo>(PanelInfoDriver.GetTcpTlsConnectionInfo(panelId, mode2ConnectionUser.Value)).
                            ToDto();
                    networkConnection.Allowed = true;
                    break;
                case NetworkProtocolStrategies.Unsupported:
                    break;
            }

            return networkConnection;
        }

        /// <summary>
        /// Replaces a missing logo with the shared default before returning; a NotFoundException
        /// from the driver becomes EntityNotFoundException, and other failures pass through.
        /// </summary>
        public DealerInfo GetDealerInfo()
        {
            try
            {
                var dto = PanelInfoDriver.GetDealerInfo().ToDto();

                if (dto.Logo == null)
                {
                    dto.Logo = _defaultDealerLogo;
                }

                return dto; 
            }
            catch (NotFoundException notFound)
            {
                throw new EntityNotFoundException("No Dealer info found", typeof (DealerInfo), notFound);
            }
        }

        /// <summary>
        /// Only Name and PhoneNumber are required; IsNullOrEmpty rejects null and empty strings but
        /// lets whitespace-only values through.
        /// </summary>
        public void SaveDealer(DealerInfo dealerInfo)
        {
            if ((dealerInfo.Name.IsNullOrEmpty()) || (dealerInfo.PhoneNumber.IsNullOrEmpty()))
            {
                throw new ArgumentException("Dealer info must include at least Name and PhoneNumber");
            }

            var dto = dealerInfo.ToDto();
            // The DTO is mapped by property name onto the driver's DealerData before saving.
            PanelInfoDriver.SaveDealerInfo(dto.ConvertTo<DealerData>());
        }

        public Bitmap GetDefaultDealerLogo()
        {
            return _defaultDealerLogo;
        }

        /// <summary>
        /// Lists only the panels the driver reports for remote security control, each converted to
        /// this API's PanelSummary.
        /// </summary>
        public List<PanelSummary> GetSummaries()
        {
            return PanelInfoDriver.GetPanelSummariesForRemoteSecurityControl().ConvertAll(s => s.ToPanelSummary());
        }

        /// <summary>
        /// Returns null instead of throwing when the panel is not found; other driver failures
        /// propagate.
        /// </summary>
        public PanelSummary GetSummary(object panelId)
        {
            try
            {
                return PanelInfoDriver.GetPanelSummary(panelId).ToPanelSummary();               
            }
            catch (NotFoundException)
            {
                return null;
            }
        }


        /// <summary>
        /// Each of the three checks calls GetSummary itself, so one call fetches the panel summary
        /// three times and may decrypt connection info up to three times.
        /// </summary>
        public Connections GetConnections(object panelId, Mode2ConnectionUsers mode2ConnectionUser)
        {
            return new Connections()
            {
                NetworkSupport = DetermineNetworkSupport(panelId, mode2ConnectionUser),
                WylessSupport = DetermineWylessSupport(panelId, mode2ConnectionUser),
                CloudSupport = DetermineCloudSupport(panelId, mode2ConnectionUser),

            };
        }

        /// <summary>
        /// Starts with IsSupportedByPanel true and collects one error code for each missing or
        /// unusable field of the panel's protocol; HasRequiredInfomation is true only when no code
        /// was added.
        /// </summary>
        public ConnectionSupport DetermineNetworkSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser)
        {
            var networkSupport = new ConnectionSupport()
            {
                IsSupportedByPanel = true
            };

            var summary = GetSummary(panelId);
            
            var strategy = NetworkProtocolStrategyProvider.DetermineProtocol(summary.ProductId);

            switch (strategy)
            {
                case NetworkProtocolStrategies.Udp:
                    var udpInfo = DecryptConnectionInfo<UdpConnectionInfo>(PanelInfoDriver.GetUdpConnectionInfo(panelId));
                    
                    if (String.IsNullOrWhiteSpace(udpInfo.IpAddress))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkIpMissing);
                    }

                    // Ports outside 1 to 65535 count as missing, so 0 and 70000 both add
                    // NetworkPortMissing.
                    if ((udpInfo.Port < 1) || (udpInfo.Port > 65535))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkPortMissing);
                    }

                    // Only the UDP branch requires a data lock code.
                    if (String.IsNullOrWhiteSpace(udpInfo.DataLockCode))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkDataLockMissing);
                    }

                    // The blank and disabled cases exclude each other: a passcode such as disabled
                    // or Disabled matches after ToUpper and adds RemoteConnectionDisabled instead
                    // of the missing-passcode code.
                    if (String.IsNullOrWhiteSpace(udpInfo.ConnectionPasscode))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkConnectionPasscodeMissing);
                    }
                    else if (udpInfo.ConnectionPasscode.ToUpper() == "DISABLED")
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.RemoteConnectionDisabled);                        
                    }

                    networkSupport.HasRequiredInfomation = !networkSupport.MissingInformation.Any();
                    return networkSupport;

                // Same checks as UDP except the data lock code, and Mode2ConnectionUser is passed
                // to the driver.
                case NetworkProtocolStrategies.DiffieHellman:
                    var diffieHellmanInfo =
                        DecryptConnectionInfo<DiffieHellmanConnectionInfo>(PanelInfoDriver.GetDiffieHellmanConnectionInfo(panelId, mode2ConnectionUser));

                    if (String.IsNullOrWhiteSpace(diffieHellmanInfo.IpAddress))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkIpMissing);
                    }

                    if ((diffieHellmanInfo.Port < 1) || (diffieHellmanInfo.Port > 65535))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkPortMissing);
                    }

                    if (String.IsNullOrWhiteSpace(diffieHellmanInfo.ConnectionPasscode))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkConnectionPasscodeMissing);
                    }
                    else if (diffieHellmanInfo.ConnectionPasscode.ToUpper() == "DISABLED")
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.RemoteConnectionDisabled);
                    }

                    networkSupport.HasRequiredInfomation = !networkSupport.MissingInformation.Any();
                    return networkSupport;

                // Same checks as the Diffie-Hellman branch, applied to the TcpTls connection info.
                case NetworkProtocolStrategies.TcpTls:
                    var tcpTlsConnectionInfo =
                        DecryptConnectionInfo<TcpTlsConnectionInfo>(PanelInfoDriver.GetTcpTlsConnectionInfo(panelId, mode2ConnectionUser));

                    if (String.IsNullOrWhiteSpace(tcpTlsConnectionInfo.IpAddress))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkIpMissing);
                    }

                    if ((tcpTlsConnectionInfo.Port < 1) || (tcpTlsConnectionInfo.Port > 65535))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkPortMissing);
                    }
                    if (String.IsNullOrWhiteSpace(tcpTlsConnectionInfo.ConnectionPasscode))
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.NetworkConnectionPasscodeMissing);
                    }
                    else if (tcpTlsConnectionInfo.ConnectionPasscode.ToUpper() == "DISABLED")
                    {
                        networkSupport.MissingInformation.Add(ErrorCodes.RemoteConnectionDisabled);
                    }

                    networkSupport.HasRequiredInfomation = !networkSupport.MissingInformation.Any();
                    return networkSupport;

                // Any other protocol, including Unsupported, is reported as an unsupported panel
                // type; IsSupportedByPanel stays true and HasRequiredInfomation is not set.
                default:
                    networkSupport.MissingInformation.Add(ErrorCodes.UnsupportedPanelType);
                    return networkSupport;
            }
        }

        /// <summary>
        /// The driver returns connection details as an encrypted string. It is decrypted to JSON
        /// with DriverCryptographer and deserialized into T by ServiceStack, so a field absent from
        /// the JSON keeps its default value, such as 0 for a numeric Port, which the checks then
        /// report.
        /// </summary>
        private T DecryptConnectionInfo<T>(string encryptedInfo)
        {
            var driverInfo = DriverCryptographer.Decrypt(encryptedInfo);
            return driverInfo.FromJson<T>();
        }

        /// <summary>
        /// If the summary says the panel lacks cellular support, the result is returned without
        /// setting IsSupportedByPanel or reading connection info; otherwise IP, port and passcode
        /// are checked as in the network branches, using the cellular error codes.
        /// </summary>
        public ConnectionSupport DetermineWylessSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser)
        {
            var summary = GetSummary(panelId);

            var wylessSupport = new ConnectionSupport();

            if (!summary.SupportsWyless)
            {
                return wylessSupport;
            }

            wylessSupport.IsSupportedByPanel = true;

            var wylessConnectionInfo = DecryptConnectionInfo<WylessConnectionInfo>(PanelInfoDriver.GetWylessConnectionInfo(panelId, mode2ConnectionUser));

            if (String.IsNullOrWhiteSpace(wylessConnectionInfo.IpAddress))
            {
                wylessSupport.MissingInformation.Add(ErrorCodes.WylessIpMissing);
            }

            if ((wylessConnectionInfo.Port < 1) || (wylessConnectionInfo.Port > 65535))
            {
                wylessSupport.MissingInformation.Add(ErrorCodes.WylessPortMissing);
            }

            if (String.IsNullOrWhiteSpace(wylessConnectionInfo.ConnectionPasscode))
            {
                wylessSupport.MissingInformation.Add(ErrorCodes.WylessConnectionPasscodeMissing);
            }
            else if (wylessConnectionInfo.ConnectionPasscode.ToUpper() == "DISABLED")
            {
                wylessSupport.MissingInformation.Add(ErrorCodes.RemoteConnectionDisabled);
            }

            wylessSupport.HasRequiredInfomation = !wylessSupport.MissingInformation.Any();

            return wylessSupport;
        }

        /// <summary>
        /// Checks the panel cloud ID and token instead of an address and port; the passcode rule
        /// matches the other connection types.
        /// </summary>
        public ConnectionSupport DetermineCloudSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser)
        {
            var summary = GetSummary(panelId);

            var cloudSupport = new ConnectionSupport();

            if (!summary.SupportsCloud)
            {
                return cloudSupport;
            }

            cloudSupport.IsSupportedByPanel = true;

            var cloudConnectionInfo = DecryptConnectionInfo<CloudConnectionInfo>(PanelInfoDriver.GetCloudConnectionInfo(panelId, mode2ConnectionUser));
            
            if (String.IsNullOrWhiteSpace(cloudConnectionInfo.PanelCloudId))
            {
                cloudSupport.MissingInformation.Add(ErrorCodes.CloudPanelIdentifierMissing);
            }

            if (String.IsNullOrWhiteSpace(cloudConnectionInfo.PanelCloudToken))
            {
                cloudSupport.MissingInformation.Add(ErrorCodes.CloudTokenMissing);
            }

            if (String.IsNullOrWhiteSpace(cloudConnectionInfo.ConnectionPasscode))
            {
                cloudSupport.MissingInformation.Add(ErrorCodes.CloudConnectionPasscodeMissing);
            }
            else if (cloudConnectionInfo.ConnectionPasscode.ToUpper() == "DISABLED")
            {
                cloudSupport.MissingInformation.Add(ErrorCodes.RemoteConnectionDisabled);
            }

            cloudSupport.HasRequiredInfomation = !cloudSupport.MissingInformation.Any();

            return cloudSupport;
        }

        /// <summary>
        /// The list is fetched once and cached, and the same instance is returned on every call, so
        /// changes callers make to it or its items persist in the cache.
        /// </summary>
        public List<Product> GetSupportedProductIds()
        {
            if (_supportedProducts == null)
            {
                _supportedProducts = PanelInfoDriver.GetSupportedProducts();

                // Products with these three IDs have SupportsWyless turned off on the cached
                // objects, matching the override applied to the panel summary in GetPanelDetail.
                var junkProducts =
                    _supportedProducts.Where(
                        p =>
                            p.ProductId == (int)ProductIds.Amax3000 || p.ProductId == (int)ProductIds.Control4104 || p.ProductId == (int)ProductIds.Amax4000).ToList();

                foreach (var product in junkProducts)
                {
                    product.SupportsWyless = false;
                }
            }
            return _supportedProducts;
        }

        /// <summary>
        /// Builds fresh DTOs from the cached product list on each call.
        /// </summary>
        public List<ProductInfo> GetSupportedProducts()
        {
            return GetSupportedProductIds().ConvertAll(p => p.ToDto());
        }
    }
}
