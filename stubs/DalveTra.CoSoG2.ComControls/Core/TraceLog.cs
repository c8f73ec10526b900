// Stand-in for the framework's trace log: entries are kept in memory for the TraceWindow and written
// to the debug trace.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DalveTra.Core.Diagnostics
{
    public static class TraceLog
    {
        private static readonly List<string> entries = new();

        /// <summary>Raised with each new entry, on the thread that logged it.</summary>
        public static event Action<string> EntryAdded;

        public static IReadOnlyList<string> Entries
        {
            get { lock (entries) return entries.ToArray(); }
        }

        public static void Error(string message) => Add("Error", message);

        public static void Warn(string format, params object[] args) => Add("Warn", Format(format, args));

        public static void Info(string format, params object[] args) => Add("Info", Format(format, args));

        public static void Verbose(string message) => Add("Verbose", message);

        // A message without arguments is taken as it is, so braces in it need no escaping.
        private static string Format(string format, object[] args) =>
            args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);

        private static void Add(string level, string message)
        {
            string entry = $"{DateTime.Now:HH:mm:ss.fff} {level}: {message}";
            lock (entries) entries.Add(entry);
            System.Diagnostics.Debug.WriteLine(entry);
            EntryAdded?.Invoke(entry);
        }
    }
}
