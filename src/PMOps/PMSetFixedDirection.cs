/*
 * Converts toolpaths in the connected session between free and fixed tool direction by sending
 * command strings through ADAPI. SetSpecific converts only free toolpaths whose names match the
 * selection, SetAll converts every free toolpath, and SetAllFree sets every toolpath back to free
 * orientation. Each method works from the shared PMStatic.TPList and first suspends dialogs,
 * graphics and toolbars. For each toolpath it activates the toolpath before editing it, because
 * the later queries and edits act on the active toolpath. Afterwards it deactivates all entities,
 * rebuilds the list and restores the session in reverse order of suspension.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using Library_PM_FAC.Views;
using System.Collections.Generic;

namespace Library_PM_FAC.PMOps
{
    class PMSetFixedDirection
    {

        /// <summary>
        /// Matches Item.Label against TPObject.Name with an exact, case-sensitive comparison, and
        /// an empty selection returns before any command is sent. Example: TPList holds A (free)
        /// and B (fixed) and the selection holds A and B, so only A is converted.
        /// </summary>
        public static void SetSpecific(List<Item> list)
        {
            if (list.Count == 0)
                return;

            // Loads the shared toolpath list only when it is empty; otherwise the entries from the
            // last refresh are used.
            if (PMStatic.TPList.Count == 0)
            {
                PMGetToolPaths.ListTPParams();
            }

            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();
            PMGeneral.PMToolBars(false);
            // The first command sets the edit-history replay option to 0 for the edits that
            // follow. The next two commands send a blank machine tool name and switch the ribbon
            // to its Home tab.
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nEDIT PAR 'powermill.Options.ToolpathOpts.EditHistory.Replay' \"0\"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "ACTIVATE MACHINETOOL \" \"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "FORM RIBBON TAB \"Home\"");

            for (int i = 0; i < PMStatic.TPList.Count; i++)
            {
                TPObject tp = PMStatic.TPList[i];
                bool isMatch = list.Exists(x => x.Label == tp.Name);
                // AxisType is lowercased, so Free or FREE also match; toolpaths of any other axis
                // type are left unchanged.
                if (tp.AxisType.ToLower() == "free" && isMatch)
                {
                    Log.Echo("Convert: " + tp.Name);
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{tp.Name}\"\n");
                    // Sets polar milling to 0 and the orientation vector type to fixed direction
                    // on the toolpath that was just activated.
                    string actCMD = "EDIT PAR 'PolarMilling.Active' '0' EDIT PAR 'OrientationVector.Type' 'fixed_direction'";
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, actCMD);

                    // CheckMultiAxisMode reads the active toolpath, which is why activation comes
                    // first. A result of 1 records the name with the multi-axis suffix.
                    int isMultiAxis = PMMethods.CheckMultiAxisMode();
                    Log.Echo("CheckMultiAxisMode: " + isMultiAxis);
                    if (isMultiAxis == 1)
                        PMStatic.TPErrorList.Add(tp.Name + InternalStatic.PMMultiAxisMsgSuffix);

                    // Passes doSwap false, so the tool is aligned with the toolpath and not
                    // flipped. For a multi-axis toolpath the option string is only a newline, so
                    // nothing is edited.
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, PMMethods.TPEditSwapOption(false, isMultiAxis));
                }
            }
            // Clears all activations before ListTPParams runs again, so the list is rebuilt after
            // every edit has been sent.
            PMGeneral.PMDeactivateAll();
            PMGetToolPaths.ListTPParams();

            PMGeneral.PMToolBars(true);
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }

        /// <summary>
        /// Same steps as SetSpecific without a selection: every toolpath whose axis type is free is
        /// converted.
        /// </summary>
        public static void SetAll()
        {
            if (PMStatic.TPList.Count == 0)
            {
                PMGetToolPaths.ListTPParams();
            }

            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();
            PMGeneral.PMToolBars(false);
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nEDIT PAR 'powermill.Options.ToolpathOpts.EditHistory.Replay' \"0\"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "ACTIVATE MACHINETOOL \" \"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "FORM RIBBON TAB \"Home\"");

            for (int i = 0; i < PMStatic.TPList.Count; i++)
            {
                TPObject tp = PMStatic.TPList[i];
                if (tp.AxisType.ToLower() == "free")
                {
                    Log.Echo("Convert: " + tp.Name);
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{tp.Name}\"\n");
                    string actCMD = "EDIT PAR 'PolarMilling.Active' '0' EDIT PAR 'OrientationVector.Type' 'fixed_direction'";
                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, actCMD);

                    int isMultiAxis = PMMethods.CheckMultiAxisMode();
                    Log.Echo("CheckMultiAxisMode: " + isMultiAxis);
                    if (isMultiAxis == 1)
                        PMStatic.TPErrorList.Add(tp.Name + InternalStatic.PMMultiAxisMsgSuffix);

                    ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, PMMethods.TPEditSwapOption(false, isMultiAxis));
                }
            }
            PMGeneral.PMDeactivateAll();
            PMGetToolPaths.ListTPParams();

            PMGeneral.PMToolBars(true);
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }

        /// <summary>
        /// Runs on every toolpath whatever its current axis type. It sends no multi-axis check and
        /// no tool control edit, so it adds nothing to TPErrorList.
        /// </summary>
        public static void SetAllFree()
        {
            if (PMStatic.TPList.Count == 0)
            {
                PMGetToolPaths.ListTPParams();
            }

            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();
            PMGeneral.PMToolBars(false);
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "\nEDIT PAR 'powermill.Options.ToolpathOpts.EditHistory.Replay' \"0\"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "ACTIVATE MACHINETOOL \" \"");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "FORM RIBBON TAB \"Home\"");

            for (int i = 0; i < PMStatic.TPList.Count; i++)
            {
                TPObject tp = PMStatic.TPList[i];
                Log.Echo("Set FREE: " + tp.Name);
                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{tp.Name}\"\n");
                // Turns tool-axis orientation off and sets polar milling to 0 on the toolpath just
                // activated.
                string actCMD = "\nEDIT TOOLAXIS ORIENTATION OFF EDIT PAR 'PolarMilling.Active' '0'\n";
                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, actCMD);

            }
            PMGeneral.PMDeactivateAll();
            PMGetToolPaths.ListTPParams();

            PMGeneral.PMToolBars(true);
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }

    }


}
