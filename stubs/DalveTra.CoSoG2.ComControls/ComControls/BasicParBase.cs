// Stand-in for the framework's parameter layer (no WPF types): one registered parameter, its last
// known device value, and the reads and writes of all registered parameters together.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalveTra.Core.Diagnostics;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.ComControls.BasicPar
{
    public class BasicParBase
    {
        private static readonly List<BasicParBase> registered = new();
        private object value;

        public BasicParBase(ushort meParID, byte meParInst, string name, IList<OptionItem> options)
        {
            MeParID = meParID;
            MeParInst = meParInst;
            Name = name;
            Options = options;
        }

        public static IReadOnlyList<BasicParBase> Registered
        {
            get { lock (registered) return registered.ToArray(); }
        }

        public ushort MeParID { get; set; }

        public byte MeParInst { get; set; }

        public string Name { get; }

        /// <summary>The option texts of a drop-down parameter, else null.</summary>
        public IList<OptionItem> Options { get; }

        /// <summary>The last value read from or written to the device; null until then.</summary>
        public object Value => value;

        /// <summary>Sampled into the log, and so into the graph, while set.</summary>
        public bool ShowInGraph { get; set; }

        /// <summary>Raised on the thread that read or wrote a new value.</summary>
        public event Action<BasicParBase> ValueChanged;

        public static void Register(BasicParBase par)
        {
            lock (registered)
                if (!registered.Contains(par))
                    registered.Add(par);
        }

        public static BasicParBase Find(ushort meParID, byte meParInst) =>
            Registered.FirstOrDefault(p => p.MeParID == meParID && p.MeParInst == meParInst);

        /// <summary>Writes the value of every registered parameter to the device.</summary>
        public static void WriteConfigTrigger()
        {
            foreach (BasicParBase par in Registered.Where(p => p.Value != null))
            {
                try
                {
                    par.Write(par.Value);
                }
                catch (ComCommandException ex)
                {
                    TraceLog.Warn("Write {0}.{1}: {2}", par.MeParID, par.MeParInst, ex.Message);
                }
            }
        }

        public void Read() => Update(new MeComG2Cmd(ComInterface.QuerySet).GetValue(MeParID, MeParInst));

        public void Write(object newValue)
        {
            new MeComG2Cmd(ComInterface.QuerySet).SetValue(MeParID, MeParInst, newValue);
            Read();
        }

        /// <summary>The number of the option with this text, or of the text as an invariant number.</summary>
        public double? ParseImportValue(string text)
        {
            OptionItem option = Options?.FirstOrDefault(o => o.Option == text);
            if (option != null)
                return option.Number;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : null;
        }

        private void Update(object newValue)
        {
            if (Equals(value, newValue))
                return;
            value = newValue;
            ValueChanged?.Invoke(this);
        }
    }

    public static class ComInterface
    {
        /// <summary>The query set of the connector, through which every parameter is read and written.</summary>
        public static MeComQuerySet QuerySet { get; set; } = new();

        /// <summary>Reads every registered parameter from the device.</summary>
        public static void TriggerReadConfig()
        {
            try
            {
                foreach (BasicParBase par in BasicParBase.Registered)
                    par.Read();
            }
            catch (ComCommandException ex)
            {
                TraceLog.Warn("Read configuration: {0}", ex.Message);
            }
        }
    }
}
