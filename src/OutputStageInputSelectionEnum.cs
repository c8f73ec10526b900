/*
 * Selects the output stage's input source, with explicit values 0 and 1.
 */
namespace DalveTra.CoSoG2.TEC;

public enum OutputStageInputSelectionEnum
{
    CurrentVoltage = 0,
    TemperatureController = 1
}
