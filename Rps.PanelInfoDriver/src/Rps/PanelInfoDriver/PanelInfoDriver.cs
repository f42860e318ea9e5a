/*
 * Serves RPS panel data to the certificate builder through IPanelInfoDriver. Panel summaries and
 * records, products, operator checks, cloud web service settings and the dealer are read through
 * the injected IRpsRepository; passcodes, users and entity texts are read from the panel's
 * configuration image by a reader that PifDriverFactory picks by structure version. Supported
 * products are the keys of PanelType.PanelTypes, and every summary lookup passes them. Each
 * connection method gathers its fields, serializes them to JSON and returns them encrypted;
 * Diffie-Hellman is the one kind that throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveDor.DriverInterfaces.Crytography;
using CalveDor.DriverInterfaces.Enumerations;
using CalveDor.DriverInterfaces.Exceptions;
using CalveDor.DriverInterfaces.Interfaces;
using CalveDor.DriverInterfaces.Model;
using Ixdalin.Core.Enumerations;
using Rps.PanelInfoDriver.Enumerations;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.PifDrivers;
using Rps.PanelInfoDriver.RpsModel;
using ServiceModel.Enumerations;
using ServiceStack;
using PanelSummary = CalveDor.DriverInterfaces.Model.PanelSummary;

namespace Rps.PanelInfoDriver
{
    /// <summary>
    /// The RPS panel-data driver: panels, products, operators and the dealer come from the RPS
    /// database, users, passcodes and texts from each panel's configuration image (PIF).
    /// </summary>
    public class PanelInfoDriver : IPanelInfoDriver
    {
        /// <summary>
        /// The security level setting that gives the minimum level of a certificate maker.
        /// </summary>
        public const int CertMakerSecurityLevelSettingId = 1;

        private readonly IRpsRepository _repository;
        /// <summary>
        /// One factory serves the driver; Pif asks it for a reader each time a configuration image
        /// is read.
        /// </summary>
        private readonly IPifDriverFactory _pifDriverFactory = new PifDriverFactory();
        private readonly ICryptographer _cryptographer = new RijndaelCryptographer(new byte[32], new byte[16]);

        public PanelInfoDriver(IRpsRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Recomputed on each read from the keys of PanelType.PanelTypes, cast from ProductIds to
        /// int for the repository's IN list.
        /// </summary>
        private static List<int> SupportedProductIds
        {
            get { return PanelType.PanelTypes.Keys.Select(p => (int)p).ToList(); }
        }

        public List<PanelSummary> GetPanelSummariesForRemoteSecurityControl()
        {
            // Products are read once for the whole list, so each ToDto finds the panel's Wyless
            // and cloud flags in memory.
            var products = GetSupportedProducts();
            return _repository.GetPanelSummaries(SupportedProductIds).ConvertAll(s => ToDto(s, products));
        }

        public PanelSummary GetPanelSummary(object panelId)
        {
            return ToDto(GetRpsSummary(panelId), GetSupportedProducts());
        }

        public List<Product> GetSupportedProducts()
        {
            return _repository.GetProducts(SupportedProductIds);
        }

        public bool ValidateAsCertMaker(string username, string password)
        {
            var settings = _repository.GetSecurityLevelSettings(CertMakerSecurityLevelSettingId);
            // With no setting row for CertMakerSecurityLevelSettingId no one validates; otherwise
            // the operator needs matching credentials and a security level at or above the
            // setting's.
            return settings != null && _repository.ValidateOperator(username, password, settings.SecurityLevel);
        }

        public string GetUdpConnectionInfo(object panelId)
        {
            // Both lookups throw NotFoundException for a missing panel: the summary gives address,
            // port, timeout and data lock, and the panel info gives the image the RPS passcode is
            // read from.
            var summary = GetRpsSummary(panelId);
            var info = GetPanelInfo(panelId);
            // The data lock is the panel's DataLockId as text, and a port that is not a number is
            // sent as 0.
            return Encrypt(new UdpConnectionInfo
            {
                PanelId = panelId,
                ConnectionPasscode = Pif(info).GetRpsPasscode(info.PifData),
                IpAddress = summary.IpAddress,
                Port = ToPort(summary.Port),
                TimeoutSeconds = summary.Timeout,
                DataLockCode = summary.DataLockId.ToString()
            });
        }

        public string GetDiffieHellmanConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            throw new NotSupportedException("RPS panels do not offer Diffie-Hellman connections");
        }

        public string GetTcpTlsConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            var summary = GetRpsSummary(panelId);
            // Address, port and timeout come from the summary; the passcode depends on
            // connectionUser, as GetConnectionPasscode chooses it.
            return Encrypt(new TcpTlsConnectionInfo
            {
                PanelId = panelId,
                Mode2ConnectionUser = connectionUser,
                ConnectionPasscode = GetConnectionPasscode(GetPanelInfo(panelId), connectionUser),
                IpAddress = summary.IpAddress,
                Port = ToPort(summary.Port),
                TimeoutSeconds = summary.Timeout
            });
        }

        public string GetWylessConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            // Only the first cellular record counts, and the repository orders them by
            // PanelCellularId; with none, the info still goes out with a null address and port 0.
            var cellular = GetRpsSummary(panelId).PanelConnectionDataList.FirstOrDefault();
            return Encrypt(new WylessConnectionInfo
            {
                PanelId = panelId,
                Mode2ConnectionUser = connectionUser,
                ConnectionPasscode = GetConnectionPasscode(GetPanelInfo(panelId), connectionUser),
                IpAddress = cellular == null ? null : cellular.IpAddress,
                Port = cellular == null ? 0 : cellular.Port
            });
        }

        public string GetCloudConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            var info = GetPanelInfo(panelId);
            var webServices = _repository.GetCloudWebServices();
            // A missing WebServices row leaves CloudUriOverride null; the cloud id and token come
            // from the panel record.
            return Encrypt(new CloudConnectionInfo
            {
                PanelId = panelId,
                Mode2ConnectionUser = connectionUser,
                ConnectionPasscode = GetConnectionPasscode(info, connectionUser),
                PanelCloudId = info.CloudId,
                PanelCloudToken = info.CloudToken,
                CloudUriOverride = webServices == null ? null : webServices.CloudUri
            });
        }

        public List<PanelUser> GetPanelUsersEligibleForRemoteSecurityApplication(object panelId)
        {
            var info = GetPanelInfo(panelId);
            var pif = Pif(info);
            // Users without a passcode are dropped and the rest sorted by index: users 3 ("1234"),
            // 1 (empty) and 2 ("5678") give 2 then 3. Each name is asked of the reader by index.
            return pif.GetPanelUsers(info.PifData)
                .Where(u => !string.IsNullOrEmpty(u.Passcode))
                .OrderBy(u => u.UserIndex)
                .Select(u => new PanelUser
                {
                    UserIndex = u.UserIndex,
                    Name = pif.GetPanelUserName(info.PifData, u.UserIndex),
                    RemoteAccessEnabled = u.RemoteAccessEnabled
                })
                .ToList();
        }

        public List<PanelEntity> GetPanelEntities(object panelId, List<EntityTypes> entityTypes)
        {
            var info = GetPanelInfo(panelId);
            var pif = Pif(info);
            var entities = new List<PanelEntity>();
            // Entities are appended in entityTypes order, and a type listed twice has its texts
            // added twice.
            foreach (var entityType in entityTypes)
            {
                // Any type other than ValidArea and ValidDoor reads output texts.
                var texts = entityType == EntityTypes.ValidArea ? pif.GetAreasText(info.PifData)
                    : entityType == EntityTypes.ValidDoor ? pif.GetDoorsText(info.PifData)
                    : pif.GetOutputsText(info.PifData);
                entities.AddRange(texts.Select(t => new PanelEntity { EntityType = entityType, EntityId = t.EntityId, EntityName = t.EntityName }));
            }
            return entities;
        }

        public DealerData GetDealerInfo()
        {
            var dealer = _repository.GetDealer();
            // Only a missing row counts as not found; a row with empty fields is converted and
            // returned.
            if (dealer == null)
            {
                throw new NotFoundException("No dealer in the RPS database");
            }
            // ConvertTo maps properties of the same name, so Logo, named LogoByteArray on
            // DealerData, is set by hand.
            var result = dealer.ConvertTo<DealerData>();
            result.LogoByteArray = dealer.Logo;
            return result;
        }

        public void SaveDealerInfo(DealerData dealer)
        {
            // Same mapping the other way: LogoByteArray becomes Logo by hand.
            var rpsDealer = dealer.ConvertTo<RpsDealer>();
            rpsDealer.Logo = dealer.LogoByteArray;
            _repository.SaveDealer(rpsDealer);
        }

        /// <summary>
        /// Full control and custom users connect with the application passcode, view-only users
        /// with the automation passcode.
        /// </summary>
        private string GetConnectionPasscode(PanelInfo info, Mode2ConnectionUsers connectionUser)
        {
            var pif = Pif(info);
            return connectionUser == Mode2ConnectionUsers.Viewonly
                ? pif.GetAutomationPasscode(info.PifData)
                : pif.GetApplicationPasscode(info.PifData);
        }

        private Model.PanelSummary GetRpsSummary(object panelId)
        {
            // Passing the supported ids makes a panel of a product outside PanelType.PanelTypes
            // look the same as an unknown id.
            var summary = _repository.GetPanelSummary(panelId, SupportedProductIds);
            if (summary == null)
            {
                throw new NotFoundException(string.Format("No panel with id {0}", panelId));
            }
            return summary;
        }

        private PanelInfo GetPanelInfo(object panelId)
        {
            // This lookup has no product filter, so the user and entity queries, which use only
            // GetPanelInfo, also answer for panels GetRpsSummary would not find.
            var info = _repository.GetPanelInfo(panelId);
            if (info == null)
            {
                throw new NotFoundException(string.Format("No panel with id {0}", panelId));
            }
            return info;
        }

        private IPifDriver Pif(PanelInfo info)
        {
            // The factory throws NotSupportedException for a structure version it has no reader
            // for, and that exception passes out of every method that reads the image.
            return _pifDriverFactory.Resolve(info.ProductId, info.PifStructureVersion);
        }

        private string Encrypt(object connectionInfo)
        {
            return _cryptographer.Encrypt(connectionInfo.ToJson());
        }

        private static int ToPort(string port)
        {
            int result;
            // The port is stored as text: "4001" gives 4001, while null, empty or "abc" give 0.
            return int.TryParse(port, out result) ? result : 0;
        }

        private static PanelSummary ToDto(Model.PanelSummary from, List<Product> products)
        {
            // A product missing from the list leaves SupportsWyless and SupportsCloud false rather
            // than failing.
            var product = products.FirstOrDefault(p => p.ProductId == from.ProductId);
            // This lookup expects the summary's ProductId to be a key of PanelType.PanelTypes,
            // which holds for summaries fetched with SupportedProductIds.
            var family = PanelType.PanelTypes[(ProductIds)from.ProductId].PanelFamily;
            // The DTO Id is the panel's Guid, which the repository matches panelId against as
            // text.
            return new PanelSummary
            {
                Id = from.Guid,
                PanelName = from.Name,
                ProductId = (ProductIds)from.ProductId,
                ProductName = from.PanelTypeName,
                AccountNumber = from.AccountNumber,
                Contact = from.Contact,
                RomRevision = from.RomRevision,
                IpAddress = from.IpAddress,
                Port = ToPort(from.Port),
                PanelDescription = from.Description,
                StreetAddress = from.Address,
                City = from.City,
                State = from.State,
                ZipCode = from.ZipCode,
                SupportsWyless = product != null && product.SupportsWyless,
                SupportsCloud = product != null && product.SupportsCloud,
                // The US1A and US1B layouts carry a remote access flag per user.
                SupportsRemoteUserAccessEnabling = family == PanelFamily.US1A || family == PanelFamily.US1B
            };
        }
    }
}
