/*
 * Reads a smaller panel-data layout with its own offsets: passcodes from 3015, 251 user records of
 * 44 bytes that also carry a remote-access flag, user names from 37340, 4 areas, 80 points and 80
 * outputs. Apart from NumPoints the class holds no state, so methods can be called in any order.
 * Short arrays give shorter or empty text from Skip and Take, but the remote-access flag read uses
 * First and throws instead.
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
	public class PifFormat6Driver : IPifDriver
	{
		private const int NumPoints = 80;

		public string GetRpsPasscode(byte[] dat)
		{
			// The three fields are contiguous 24-byte slots at 3015, 3039 and 3063. Only nulls at
			// the ends are trimmed.
			var userPasscodeBuffer = dat.Skip(3015).Take(24).ToArray();
			var rpsPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return rpsPasscode.Trim('\0');
		}

		public string GetAutomationPasscode(byte[] dat)
		{
			var userPasscodeBuffer = dat.Skip(3039).Take(24).ToArray();
			var automationPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return automationPasscode.Trim('\0');
		}

		public string GetApplicationPasscode(byte[] dat)
		{
			var userPasscodeBuffer = dat.Skip(3063).Take(24).ToArray();
			var applicationPasscode = new ASCIIEncoding().GetString(userPasscodeBuffer);
			return applicationPasscode.Trim('\0');
		}

		public List<RpsPanelUser> GetPanelUsers(byte[] dat)
		{
			// Records are 44 bytes, with the passcode in bytes 0-2, authorities in 4-19 and a flag
			// at byte 37. User 250 starts at 25872 + 11000 = 36872, and its flag is byte 36909.
			// Only a flag value of exactly 1 counts as enabled, and First throws
			// InvalidOperationException if the array ends before that byte.
			var userInfoOffset = 25872;
			var userPasscodeSize = 3;
			var userOffsetSize = 44;

			var users = new List<RpsPanelUser>();
			for (int i = 0; i < 251; i++)
			{
				users.Add(new RpsPanelUser
				{
					UserIndex = i,
					Passcode = dat
						.Skip(userInfoOffset + (i * userOffsetSize))
						.Take(userPasscodeSize)
						.ToArray()
						.NibblesToHexChars()
						.TrimEnd('F'),
					Authorities =
						dat
						.Skip(userInfoOffset + (i * userOffsetSize) + 4)
						.Take(16)
						.ToList(),
					RemoteAccessEnabled = dat.Skip(userInfoOffset + (i * userOffsetSize) + 37).First() == 1,
				});
			}
			return users;
		}

		public string GetPanelUserName(byte[] dat, int userIndex)
		{
			//ASCII                                00    1000     name thru point text 01000  00 34000    User Name text (32 Char, No Nulls!) thru .RPS file end
			var userNameBuffer = dat.Skip(37340 + (userIndex * 32)).Take(32).ToArray();
			// Names are 32-byte slots from 37340. userIndex is not range-checked, and
			// Encoding.Default varies by runtime and platform.
			var userName = System.Text.Encoding.Default.GetString(userNameBuffer);
			return userName.Trim('\0',' ');
		}

		public List<RpsEntity> GetAreasText(byte[] dat)
		{
			var areasText = new List<RpsEntity>();
			var areasOffset = 86;
			var areaTextSize = 32;
			var areasSize = 460;
			for (int i = 0; i < 4; i++) // areas are 1-4, so bypass the ALL AREAS default
			{
				// Four areas lie 460 bytes apart from 86, so area 4 (i = 3) reads bytes 1466-1497.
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
			var allOutputsText = new List<RpsEntity>();
			var outputsOffset = 71656;
			var outputTextSize = 32;
			var outputSize = 64;
			// The loop count comes from NumPoints, so the list holds 80 outputs (ids 1-80) and
			// grows or shrinks with that constant. Output 80 starts at 71656 + 5056 = 76712.
			for (int i = 0; i < NumPoints; i++) // for rps, reference devices by their zero based index (to a device type)
			{
				var outputNameBuffer = dat.Skip(outputsOffset + (i * outputSize)).Take(outputTextSize).ToArray();
				var outputName = new ASCIIEncoding().GetString(outputNameBuffer);
				allOutputsText.Add(new RpsEntity { EntityId = (i + 1), EntityName = outputName.Replace('\0', ' ').Trim() });
			}
			return allOutputsText;
		}

		public string GetPointText(int pointNumber, byte[] dat)
		{
			if (pointNumber < 1 || pointNumber > NumPoints) 
				throw new ArgumentOutOfRangeException("pointNumber", pointNumber, "point number should be 1 - {0}".Fmt(NumPoints));
			var pointTextOffset = 9370;
			var pointTextSize = 32;
			var pointSize = 88;
			// Points are 88 bytes apart with a 32-byte name, so point 80 starts at 9370 + 79 * 88
			// = 16322.
			var pointNameBuffer = dat.Skip(pointTextOffset + ((pointNumber - 1) * pointSize)).Take(pointTextSize).ToArray();
			return new ASCIIEncoding().GetString(pointNameBuffer).Replace('\0', ' ').Trim();
		}
	}
}
