/*
 * Holds the four page help callbacks as plain settable properties that callers may replace.
 */
using System;

namespace Ixdalin.CertMakerComponent.CustomControl.Help
{
    public class RapContextHelp:IRapContextHelp
    {
        public Action ConnectionTypePageHelp { get; set; }
        public Action UsersSelectionPageHelp { get; set; }
        public Action ActiveDatesPageHelp { get; set; }
        public Action SummaryPageHelp { get; set; }

        /// <summary>
        /// Every action starts as an empty lambda, so any page's help can be invoked without a null
        /// check before a real handler is assigned.
        /// </summary>
        public RapContextHelp()
        {
            ConnectionTypePageHelp = () => { };
            UsersSelectionPageHelp = () => { };
            ActiveDatesPageHelp = () => { };
            SummaryPageHelp = () => { };
        }
    }
}
