/*
 * Counts the true values in a set of booleans, either as a params call or as an extension on a
 * bool array.
 */
using System;
using System.Linq;

namespace Ixdalin.CertMakerComponent.CustomControl.Support
{
    public class SupportUtilities
    {
        public static int CountTrue(params bool[] args)
        {
            try
            { 
                // A null array makes Count throw ArgumentNullException, and that is turned into a
                // count of zero.
                return args.Count(t => t);
            }
            catch (ArgumentNullException)
            {
                return 0;
            }

        }
   }

    public static class BoolArrayExtensions
    {
        /// <summary>
        /// CountTrue in extension form: flags.CountTrue().
        /// </summary>
        public static int CountTrue(this bool[] args)
        {
            return SupportUtilities.CountTrue(args);
        }
    }
}
