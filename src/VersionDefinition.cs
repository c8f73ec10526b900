/*
 * Builds the assembly version by joining the two constants, giving "6.32".
 */
[assembly: System.Reflection.AssemblyVersion(VersionDefinition.Major + "." + VersionDefinition.Minor)]

/// <summary>
/// The fields must be const, because attribute arguments have to be compile-time constants.
/// </summary>
internal static class VersionDefinition
{
    public const string Major = "6";
    public const string Minor = "32";
}
