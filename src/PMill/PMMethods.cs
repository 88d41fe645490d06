/*
 * Builds and parses command strings for toolpath queries and tool control edits. Several queries
 * pass an empty toolpath name, which refers to the active toolpath, so callers activate the target
 * first. Replies arrive as text with CRLF line breaks, which are stripped or split on before use.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using System;
using System.Collections.Generic;

namespace Library_PM_FAC.PMill
{
    class PMMethods
    {

        /// <summary>
        /// Keeps only reply lines that end in a quote and takes the text between the first and last
        /// quote. For example, a line ending in 'Rough1' yields Rough1. Empty names are not added.
        /// </summary>
        public static List<string> PMGetAllToolPaths()
        {
            string result = (ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nprint entity TOOLPATH\n")).ToString();

            List<string> list = new List<string>();
            string[] arr = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].EndsWith("'"))
                {
                    int start = arr[i].IndexOf('\'');
                    int last = arr[i].LastIndexOf('\'');
                    string value = arr[i].Substring(start + 1, last - start - 1);

                    if (value.Length > 0)
                        list.Add(value);
                }
            }
            return list;
        }

        public static string TPGetAzimuthAngle(string tpName, bool leaveActive = false)
        {
            // A name containing a quote after its first character would break the single-quoted
            // entity reference. Such a toolpath is activated and queried by the empty name
            // instead, and it is deactivated afterwards when leaveActive is false. Example: A'B
            // gives index 1 and takes the activation path, while Rough1 gives -1 and is queried by
            // name.
            int indexofQuote = tpName.IndexOf('\'');
            if (indexofQuote > 0)
            {
                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{tpName}\"\n");
            }

            string azimuthCommand = indexofQuote > 0
                ? $"PRINT PAR TERSE \"entity('toolpath','').OrientationVector.FixedDirectionAzimuth\""
                : $"PRINT PAR TERSE \"entity('toolpath','{tpName}').OrientationVector.FixedDirectionAzimuth\"";
            string azimuth = (ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, azimuthCommand)).ToString().Replace("\r\n", "");

            if (indexofQuote > 0)
            {
                if (!leaveActive)
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nDEACTIVATE Toolpath\n");
            }
            return azimuth;
        }

        /// <summary>
        /// Reads IsMultiAxis() of the active toolpath and expects a bare integer as the reply; a
        /// non-numeric reply makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public static int CheckMultiAxisMode()
        {
            string cmd = $"\nPRINT PAR TERSE \"entity('toolpath','').IsMultiAxis()\"\n";
            object response = ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, cmd);
            return Convert.ToInt32(response.ToString().Replace("\r\n", ""));
        }

        /// <summary>
        /// Returns only a newline for multi-axis toolpaths, so callers can send the result
        /// unconditionally. Otherwise the sequence starts the tool control pad, aligns the tool
        /// with the toolpath, flips orientation when doSwap is set, updates the toolpath and
        /// accepts.
        /// </summary>
        public static string TPEditSwapOption(bool doSwap, int IsMultiAxis)
        {
            if (IsMultiAxis == 1) // multiAxis, skip operation
                return "\n";

            string value = $"\nMODE TOOLCONTROLPAD START\nMODE TOOLCONTROLPAD ALIGNTOOLWITHTPON\n";  // orientation forward selection "MODE TOOLCONTROLPAD START
            if (doSwap)
                value += $"MODE TOOLCONTROLPAD FLIPORIENTATION\n"; // to be used for swap only "MODE TOOLCONTROLPAD FLIPORIENTATION"
            value += $"MODE TOOLCONTROLPAD UPDATETOOLPATH\nMODE TOOLCONTROLPAD ACCEPT\n";  //orientation up date selection "MODE TOOLCONTROLPAD UPDATETOOLPATH " // confirmation button "MODE TOOLCONTROLPAD ACCEPT"
            return value;
        }


        //no aligh with

        public static string TPEditDisableSwapOption(bool doSwap, int IsMultiAxis)
        {
            if (IsMultiAxis == 1) // multiAxis, skip operation
                return "\n";

            string value = $"\nMODE TOOLCONTROLPAD START\n";  // orientation forward selection "MODE TOOLCONTROLPAD START
            if (doSwap)
                value += $"MODE TOOLCONTROLPAD FLIPORIENTATION\n"; // to be used for swap only "MODE TOOLCONTROLPAD FLIPORIENTATION"
            value += $"MODE TOOLCONTROLPAD UPDATETOOLPATH\nMODE TOOLCONTROLPAD ACCEPT\n";  //orientation up date selection "MODE TOOLCONTROLPAD UPDATETOOLPATH " // confirmation button "MODE TOOLCONTROLPAD ACCEPT"
            return value;
        }




    }
}
