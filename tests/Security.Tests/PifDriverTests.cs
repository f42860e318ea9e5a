/*
 * Tests each PIF format driver by writing known text and bytes into a zeroed byte array at
 * per-format offsets, then reading them back through the IPifDriver methods. CheckCommon covers
 * what every format shares, driven by a Layout of offsets, record sizes and counts. Each test adds
 * its own door and output texts through the fill callback and checks them with AssertTexts. The
 * factory test maps version numbers to driver types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.PifDrivers;
using Rps.PanelInfoDriver.RpsModel;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Each format reads a configuration image built here with values at that format's offsets.
    /// </summary>
    public class PifDriverTests
    {
        /// <summary>
        /// Offsets and record sizes of one format; a Points of 0 means that format's point texts
        /// are not tested.
        /// </summary>
        private class Layout
        {
            /// <summary>
            /// UserCount and AreaCount are the list lengths the driver must return, and PointCount
            /// + 1 is the first point number GetPointText must reject.
            /// </summary>
            public int Size, Passcodes, Users, UserSize, UserCount, Names, Areas, AreaSize, AreaCount, Points, PointSize, PointCount;
            /// <summary>
            /// Whether user 1 is expected to read as remote-access enabled from the byte written 37
            /// past its record start.
            /// </summary>
            public bool RemoteFlag;
        }

        internal static void Put(byte[] image, int offset, string text)
        {
            // Copies the ASCII bytes of text to offset with no length or terminator written.
            Encoding.ASCII.GetBytes(text).CopyTo(image, offset);
        }

        /// <summary>
        /// Writes and checks what every format has: passcodes, user 1, its name, area 2 and point 2.
        /// </summary>
        private static byte[] CheckCommon(IPifDriver driver, Layout l, Action<byte[]> fill)
        {
            var image = new byte[l.Size];
            Put(image, l.Passcodes, "RPS1");
            // The three passcodes sit 24 bytes apart, starting at Passcodes.
            Put(image, l.Passcodes + 24, "AUTO2");
            Put(image, l.Passcodes + 48, "APP3");
            // User records start at Users with index 0, so user 1 begins one record in: for format
            // 2 that is 27708 + 20 = 27728.
            var user1 = l.Users + l.UserSize;
            // The driver is expected to read these three bytes as passcode 1234, and the byte 4
            // further on as the first of 16 authorities.
            new byte[] { 0x12, 0x34, 0xFF }.CopyTo(image, user1);
            image[user1 + 4] = 7;
            // Written for every format, but only layouts with RemoteFlag set expect it to read as
            // enabled.
            image[user1 + 37] = 1;
            // Placed 32 bytes past Names, where GetPanelUserName is expected to find user index 1.
            Put(image, l.Names + 32, "Alice");
            // One AreaSize past Areas is the second area, read back at list position 1 with
            // EntityId 2; Points + PointSize likewise holds point 2.
            Put(image, l.Areas + l.AreaSize, "Lobby");
            if (l.Points > 0) Put(image, l.Points + l.PointSize, "Front Door");
            fill(image);

            Assert.Equal("RPS1", driver.GetRpsPasscode(image));
            Assert.Equal("AUTO2", driver.GetAutomationPasscode(image));
            Assert.Equal("APP3", driver.GetApplicationPasscode(image));
            var users = driver.GetPanelUsers(image);
            Assert.Equal(l.UserCount, users.Count);
            var user = users.Single(u => u.UserIndex == 1);
            Assert.Equal("1234", user.Passcode);
            Assert.Equal(7, user.Authorities[0]);
            Assert.Equal(16, user.Authorities.Count);
            Assert.Equal(l.RemoteFlag, user.RemoteAccessEnabled);
            Assert.Equal("Alice", driver.GetPanelUserName(image, 1));
            var areas = driver.GetAreasText(image);
            Assert.Equal(l.AreaCount, areas.Count);
            Assert.Equal(2, areas[1].EntityId);
            Assert.Equal("Lobby", areas[1].EntityName);
            if (l.Points > 0)
            {
                Assert.Equal("Front Door", driver.GetPointText(2, image));
                // Point numbers below 1 or above PointCount throw ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => driver.GetPointText(l.PointCount + 1, image));
                Assert.Throws<ArgumentOutOfRangeException>(() => driver.GetPointText(0, image));
            }
            return image;
        }

        private static void AssertTexts(List<RpsEntity> texts, int count, int index, string name)
        {
            // Ids are one-based, so list position index holds EntityId index + 1.
            Assert.Equal(count, texts.Count);
            Assert.Equal(index + 1, texts[index].EntityId);
            Assert.Equal(name, texts[index].EntityName);
        }

        [Fact]
        public void Format2()
        {
            var driver = new PifFormat2Driver();
            var image = CheckCommon(driver, new Layout { Size = 114000, Passcodes = 4823, Users = 27708, UserSize = 20, UserCount = 1000, Names = 47983, Areas = 82, AreaSize = 147, AreaCount = 32 },
                i => { Put(i, 103618 + 72 * 7, "Door 8"); Put(i, 107730 + 24 * 254, "Siren"); });
            AssertTexts(driver.GetDoorsText(image), 8, 7, "Door 8");
            AssertTexts(driver.GetOutputsText(image), 255, 254, "Siren");
            // Format 2 has no point texts under test, and an out-of-range point number gives an
            // empty string rather than throwing.
            Assert.Equal(string.Empty, driver.GetPointText(9999, image));
        }

        [Fact]
        public void Format3()
        {
            var driver = new PifFormat3Driver();
            var image = CheckCommon(driver, new Layout { Size = 112000, Passcodes = 4823, Users = 27708, UserSize = 20, UserCount = 1000, Names = 47983, Areas = 82, AreaSize = 147, AreaCount = 32, Points = 7542, PointSize = 75, PointCount = 248 },
                i => { Put(i, 103187, "Bell"); Put(i, 103187 + 64 * 127, "Relay 128"); });
            Assert.Empty(driver.GetDoorsText(image));
            var outputs = driver.GetOutputsText(image);
            AssertTexts(outputs, 255, 127, "Relay 128");
            // Position 128, output 129, has no text written and reads as null.
            Assert.Null(outputs[128].EntityName);
            Assert.Equal(253, outputs[252].EntityId);
            Assert.Equal("Bell", outputs[252].EntityName);
        }

        [Fact]
        public void Format4()
        {
            var driver = new PifFormat4Driver();
            var image = CheckCommon(driver, new Layout { Size = 112000, Passcodes = 4823, Users = 27708, UserSize = 20, UserCount = 1000, Names = 47983, Areas = 82, AreaSize = 147, AreaCount = 32, Points = 7542, PointSize = 75, PointCount = 600 },
                i => { Put(i, 103187, "Bell"); Put(i, 103187 + 64 * 127, "Relay 128"); });
            // Format 4 has no doors and a shorter output list of 131 entries, with output 253 at
            // position 128, right after output 128.
            Assert.Empty(driver.GetDoorsText(image));
            var outputs = driver.GetOutputsText(image);
            AssertTexts(outputs, 131, 127, "Relay 128");
            Assert.Equal(253, outputs[128].EntityId);
            Assert.Equal("Bell", outputs[128].EntityName);
        }

        [Fact]
        public void Format5()
        {
            var driver = new PifFormat5Driver();
            var image = CheckCommon(driver, new Layout { Size = 856000, Passcodes = 29695, Users = 101732, UserSize = 44, UserCount = 2001, Names = 324220, Areas = 86, AreaSize = 460, AreaCount = 32, Points = 37982, PointSize = 88, PointCount = 600, RemoteFlag = true },
                i => { Put(i, 853584 + 64 * 31, "Door 32"); Put(i, 715312 + 64 * 599, "Relay 600"); });
            // Door and output texts are 64 bytes apart, giving 32 doors and 600 outputs.
            AssertTexts(driver.GetDoorsText(image), 32, 31, "Door 32");
            AssertTexts(driver.GetOutputsText(image), 600, 599, "Relay 600");
        }

        [Fact]
        public void Format6()
        {
            var driver = new PifFormat6Driver();
            // Formats 6 and 7 share every offset given here and differ in counts; only format 7
            // has doors.
            var image = CheckCommon(driver, new Layout { Size = 77000, Passcodes = 3015, Users = 25872, UserSize = 44, UserCount = 251, Names = 37340, Areas = 86, AreaSize = 460, AreaCount = 4, Points = 9370, PointSize = 88, PointCount = 80, RemoteFlag = true },
                i => Put(i, 71656 + 64 * 79, "Relay 80"));
            Assert.Empty(driver.GetDoorsText(image));
            AssertTexts(driver.GetOutputsText(image), 80, 79, "Relay 80");
        }

        [Fact]
        public void Format7()
        {
            var driver = new PifFormat7Driver();
            var image = CheckCommon(driver, new Layout { Size = 127000, Passcodes = 3015, Users = 25872, UserSize = 44, UserCount = 251, Names = 37340, Areas = 86, AreaSize = 460, AreaCount = 6, Points = 9370, PointSize = 88, PointCount = 96, RemoteFlag = true },
                i => { Put(i, 126160 + 64 * 3, "Door 4"); Put(i, 71656 + 64 * 95, "Relay 96"); });
            AssertTexts(driver.GetDoorsText(image), 4, 3, "Door 4");
            AssertTexts(driver.GetOutputsText(image), 96, 95, "Relay 96");
        }

        [Fact]
        public void FactoryResolvesEachVersionAndRefusesOthers()
        {
            var factory = new PifDriverFactory();
            var expected = new[] { typeof(PifFormat2Driver), typeof(PifFormat3Driver), typeof(PifFormat4Driver), typeof(PifFormat5Driver), typeof(PifFormat6Driver), typeof(PifFormat7Driver) };
            // Versions 2 through 7 each resolve to their own driver type, with the first argument
            // kept at 7.
            for (byte version = 2; version <= 7; version++)
            {
                Assert.IsType(expected[version - 2], factory.Resolve(7, version));
            }
            // Version 8 throws NotSupportedException whose message includes the version.
            var ex = Assert.Throws<NotSupportedException>(() => factory.Resolve(7, 8));
            Assert.Contains("8", ex.Message);
        }
    }
}
