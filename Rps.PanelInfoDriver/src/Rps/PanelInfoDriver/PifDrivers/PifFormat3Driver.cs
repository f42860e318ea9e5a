/*
 * Reads a panel-data layout that shares its passcode, user, user-name and area offsets with
 * PifFormat2Driver, but stores 248 point names 75 bytes apart and 128 output names 64 bytes apart.
 * GetOutputsText builds a fixed 255-slot result in ordered passes, and later slots copy names from
 * earlier ones. Apart from the NumPoints constant the class keeps no state, so calls are
 * independent. Skip and Take on a short array give shorter or empty text, not an exception.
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
	public class PifFormat3Driver : IPifDriver
	{
		/// <summary>
		/// This is the upper bound of GetPointText's range check, so valid point numbers are 1-248.
		/// </summary>
		private const int NumPoints = 248;

		public string GetRpsPasscode(byte[] dat)
		{
			// The three 24-byte fields are contiguous at 4823, 4847 and 4871. Trim('\0') strips
			// only nulls at the ends.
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
			// Records are 20 bytes, with the passcode in bytes 0-2, byte 3 unread, and authorities
			// in bytes 4-19. The last user (999) starts at 27708 + 19980 = 47688 and ends at
			// 47707, before the name slots at 47983. Trailing 'F' characters are dropped from the
			// passcode.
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
			// userIndex is not range-checked. Encoding.Default depends on runtime and platform,
			// unlike the ASCII reads elsewhere.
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
				// The last area (i = 31) starts at 82 + 31 * 147 = 4639 and reads bytes 4639-4670
				// as EntityId 32.
				var areaNameBuffer = dat.Skip(areasOffset + (i * areasSize)).Take(areaTextSize).ToArray();
				var areaName = new ASCIIEncoding().GetString(areaNameBuffer);
				areasText.Add(new RpsEntity { EntityId = (i + 1), EntityName = areaName.Replace('\0', ' ').Trim() });
			}
			return areasText;
		}

		public List<RpsEntity> GetDoorsText(byte[] dat)
		{
			return new List<RpsEntity>();
		}

		public List<RpsEntity> GetOutputsText(byte[] dat)
		{
			// A fixed 255-slot array, so the returned list's index + 1 equals the output number
			// for 1-128 and 253-255.
			var outputText = new RpsEntity[255];
			var outputsOffset = 103187;
			var outputTextSize = 32;
			var outputSize = 64;
			// Outputs 1-128 are 64 bytes apart from 103187.
			for (int i = 0; i < 128; i++) // for rps, reference devices by their zero based index (to a device type)
			{
				// Output 128 (i = 127) starts at 103187 + 8128 = 111315. Only the first 32 of each
				// 64-byte record are read.
				var outputNameBuffer = dat.Skip(outputsOffset + (i * outputSize)).Take(outputTextSize).ToArray();
				var outputName = new ASCIIEncoding().GetString(outputNameBuffer);
				outputText[i] = new RpsEntity { EntityId = (i + 1), EntityName = outputName.Replace('\0', ' ').Trim() };
			}

			// Slots 128-254 get empty entities with default fields. This must run before the
			// special slots below are set, or it would overwrite them.
			for (int i = 128; i < 255; i++)
				outputText[i] = new RpsEntity { };

			// panel outputs are special
			outputText[252] = new RpsEntity
			{
				EntityId = 253,
				EntityName = outputText[0].EntityName
			};
			// Slots 252-254 reuse the names read for outputs 1-3, so they depend on the first loop
			// having already filled indexes 0-2.
			outputText[253] = new RpsEntity
			{
				EntityId = 254,
				EntityName = outputText[1].EntityName
			};
			outputText[254] = new RpsEntity
			{
				EntityId = 255,
				EntityName = outputText[2].EntityName
			};


			// The result always has 255 entries. Slots 128-251 stay default-constructed entities,
			// with no id or name assigned.
			return outputText.ToList();
		}

		public string GetPointText(int pointNumber, byte[] dat)
		{ 
			if (pointNumber < 1 || pointNumber > NumPoints) 
				throw new ArgumentOutOfRangeException("pointNumber", pointNumber, "point number should be 1 - {0}".Fmt(NumPoints));
			// Point n reads 32 bytes at 7542 + (n - 1) * 75, so point 248 starts at 7542 + 18525 =
			// 26067. Numbers outside 1-248 throw before any read.
			var pointTextOffset = 7542;
			var pointTextSize = 32;
			var pointSize = 75;
			var pointNameBuffer = dat.Skip(pointTextOffset + ((pointNumber - 1) * pointSize)).Take(pointTextSize).ToArray();
			return new ASCIIEncoding().GetString(pointNameBuffer).Replace('\0', ' ').Trim();
		}
	}
}
