/*
 * Computes the calendar difference between two dates as years, months and days, borrowing from the
 * start month when the end day is smaller. The result is exposed through read-only properties and
 * a ToString such as "1 Year, 2 Months, 3 Days". DateDifference must be called before the
 * properties mean anything, and each call overwrites the previous result.
 */
using System;

namespace Ixdalin.CertMakerComponent.CustomControl.Support
{
    public class DateSpan
    {
        private DateTime _endDate;
        /// <summary>
        /// Month lengths, indexed by month minus one; February is stored as -1 and resolved per
        /// year with a leap-year check.
        /// </summary>
        private readonly int[] _daysInMonth = {31, -1, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};
        private DateTime _startDate;

        public int Years { get; private set; }

        public int Months { get; private set; }

        public int Days { get; private set; }

        public void DateDifference(DateTime date1, DateTime date2, bool inclusive)
        {
            // The dates are swapped if needed, so the order of the arguments does not matter.
            if (date1 > date2)
            {
                _startDate = date2;
                _endDate = date1;
            }
            else
            {
                _startDate = date1;
                _endDate = date2;
            }

            var increment = 0;
            if (_startDate.Day > _endDate.Day)
            {
                // The borrow uses the start month's length. Example: start on day 20 of month 3
                // and end on day 5 of month 5. Days = 5 + 31 - 20 = 16 and one month is carried,
                // so Months = 5 - 4 = 1 and Years = 0.
                increment = _daysInMonth[_startDate.Month - 1];
            }

            if (increment == -1)
            {
                increment = DateTime.IsLeapYear(_startDate.Year) ? 29 : 28;
            }

            if (increment != 0)
            {
                Days = _endDate.Day + increment - _startDate.Day;
                increment = 1;
            }
            else
            {
                Days = _endDate.Day - _startDate.Day;
            }

            if (inclusive)
            {
                // Inclusive counting adds one to Days after the borrow and is never carried into
                // Months.
                Days += 1;
            }

            // If the carried month passes the end month, twelve months are borrowed and one year
            // is carried into the year subtraction.
            if (_startDate.Month + increment > _endDate.Month)
            {
                Months = _endDate.Month + 12 - (_startDate.Month + increment);
                increment = 1;
            }
            else
            {
                Months = _endDate.Month - (_startDate.Month + increment);
                increment = 0;
            }

            Years = _endDate.Year - (_startDate.Year + increment);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}, {2} {3}, {4} {5}", Years, Years == 1 ? "Year" : "Years", Months,
                Months == 1 ? "Month" : "Months", Days, Days == 1 ? "Day" : "Days");
        }
    }
}
