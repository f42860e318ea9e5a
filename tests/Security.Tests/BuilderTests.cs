/*
 * Runs the public Builder for both panel systems, RPS and A-Link, each over its own freshly seeded
 * database. It checks panel summaries and details, per-connection support with codes for missing
 * information, panel users, certificate creation and its refusals, dealer data and supported
 * products. Each Builder gets its database's connection string and the hosting system name
 * "Tests", which comes back in certificate responses. xUnit makes a new instance per test, and
 * both databases are deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FluentValidation;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.Api.Exceptions;
using Ixdalin.Core.Enumerations;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Builder over the real drivers, made through PanelInfoDriverFactory.
    /// </summary>
    public class BuilderTests : IDisposable
    {
        private readonly RpsDatabase _rpsDatabase = new RpsDatabase();
        private readonly AlinkDatabase _alinkDatabase = new AlinkDatabase();
        private readonly Builder _rps;
        private readonly Builder _alink;

        public BuilderTests()
        {
            _rps = new Builder(PanelSystems.RPS, _rpsDatabase.ConnectionString, "Tests");
            _alink = new Builder(PanelSystems.ALink, _alinkDatabase.ConnectionString, "Tests");
        }

        public void Dispose()
        {
            _rpsDatabase.Dispose();
            _alinkDatabase.Dispose();
        }

        /// <summary>
        /// Builds an RSC request for full control, valid from today for one year, with one
        /// authorized panel user; only the three connection switches vary.
        /// </summary>
        private static CertificateParameters Parameters(bool network, bool wyless, bool cloud)
        {
            return new CertificateParameters
            {
                CertificateType = ProfileType.RscProfile.ProfileTypeId,
                Mode2ConnectionUser = Mode2ConnectionUsers.FullControl,
                EnableNetworkConnection = network,
                EnableWylessConnection = wyless,
                EnableCloudConnection = cloud,
                EffectiveDate = DateTime.Today,
                ExpirationDate = DateTime.Today.AddYears(1),
                AuthorizedPanelUsers = new List<User> { new User { UserIndex = 1, UserName = "Alice" } }
            };
        }

        /// <summary>
        /// Renders support as "supported ready codes"; with no missing codes the join is empty, so
        /// a ready connection reads "True True " with a trailing space.
        /// </summary>
        private static string Codes(ConnectionSupport support)
        {
            return support.IsSupportedByPanel + " " + support.HasRequiredInfomation + " " + string.Join(",", support.MissingInformation);
        }

        [Fact]
        public void GetSummaries()
        {
            var rps = _rps.GetSummaries();
            // RPS panel P2 is not offered, and GetSummary answers null for it rather than
            // throwing.
            Assert.Equal(new object[] { "P1", "P3" }, rps.Select(s => s.Id));
            Assert.Equal(ProductIds.B5512, rps[0].ProductId);
            Assert.Equal("Warehouse", _rps.GetSummary("P3").PanelName);
            Assert.Null(_rps.GetSummary("P2"));

            var alink = _alink.GetSummaries().OrderBy(s => s.PanelName).ToList();
            // Ids are strings for RPS and integers for A-Link, so both are compared as objects;
            // A-Link customers 3 and 5 are absent.
            Assert.Equal(new object[] { 1, 2, 4 }, alink.Select(s => s.Id));
            Assert.False(alink[0].SupportsWyless);
        }

        [Fact]
        public void GetPanelDetailOfReadyPanels()
        {
            // Panel P1 is ready on all three connections, while A-Link customer 1 has only network
            // and cannot enable users on the panel remotely.
            var shop = _rps.GetPanelDetail("P1", Mode2ConnectionUsers.FullControl);
            Assert.Equal("Shop", shop.PanelName);
            Assert.True(shop.SupportsRemoteEnableUserOnPanel);
            Assert.Equal("True True ", Codes(shop.Connections.NetworkSupport));
            Assert.Equal("True True ", Codes(shop.Connections.WylessSupport));
            Assert.Equal("True True ", Codes(shop.Connections.CloudSupport));

            var bakery = _alink.GetPanelDetail(1, Mode2ConnectionUsers.FullControl);
            Assert.False(bakery.SupportsRemoteEnableUserOnPanel);
            Assert.Equal("True True ", Codes(bakery.Connections.NetworkSupport));
            Assert.Equal("False False ", Codes(bakery.Connections.WylessSupport));

            // Unlike GetSummary, GetPanelDetail throws EntityNotFoundException for an unknown id.
            Assert.Throws<EntityNotFoundException>(() => _rps.GetPanelDetail("nope", Mode2ConnectionUsers.FullControl));
        }

        [Fact]
        public void GetPanelDetailNamesWhatIsMissing()
        {
            var warehouse = _rps.GetPanelDetail("P3", Mode2ConnectionUsers.FullControl);
            // Missing codes come in the order shown, IP before port; a connection the panel does
            // not support reports no codes at all.
            Assert.Equal("True False NetworkIpMissing,NetworkPortMissing", Codes(warehouse.Connections.NetworkSupport));
            Assert.Equal("False False ", Codes(warehouse.Connections.CloudSupport));

            // Clearing the cloud token and all proxy data leaves cloud and Wyless supported but
            // not ready, each naming what is gone; GetConnections is called here for the view-only
            // user.
            _rpsDatabase.Execute("UPDATE Panels SET CloudToken = NULL WHERE Guid = 'P1'; DELETE FROM ProxyConnectionData;");
            var shop = _rps.GetConnections("P1", Mode2ConnectionUsers.Viewonly);
            Assert.Equal("True False CloudTokenMissing", Codes(shop.CloudSupport));
            Assert.Equal("True False WylessIpMissing,WylessPortMissing", Codes(shop.WylessSupport));

            // Removing customer 1's address, blanking its passcode characters and writing
            // 'disabled' into customer 4's panel parameter drive the A-Link network checks below.
            _alinkDatabase.Execute("ClientData.mdb", @"UPDATE tabCustomer SET cRemoteAddress = NULL, cParameters = 'xx    yyyy' WHERE iCustomerID = 1;
                UPDATE tabPanelMisc SET cContent = 'disabled' WHERE iCustomerID = 4;");
            // A blank passcode counts as missing for both the data lock and the connection
            // passcode, listed after the missing IP; a disabled remote connection is reported with
            // that one code.
            Assert.Equal("True False NetworkIpMissing,NetworkDataLockMissing,NetworkConnectionPasscodeMissing", Codes(_alink.DetermineNetworkSupport(1, Mode2ConnectionUsers.FullControl)));
            Assert.Equal("True False RemoteConnectionDisabled", Codes(_alink.DetermineNetworkSupport(4, Mode2ConnectionUsers.FullControl)));
        }

        [Fact]
        public void GetPanelUsers()
        {
            // RPS users carry their remote-access flag, and the A-Link builder returns no panel
            // users.
            Assert.Equal(new[] { "1 Alice True", "3 Bob False" }, _rps.GetPanelUsers("P1").Select(u => u.UserIndex + " " + u.UserName + " " + u.RemoteAccessEnabled));
            Assert.Empty(_alink.GetPanelUsers(1));
        }

        [Fact]
        public void CreateCertificate()
        {
            // A dealer must be saved before a certificate can be created, as the refusal test
            // shows.
            _rps.SaveDealer(new DealerInfo { Name = "Acme", PhoneNumber = "555-0100" });

            var response = _rps.CreateCertificate("P1", Parameters(true, true, true));
            Assert.Equal("Shop", response.PanelName);
            Assert.Equal(ProductIds.B5512, response.ProductId);
            Assert.Equal("REMOTE_CONTROL", response.CertificateType);
            Assert.Equal("Tests", response.BuilderInfo.HostingSystem);
            Assert.True(response.NetworkConnectionAllowed && response.WylessConnectionCollectionAllowed && response.IntrusionCloudConnectionAllowed);
            Assert.Equal("127.0.0.1", response.NetworkConnectionPanelIpAddress);
            Assert.Equal(7700, response.NetworkConnectionPanelPort);
            Assert.Equal("127.0.0.2", response.WylessConnectionPanelIpAddress);
            Assert.Equal("cloud-1", response.IntrusionCloudConnectionDeviceIdentifier);
            Assert.Equal("Alice", response.AuthorizedUsers.Single().UserName);
            // The test expects the certificate bytes to fill whole 16-byte blocks.
            Assert.NotEmpty(response.Certificate);
            Assert.Equal(0, response.Certificate.Length % 16);

            // Connections left off in the request are reported as not allowed, and their panel
            // address fields stay null.
            var networkOnly = _rps.CreateCertificate("P1", Parameters(true, false, false));
            Assert.True(networkOnly.NetworkConnectionAllowed);
            Assert.False(networkOnly.WylessConnectionCollectionAllowed || networkOnly.IntrusionCloudConnectionAllowed);
            Assert.Null(networkOnly.WylessConnectionPanelIpAddress);

            // Each builder has its own database, so the A-Link dealer is saved separately.
            _alink.SaveDealer(new DealerInfo { Name = "Acme", PhoneNumber = "555-0100" });
            var bakery = _alink.CreateCertificate(1, Parameters(true, false, false));
            Assert.True(bakery.NetworkConnectionAllowed);
            Assert.Equal(7700, bakery.NetworkConnectionPanelPort);
        }

        [Fact]
        public void CreateCertificateRefusesBadRequests()
        {
            // A request with no connection enabled, or with a range wholly in the past, fails
            // validation and throws ValidationException directly, not wrapped.
            var none = Parameters(false, false, false);
            Assert.Throws<ValidationException>(() => _rps.CreateCertificate("P1", none));
            var expired = Parameters(true, false, false);
            expired.EffectiveDate = DateTime.Today.AddDays(-10);
            expired.ExpirationDate = DateTime.Today.AddDays(-1);
            Assert.Throws<ValidationException>(() => _rps.CreateCertificate("P1", expired));

            // Lookup failures during creation come wrapped in CreateCertificateException, and the
            // inner EntityNotFoundException names the missing type: PanelSummary for an unknown
            // panel.
            var ex = Assert.Throws<CreateCertificateException>(() => _rps.CreateCertificate("nope", Parameters(true, false, false)));
            var notFound = Assert.IsType<EntityNotFoundException>(ex.InnerException);
            Assert.Equal(typeof(PanelSummary), notFound.EntityType);

            // P1 exists, but no dealer was saved in this test, so the inner exception names
            // DealerInfo.
            ex = Assert.Throws<CreateCertificateException>(() => _rps.CreateCertificate("P1", Parameters(true, false, false)));
            Assert.Equal(typeof(DealerInfo), Assert.IsType<EntityNotFoundException>(ex.InnerException).EntityType);
        }

        [Fact]
        public void DealerInfo()
        {
            Assert.Throws<EntityNotFoundException>(() => _alink.GetDealerInfo());
            // Saving a dealer without a phone number throws ArgumentException.
            Assert.Throws<ArgumentException>(() => _rps.SaveDealer(new DealerInfo { Name = "Acme" }));

            _rps.SaveDealer(new DealerInfo { Name = "Acme", PhoneNumber = "555-0100", Email = "sales@acme.invalid" });
            var dealer = _rps.GetDealerInfo();
            Assert.Equal("sales@acme.invalid", dealer.Email);
            // With no logo saved, the dealer's logo must be the very object GetDefaultDealerLogo
            // returns, as Assert.Same requires.
            Assert.Same(_rps.GetDefaultDealerLogo(), dealer.Logo);

            _rps.SaveDealer(new DealerInfo { Name = "Acme", PhoneNumber = "555-0100", Logo = new Bitmap(4, 3) });
            // A saved logo is read back with its own size.
            Assert.Equal(new Size(4, 3), _rps.GetDealerInfo().Logo.Size);
        }

        [Fact]
        public void GetSupportedProductsAndDefaultLogo()
        {
            // Products come in this order, and the first RPS product supports cloud.
            Assert.Equal(new[] { ProductIds.B5512, ProductIds.B8512 }, _rps.GetSupportedProducts().Select(p => p.ProductId));
            Assert.True(_rps.GetSupportedProducts()[0].SupportsCloud);
            Assert.Equal(new[] { ProductIds.AmaxE16, ProductIds.AMaxE32 }, _alink.GetSupportedProducts().Select(p => p.ProductId));

            var logo = _alink.GetDefaultDealerLogo();
            Assert.Equal(new Size(120, 60), logo.Size);
        }

        [Fact]
        public void ProfileTypesHaveValuesOfTheirOwn()
        {
            // Scans the assembly that declares ProfileType, so the duplicate Shape ids in this
            // test assembly do not affect it; it throws if profile types of one family share an
            // id.
            global::Enumerations.Enumeration.AssertEnumerationsAreValid(typeof(ProfileType).Assembly);
        }
    }
}
