/*
 * Four thermal models, with implicit values 0 through 3 in declaration order.
 */
namespace DalveTra.CoSoG2.TEC;

public enum ThermalModelEnum
{
    PeltierFullControl,
    PeltierHeatCoolOnly,
    ResistorHeatOnly,
    FanCoolOnly
}
