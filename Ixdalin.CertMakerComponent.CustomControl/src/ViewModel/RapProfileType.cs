/*
 * One selectable profile type entry: the type, its label and whether it is checked.
 */
using Ixdalin.CertMakerComponent.Api.Enumerations;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{
    public class RapProfileType
    {
        public ProfileType ProfileType { get; set; }

        public string DisplayText { get; set; }

        public bool IsChecked { get; set; }
    }
}
