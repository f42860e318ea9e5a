/*
 * Decodes one fixed layout of a panel data byte array, reading each value at a hard-coded offset
 * with LINQ Skip/Take. Text fields have their padding removed before they are returned, and user
 * records become RpsPanelUser objects. No method checks the array length, so a short array yields
 * shorter or empty text. GetPanelUsers is the exception: its First() call throws once a record
 * lies past the end.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.RpsModel;
using ServiceStack;

namespace Rps.PanelInfoDriver.PifDrivers
{
    public class PifFormat5Driver : IPifDriver
    {
        #region Constants

        /// <summary>
        /// Upper bound for GetPointText and the number of entries GetOutputsText returns.
        /// </summary>
        private const int NumPoints = 600;

        #endregion

        #region Passcodes

        /// <summary>
        /// The three passcodes are adjacent 24-byte ASCII fields at 29695, 29719 and 29743.
        /// Trim('\0') strips null padding from both ends.
        /// </summary>
        public string GetRpsPasscode(byte[] dat)
        {
            var value = dat.Skip(29695).Take(24).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        public string GetAutomationPasscode(byte[] dat)
        {
            var value = dat.Skip(29719).Take(24).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        public string GetApplicationPasscode(byte[] dat)
        {
            var value = dat.Skip(29743).Take(24).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        #endregion

        #region Users

        /// <summary>
        /// Record i starts at 101732 + i * 44, so for i = 2 it starts at 101820. A record holds a
        /// 3-byte passcode converted to hex characters with trailing 'F' removed, 16 authority
        /// bytes at +4, and a remote-access byte at +37 that counts only when it equals 1. Indices
        /// run from 0 to 2000.
        /// </summary>
        public List<RpsPanelUser> GetPanelUsers(byte[] dat)
        {
            const int start = 101732;
            const int length = 3;
            const int offset = 44;
            const int maxuser = 2001;

            var users = new ConcurrentBag<RpsPanelUser>();
            // Records are added from parallel iterations into a ConcurrentBag, so the returned
            // list is in no set order. Match entries by UserIndex.
            Parallel.For(0, maxuser, i =>
            {
                users.Add(new RpsPanelUser
                {
                    UserIndex = i,
                    Passcode = PifHelpers.NibblesToHexChars(dat.Skip(start + i * offset).Take(length).ToArray()).TrimEnd('F'),
                    Authorities = dat.Skip(start + i * offset + 4).Take(16).ToList(),
                    RemoteAccessEnabled = dat.Skip(start + i * offset + 37).First() == 1
                });
            });
            return users.ToList();
        }

        /// <summary>
        /// The name is 32 bytes at 324220 + userIndex * 32. It is decoded with Encoding.Default
        /// rather than ASCII, then trimmed of nulls and spaces. userIndex is not range-checked.
        /// </summary>
        public string GetPanelUserName(byte[] dat, int userIndex)
        {
            const int start = 324220;
            const int size = 32;
            var userstring = dat.Skip(start + userIndex * size).Take(size).ToArray();
            return Encoding.Default.GetString(userstring).Trim('\0', ' ');
        }


        #endregion

        #region Entities

        public List<RpsEntity> GetAreasText(byte[] dat)
        {
            var panelAreaTexts = new List<RpsEntity>();
            // Areas 1 to 32 each have 32 text bytes at 86 + i * 460, so area 3 starts at 1006.
            // Nulls become spaces before trimming, and EntityId is 1-based.
            const int areatextstart = 86;
            const int areatextcount = 32;
            const int areatextsize = 460;
            for (var i = 0; i < 32; i++)
            {
                var areatext = dat.Skip(areatextstart + (i * areatextsize)).Take(areatextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(areatext);
                panelAreaTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelAreaTexts;
        }

        public List<RpsEntity> GetDoorsText(byte[] dat)
        {
            var panelDoorTexts = new List<RpsEntity>();
            // Uses the same decoding as areas, with 32 doors at a 64-byte stride starting from
            // 853584.
            const int doortextstart = 853584;
            const int doortextcount = 32;
            const int doortextsize = 64;
            for (var i = 0; i < 32; i++)
            {
                var doortext = dat.Skip(doortextstart + (i * doortextsize)).Take(doortextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(doortext);
                panelDoorTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelDoorTexts;
        }

        public List<RpsEntity> GetOutputsText(byte[] dat)
        {
            const int count = NumPoints;
            var panelOutputTexts = new List<RpsEntity>();
            const int outputtextstart = 715312;
            const int outputtextcount = 32;
            // Each output slot is 64 bytes, but only the first 32 are read. Output 600 starts at
            // 715312 + 599 * 64 = 753648.
            const int outputtextsize = outputtextcount * 2;
            for (var i = 0; i < count; i++)
            {
                var outputtext = dat.Skip(outputtextstart + (i * outputtextsize)).Take(outputtextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(outputtext);
                panelOutputTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelOutputTexts;
        }

        #endregion

        #region Points

        public string GetPointText(int pointNumber, byte[] dat)
        {
            // Point numbers are 1-based and, unlike the other readers, are checked against
            // NumPoints.
            if ((pointNumber < 1) || (pointNumber > NumPoints))
            {
                throw new ArgumentOutOfRangeException("pointNumber", pointNumber, "point number should be 1 - {0}".Fmt(NumPoints));
            }
            const int pointTextStart = 37982;
            const int pointTextCount = 32;
            const int pointSize = 88;

            // Point 1 text starts at 37982 and point 2 at 38070, one 88-byte record later.
            var pointtext = dat.Skip(pointTextStart + ((pointNumber - 1) * pointSize)).Take(pointTextCount).ToArray();

            var textstring = new ASCIIEncoding().GetString(pointtext);
            return textstring.Replace('\0', ' ').Trim();
        }
			
        #endregion
    }
}
