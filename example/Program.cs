// The library's one short example:
//   dotnet run --project example -- <RPS|ALink> "<connection string>" [panelId]
// prints the supported products, the dealer and the panel summaries; with a panel id it prints
// the panel's connections and users, then creates an RSC certificate and writes it to
// "<panel name>.brmcrt" in the current folder.
using System;
using System.IO;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.Enumerations;

internal static class Program
{
    private static int Main(string[] args)
    {
        // Too few arguments exit with 2, kept apart from 1, which the catch below returns for any
        // failure at run time.
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: <RPS|ALink> \"<connection string>\" [panelId]");
            return 2;
        }
        try
        {
            // The parse ignores case, so "rps" or "alink" work. An unknown name throws
            // ArgumentException, which the catch turns into exit code 1.
            var panelSystem = (PanelSystems)Enum.Parse(typeof(PanelSystems), args[0], true);
            IBuilder builder = new Builder(panelSystem, args[1], "Example");

            Console.WriteLine("Supported products:");
            builder.GetSupportedProducts().ForEach(p => Console.WriteLine("  " + p));
            var dealer = builder.GetDealerInfo();
            Console.WriteLine("Dealer: {0}, {1}", dealer.Name, dealer.PhoneNumber);
            Console.WriteLine("Panels:");
            builder.GetSummaries().ForEach(s => Console.WriteLine("  {0}: {1} ({2}) {3}:{4}", s.Id, s.PanelName, s.ProductId, s.IpAddress, s.Port));
            // With no panel id the run ends after the listings and returns success.
            if (args.Length < 3)
            {
                return 0;
            }

            var panelId = args[2];
            // The same profile value goes both to the detail query and to the certificate
            // parameters, so the readiness read here matches the certificate that is asked for.
            var profile = ProfileType.RscProfile;
            var detail = builder.GetPanelDetail(panelId, profile.Mode2ConnectionUser);
            Console.WriteLine("Panel {0}:", detail.PanelName);
            Print("Network", detail.Connections.NetworkSupport);
            Print("Cellular", detail.Connections.WylessSupport);
            Print("Cloud", detail.Connections.CloudSupport);
            Console.WriteLine("Users:");
            builder.GetPanelUsers(panelId).ForEach(u => Console.WriteLine("  " + u));

            // Each connection is enabled only when Ready holds for it. The certificate is valid
            // from today for one year.
            var response = builder.CreateCertificate(panelId, new CertificateParameters
            {
                CertificateType = profile.ProfileTypeId,
                Mode2ConnectionUser = profile.Mode2ConnectionUser,
                EnableNetworkConnection = Ready(detail.Connections.NetworkSupport),
                EnableWylessConnection = Ready(detail.Connections.WylessSupport),
                EnableCloudConnection = Ready(detail.Connections.CloudSupport),
                EffectiveDate = DateTime.Today,
                ExpirationDate = DateTime.Today.AddYears(1)
            });
            // The file is named after the panel name that the response returns and lands in the
            // current folder. WriteAllBytes replaces any earlier file of that name.
            var file = response.PanelName + ".brmcrt";
            File.WriteAllBytes(file, response.Certificate);
            Console.WriteLine("Certificate written to {0} ({1} bytes)", file, response.Certificate.Length);
            return 0;
        }
        catch (Exception ex)
        {
            // Only one level of inner exception is shown, joined to the outer message with a
            // colon.
            Console.Error.WriteLine(ex.InnerException == null ? ex.Message : ex.Message + ": " + ex.InnerException.Message);
            return 1;
        }
    }

    /// <summary>
    /// A connection counts as ready only when the panel supports it and no required information is
    /// missing.
    /// </summary>
    private static bool Ready(ConnectionSupport support)
    {
        return support.IsSupportedByPanel && support.HasRequiredInfomation;
    }

    private static void Print(string name, ConnectionSupport support)
    {
        // The "missing" suffix appears only when at least one item is listed.
        Console.WriteLine("  {0}: supported {1}, ready {2}{3}", name, support.IsSupportedByPanel, support.HasRequiredInfomation,
            support.MissingInformation.Count == 0 ? "" : ", missing " + string.Join(", ", support.MissingInformation));
    }
}
