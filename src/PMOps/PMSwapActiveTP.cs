/*
 * Flips the tool orientation of one named toolpath, then reads back its fixed-direction azimuth
 * and logs it. Dialogs and graphics are suspended around the edit, but the ribbon and toolbars are
 * left as they are.
 */
using ADControlAPI;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using Library_PM_FAC.Views;

namespace Library_PM_FAC.PMOps
{
    class PMSwapActiveTP
    {

        /// <summary>
        /// The name is used as given without activating it first. The multi-axis check and the tool
        /// control edit act on the active toolpath, so they apply to whichever toolpath is active
        /// after the simulate command.
        /// </summary>
        public static void SwapActive(string selected)
        {
            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();

            Log.Echo("Swap: " + selected);

            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nSIMULATE TOOLPATH \"{selected}\"\n");

            int isMultiAxis = PMMethods.CheckMultiAxisMode();
            Log.Echo("CheckMultiAxisMode: " + isMultiAxis);
            if (isMultiAxis == 1)
                PMStatic.TPErrorList.Add(selected + InternalStatic.PMMultiAxisMsgSuffix);

            // doSwap true adds the flip step, and multi-axis toolpaths are sent only a newline.
            // The second simulate runs on the edited toolpath.
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, PMMethods.TPEditSwapOption(true, isMultiAxis));
            ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nSIMULATE TOOLPATH \"{selected}\"\n");

            /* check the selected TP and log the information to the GUI */
            string azimuth = PMMethods.TPGetAzimuthAngle(selected, true);
            Log.Echo("Swap Active TP: " + selected + " | Azimuth: " + azimuth);

            /* RESUME PM */
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }
    }
}
