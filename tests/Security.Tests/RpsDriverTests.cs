/*
 * Exercises PanelInfoDriver against the seeded RpsDatabase, checking what it reads from the tables
 * and from the stored configuration image. xUnit makes a new class instance for each test, so
 * every test gets its own database file, which Dispose deletes afterward. The driver returns
 * connection details as encrypted strings; Decrypt turns them back into typed objects so their
 * fields can be compared with the seed data.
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
using Rps.PanelInfoDriver;
using ServiceStack;
using Xunit;

namespace Security.Tests
{
    public class RpsDriverTests : IDisposable
    {
        private readonly RpsDatabase _database = new RpsDatabase();
        private readonly PanelInfoDriver _driver;

        public RpsDriverTests()
        {
            _driver = new PanelInfoDriver(new RpsRepository(_database.ConnectionString));
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        internal static T Decrypt<T>(string encrypted)
        {
            // RijndaelCryptographer decrypts the text, and ServiceStack's FromJson then parses the
            // resulting JSON into T.
            return new RijndaelCryptographer(new byte[32], new byte[16]).Decrypt(encrypted).FromJson<T>();
        }

        [Fact]
        public void SummariesKeepOnlySupportedProducts()
        {
            var summaries = _driver.GetPanelSummariesForRemoteSecurityControl();

            // P2 uses product 13, which the driver leaves out, so only Shop and Warehouse remain,
            // in that order.
            Assert.Equal(new[] { "Shop", "Warehouse" }, summaries.Select(s => s.PanelName));
            var shop = summaries[0];
            Assert.Equal("P1", shop.Id);
            Assert.Equal(ProductIds.B5512, shop.ProductId);
            Assert.Equal("B5512 US1B", shop.ProductName);
            Assert.Equal("127.0.0.1", shop.IpAddress);
            Assert.Equal(7700, shop.Port);
            Assert.Equal("1 Main St", shop.StreetAddress);
            Assert.True(shop.SupportsWyless && shop.SupportsCloud && shop.SupportsRemoteUserAccessEnabling);
            // Warehouse has a NULL CloudId and a product row whose flags are both 0.
            Assert.False(summaries[1].SupportsCloud);

            Assert.Equal("Warehouse", _driver.GetPanelSummary("P3").PanelName);
            // P2 exists in the table but is unsupported, so it raises the same NotFoundException
            // as an unknown id.
            Assert.Throws<NotFoundException>(() => _driver.GetPanelSummary("P2"));
            Assert.Throws<NotFoundException>(() => _driver.GetPanelSummary("nope"));

            var added = new Rps.PanelInfoDriver.Model.PanelSummary { IpAddress = "127.0.0.1", Port = "7700" };
            Assert.Equal("127.0.0.1,7700,", added.TempPassCode);
        }

        [Fact]
        public void ConnectionInfosDecryptToThePanelsData()
        {
            // The passcode depends on the user: FullControl and Custom get APP3, Viewonly gets
            // AUTO2, and the UDP info gets RPS1. The timeout of 30 is the third field of
            // TempPassCode.
            var full = Decrypt<TcpTlsConnectionInfo>(_driver.GetTcpTlsConnectionInfo("P1", Mode2ConnectionUsers.FullControl));
            Assert.Equal("APP3", full.ConnectionPasscode);
            Assert.Equal("127.0.0.1", full.IpAddress);
            Assert.Equal(7700, full.Port);
            Assert.Equal(30, full.TimeoutSeconds);
            Assert.Equal("AUTO2", Decrypt<TcpTlsConnectionInfo>(_driver.GetTcpTlsConnectionInfo("P1", Mode2ConnectionUsers.Viewonly)).ConnectionPasscode);
            Assert.Equal("APP3", Decrypt<TcpTlsConnectionInfo>(_driver.GetTcpTlsConnectionInfo("P1", Mode2ConnectionUsers.Custom)).ConnectionPasscode);

            // The Wyless address comes from P1's ProxyConnectionData row, not from TempPassCode.
            var wyless = Decrypt<WylessConnectionInfo>(_driver.GetWylessConnectionInfo("P1", Mode2ConnectionUsers.FullControl));
            Assert.Equal("127.0.0.2", wyless.IpAddress);
            Assert.Equal(7701, wyless.Port);
            // P3 has no proxy row, which yields a null address rather than an exception.
            Assert.Null(Decrypt<WylessConnectionInfo>(_driver.GetWylessConnectionInfo("P3", Mode2ConnectionUsers.FullControl)).IpAddress);

            var cloud = Decrypt<CloudConnectionInfo>(_driver.GetCloudConnectionInfo("P1", Mode2ConnectionUsers.Viewonly));
            Assert.Equal("cloud-1", cloud.PanelCloudId);
            Assert.Equal("token-1", cloud.PanelCloudToken);
            // The override URI is the single row of the WebServices table.
            Assert.Equal("https://cloud.invalid/override", cloud.CloudUriOverride);
            Assert.Equal("AUTO2", cloud.ConnectionPasscode);

            var udp = Decrypt<UdpConnectionInfo>(_driver.GetUdpConnectionInfo("P1"));
            Assert.Equal("RPS1", udp.ConnectionPasscode);
            // DataLockId 5 is returned as the string "5".
            Assert.Equal("5", udp.DataLockCode);

            Assert.Throws<NotSupportedException>(() => _driver.GetDiffieHellmanConnectionInfo("P1", Mode2ConnectionUsers.FullControl));
            Assert.Throws<NotFoundException>(() => _driver.GetTcpTlsConnectionInfo("nope", Mode2ConnectionUsers.FullControl));
        }

        [Fact]
        public void EligibleUsersAndEntitiesComeFromTheImage()
        {
            var users = _driver.GetPanelUsersEligibleForRemoteSecurityApplication("P1");
            // Only records 1 and 3 were taken out of the 0xFF state, so only those users are
            // listed. Alice's flag byte 37 is 1 and Bob's is 0.
            Assert.Equal(new[] { "1 Alice True", "3 Bob False" }, users.Select(u => u.UserIndex + " " + u.Name + " " + u.RemoteAccessEnabled));

            var entities = _driver.GetPanelEntities("P1", new List<EntityTypes> { EntityTypes.ValidArea, EntityTypes.ValidDoor, EntityTypes.ValidOutput });
            // The counts include unnamed entities, because the image names only one area, one door
            // and one output.
            Assert.Equal(6, entities.Count(e => e.EntityType == EntityTypes.ValidArea));
            Assert.Equal(4, entities.Count(e => e.EntityType == EntityTypes.ValidDoor));
            Assert.Equal(96, entities.Count(e => e.EntityType == EntityTypes.ValidOutput));
            Assert.Contains(entities, e => e.EntityType == EntityTypes.ValidArea && e.EntityId == 1 && e.EntityName == "Lobby");
            Assert.Contains(entities, e => e.EntityType == EntityTypes.ValidDoor && e.EntityId == 1 && e.EntityName == "Front");
            Assert.Contains(entities, e => e.EntityType == EntityTypes.ValidOutput && e.EntityId == 2 && e.EntityName == "Siren");
            // Asking for one type returns only that type.
            Assert.All(_driver.GetPanelEntities("P1", new List<EntityTypes> { EntityTypes.ValidDoor }), e => Assert.Equal(EntityTypes.ValidDoor, e.EntityType));
        }

        [Fact]
        public void DealerIsSavedThenReadBack()
        {
            // The seed data has no dealer, so reading before any save throws.
            Assert.Throws<NotFoundException>(() => _driver.GetDealerInfo());

            _driver.SaveDealerInfo(new DealerData { Name = "Acme", PhoneNumber = "555-0100", Email = "a@acme.invalid", LogoByteArray = new byte[] { 1, 2, 3 } });
            // The second save replaces the whole first record: it sets no Email, so Email reads
            // back null rather than the earlier address.
            _driver.SaveDealerInfo(new DealerData { Name = "Acme Security", PhoneNumber = "555-0101", LogoByteArray = new byte[] { 4 } });

            var dealer = _driver.GetDealerInfo();
            Assert.Equal("Acme Security", dealer.Name);
            Assert.Equal("555-0101", dealer.PhoneNumber);
            Assert.Null(dealer.Email);
            Assert.Equal(new byte[] { 4 }, dealer.LogoByteArray);
        }

        [Fact]
        public void ProductsAndCertMakerValidation()
        {
            // Product 13 is in the Products table but is not listed; the two supported products
            // come back ordered 8, then 10.
            Assert.Equal(new[] { "8 True True", "10 False False" },
                _driver.GetSupportedProducts().Select(p => p.ProductId + " " + p.SupportsWyless + " " + p.SupportsCloud));

            // Both the password and the operator's level count: clerk's correct password still
            // fails at level 1, while installer at level 5 passes.
            Assert.True(_driver.ValidateAsCertMaker("installer", "secret"));
            Assert.False(_driver.ValidateAsCertMaker("installer", "wrong"));
            Assert.False(_driver.ValidateAsCertMaker("clerk", "pw"));
            Assert.False(_driver.ValidateAsCertMaker("nobody", "secret"));
        }
    }
}
