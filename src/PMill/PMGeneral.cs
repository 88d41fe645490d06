/*
 * Wraps fixed command strings for the active instance: a connection probe, an active-toolpath
 * query, paired switches for dialogs, graphics lock and ribbon, a session reset and a bulk
 * deactivation. Operation classes call PMOff, PMLock and PMToolBars(false) before a batch and the
 * matching calls after it, so each switch must stay paired with its counterpart.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using System;

namespace Library_PM_FAC.PMill
{
    class PMGeneral
    {
        /// <summary>
        /// Returns the printed reply with CRLF removed, or an empty string when the call or
        /// ToString throws, for example when there is no usable instance.
        /// </summary>
        public static string PMTestCommand()
        {
            try
            {
                object response = ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "PRINT 'CmdDummyTest'");
                return response.ToString().Replace("\r\n", "");
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string PMCheckGetActiveTP()
        {
            string value = "";
            // An empty name asks about the active toolpath, and a reply of 0 means there is none,
            // in which case an empty string is returned.
            string checkTPExists = (ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "print par terse ${entity_exists('toolpath', '')}")).ToString();
            if (checkTPExists.Replace("\r\n", "") != "0")
            {
                string response = (ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, "print $entity('toolpath';'').name")).ToString();
                value = response.Replace("\r\n", "");
                Log.Echo("Active Toolpath Exists: " + value);
            }
            else
                Log.Echo("Error, no active toolpath.");
            return value;
        }

        public static void PMOn()
        {
            string value = "\nDIALOGS MESSAGE ON\nDIALOGS ERROR ON\n";
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }

        public static void PMOff()
        {
            string value = "\nDIALOGS MESSAGE OFF\nDIALOGS ERROR OFF\n";

            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }

        public static void PMLock()
        {
            /* Print: GRAPHICS LOCK */
            string value = "\nGRAPHICS LOCK\n";
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }

        public static void PMUnLock()
        {
            /* Print: GRAPHICS UNLOCK */
            string value = "\nGRAPHICS UNLOCK\n";
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }

        public static void PMToolBars(bool state)
        {
            /* Print: Minimise toolbars or not */
            string tbUndraw = "\nUNDRAW AXES\nUNDRAW TRANSFORM\nUNDRAW BLOCK\n";
            string tbDraw = "\nDRAW AXES\nDRAW TRANSFORM\nDRAW BLOCK\n";

            string tbUnRibbonMin = "\nFORM RIBBON MINIMISE\n" + tbUndraw;
            string tbUnRibbonMax = "\nFORM RIBBON MAXIMISE\n" + tbDraw;

            // true maximises the ribbon and draws axes, transform and block; false minimises the
            // ribbon and undraws them.
            string value = state ? tbUnRibbonMax : tbUnRibbonMin;
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }

        /// <summary>
        /// Sends to the given instance rather than ActivePMInstance, so it can target any entry of
        /// the instance list. Dialogs are off during the reset and autosave interval change and are
        /// turned on again at the end.
        /// </summary>
        public static void PMResetInit(PMObject inst)
        {
            string value = "\nDIALOGS MESSAGE OFF\nDIALOGS ERROR OFF\nRESET ALL\nPROJECT AUTO_SAVE_INTERVAL  \"0\"\nEXPLORER RAISE\nFORM RIBBON BACKSTAGE CLOSE RESET ALL\n\nDIALOGS MESSAGE ON\nDIALOGS ERROR ON\n";
            ADAPI.PowerMILL_ExcecuteCommand(inst, value);
        }

        /// <summary>
        /// Deactivates and undraws all toolpaths, tools, boundaries, feature sets, workplanes,
        /// patterns and stock models, then deselects the model. After this no toolpath is active
        /// for later queries that use an empty name.
        /// </summary>
        public static void PMDeactivateAll()
        {
            string value = "\nDEACTIVATE TOOLPATH UNDRAW TOOLPATH ALL\nDEACTIVATE TOOL UNDRAW TOOL ALL\nDEACTIVATE BOUNDARY UNDRAW BOUNDARY ALL\nDEACTIVATE FEATURESET UNDRAW FEATURESET ALL\nDEACTIVATE WORKPLANE UNDRAW WORKPLANE ALL\nDEACTIVATE PATTERN UNDRAW PATTERN ALL\nDEACTIVATE STOCKMODEL UNDRAW STOCKMODEL ALL\nEDIT MODEL ALL DESELECT ALL\n";
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, value);
        }


    }
}
