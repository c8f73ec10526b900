// Stand-in for the framework's direct parameter access (no WPF types): values by (id, instance)
// through the registered parameters, else straight from the device.
using System.Globalization;
using System.Linq;
using DalveTra.CoSoG2.ComControls.BasicPar;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.ComControls
{
    public static class DirectAccess
    {
        private static volatile bool initialized;

        public static void Initialize()
        {
            initialized = true;
        }

        /// <summary>True once Initialize has run and every registered parameter has been read.</summary>
        public static bool AreBasicParComsInitialized() =>
            initialized && BasicParBase.Registered.All(p => p.Value != null);

        /// <summary>The numeric value, or null while it is unknown (not connected, not a number).</summary>
        public static double? GetValue(ushort parameterId, byte instance)
        {
            object value = BasicParBase.Find(parameterId, instance)?.Value;
            if (value == null)
            {
                try
                {
                    value = new MeComG2Cmd(ComInterface.QuerySet).GetValue(parameterId, instance);
                }
                catch (ComCommandException)
                {
                    return null;
                }
            }
            return value is double number ? number : null;
        }

        public static void SetValue(ushort parameterId, byte instance, object value)
        {
            BasicParBase par = BasicParBase.Find(parameterId, instance);
            if (par != null)
                par.Write(value);
            else
                new MeComG2Cmd(ComInterface.QuerySet).SetValue(parameterId, instance, value);
        }

        /// <summary>
        /// Writes an imported text: an option text as its number, a text parameter as it is, else an
        /// invariant number. False when the text is none of these or the device refuses it.
        /// </summary>
        public static bool SetImportValue(ushort parameterId, byte instance, string value)
        {
            BasicParBase par = BasicParBase.Find(parameterId, instance);
            object converted;
            if (par?.Value is string)
                converted = value;
            else if (par != null)
                converted = par.ParseImportValue(value);
            else
                converted = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : null;
            if (converted == null)
                return false;
            try
            {
                SetValue(parameterId, instance, converted);
                return true;
            }
            catch (ComCommandException)
            {
                return false;
            }
        }
    }
}
