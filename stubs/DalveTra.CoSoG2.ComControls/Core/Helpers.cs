// Stand-in for the framework's small helpers: enum descriptions, start arguments and the title's
// version text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DalveTra.Core.TypeHelper
{
    public static class EnumExtensions
    {
        /// <summary>The [Description] of an enum value, else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}

namespace DalveTra.Core.StartupHelper
{
    /// <summary>One start argument of the form --Group:Key=Value.</summary>
    public struct StartupArgument
    {
        public string GroupName { get; set; }

        public KeyValuePair<string, string> KeyValue { get; set; }
    }

    public static class StartupArgumentHandler
    {
        public static IReadOnlyList<StartupArgument> Arguments { get; } = Parse(Environment.GetCommandLineArgs().Skip(1));

        internal static List<StartupArgument> Parse(IEnumerable<string> args)
        {
            var result = new List<StartupArgument>();
            foreach (string arg in args)
            {
                if (!arg.StartsWith("--"))
                    continue;
                int colon = arg.IndexOf(':');
                int equals = arg.IndexOf('=');
                if (colon < 0 || equals < colon)
                    continue;
                result.Add(new StartupArgument
                {
                    GroupName = arg.Substring(2, colon - 2),
                    KeyValue = new KeyValuePair<string, string>(arg.Substring(colon + 1, equals - colon - 1), arg.Substring(equals + 1))
                });
            }
            return result;
        }
    }
}

namespace DalveTra.Core.VersionControl
{
    public static class VersionHelper
    {
        /// <summary>" V" and the program's major.minor version, e.g. " V6.32".</summary>
        public static string GetTitleExtension()
        {
            Version version = Assembly.GetEntryAssembly()?.GetName().Version;
            return version == null ? "" : $" V{version.Major}.{version.Minor}";
        }
    }
}
