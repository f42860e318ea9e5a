/*
 * Serves A-Link panel data to the certificate builder through IPanelInfoDriver, reading everything
 * through the injected IAlinkRepository. Panel lookups convert the object panel id to an int and
 * take a returned Id of 0 as a missing panel, raising NotFoundException. UDP connection info is
 * built from the panel record and its passcode parameter, serialized to JSON and returned
 * encrypted. The Diffie-Hellman, TCP/TLS, cellular and cloud connection kinds throw
 * NotSupportedException, and the user and entity queries return empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlinkPanelInfoDriver.ALinkModel;
using CalveDor.DriverInterfaces.Crytography;
using CalveDor.DriverInterfaces.Enumerations;
using CalveDor.DriverInterfaces.Exceptions;
using CalveDor.DriverInterfaces.Interfaces;
using CalveDor.DriverInterfaces.Model;
using Ixdalin.Core.Enumerations;
using ServiceStack;

namespace AlinkPanelInfoDriver
{
    /// <summary>
    /// The A-Link panel-data driver. A-Link panels (AMAX E) are reached over UDP only; A-Link keeps
    /// no users or entities for remote applications.
    /// </summary>
    public class PanelInfoDriver : IPanelInfoDriver
    {
        /// <summary>
        /// The two AMAX E products, ids 32 and 33, are fixed here and not read from the database;
        /// every summary query filters on them.
        /// </summary>
        private static readonly List<Product> SupportedProducts = new List<Product>
        {
            new Product { ProductId = (int)ProductIds.AmaxE16, Name = "AMAX E16" },
            new Product { ProductId = (int)ProductIds.AMaxE32, Name = "AMAX E32" }
        };

        private readonly IAlinkRepository _repository;
        private readonly ICryptographer _cryptographer = new RijndaelCryptographer(new byte[32], new byte[16]);

        public PanelInfoDriver(IAlinkRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Built anew on each read, giving [32, 33] in list order.
        /// </summary>
        private static List<int> SupportedProductIds
        {
            get { return SupportedProducts.Select(p => p.ProductId).ToList(); }
        }

        public List<PanelSummary> GetPanelSummariesForRemoteSecurityControl()
        {
            return _repository.GetPanelSummaries(SupportedProductIds).ConvertAll(s => s.ToDto());
        }

        public PanelSummary GetPanelSummary(object panelId)
        {
            // Convert.ToInt32 accepts an int or numeric text such as "12"; other text throws
            // FormatException before the repository is asked.
            var summary = _repository.GetPanelSummary(SupportedProductIds, Convert.ToInt32(panelId));
            // An Id of 0 is taken to mean no matching panel.
            if (summary.Id == 0)
            {
                throw new NotFoundException(string.Format("No panel with id {0}", panelId));
            }
            return summary.ToDto();
        }

        public List<Product> GetSupportedProducts()
        {
            return SupportedProducts.ConvertAll(p => p.ConvertTo<Product>());
        }

        public bool ValidateAsCertMaker(string username, string password)
        {
            return _repository.ValidateAsCertMaker(username, password);
        }

        /// <summary>
        /// The panel has no lock other than its passcode, so the passcode is also the data lock.
        /// </summary>
        public string GetUdpConnectionInfo(object panelId)
        {
            // Same lookup rules as GetPanelSummary: the id must convert to an int, and an Id of 0
            // means not found.
            var info = _repository.GetPanelInfo(Convert.ToInt32(panelId));
            if (info.Id == 0)
            {
                throw new NotFoundException(string.Format("No panel with id {0}", panelId));
            }
            // GetParameter returns null when the address has no description or lies past the map
            // text, and that null then goes into both passcode fields.
            var passcode = GetParameter(info, info.PasscodeAddress);
            return _cryptographer.Encrypt(new UdpConnectionInfo
            {
                PanelId = panelId,
                ConnectionPasscode = passcode,
                DataLockCode = passcode,
                IpAddress = info.IpAddress,
                Port = info.Port
            }.ToJson());
        }

        public string GetDiffieHellmanConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            // Callers must use GetUdpConnectionInfo; the four other connection kinds all throw.
            throw new NotSupportedException("A-Link panels do not offer Diffie-Hellman connections");
        }

        public string GetTcpTlsConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            throw new NotSupportedException("A-Link panels do not offer TCP/TLS connections");
        }

        public string GetWylessConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            throw new NotSupportedException("A-Link panels do not offer cellular connections");
        }

        public string GetCloudConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser)
        {
            throw new NotSupportedException("A-Link panels do not offer cloud connections");
        }

        public List<PanelUser> GetPanelUsersEligibleForRemoteSecurityApplication(object panelId)
        {
            return new List<PanelUser>();
        }

        public List<PanelEntity> GetPanelEntities(object panelId, List<EntityTypes> entityTypes)
        {
            return new List<PanelEntity>();
        }

        public DealerData GetDealerInfo()
        {
            var dealer = _repository.GetDealer();
            // Only a dealer with both Name and PhoneNumber null counts as missing; one with just a
            // name or just a phone number is returned.
            if (dealer.Name == null && dealer.PhoneNumber == null)
            {
                throw new NotFoundException("No dealer in the A-Link database");
            }
            return dealer;
        }

        public void SaveDealerInfo(DealerData dealer)
        {
            _repository.SaveDealer(dealer);
        }

        /// <summary>
        /// The parameter at an address: its size of characters of the parameter map from the
        /// address, or, at or past the map's length, the panel's virtual value there.
        /// </summary>
        private string GetParameter(ALinkPanelInfo info, int address)
        {
            // The description's iDatasize gives the parameter's width; with no description the
            // parameter is null, even for an address that would be virtual.
            var description = _repository.GetAlinkAddrInfo(info.AlinkPanelType, address);
            if (description == null)
            {
                return null;
            }
            // ParaMapLen, not the text's length, decides between the map and the virtual value;
            // with ParaMapLen 100, an address of 100 or more asks the repository with the panel's
            // Id.
            if (address >= info.ParaMapLen)
            {
                return _repository.GetPanelVirtualParameterValue(info.Id, address);
            }
            // A null map is treated as empty, so any address under ParaMapLen then gives null.
            var map = info.ParaMapData ?? string.Empty;
            // Example: map "0123456789", address 8, iDatasize 4 gives Min(4, 2) = 2 characters,
            // "89"; address 4 gives "4567"; address 12 gives null.
            return address >= map.Length ? null : map.Substring(address, Math.Min(description.iDatasize, map.Length - address));
        }
    }
}
