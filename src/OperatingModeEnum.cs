/*
 * Six operating modes, with implicit values 0 through 5 in declaration order.
 */
namespace DalveTra.CoSoG2.TEC;

public enum OperatingModeEnum
{
    Bipolar,
    ParallelBipolarIndividual,
    ParallelBipolarCommon,
    Unipolar,
    Mixed,
    ParallelUnipolarDouble,
}
