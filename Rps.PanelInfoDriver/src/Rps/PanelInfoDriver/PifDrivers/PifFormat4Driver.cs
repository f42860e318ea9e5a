/*
 * Reads a layout with the same passcode, user, user-name, area, output and point offsets as
 * PifFormat3Driver, but it allows 600 points, adds a full point list, and returns outputs as a
 * 131-entry list instead of a 255-slot array. GetPointsText builds its list by calling
 * GetPointText once per point, so both use the same range and offsets. The class keeps only the
 * NumPoints constant, so calls are independent. Skip and Take on a short array yield shorter or
 * empty text rather than throwing.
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
	public class PifFormat4Driver : IPifDriver
	{
		/// <summary>
		/// This constant sets both GetPointText's accepted range and GetPointsText's loop count, so
		/// changing it changes both together.
		/// </summary>
		private const int NumPoints = 600;

		public string GetRpsPasscode(byte[] dat)
		{
			// The passcode fields are contiguous 24-byte slots at 4823, 4847 and 4871. Only nulls
			// at the ends are trimmed.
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
			// Records are 20 bytes, with the passcode in bytes 0-2 and authorities in 4-19. User
			// 999 ends at 47707, before the name slots at 47983. Trailing 'F' characters are
			// dropped from the passcode.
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
			// userIndex is unchecked, and Encoding.Default differs by runtime and platform, unlike
			// the ASCII reads.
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
				// For example, i = 1 reads bytes 229-260 (82 + 147) as EntityId 2. An all-null
				// name becomes "".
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
			var outputText = new List<RpsEntity>();
			var outputsOffset = 103187;
			var outputTextSize = 32;
			var outputSize = 64;
			for (int i = 0; i < 128; i++) // for rps, reference devices by their zero based index (to a device type)
			{
				// Names are 64 bytes apart from 103187 and only 32 bytes of each are read. Output
				// 128 starts at 111315.
				var outputNameBuffer = dat.Skip(outputsOffset + (i * outputSize)).Take(outputTextSize).ToArray();
				var outputName = new ASCIIEncoding().GetString(outputNameBuffer);
				outputText.Add(new RpsEntity { EntityId = (i + 1), EntityName = outputName.Replace('\0', ' ').Trim() });
			}

			// panel outputs are special
			outputText.Add(new RpsEntity
			{
				EntityId = 253,
				EntityName = outputText[0].EntityName
			});
			// The copies for ids 253-255 read indexes 0-2, so they must follow the loop that fills
			// them.
			outputText.Add(new RpsEntity
			{
				EntityId = 254,
				EntityName = outputText[1].EntityName
			});
			outputText.Add(new RpsEntity
			{
				EntityId = 255,
				EntityName = outputText[2].EntityName
			});


			// The list has 131 entries. Indexes 0-127 hold ids 1-128 and indexes 128-130 hold ids
			// 253-255, so for the last three, index + 1 does not equal EntityId.
			return outputText;
		}

		public string GetPointText(int pointNumber, byte[] dat)
		{ 
			if (pointNumber < 1 || pointNumber > NumPoints)
				throw new ArgumentOutOfRangeException("pointNumber", pointNumber, "point number should be 1 - {0}".Fmt(NumPoints));
			var pointTextOffset = 7542;
			var pointTextSize = 32;
			var pointSize = 75;
			// Point n starts at 7542 + (n - 1) * 75, so point 600 starts at 7542 + 44925 = 52467.
			var pointNameBuffer = dat.Skip(pointTextOffset + ((pointNumber - 1) * pointSize)).Take(pointTextSize).ToArray();
			return new ASCIIEncoding().GetString(pointNameBuffer).Replace('\0', ' ').Trim();
		}

		public List<RpsEntity> GetPointsText(byte[] dat)
		{
			var pointsText = new List<RpsEntity>();
			// Passing i + 1 keeps every call within 1-600, so GetPointText never throws here. Each
			// call slices the array again from its start.
			for (int i = 0; i < NumPoints; i++) // for rps, reference devices by their zero based index (to a device type)
			{
				pointsText.Add(new RpsEntity
				{
					EntityId = (i+1),
					EntityName = GetPointText(i+1, dat)
				});
			}
			return pointsText;
		}
	}
}
