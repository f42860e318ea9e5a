/*
 * Converts packed-nibble bytes into strings of hex digits; PifFormat7Driver uses it to turn each
 * user's 3-byte passcode field into six digits. NibblesToHexChars splits each byte into its high
 * and low halves and maps each half through NibbleToChar. The result is two characters per input
 * byte, in byte order.
 */
using System;

namespace Rps.PanelInfoDriver.PifDrivers
{
    public static class PifHelpers
    {
        /// <summary>
        /// Expands each byte into two uppercase hex digits, high nibble first; for example 0x12
        /// 0x3F becomes "123F".
        /// </summary>
        public static string NibblesToHexChars(this byte[] value)
        {
            // An empty array gives an empty string.
            var result = string.Empty;
            foreach (var b in value)
            {
                // A right shift by four gives 0 through 15 for any byte, and the 0x0f mask keeps
                // only the low half, so NibbleToChar's default case is never reached from here;
                // 0xA7 splits into 0x0A and 0x07 and gives "A7".
                var nibble1 = (byte)(b >> 4);
                var nibble2 = (byte)(b & 0x0f);
                result += NibbleToChar(nibble1) + NibbleToChar(nibble2);
            }
            return result;
        }

        /// <summary>
        /// Only values 0 through 15 are valid; anything larger throws ArgumentException.
        /// </summary>
        public static string NibbleToChar(byte nibble)
        {
            // Digits are uppercase, so callers trimming padding must trim 'F', not 'f', as the
            // passcode reads do.
            switch (nibble)
            {
                case 0x00:
                    return "0";
                case 0x01:
                    return "1";
                case 0x02:
                    return "2";
                case 0x03:
                    return "3";
                case 0x04:
                    return "4";
                case 0x05:
                    return "5";
                case 0x06:
                    return "6";
                case 0x07:
                    return "7";
                case 0x08:
                    return "8";
                case 0x09:
                    return "9";
                case 0x0A:
                    return "A";
                case 0x0B:
                    return "B";
                case 0x0C:
                    return "C";
                case 0x0D:
                    return "D";
                case 0x0E:
                    return "E";
                case 0x0F:
                    return "F";
                default:
                    throw new ArgumentException(string.Format("Invalid nibble: {0}", nibble), "nibble");
            }
        }
    }
}
