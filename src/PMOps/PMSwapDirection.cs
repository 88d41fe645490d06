/*
 * Flips the tool orientation of every toolpath in the shared list, whatever its axis type. Each
 * toolpath is activated and simulated before its multi-axis check, because the check and the tool
 * control edit act on the active toolpath. Multi-axis toolpaths are recorded in TPErrorList and
 * are sent only a newline instead of the edit. After the loop all entities are deactivated and the
 * list is rebuilt.
 */
using ADControlAPI;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMill;
using System.Windows;

namespace Library_PM_FAC.PMOps
{
    class PMSwapDirection
    {

        public static void SwapAll()
        {
            if (InternalStatic.ActivePMInstance == null)
            {
                Log.Echo("-- PM error, no connection");
                return;
            }

            /* SUSPEND PM */
            PMGeneral.PMOff();
            PMGeneral.PMLock();
            PMGeneral.PMToolBars(false);

            // Uses TPList as it is already loaded and, unlike the fixed-direction operations,
            // never loads it when empty. An empty list therefore sends no per-toolpath commands.
            for (int i = 0; i < PMStatic.TPList.Count; i++)
            {
                var item = PMStatic.TPList[i];
                Log.Echo("Swap: " + item.Name);

                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nACTIVATE Toolpath \"{item.Name}\"\n");
                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, $"\nSIMULATE TOOLPATH \"{item.Name}\"\n");

                int isMultiAxis = PMMethods.CheckMultiAxisMode();
                Log.Echo("CheckMultiAxisMode: " + isMultiAxis);
                if (isMultiAxis == 1)
                    PMStatic.TPErrorList.Add(item.Name + InternalStatic.PMMultiAxisMsgSuffix);

                string cmd = PMMethods.TPEditSwapOption(true, isMultiAxis);
                ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, cmd);
            }
            PMGeneral.PMDeactivateAll();
            /* update the new output attributes */
            PMGetToolPaths.ListTPParams();

            /* RESUME PM */
            PMGeneral.PMToolBars(true);
            PMGeneral.PMUnLock();
            PMGeneral.PMOn();
        }

    }
}
