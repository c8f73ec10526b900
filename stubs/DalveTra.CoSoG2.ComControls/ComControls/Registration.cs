// Stand-in for the framework's configuration file: every registered parameter in one XML file with
// the device identification and the software version, written and read with System.Xml.Linq.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DalveTra.CoSoG2.ComControls.BasicPar;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.ComControls
{
    public class ConfigFileOptions
    {
        public string Path { get; set; }

        public string IdentificationString { get; set; }

        public Version ConfigurationSoftwareVersion { get; set; }

        public bool IgnoreMissingImportParameters { get; set; }
    }

    public class Registration
    {
        private readonly MeComQuerySet querySet;

        public Registration(MeComQuerySet querySet)
        {
            this.querySet = querySet;
        }

        public void ExportConfig(ConfigFileOptions options)
        {
            if (!querySet.IsReady)
                throw new ComCommandException("The device must be connected to export its configuration.");
            var root = new XElement("Configuration",
                new XAttribute("Identification", options.IdentificationString),
                new XAttribute("SoftwareVersion", options.ConfigurationSoftwareVersion?.ToString() ?? ""));
            foreach (BasicParBase par in BasicParBase.Registered.Where(p => p.Value != null)
                         .GroupBy(p => (p.MeParID, p.MeParInst)).Select(g => g.First()))
            {
                root.Add(new XElement("Parameter",
                    new XAttribute("Id", par.MeParID),
                    new XAttribute("Instance", par.MeParInst),
                    new XAttribute("Value", Convert.ToString(par.Value, CultureInfo.InvariantCulture))));
            }
            new XDocument(root).Save(options.Path);
        }

        /// <summary>
        /// Refuses a file of another identification or of a newer software version; writes each
        /// registered parameter that the file holds, then reports the ones it lacks unless told not to.
        /// </summary>
        public void ImportConfig(ConfigFileOptions options)
        {
            if (!querySet.IsReady)
                throw new ComCommandException("The device must be connected to import a configuration.");
            XElement root = XDocument.Load(options.Path).Root;
            if ((string)root?.Attribute("Identification") != options.IdentificationString)
                throw new FormatException($"The file is not a configuration of a \"{options.IdentificationString.Trim()}\" device.");
            if (Version.TryParse((string)root.Attribute("SoftwareVersion"), out Version fileVersion) &&
                options.ConfigurationSoftwareVersion != null && fileVersion > options.ConfigurationSoftwareVersion)
                throw new FormatException($"The file was written by the newer software version {fileVersion}.");

            var values = new Dictionary<(ushort, byte), string>();
            foreach (XElement element in root.Elements("Parameter"))
                values[((ushort)(int)element.Attribute("Id"), (byte)(int)element.Attribute("Instance"))] = (string)element.Attribute("Value");

            var missing = new List<string>();
            foreach (BasicParBase par in BasicParBase.Registered)
            {
                if (!values.TryGetValue((par.MeParID, par.MeParInst), out string text))
                {
                    missing.Add($"{par.MeParID}.{par.MeParInst}");
                    continue;
                }
                try
                {
                    par.Write(par.Value is string ? text : double.Parse(text, CultureInfo.InvariantCulture));
                }
                catch (ComCommandException)
                {
                    // Parameters the device does not let the program write, such as licence states.
                }
            }
            if (missing.Count > 0 && !options.IgnoreMissingImportParameters)
                throw new KeyNotFoundException("The file lacks these parameters: " + string.Join(", ", missing.Distinct()));
        }
    }
}
