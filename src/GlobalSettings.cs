/*
 * Holds fixed identification and firmware-range constants, plus one shared hardware-info instance
 * in a public static field that any code can read or replace.
 */
using DalveTra.MeCom.TEC;

namespace DalveTra.CoSoG2.TEC;

public static class GlobalSettings
{
    public const string IdentificationString = "8065-TEC SW G01     ";

    public const float FirmwareVersionMin = 6.3f;
    public const float FirmwareVersionMax = 6.39f;
    public const float FirmwareVersionFwUpdaterMin = 0;
    public const float FirmwareVersionFwUpdaterMax = 6.39f;

    public const int BranchId = 0;

    public static HwInfoProvider.HwInfo HwInfos = new HwInfoProvider.HwInfo();
}
