/*
 * Reads one fixed binary panel-data layout from a byte array: three 24-byte ASCII passcodes, 1000
 * user records with names stored separately, and name text for 32 areas, 8 doors and 255 outputs.
 * The class holds no state, so every method works only on the array passed in and calls may come
 * in any order. Each read slices with Skip and Take, so an array too short for an offset gives a
 * shorter or empty result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ServiceStack.Text;
using ServiceStack;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.RpsModel;

namespace Rps.PanelInfoDriver.PifDrivers
{
	public class PifFormat2Driver : IPifDriver
	{
		public string GetRpsPasscode(byte[] dat)
		{
			// The three passcode fields are contiguous (4823 + 24 = 4847, 4847 + 24 = 4871), so
			// resizing one shifts the others. Trim('\0') removes only padding at the ends, and a
			// null inside the text stays.
			var userPasscodeBuffer = dat.Skip(4823).Take(24).ToArray();
			var rpsPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return rpsPasscode.Trim('\0');
		}

		public string GetAutomationPasscode(byte[] dat)
		{
			var userPasscodeBuffer = dat.Skip(4847).Take(24).ToArray();
			var automationPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return automationPasscode.Trim('\0');
		}

		public string GetApplicationPasscode(byte[] dat)
		{
			var userPasscodeBuffer = dat.Skip(4871).Take(24).ToArray();
			var applicationPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return applicationPasscode.Trim('\0');
		}

		public List<RpsPanelUser> GetPanelUsers(byte[] dat)
		{
			// Each user record is 20 bytes, with the passcode in bytes 0-2, byte 3 not read, and
			// authorities in bytes 4-19. For example, user 2 reads 27748-27750 and 27752-27767.
			// Trailing 'F' characters are dropped from the converted passcode, so a returned
			// passcode never ends in F.
			var userPasscodeOffset = 27708;
			var userPasscodeSize = 3;
			var userOffsetSize = 20; 

			var users = new List<RpsPanelUser>();
			for (int i = 0; i < 1000; i++)
			{
				users.Add(new RpsPanelUser
				{
					UserIndex = i,
					Passcode = dat
						.Skip(userPasscodeOffset + (i * userOffsetSize))
						.Take(userPasscodeSize)
						.ToArray()
						.NibblesToHexChars()
						.TrimEnd('F'),
					Authorities =
						dat
						.Skip(userPasscodeOffset + (i * userOffsetSize) + 4)
						.Take(16)
						.ToList(),
				});
			}
			return users;
		}

		public string GetPanelUserName(byte[] dat, int userIndex)
		{
			//ASCII                                00    1000     name thru point text 01000  00 34000    User Name text (32 Char, No Nulls!) thru .RPS file end
			var userNameBuffer = dat.Skip(47983 + (userIndex * 32)).Take(32).ToArray();
			// Names are 32-byte slots from 47983, so index 5 reads 48143-48174, and userIndex is
			// not range-checked. Encoding.Default varies with runtime and platform, unlike the
			// ASCII decoding used elsewhere.
			var userName = System.Text.Encoding.Default.GetString(userNameBuffer);
			return userName.Trim('\0',' ');
		}

		public List<RpsEntity> GetAreasText(byte[] dat)
		{
			var areasText = new List<RpsEntity>();
			var areasOffset = 82;
			var areaTextSize = 32;
			var areasSize = 147;
			for (int i = 0; i < 32; i++) // areas are 1-32, so bypass the ALL AREAS default
			{
				// Area records are 147 bytes apart, with the name in the first 32; i = 1 reads
				// 229-260 as EntityId 2. Nulls become spaces before Trim, so an all-null name
				// comes back as "".
				var areaNameBuffer = dat.Skip(areasOffset + (i * areasSize)).Take(areaTextSize).ToArray();
				var areaName = new ASCIIEncoding().GetString(areaNameBuffer);
				areasText.Add(new RpsEntity { EntityId = (i + 1), EntityName = areaName.Replace('\0', ' ').Trim() });
				
			}
			return areasText;
		}

		public List<RpsEntity> GetDoorsText(byte[] dat)
		{
			var doorsText = new List<RpsEntity>();
			var doorsOffset = 103618;
			var doorTextSize = 24;
			var doorSize = 72;
			for (int i = 0; i < 8; i++)
			{
				// Door records are 72 bytes apart with a 24-byte name, so door 8 (i = 7) starts at
				// 103618 + 504 = 104122.
				var doorNameBuffer = dat.Skip(doorsOffset + (i * doorSize)).Take(doorTextSize).ToArray();
				var doorName = new ASCIIEncoding().GetString(doorNameBuffer);
				doorsText.Add(new RpsEntity { EntityId = (i+1), EntityName = doorName.Replace('\0', ' ').Trim() });
			}
			return doorsText;
		}

		public List<RpsEntity> GetOutputsText(byte[] dat)
		{
			var allOutputsText = new List<RpsEntity>();
			var outputsOffset = 107730;
			var outputTextSize = 24;
			var outputSize = 24;
			for (int i = 0; i < 255; i++) // for rps, reference devices by their zero based index (to a device type)
			{
				// The stride equals the 24-byte name size, so the 255 names lie back to back from
				// 107730.
				var outputNameBuffer = dat.Skip(outputsOffset + (i * outputSize)).Take(outputTextSize).ToArray();
				var outputName = new ASCIIEncoding().GetString(outputNameBuffer);
				allOutputsText.Add(new RpsEntity { EntityId = (i + 1), EntityName = outputName.Replace('\0', ' ').Trim() });
			}
			return allOutputsText;
		}

		public List<RpsEntity> GetPointsText(byte[] dat)
		{
			return new List<RpsEntity>();
		}

		public string GetPointText(int pointNumber, byte[] dat)
		{
			return string.Empty;
		}
	}
}
