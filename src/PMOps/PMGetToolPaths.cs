/*
 * Builds the shared toolpath list by asking the active CAM instance for its toolpath entities,
 * then querying each one's orientation type, simulation override flag and azimuth. Names are
 * parsed from the printed entity listing, each result becomes a TPObject in PMStatic.TPList, and
 * every row is echoed to the log as a table. Toolpaths whose type or azimuth report an error are
 * also added to PMStatic.TPErrorList.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using System.Collections.Generic;
using System.Windows;
namespace Library_PM_FAC.PMOps
{
    class PMGetToolPaths
    {
        public static void ListTPParams()
        {
            // Replaced even with no connection, so callers then see an empty list.
            PMStatic.TPList = new List<TPObject>();
            // Error entries of an earlier listing are dropped; multi-axis entries stay.
            PMStatic.TPErrorList.RemoveAll(x => x.EndsWith(" | [TP_ERROR]"));
            // Is PM instance present
            bool PMPresent = InternalStatic.ActivePMInstance != null;
            if (!PMPresent) { Log.Echo("-- PM error, no connection"); }
            else
            {
                Log.Echo(InternalStatic.VisualSpaceLine);
                Log.Echo("[TP.Name] | [Type] | [Sim.OV] | [Azimuth] ");
                Log.Echo(InternalStatic.VisualSpaceLine);
                string TP_list = ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nprint entity TOOLPATH\n").ToString();
                // Output is split into lines with empty ones dropped; only lines ending in a quote
                // hold a name.
                string[] TPList_ar = TP_list.Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                List<string> TpNamesFinal = new List<string>();
                for (int i = 0; i < TPList_ar.Length; i++)
                {
                    if (TPList_ar[i].EndsWith("'"))
                    {
                        int pFrom = TPList_ar[i].IndexOf('\'');
                        int pTo = TPList_ar[i].LastIndexOf('\'');
                        // Takes the text between the first and last quote, e.g. Toolpath 'Rough 1'
                        // gives Rough 1; inner quotes stay in the name, and empty names are
                        // skipped.
                        string result = TPList_ar[i].Substring(pFrom + 1, pTo - pFrom - 1);
                        if (result.Length < 1) continue;
                        TpNamesFinal.Add(result);
                    }
                }

                foreach (var item in TpNamesFinal)
                {
                    // A name with an apostrophe after its first character would break the
                    // single-quoted entity() argument, so such toolpaths are activated and queried
                    // through an empty name instead.
                    int pFrom = item.IndexOf('\'');
                    
                    /* activate fixed tp names */
                    if (pFrom > 0)
                    {
                        ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{item}\"\n");
                    }

                    string command = pFrom > 0 ?
                        $"PRINT PAR TERSE \"entity('toolpath','').OrientationVector.Type\"" :
                        $"PRINT PAR TERSE \"entity('toolpath','{item}').OrientationVector.Type\"";

                    string simOV_Command = pFrom > 0 ?
                        $"PRINT PAR TERSE \"entity('toolpath','').ApplySimOVs\"" :
                        $"PRINT PAR TERSE \"entity('toolpath','{item}').ApplySimOVs\"";

                    // Line breaks are stripped so the value compares directly, e.g. 1 for an
                    // enabled override.
                    string PM_ExecOV = ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, command).ToString().Replace("\r\n", "");
                    string PM_SimOV = ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, simOV_Command).ToString().Replace("\r\n", "");
                    string azimuthVal = PMMethods.TPGetAzimuthAngle(item, false);

                    if (pFrom > 0)
                    {
                        // Deactivated again so the next toolpath's queries do not run against this
                        // one.
                        ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nDEACTIVATE Toolpath\n");
                    }

                    //underscore removal hack!
                    if (PM_ExecOV.Contains("_"))
                    {
                        // Keeps only the text before the first underscore, e.g. a_b becomes a.
                        PM_ExecOV = PM_ExecOV.Split('_')[0];
                    }

                    bool tpErrors = false;
                    // Case-insensitive check; a toolpath with an error is still added to TPList,
                    // flagged through HasError.
                    if (PM_ExecOV.ToLower().Contains("#error") || azimuthVal.ToLower().Contains("#error"))
                    {
                        tpErrors = true;
                        PMStatic.TPErrorList.Add(item + " | [TP_ERROR]");
                    }
                    //Add to TP_list
                    PMStatic.TPList.Add(new TPObject
                    {
                        Name = item,
                        AxisType = PM_ExecOV,
                        SimOVEnabled = PM_SimOV == "1",
                        AzimuthAngle = azimuthVal,
                        HasError = tpErrors //TP error
                    });
                    Log.Echo($"{item} | {PM_ExecOV} | {(PM_SimOV == "1" ? "Yes" : "No")} | {azimuthVal}");
                }
                Log.Echo("---------- [Info] ----------");
                // The count covers every parsed name, including toolpaths flagged with errors.
                Log.Echo("#Total ToolPath(s): " + PMStatic.TPList.Count);
            }
        }
    }
}
