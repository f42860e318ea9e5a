/*
 * Reads passcodes, user records and area, door, output and point text from a panel data byte
 * array. Each call receives the whole array and returns decoded values.
 */
using Rps.PanelInfoDriver.RpsModel;
using System.Collections.Generic;

namespace Rps.PanelInfoDriver.Interfaces
{
    public interface IPifDriver
    {
        string GetRpsPasscode(byte[] dat);
        string GetAutomationPasscode(byte[] dat);
        string GetApplicationPasscode(byte[] dat);
        List<RpsPanelUser> GetPanelUsers(byte[] dat);
        string GetPanelUserName(byte[] dat, int userIndex);
        List<RpsEntity> GetAreasText(byte[] dat);
        List<RpsEntity> GetDoorsText(byte[] dat);
        List<RpsEntity> GetOutputsText(byte[] dat);
        string GetPointText(int pointNumber, byte[] dat);
    }
}
