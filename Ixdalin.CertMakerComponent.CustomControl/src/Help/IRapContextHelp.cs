/*
 * Declares four settable parameterless Action properties, one per named page, to hold that page's
 * help handler.
 */
using System;

namespace Ixdalin.CertMakerComponent.CustomControl.Help
{
    public interface IRapContextHelp
    {
        Action ConnectionTypePageHelp { get; set; }
        Action UsersSelectionPageHelp { get; set; }
        Action ActiveDatesPageHelp { get; set; }
        Action SummaryPageHelp { get; set; }
    }
}
