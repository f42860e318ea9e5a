/*
 * Checks four behaviours by building the model objects directly: certificate naming, the file
 * persister archiving earlier certificates, dealer conversion without a logo, and date span
 * arithmetic. The assembly attribute stops test classes from running in parallel. The persister
 * fact deletes and recreates an "Other Certificates" folder under the user's Personal folder, so
 * it changes files outside the test output.
 */
using System;
using System.IO;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.AutoMapper;
using Ixdalin.CertMakerComponent.CustomControl.Model;
using Ixdalin.CertMakerComponent.CustomControl.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.CustomControl.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// The three connection flags are set on the same response before every call, so one
        /// response object serves all the asserts. The cellular flag is
        /// WylessConnectionCollectionAllowed.
        /// </summary>
        private static string Name(CertificateResponse response, bool cloud, bool network, bool cellular)
        {
            response.IntrusionCloudConnectionAllowed = cloud;
            response.NetworkConnectionAllowed = network;
            response.WylessConnectionCollectionAllowed = cellular;
            return new CertificateNamer(response).GenerateCertificateName();
        }

        [Fact]
        public void CertificateNamer()
        {
            var response = new CertificateResponse { PanelName = "Shop" };
            // A response with no authorized users gets the "MultiUser" prefix, as one with two
            // users does further down. No allowed connection gives "None".
            Assert.Equal("MultiUser_Shop_None", Name(response, false, false, false));

            response.AuthorizedUsers.Add(new User { UserName = "Alice" });
            Assert.Equal("Alice_Shop_Cloud", Name(response, true, false, false));
            Assert.Equal("Alice_Shop_Network", Name(response, false, true, false));
            Assert.Equal("Alice_Shop_Cell", Name(response, false, false, true));
            // Network and cellular together give "MultiConnect" whether or not cloud is also
            // allowed.
            Assert.Equal("Alice_Shop_MultiConnect", Name(response, false, true, true));
            Assert.Equal("Alice_Shop_MultiConnect", Name(response, true, true, true));

            response.AuthorizedUsers.Add(new User { UserName = "Bob" });
            Assert.Equal("MultiUser_Shop_Network", Name(response, false, true, false));
        }

        [Fact]
        public void CertificateFilePersisterArchivesEarlierFiles()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Other Certificates");
            // The folder is emptied first, so files from an earlier run cannot change what
            // GetFiles returns.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Old_Shop_Network.brmcrt"), "old");

            new CertificateFilePersister(folder).SaveCertificate(new byte[] { 1, 2, 3 }, "Alice_Shop_Network");

            // The earlier certificate is moved unchanged into an "archives" subfolder. GetFiles
            // lists only top-level files, so the new certificate, saved with ".brmcrt" appended to
            // its name, must be the only file left.
            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "archives", "Old_Shop_Network.brmcrt")));
            Assert.Equal(new[] { Path.Combine(folder, "Alice_Shop_Network.brmcrt") }, Directory.GetFiles(folder));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, "Alice_Shop_Network.brmcrt")));

            // This is the path of the file just written, so using it as the folder must make the
            // save fail. The failure surfaces as PersistCertificateException wrapping the
            // underlying error.
            var notAFolder = Path.Combine(folder, "Alice_Shop_Network.brmcrt");
            var ex = Assert.Throws<PersistCertificateException>(() => new CertificateFilePersister(notAFolder).SaveCertificate(new byte[1], "x"));
            Assert.NotNull(ex.InnerException);
        }

        [Fact]
        public void DealerWithoutLogoConvertsForSaving()
        {
            // A dealer with no logo converts with a null logo array instead of throwing.
            Assert.Null(new DealerInfo { Name = "Acme", PhoneNumber = "555-0100" }.ToDto().LogoByteArray);
        }

        private static string Span(DateTime from, DateTime to, bool inclusive)
        {
            var span = new DateSpan();
            span.DateDifference(from, to, inclusive);
            return span.ToString();
        }

        [Fact]
        public void DateSpanBorrowsDaysAndMonths()
        {
            // 31 January to 1 March 2021 borrows across February and gives 1 month 1 day. The
            // second case passes the later date first and still gives a positive span.
            Assert.Equal("0 Years, 1 Month, 1 Day", Span(new DateTime(2021, 1, 31), new DateTime(2021, 3, 1), false));
            Assert.Equal("0 Years, 2 Months, 25 Days", Span(new DateTime(2021, 2, 5), new DateTime(2020, 11, 10), false));
            // The span runs from 10 February to 5 March. In leap year 2024 February has 29 days,
            // so 19 + 5 = 24 days. In 2023 it has 28 days, so 18 + 5 = 23.
            Assert.Equal("0 Years, 0 Months, 24 Days", Span(new DateTime(2024, 2, 10), new DateTime(2024, 3, 5), false));
            Assert.Equal("0 Years, 0 Months, 23 Days", Span(new DateTime(2023, 2, 10), new DateTime(2023, 3, 5), false));
            // Inclusive counting adds the end day, so exactly one year becomes 1 year 1 day. A
            // count of 1 uses the singular labels.
            Assert.Equal("1 Year, 0 Months, 1 Day", Span(new DateTime(2026, 6, 1), new DateTime(2027, 6, 1), true));
        }
    }
}
