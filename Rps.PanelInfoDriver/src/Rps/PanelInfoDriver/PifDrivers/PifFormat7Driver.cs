/*
 * Reads passcodes, user records and entity names from a format 7 panel image byte array, each at a
 * fixed offset with a fixed record size. Each method takes the whole image and slices it with Skip
 * and Take, so no state is kept between calls and they can run in any order. Text reads on a short
 * image give shorter or empty strings instead of errors. The user read, however, needs byte 37 of
 * every one of its 251 records to exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.RpsModel;
using ServiceStack;

namespace Rps.PanelInfoDriver.PifDrivers
{
    public class PifFormat7Driver : IPifDriver
    {
        #region Passcodes

        public string GetRpsPasscode(byte[] dat)
        {
            // Passcodes are fixed 24-byte ASCII slots with NUL padding trimmed; the three slots
            // are contiguous.
            const int start = 3015;
            const int length = 24;
            // Skip and Take do not throw on a short image; a slot past its end gives an empty
            // string.
            var value = dat.Skip(start).Take(length).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        public string GetAutomationPasscode(byte[] dat)
        {
            // Starts 24 bytes after the RPS slot (3015 + 24 = 3039).
            const int start = 3039;
            const int length = 24;
            var value = dat.Skip(start).Take(length).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        public string GetApplicationPasscode(byte[] dat)
        {
            // Follows the automation slot (3039 + 24 = 3063), so this slot ends at byte 3086.
            const int start = 3063;
            const int length = 24;
            var value = dat.Skip(start).Take(length).ToArray();
            return new ASCIIEncoding().GetString(value).Trim('\0');
        }

        #endregion

        #region Users

        public List<RpsPanelUser> GetPanelUsers(byte[] dat)
        {
            // 251 user records of 44 bytes each, read sequentially, so the list is ordered by
            // UserIndex.
            const int start = 25872;
            const int size = 44;
            var users = new List<RpsPanelUser>();
            // First() needs byte 37 of the last record, at 25872 + 250 * 44 + 37 = 36909, so an
            // image shorter than 36910 bytes throws InvalidOperationException.
            for (var i = 0; i < 251; i++)
            {
                // The first 3 bytes become 6 hex digits with trailing F digits removed, so bytes
                // 12 34 FF give the passcode "1234"; authorities are the 16 bytes starting at
                // record offset 4.
                users.Add(new RpsPanelUser
                {
                    UserIndex = i,
                    Passcode = PifHelpers.NibblesToHexChars(dat.Skip(start + i * size).Take(3).ToArray()).TrimEnd('F'),
                    Authorities = dat.Skip(start + i * size + 4).Take(16).ToList(),
                    RemoteAccessEnabled = dat.Skip(start + (i * size) + 37).First() == 1
                });
            }
            return users;
        }

        public string GetPanelUserName(byte[] dat, int userIndex)
        {
            const int start = 37340;
            const int size = 32;
            // userIndex is zero-based and not range-checked: index 3 reads bytes 37340 + 96 =
            // 37436 through 37467, and a negative index reads from the image start because Skip
            // treats it as zero.
            var userstring = dat.Skip(start + userIndex * size).Take(size).ToArray();
            // Decoded with the machine's default code page, unlike the ASCII entity texts.
            return Encoding.Default.GetString(userstring).Trim('\0', ' ');
        }


        #endregion

        #region Entities

        public List<RpsEntity> GetAreasText(byte[] dat)
        {
            var panelAreaTexts = new List<RpsEntity>();
            const int areatextstart = 86;                
            const int areatextcount = 32;
            const int areatextsize = 460;
            // Six areas in 460-byte blocks, name in the first 32 bytes; the layout matches format
            // 5 but there are fewer areas.
            for (var i = 0; i < 6; i++)
            {
                // Area 6 reads bytes 86 + 5 * 460 = 2386 through 2417.
                var areatext = dat.Skip(areatextstart + (i * areatextsize)).Take(areatextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(areatext);
                // NULs become spaces before trimming, so an empty slot gives an empty name and a
                // padded name comes out without padding.
                panelAreaTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelAreaTexts;
        }

        public List<RpsEntity> GetDoorsText(byte[] dat)
        {
            var panelDoorTexts = new List<RpsEntity>();
            const int doortextstart = 126160;
            const int doortextcount = 32;
            const int doortextsize = 64;
            // Four doors, each a 64-byte slot with a 32-byte name.
            for (var i = 0; i < 4; i++)
            {
                // Door 4 starts at 126160 + 3 * 64 = 126352.
                var doortext = dat.Skip(doortextstart + (i * doortextsize)).Take(doortextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(doortext);
                panelDoorTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelDoorTexts;
        }

        public List<RpsEntity> GetOutputsText(byte[] dat)
        {
            // 96 outputs, each a 64-byte slot with the name in the first 32 bytes.
            const int count = 96;
            var panelOutputTexts = new List<RpsEntity>();
            const int outputtextstart = 71656;
            const int outputtextcount = 32;
            const int outputtextsize = outputtextcount*2;
            for (var i = 0; i < count; i++)
            {
                // Output 96 starts at 71656 + 95 * 64 = 77736, so the last name ends at byte
                // 77767.
                var outputtext = dat.Skip(outputtextstart + (i*outputtextsize)).Take(outputtextcount).ToArray();
                var textstring = new ASCIIEncoding().GetString(outputtext);
                panelOutputTexts.Add(new RpsEntity { EntityId = (i + 1), EntityName = textstring.Replace('\0', ' ').Trim() });
            }
            return panelOutputTexts;
        }

        #endregion

        #region Points

        public string GetPointText(int pointNumber, byte[] dat)
        {
            const int pointCount = 96;
            // Point numbers are 1-based, 1 through 96.
            if ((pointNumber < 1) || (pointNumber > pointCount))
            {
                throw new System.ArgumentOutOfRangeException("pointNumber", pointNumber, "point number should be 1 - {0}".Fmt(pointCount));
            }

            const int pointTextStart = 9370;
            const int pointTextCount = 32;
            const int pointSize = 88;

            // 88-byte point records; point 96 starts at 9370 + 95 * 88 = 17730.
            var pointtext = dat.Skip(pointTextStart + ((pointNumber - 1) * pointSize)).Take(pointTextCount).ToArray();

            var textstring = new ASCIIEncoding().GetString(pointtext);
            // Unlike the passcode reads, NULs inside the name are also turned into spaces, not
            // only those at the ends.
            return textstring.Replace('\0', ' ').Trim();
        }

        #endregion
    }
}
