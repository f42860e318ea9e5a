/*
 * Exercises the A-Link PanelInfoDriver over an AlinkRepository reading a freshly seeded
 * AlinkDatabase. xUnit builds a new instance per test, so each test gets its own database files,
 * removed in Dispose. The tests cover which customers appear as panels and how parameter
 * descriptions fall back to a base panel type. They also cover where connection passcodes come
 * from, certificate-maker logins and the storing of dealer data.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AlinkPanelInfoDriver;
using CalveDor.DriverInterfaces.Exceptions;
using CalveDor.DriverInterfaces.Interfaces;
using CalveDor.DriverInterfaces.Model;
using Ixdalin.Core.Enumerations;
using Xunit;

namespace Security.Tests
{
    public class AlinkDriverTests : IDisposable
    {
        private readonly AlinkDatabase _database = new AlinkDatabase();
        private readonly AlinkRepository _repository;
        private readonly PanelInfoDriver _driver;

        public AlinkDriverTests()
        {
            _repository = new AlinkRepository(_database.ConnectionString);
            _driver = new PanelInfoDriver(_repository);
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void SummariesOfServedPanelsInService()
        {
            // Trace output is captured around the summary call to check that the connection
            // password is written masked as pwd=**** and never in clear.
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            var summaries = _driver.GetPanelSummariesForRemoteSecurityControl().OrderBy(s => s.PanelName).ToList();
            Trace.Listeners.Remove(listener);
            Assert.Contains("pwd=****", log.ToString());
            Assert.DoesNotContain("secret", log.ToString());

            // Sorted by name so the check does not depend on the driver's order; flagged customer
            // 3 and customer 5, whose type is not served, are left out.
            Assert.Equal(new[] { "Bakery AMaxE32 AMAX 2100", "Florist AMaxE32 AMAX 3000 BE", "Garage AmaxE16 AMAX 4000" },
                summaries.Select(s => s.PanelName + " " + s.ProductId + " " + s.ProductName));
            var bakery = summaries[0];
            Assert.Equal(1, bakery.Id);
            Assert.Equal("A1", bakery.AccountNumber);
            Assert.Equal("127.0.0.1", bakery.IpAddress);
            Assert.Equal(7700, bakery.Port);
            Assert.Equal("1 High St", bakery.StreetAddress);

            // A flagged customer throws NotFoundException just as an id that does not exist does.
            Assert.Equal("Garage", _driver.GetPanelSummary(4).PanelName);
            Assert.Throws<NotFoundException>(() => _driver.GetPanelSummary(3));
            Assert.Throws<NotFoundException>(() => _driver.GetPanelSummary(42));
        }

        [Fact]
        public void ParameterDescriptionFallsBackToTheBasePanelType()
        {
            // Type 36 has no description of its own, so address 2 is answered from base type 28
            // with its data size of 4; type 99 has neither and gives null.
            Assert.Equal(4, _repository.GetAlinkAddrInfo(36, 2).iDatasize);
            Assert.Null(_repository.GetAlinkAddrInfo(99, 2));
        }

        [Fact]
        public void UdpInfoCarriesThePasscodeParameter()
        {
            // The expected passcodes are the four characters at position 2 of cParameters:
            // 'xx1234yyyy' gives 1234 and 'ab5678cdef' gives 5678. Customer 4's passcode comes
            // from tabPanelMisc instead, and the same value is expected as the data lock code.
            var bakery = RpsDriverTests.Decrypt<UdpConnectionInfo>(_driver.GetUdpConnectionInfo(1));
            Assert.Equal("1234", bakery.ConnectionPasscode);
            Assert.Equal("1234", bakery.DataLockCode);
            Assert.Equal("127.0.0.1", bakery.IpAddress);
            Assert.Equal(7700, bakery.Port);
            Assert.Equal("5678", RpsDriverTests.Decrypt<UdpConnectionInfo>(_driver.GetUdpConnectionInfo(2)).ConnectionPasscode);
            Assert.Equal("4321", RpsDriverTests.Decrypt<UdpConnectionInfo>(_driver.GetUdpConnectionInfo(4)).ConnectionPasscode);
            Assert.Throws<NotFoundException>(() => _driver.GetUdpConnectionInfo(42));
            // This driver offers no TCP/TLS connection and reports that with
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => _driver.GetTcpTlsConnectionInfo(1, Mode2ConnectionUsers.FullControl));
        }

        [Fact]
        public void ValidateAsCertMaker()
        {
            // The stored name ADMIN matches "admin", so the name comparison ignores case, and the
            // name itself is not accepted as that user's password.
            Assert.True(_driver.ValidateAsCertMaker("admin", "adminpw"));
            Assert.False(_driver.ValidateAsCertMaker("ADMIN", "ADMIN"));
            Assert.True(_driver.ValidateAsCertMaker("alice", "pw1"));
            Assert.False(_driver.ValidateAsCertMaker("alice", "wrong"));
            // The third user is refused even with the right password.
            Assert.False(_driver.ValidateAsCertMaker("bob", "pw2"));

            // With the ADMIN row gone, neither its old password nor the name as password logs in.
            _database.Execute("ClientData.mdb", "DELETE FROM dicUser WHERE cUserName = 'ADMIN'");
            Assert.False(_driver.ValidateAsCertMaker("ADMIN", "ADMIN"));
            Assert.False(_driver.ValidateAsCertMaker("ADMIN", "adminpw"));
        }

        [Fact]
        public void DealerIsSavedThenRead()
        {
            // A fresh database holds no dealer.
            Assert.Throws<NotFoundException>(() => _driver.GetDealerInfo());

            _driver.SaveDealerInfo(new DealerData { Name = "Acme", PhoneNumber = "555-0100" });
            // The second save replaces the first, so only its values are read back, and an unset
            // Email stays null.
            _driver.SaveDealerInfo(new DealerData { Name = "Acme Security", PhoneNumber = "555-0101", LogoByteArray = new byte[] { 9, 8 } });

            var dealer = _driver.GetDealerInfo();
            Assert.Equal("Acme Security", dealer.Name);
            Assert.Equal("555-0101", dealer.PhoneNumber);
            Assert.Null(dealer.Email);
            Assert.Equal(new byte[] { 9, 8 }, dealer.LogoByteArray);
        }
    }
}
