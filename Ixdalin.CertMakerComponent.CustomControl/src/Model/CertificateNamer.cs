/*
 * Builds a certificate name of the form user_panel_connection from a CertificateResponse;
 * ProfileWizardViewModel uses it as the saved file's name.
 */
using System.Linq;
using Ixdalin.CertMakerComponent.Api;

namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public class CertificateNamer : ICertificateNameGenerator
    {
        private readonly CertificateResponse _certificateResponse;

        public CertificateNamer(CertificateResponse certificateResponse)
        {
            _certificateResponse = certificateResponse;
        }

        public string GenerateCertificateName()
        {
            // With exactly one authorized user, that user's name is used; zero users or several
            // users give "MultiUser".
            var user = _certificateResponse.AuthorizedUsers.Count == 1 ? _certificateResponse.AuthorizedUsers.First().UserName : "MultiUser";
            var accountName = _certificateResponse.PanelName;
            // Counts how many of the three connection flags are set, giving a value from 0 to 3.
            var howManyAreTrue = Support.SupportUtilities.CountTrue(_certificateResponse.IntrusionCloudConnectionAllowed,
                _certificateResponse.NetworkConnectionAllowed, _certificateResponse.WylessConnectionCollectionAllowed);
            string connectionStatement = "Unknown";
            // Two or three connections collapse to "MultiConnect"; with exactly one, the flag that
            // is set picks the label.
            if (howManyAreTrue > 1)
            {
                connectionStatement = "MultiConnect";
            }
            else
                switch (howManyAreTrue)
                {
                    case 0:
                        connectionStatement = "None";
                        break;
                    case 1:
                        if (_certificateResponse.IntrusionCloudConnectionAllowed)
                        {
                            connectionStatement = "Cloud";
                        }
                        else if (_certificateResponse.NetworkConnectionAllowed)
                        {
                            connectionStatement = "Network";
                        }
                        else if (_certificateResponse.WylessConnectionCollectionAllowed)
                        {
                            connectionStatement = "Cell";
                        }
                        break;
                }

            // Example: one user "U1", panel name "P" and only the network flag set give
            // "U1_P_Network"; cloud and cell both set give "U1_P_MultiConnect".
            return string.Format("{0}_{1}_{2}", user, accountName, connectionStatement);

        }
    }
}
