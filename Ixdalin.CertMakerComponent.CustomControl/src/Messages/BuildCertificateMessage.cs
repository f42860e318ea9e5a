/*
 * Carries a Source string; ToString renders it as "Source:" followed by that value.
 */
using System;

namespace Ixdalin.CertMakerComponent.CustomControl.Messages
{
    public class BuildCertificateMessage
    {
        public String Source { get; set; }

        public override string ToString()
        {
            return String.Format("Source:{0}", Source);
        }
    }
}
