/*
 * Flips the tool orientation of one toolpath taken from the shared list, then logs its
 * fixed-direction azimuth. The toolpath is activated and simulated before the multi-axis check,
 * because the check and the tool control edit act on the active toolpath. Dialogs and graphics are
 * suspended for the edit and restored at the end, and the toolbars are not changed.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using Library_PM_FAC.Views;
using System;
using System.Windows;

namespace Library_PM_FAC.PMOps
{
    class PMSwapSingleSelected
    {

        public static void SwapEntity()
        {
            string selected = string.Empty;
            /* find the Toolpath and set the local temp variable for comparison */
            TPObject tp = PMStatic.TPList.Find(x => x.Name == selected);

            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }
            // Returns before PM is suspended when no listed toolpath has the name, as with the
            // empty name.
            if (tp == null)
            {
                Log.Echo("-- TP error, no toolpath selected");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();

            Log.Echo("Swap: " + tp.Name);
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{tp.Name}\"\n");
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nSIMULATE TOOLPATH \"{tp.Name}\"\n");

            int isMultiAxis = PMMethods.CheckMultiAxisMode();
            Log.Echo("CheckMultiAxisMode: " + isMultiAxis);
            if (isMultiAxis == 1)
                PMStatic.TPErrorList.Add(tp.Name + InternalStatic.PMMultiAxisMsgSuffix);

            // doSwap true appends the flip step, and multi-axis toolpaths are sent only a newline.
            // Simulating again shows the edited toolpath.
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, PMMethods.TPEditSwapOption(true, isMultiAxis));
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nSIMULATE TOOLPATH \"{tp.Name}\"\n");

            /* check the selected TP and log the information to the GUI */
            string azimuth = PMMethods.TPGetAzimuthAngle(tp.Name, true);
            Log.Echo("Swap Single TP: " + tp.Name + " | Azimuth: " + azimuth);

            /* RESUME PM */
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }

    }
}
