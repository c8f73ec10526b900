/*
 * Imports device parameters from an INI-style text file. The file is read into a key-to-value map,
 * then each known key is written to a numbered parameter and instance through DirectAccess.
 * RunIniImport drives the flow: it checks the header, fills the shared map, writes the general
 * parameters and, only when the file's serial-number entry matches the value read from the device,
 * a further set. Both Import overloads read that map, so they must run after it is filled. Missing
 * keys and rejected values are only logged, so a partial file updates just what it contains.
 */
using DalveTra.Core.Diagnostics;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.ComControls;
using DalveTra.MeCom.Core;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DalveTra.CoSoG2.TEC
{
    internal class IniImport
    {
        /// <summary>
        /// Cleared at the start of each import, so only the keys of the file being imported are
        /// written.
        /// </summary>
        private static Dictionary<string, string> iniDic = new Dictionary<string, string>();

        /// <summary>
        /// Needs a dialog whose FileName is already chosen. Any exception while reading the file or
        /// writing to the device ends the import with a message and a log entry, and parameters
        /// written before that point keep their new values.
        /// </summary>
        internal static void RunIniImport(OpenFileDialog dialog)
        {
            iniDic.Clear();
            try
            {
                // Latin1 maps every byte to one character, so non-ASCII bytes in texts such as
                // display lines decode without errors.
                using (StreamReader sr = new StreamReader(dialog.FileName, Encoding.Latin1))
                {
                    // The first line must be exactly the section header. An empty file makes
                    // ReadLine return null, which throws here and ends in the catch block with the
                    // error message.
                    if (!sr.ReadLine().Equals("[SRV_PAR]"))
                    {
                        ShowMessage("No valid INI-File");
                        return;
                    }
                    string? line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // For "KEY=VAL" the key is "KEY" and the value is "VAL". With several '='
                        // signs the value is the text after the last one, a line without '=' maps
                        // to itself, and a repeated key keeps its last value.
                        iniDic[line.Split("=").First()] = line.Split("=").Last();
                    }
                }
                // A section header line holds no '=', so it lands in the map as its own key and
                // value; removing it keeps it from being looked up as a parameter.
                iniDic.Remove("[BIG_PAR]");
                ImportParameters();
                // The serial entry must parse as an invariant-culture integer. If it is missing or
                // malformed, the second parameter set is skipped without any message.
                if (iniDic.TryGetValue("label_PAR_VER_HW_SERNR", out string? value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out int sn))
                {
                    // Compares with the value read from parameter 102, instance 1; a null read or
                    // a different number skips the second set.
                    if ((int?)DirectAccess.GetValue(102, 1) == sn)
                        ImportOnlyIfSnIsEqualParameters();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("ini File Import Error: " + ex.Message);
                TraceLog.Error("Exception ini Import: " + ex.ToString());
            }
        }
        /// <summary>
        /// Reads the main window's title apart from RunIniImport, so the import compiles where no
        /// window can be created (a call to a Window member loads WPF's native rendering).
        /// </summary>
        private static void ShowMessage(string message)
        {
            MessageBox.Show(message, Application.Current.MainWindow.Title);
        }

        /// <summary>
        /// Writes the parameters in the order listed, which is the order they reach the device.
        /// Each call only reads the map, so a key absent from the file leaves the device value
        /// unchanged and is logged.
        /// </summary>
        private static void ImportParameters()
        {
            string? value = "";

            // Each row holds the device value first, then the file spellings it accepts. For
            // example, a file value of "Single (Independent)" writes "Bipolar" to parameter 2040,
            // instance 1.
            Import("label_PAR_GENERAL_MODE", 2040, 1, new string[][] {
						new[]{ "Bipolar", "Single (Independent)" },
						new[]{ "Parallel Bipolar Individual", "Parallel (CH1 --> CH2); Individual Loads" },
						new[]{ "Parallel Bipolar Common", "Parallel (CH1 --> CH2); Common Load" } });

            Import("label_PAR_RS485_1_ADDRESS", 2051, 1);

            Import("label_PAR_UART_BAUDRATE1", 2050, 1);
            Import("label_RS485_CH1_BaudRate", 2050, 2);
            Import("label_PAR_UART_BAUDRATE3", 2050, 3);
            Import("label_PAR_RS485_1_RPL_DELAY", 2052, 2);
            Import("label_PAR_UART_DELAY3", 2052, 3);
            Import("label_PAR_CONECT_WATCH_DOG", 2060, 1);
            Import("label_PAR_CANOPEN_NODEID", 2070, 1);
            Import("label_PAR_CANOPEN_BITRATE", 2071, 1);
            Import("label_PAR_CANOPEN_CAN1EN", 2072, 1);

            Import("label_PAR_DISP_TYPE", 6020, 1, new string[][] {
						new[]{ "OFF", "OFF" },
						new[]{ "OLED 2x16 (DPY-1113)", "OLED 2x16" },
						new[]{ "OLED 4x20 (DPY-1114)", "OLED 4x20" },
						new[]{ "Small OLED 2x16 (DPY-1115)", "Small OLED 2x16" } });

            Import("label_PAR_FAN_SPEED_FPWM", 6230, 1, new string[][] {
						new[]{ "25 kHz", "25kHz" },
						new[]{ "1 kHz", "1kHz" } });

            Import("label_PAR_AUTORESET_TIME", 6310, 1);
            Import("label_PAR_DEV_TEMPM_MODE", 6330, 1);

            Import("label_PAR_TSINK1_MODE", 6304, 1, new string[][] {
						new[]{ "LR 1", "External" },
						new[]{ "Fixed", "Fixed Value" } });
            Import("label_PAR_TSINK2_MODE", 6304, 2, new string[][] {
						new[]{ "LR 2", "External" },
						new[]{ "Fixed", "Fixed Value" } });

            // Runs once per channel, and the counter serves both inside the key name and as the
            // parameter instance. For i = 2 the first call reads "label_PAR_TEC2_MODE" and writes
            // parameter 2000, instance 2.
            for (byte i = 1; i <= 2; i++)
            {
                Import($"label_PAR_TEC{i}_MODE", 2000, i, new string[][] {
								new[]{ "Current/Voltage", "Static Current/Voltage", "Live Current/Voltage" },
								new[]{ "Temperature Controller", "Temperature Controller" } });

                // Several file spellings collapse onto one device value: "Static OFF", "Live
                // OFF/ON" and "HW Enable" all write "OFF".
                Import($"label_PAR_TEC_EN{i}", 2010, i, new string[][] {
								new[]{ "OFF", "Static OFF", "Live OFF/ON", "HW Enable" },
								new[]{ "ON", "Static ON" } });

                Import($"label_PAR_TEC{i}_Set_I", 2020, i);
                Import($"label_PAR_TEC{i}_Set_U", 2021, i);
                Import($"label_PAR_TEC{i}_LIMIT_I", 2030, i);
                Import($"label_PAR_TEC{i}_LIMIT_U", 2031, i);
                Import($"label_PAR_TEC{i}_ERRORLIMIT_I", 2032, i);
                Import($"label_PAR_TEC{i}_ERRORLIMIT_U", 2033, i);

                Import($"label_PAR_TEMP{i}_REGUL_NOM", 3000, i);
                Import($"label_PAR_TEMP{i}_NOM_RAMP_T", 3002, i);
                Import($"label_PAR_TEMP{i}_NOM_RAMP_S2", 3003, i);
                Import($"label_PAR_TEMP{i}_REGUL_KP", 3010, i);
                Import($"label_PAR_TEMP{i}_REGUL_TI", 3011, i);
                Import($"label_PAR_TEMP{i}_REGUL_TD", 3012, i);
                Import($"label_PAR_TEMP{i}_REGUL_D_PT1", 3013, i);
                Import($"label_PAR_MODELIZATION_MODE{i}", 3020, i, new string[][] {
								new[]{ "Peltier, Full Control", "Peltier, Full Control" },
								new[]{ "Peltier, Heat/Cool Only", "Peltier, Heat Only - Cool Only" },
								new[]{ "Resistor, Heat Only", "Resistor, Heat Only" } });
                Import($"label_PAR_PELT{i}_MAXI", 3030, i);
                Import($"label_PAR_PELT{i}_MAXDT", 3033, i);
                Import($"label_PAR_PELT_POLARITY{i}", 3034, i);
                Import($"label_PAR_RESISTOR_RESISTANCE{i}", 3040, i);
                Import($"label_PAR_RESISTOR_MAXI{i}", 3041, i);
                Import($"label_PAR_COOLHEAT_ONLY_LOWT{i}", 3050, i);
                Import($"label_PAR_COOLHEAT_ONLY_HIGHT{i}", 3051, i);

                // The NTC points go from the highest index to the lowest, so the device receives
                // T3/R3 before T1/R1.
                Import($"label_PAR_TOBJ_NTC_T3{i}", 4024, i);
                Import($"label_PAR_TOBJ_NTC_R3{i}", 4025, i);
                Import($"label_PAR_TOBJ_NTC_T2{i}", 4022, i);
                Import($"label_PAR_TOBJ_NTC_R2{i}", 4023, i);
                Import($"label_PAR_TOBJ_NTC_T1{i}", 4020, i);
                Import($"label_PAR_TOBJ_NTC_R1{i}", 4021, i);
                Import($"label_PAR_TOBJ_VOLT_CONV_RT{i}", 6400, i);
                Import($"label_PAR_TOBJ_VOLT_CONV_RU{i}", 6401, i);
                Import($"label_PAR_TOBJ_VOLT_CONV_SLO{i}", 6402, i);
                Import($"label_PAR_TOBJ_TADJ_A0{i}", 4001, i);
                Import($"label_PAR_TOBJ_TADJ_A1{i}", 4002, i);
                Import($"label_PAR_TOBJECT{i}_OVER", 4011, i);
                Import($"label_PAR_TOBJECT{i}_UNDER", 4010, i);
                Import($"label_PAR_TO_MAX_RAMP{i}", 4012, i);
                Import($"label_PAR_TCTRL_CYCLE{i}", 6301, i, new string[][] {
								new[]{ "10 Hz", "10Hz" },
								new[]{ "80 / 90 Hz", "80Hz/90Hz" },
								new[]{ "1 Hz", "1Hz" } });
                Import($"label_PAR_STABILITY_IND_TEMP{i}", 4040, i);
                Import($"label_PAR_STABILITY_IND_TIME{i}", 4041, i);
                Import($"label_PAR_STABILITY_IND_MAXT{i}", 4042, i);

                Import($"label_PAR_TSINK_TADJ_A0{i}", 5001, i);
                Import($"label_PAR_TSINK_TADJ_A1{i}", 5002, i);
                // The same file key is written to two parameters, 6014 and 5013, with identical
                // option tables; a missing key is therefore logged once for each.
                Import($"label_PAR_TSINK{i}_MODE", 6014, i, new string[][] {
								new[]{ "Both", "External" },
								new[]{ "None", "Fixed Value" } });
                Import($"label_PAR_TSINK{i}_MODE", 5013, i, new string[][] {
								new[]{ "Both", "External" },
								new[]{ "None", "Fixed Value" } });
                Import($"label_PAR_TSINK{i}_TEMP_OVER", 5011, i);
                Import($"label_PAR_TSINK{i}_TEMP_UNDER", 5010, i);
                Import($"label_PAR_TS_MAX_RAMP{i}", 5012, i);
                Import($"label_PAR_TSINK{i}_FIXED_TEMP", 52201, i);
                Import($"label_PAR_TSINK_NTC_T3{i}", 5024, i);
                Import($"label_PAR_TSINK_NTC_R3{i}", 5025, i);
                Import($"label_PAR_TSINK_NTC_T2{i}", 5022, i);
                Import($"label_PAR_TSINK_NTC_R2{i}", 5023, i);
                Import($"label_PAR_TSINK_NTC_T1{i}", 5020, i);
                Import($"label_PAR_TSINK_NTC_R1{i}", 5021, i);

                Import($"label_PAR_ADS_SELFT_PERIOD{i}", 6050, i);
                Import($"label_PAR_ADS_SELFT_AUTOERR{i}", 6052, i);

                Import($"label_PAR_PBC_TT_UPDOWN_MAX{i}", 6111, i);
                Import($"label_PAR_PBC_TT_UPDOWN_MIN{i}", 6110, i);
                Import($"label_PAR_PBC_TT_UPDOWN_STEP{i}", 6112, i);

                // Each row maps a channel-and-role file text to a short device code; for example,
                // "CH2 Sink" becomes "LR 2".
                Import($"label_PAR_PUMP_TEMP_SRC{i}", 6120, i, new string[][] {
								new[]{ "HR 1", "CH1 Object" },
								new[]{ "HR 2", "CH2 Object" },
								new[]{ "LR 1", "CH1 Sink" },
								new[]{ "LR 2", "CH2 Sink" },
								new[]{ "Device", "Device" } });
                Import($"label_PAR_PUMP_ON_THRESHOLD{i}", 6121, i);
                Import($"label_PAR_PUMP_OFF_THRESHOLD{i}", 6122, i);
                // The counter sits before the trailing digit, so for i = 2 these keys end in "21",
                // "22" and "23" and go to instance 2 of parameters 6130 to 6132.
                Import($"label_PAR_ALT_TARGET_TEMP{i}1", 6130, i);
                Import($"label_PAR_ALT_TARGET_TEMP{i}2", 6131, i);
                Import($"label_PAR_ALT_TARGET_TEMP{i}3", 6132, i);

                Import($"label_PAR_FAN_ENABLE{i}", 6200, i);
                Import($"label_PAR_FAN_TEMP_ACT_SRC{i}", 6210, i, new string[][] {
								new[]{ "HR 1", "CH1 Object" },
								new[]{ "HR 2", "CH2 Object" },
								new[]{ "LR 1", "CH1 Sink" },
								new[]{ "LR 2", "CH2 Sink" },
								new[]{ "Device", "Device" } });
                Import($"label_PAR_FAN_TEMP_TARGET{i}", 6211, i);
                Import($"label_PAR_FAN_TEMPR_KP{i}", 6212, i);
                Import($"label_PAR_FAN_TEMPR_TI{i}", 6213, i);
                Import($"label_PAR_FAN_TEMPR_TD{i}", 6214, i);
                Import($"label_PAR_FAN_SPEED_MIN{i}", 6220, i);
                Import($"label_PAR_FAN_SPEED_MAX{i}", 6221, i);
                Import($"label_PAR_FAN_SPEED_START{i}", 6227, i);
                Import($"label_PAR_FAN_SPEED_STOP{i}", 6228, i);
                Import($"label_PAR_FAN_SPEED_KP{i}", 6222, i);
                Import($"label_PAR_FAN_SPEED_TI{i}", 6223, i);
                Import($"label_PAR_FAN_SPEED_TD{i}", 6224, i);
                Import($"label_PAR_FAN_SPEED_BYPASS{i}", 6225, i);
                Import($"label_PAR_FAN_ERROR_DISABLE{i}", 6226, i);

                // As above, one key feeds both 6302 and 6303; "Automatic" and "Enabled" both
                // become "Both".
                Import($"label_PAR_TOBJ_OBSERVE_MODE{i}", 6302, i, new string[][] {
								new[]{ "Both", "Automatic", "Enabled" },
								new[]{ "None", "Disabled" } });
                Import($"label_PAR_TOBJ_OBSERVE_MODE{i}", 6303, i, new string[][] {
								new[]{ "Both", "Automatic", "Enabled" },
								new[]{ "None", "Disabled" } });

                Import($"label_PAR_OBJECT_ACT_SOURCE{i}", 6300, i, new string[][] {
								new[]{ "HR 1", "CH1 Object" },
								new[]{ "HR 2", "CH2 Object" },
								new[]{ "LR 1", "CH1 Sink" },
								new[]{ "LR 2", "CH2 Sink" },
								new[]{ "Device", "Device" },
								new[]{ "External", "External" } });

                Import($"label_PAR_SUPPLY_LIM_ERR_TIME{i}", 6320, i);
            }

            // Four display lines. The text entries go straight to SetValue with the raw file
            // string, so they skip the option lookup, and nothing is logged here when such a key
            // is missing.
            for (byte i = 1; i <= 4; i++)
            {
                Import($"label_PAR_DISP_ALT_MODE{i}", 6023, i);
                if (iniDic.TryGetValue($"label_PAR_DISP_DEF_TEXT{i}", out value))
                    DirectAccess.SetValue(6024, i, value);
                if (iniDic.TryGetValue($"label_PAR_DISP_ALT_TEXT{i}", out value))
                    DirectAccess.SetValue(6025, i, value);
                if (iniDic.TryGetValue($"label_PAR_DISP_STARTUP_TEXT{i}", out value))
                    DirectAccess.SetValue(6026, i, value);
            }
            // Eight GPIO slots, each with four parameters at instance i.
            for (byte i = 1; i <= 8; i++)
            {
                Import($"label_PAR_PBC_GPIO_FUNC{i}", 6100, i);
                Import($"label_PAR_PBC_GPIO_LOGIC{i}", 6101, i);
                Import($"label_PAR_PBC_GPIO_HWCONF{i}", 6102, i);
                Import($"label_PAR_GPIO_CHANNEL{i}", 6103, i);
            }
        }
        /// <summary>
        /// Called only after the serial check in RunIniImport succeeds, so these values reach only
        /// a device whose serial matches the file.
        /// </summary>
        private static void ImportOnlyIfSnIsEqualParameters()
        {
            for (byte i = 1; i <= 2; i++)
            {
                // Maps the plain numeric file text to the device label, so "8" becomes "Gain 8";
                // the combined entries such as "1 or 8" pass through unchanged.
                Import($"label_TempMeasCh{i}PGAGain", 6000, i, new string[][] { new[] { "Gain 1", "1" }, new[] { "Gain 2", "2" }, new[] { "Gain 4", "4" }, new[] { "Gain 8", "8" }, new[] { "Gain 16", "16" }, new[] { "Gain 32", "32" }, new[] { "Gain 64", "64" }, new[] { "Gain 128", "128" }, new[] { "1 or 8", "1 or 8" }, new[] { "1 or 8 or 32", "1 or 8 or 32" } });
                Import($"label_TempMeasCh{i}_ISource", 6001, i);
                Import($"label_PAR_ME_TOBJ_RV{i}", 6002, i);
                Import($"label_PAR_TO{i}_ADCADJ_A0", 6003, i);
                Import($"label_PAR_TO{i}_ADCADJ_A1", 6004, i);
                Import($"label_PAR_TOBJ_RP{i}", 6006, i);
                Import($"label_PAR_TOBJ_IOUT2{i}", 6008, i);
                Import($"label_PAR_TOBJ_PGA_BYPASS{i}", 6007, i);
                Import($"label_PAR_TOBJ_MEAS_TYPE{i}", 6009, i);
                // Case differs between the file and device spellings: "Pt100" in the file writes
                // "PT100".
                Import($"label_PAR_TOBJ_SENS_TYPE{i}", 6005, i, new string[][] { new[] { "NTC", "NTC" }, new[] { "PT100", "Pt100" }, new[] { "PT1000", "Pt1000" }, new[] { "Voltage", "Voltage" } });
                Import($"label_PAR_ME_TSINK_RV{i}", 6010, i);
                Import($"label_PAR_TS{i}_ADCADJ_A0", 6011, i);
                Import($"label_PAR_TS{i}_ADCADJ_A1", 6012, i);
                Import($"label_PAR_TSINK_VPS{i}", 6013, i);

            }
        }

        /// <summary>
        /// Looks up the key, searches every row from index 1 onward for an exact, case-sensitive
        /// match, and sends that row's index-0 text. The search does not stop at the first hit, so
        /// if several rows list the same spelling, the result of the last write decides found. A
        /// key absent from the file is logged and nothing is written.
        /// </summary>
        private static void Import(string iniKey, ushort meParID, byte meParInst, string[][] options)
        {
            if (iniDic.TryGetValue(iniKey, out string? value))
            {
                bool found = false;
                foreach (var opts in options)
                {
                    for (int i = 1; i < opts.Length; i++)
                    {
                        if (opts[i] == value)
                        {
                            // found takes the result of SetImportValue, so a match that the device
                            // rejects is logged just like a value with no match.
                            found = DirectAccess.SetImportValue(meParID, meParInst, opts[0]);
                        }
                    }
                }
                if (!found)
                {
                    TraceLog.Info("Import Key: {0}, option not found: {1}", iniKey, value);
                    return;
                }
            }
            else
            {
                TraceLog.Info("Import Key not found in ini File: {0}", iniKey);
            }
        }

        /// <summary>
        /// Sends the file text unchanged and leaves parsing and checking to SetImportValue. A false
        /// result is logged with the same message as an unmatched option.
        /// </summary>
        private static void Import(string iniKey, ushort meParID, byte meParInst)
		{
			if (iniDic.TryGetValue(iniKey, out string? value))
			{
				if (!DirectAccess.SetImportValue(meParID, meParInst, value))
				{
					TraceLog.Info("Import Key: {0}, option not found: {1}", iniKey, value);
					return;
				}
			}
			else
			{
				// Only logged, so the import continues with the next key.
				TraceLog.Info("Import Key not found in ini File: {0}", iniKey);
			}
		}
	}
}
