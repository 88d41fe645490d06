/*
 * Drives the panel: it connects to running CAM processes on a worker task, fills the instance
 * dropdown, and runs each button's toolpath operation on a background task. Every operation
 * follows one order: reset the shared error list, show the Working overlay, run the job off the UI
 * thread, then return through the dispatcher to hide the overlay and print collected errors. State
 * is shared through static holders (active instance, instance list, toolpath list, error list)
 * that the toolpath operations read and fill. Set Fixed By Selection reuses the toolpath listing
 * to build a checkbox overlay whose ticked entries are then fixed.
 */
using ADControlAPI;
using Library_PM_FAC.Infrastructure;
using Library_PM_FAC.Internal;
using Library_PM_FAC.PMOps;
using Library_PM_FAC.PMill;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Library_PM_FAC.Views
{
    public partial class MainUC : UserControl
    {
        /// <summary>
        /// Set when Set All Fixed or Set Selected Fixed enables Swap All, and cleared when Set All
        /// Free disables it again.
        /// </summary>
        private bool InitialTPCollectionDone = false;
        /// <summary>
        /// Alternates on each Select All click; reset when the list is closed, applied or
        /// refiltered, or the instance changes, so the next Select All ticks rather than clears.
        /// </summary>
        private bool SelectAllState = false;
        public MainUC()
        {
            InitializeComponent();
            InitializeSelf();
        }
        private void InitializeSelf()
        {
            // Publishes this instance through a static field; a later MainUC would replace it.
            InternalStatic._MainUC = this;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Swap All starts disabled; a run that sets toolpaths fixed enables it.
            SwapUIState(false);
            // The selection list overlay is declared visible and covering the whole panel, so it
            // is hidden here before startup.
            UIToggle_ExitOverlay_Click(null, null);
            // Forces a known Hidden state because HandleOverlay flips visibility; Startup's toggle
            // then shows it, and StartUpCompleted's toggle hides it again.
            UIOverlay.Visibility = Visibility.Hidden;
            Startup();
        }
        private void Clear()
        {
            ResetErrorList();
            PMStatic.TPList = new List<TPObject>();
        }
        private void Startup()
        {
            Clear();
            /* [UI Startup Section] */
            Log.Echo("[EVRALIX] - PowerMILL, Machine Axis Control");
            UITxt_VersionVisual.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Log.Echo($"Valid until: {AppLicenseHandler.CutOffYear}-{AppLicenseHandler.CutOffMonth}-{AppLicenseHandler.CutOffDay}");
            HandleOverlay();
            /* [Execution] */
            Task.Factory.StartNew(() =>
            {
                //Connect PM instance [Common]
                bool pmState = false;
                HandleJob(() => pmState = PMInstanceConnect());
                // StartUpCompleted touches WPF controls, which may only be used on the dispatcher
                // thread, so the result is handed back through Invoke.
                Application.Current.Dispatcher.Invoke((ThreadStart)(() => StartUpCompleted(pmState)));
            });
        }
        public void StartUpCompleted(bool pmState)
        {
            // The main buttons follow the connection result in both branches: enabled only when at
            // least one process was found.
            if (pmState)
            {
                UIGrid_MainControls.IsEnabled = pmState;
                PMGeneral.PMDeactivateAll();
                StartUpEVRALIXMessage();
            }
            else
            {
                UIGrid_MainControls.IsEnabled = pmState;
                Log.Echo("No active PowerMill instances found.");
            }
            // Hides the overlay shown by Startup; this already runs on the UI thread.
            HandleOverlay();
        }
        private void StartUpEVRALIXMessage()
        {
            Log.Echo(InternalStatic.VisualSpaceLine);
            Log.Echo("If you are enjoying this application then\r\nplease contact toolpath-solutions.example for more solutions.");
            Log.Echo(InternalStatic.VisualSpaceLine);
        }
        /// <summary> Connect function </summary>
        private bool Connect()
        {
            return true;
        }
        /// <summary> PM Get all Instances </summary>
        private void PMCheckInstances()
        {
            // Counts processes named pmill; with two or more it only logs a warning and changes
            // nothing.
            var pmInstances = ADProcess.CheckProcess("pmill").Count;
            if (pmInstances > 1)
            {
                Log.Echo("---------- [WARNING] ----------");
                Log.Echo("PowerMill Instance Warning!");
                Log.Echo($"PowerMill has ({pmInstances}) active instaces");
                Log.Echo("PowerMill will connect to the -\r\nsingle (first started) instance.");
                Log.Echo("[INFORMATION]");
                Log.Echo("This can be avoided by ensuring\r\nthat only 1 PowerMill instance\r\nis running on your Computer");
                Log.Echo("---------- [WARNING] ----------");
            }
        }
        /// <summary> Load Connect to the first PM instance, Adds Open Instances to dropdown </summary>
        private bool PMInstanceConnect()
        {
            // Runs on the worker task: the static lists are reset directly, while every dropdown
            // change goes through Dispatcher.Invoke because the ComboBox belongs to the UI thread.
            InternalStatic.ActivePMInstance = null;
            InternalStatic.PMInstanceList.Clear();
            Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
            UIDropDownPMInstances.Items.Clear()));
            // With zero processes this returns false without calling the connection API, leaving
            // the dropdown empty.
            int pmInstances = ADProcess.CheckProcess("pmill").Count;
            if (pmInstances >= 1)
            {
                //load all the active PM instances
                List<PMObject> pmActiveInstances = ADAPI.PowerMILL_ConnectOpenCOMInstances();
                // Each instance falls into one of three cases by window title; only instances with
                // a loaded, visible project enter PMInstanceList and can become active.
                foreach (var item in pmActiveInstances)
                {
                    // These lines are listed for information only; they are never added to
                    // PMInstanceList, so selecting one later finds no match.
                    if (item.WinProjectTitle.Contains("None"))
                    {
                        Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                        UIDropDownPMInstances.Items.Add($"No project loaded in: {item.ProcID}")));
                    }
                    else if (item.WinProjectTitle == item.ProcID.ToString())
                    {
                        // A title equal to the process id, e.g. 4120 for process 4120, is shown as
                        // minimized and also kept out of PMInstanceList.
                        Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                        UIDropDownPMInstances.Items.Add($"PM minimized: {item.ProcID}")));
                    }
                    else
                    {
                        InternalStatic.PMInstanceList.Add(item);
                        Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                        UIDropDownPMInstances.Items.Add(item.WinProjectTitle)));
                        Log.Echo($"PM: {item.PMVersion} | {item.ProcID}");
                    }
                }
                // Selecting index 0 raises SelectionChanged, which resolves the active instance;
                // if entry 0 is a no-project or minimized line, nothing becomes active and the
                // selection is cleared.
                Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                    UIDropDownPMInstances.SelectedIndex = 0));
                // True whenever a process exists, even if none of them was usable.
                return true;
            }
            else { return false; }
        }
        /// <summary> Dropdown selection changed </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIDropDownPMInstances_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ResetErrorList();
            SelectAllState = false;
            /* [Send selection to PM Assembly] */
            PMStatic.TPList = new List<TPObject>();
            // Active instance and toolpath list are dropped first, so a failed match leaves
            // nothing active.
            InternalStatic.ActivePMInstance = null;
            if (UIDropDownPMInstances.SelectedIndex != -1)
            {
                // Matching is by display text; informational lines never match because their text
                // is not in PMInstanceList.
                var selected = UIDropDownPMInstances.SelectedItem.ToString();
                foreach (var pmInst in InternalStatic.PMInstanceList)
                {
                    if (pmInst.WinProjectTitle == selected & pmInst.WinProjectTitle != pmInst.ProcID.ToString())
                    {
                        // Find returns the first instance with this title, so two instances with
                        // identical titles resolve to the earlier one.
                        InternalStatic.ActivePMInstance = InternalStatic.PMInstanceList.Find(x => x.WinProjectTitle == selected);
                        PMGeneral.PMResetInit(InternalStatic.ActivePMInstance);
                        Log.Echo($"PM selected: ({InternalStatic.ActivePMInstance.ProcID}) {InternalStatic.ActivePMInstance.PMVersion}");
                        break;
                    }
                }
            }
            if (InternalStatic.ActivePMInstance == null)
            {
                // Setting -1 re-raises SelectionChanged once; that pass finds no selection, keeps
                // the instance null and sets the same -1, which raises nothing further.
                UIDropDownPMInstances.SelectedIndex = -1;
            }
        }
        /// <summary> refresh instances </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIToggle_PMInstancesRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reruns the whole startup: log header, overlay toggle and a fresh connection scan.
            Startup();
        }
        private void SwapFixedIsSet(bool state)
        {
            // Called from worker tasks, so the button change is marshalled to the UI thread.
            Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
            SwapUIState(state)));
        }
        private void SwapUIState(bool state)
        {
            // Only Swap All follows the fixed state; the other buttons follow
            // UIGrid_MainControls.IsEnabled.
            UIToggle_SwapTP_All.IsEnabled = state;
        }
        public void HandleOverlay()
        {
            // Flips between Visible and Hidden instead of setting a value, so calls must come in
            // pairs: one before the work and one (via HandleEventComplete) after it.
            UIOverlay.Visibility = UIOverlay.Visibility != Visibility.Visible ? Visibility.Visible : Visibility.Hidden;
        }
        public void ResetErrorList()
        {
            // Toolpath operations append to this static list, e.g. entries of the form name |
            // [TP_ERROR].
            PMStatic.TPErrorList = new List<string>();
        }
        public void HandleErrorEcho()
        {
            Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
            ErrEcho()));
        }
        public void ErrEcho()
        {
            // Errors print only while the overlay is hidden; HandleEventComplete is always invoked
            // before HandleErrorEcho on the same dispatcher, so the overlay is hidden by then.
            if (UIOverlay.Visibility == Visibility.Hidden)
            {
                if (PMStatic.TPErrorList.Count > 0)
                {
                    Log.Echo("---------- [WARNING] ----------");
                    Log.Echo("[ToolPath Errors Detected]");
                    foreach (var error in PMStatic.TPErrorList)
                        Log.Echo(error);
                    Log.Echo("---------- [WARNING] ----------");
                }
            }
        }
        /* [UI] */
        /// <summary> Restart on icon click </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIPMIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Startup();
        }
        /* [UI] TP Tools */
        private void UIToggle_CollectPMTP_Click(object sender, RoutedEventArgs e)
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                // Both calls after the work reach the UI through Invoke; their order matters
                // because ErrEcho prints nothing while the overlay is still visible.
                HandleJob(PMGetToolPaths.ListTPParams);
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        private void UIToggle_SwapTP_SetFixed_Click(object sender, RoutedEventArgs e)
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(PMSetFixedDirection.SetAll);
                // Example: after Set All Free the flag is clear, so Set All Fixed enables Swap All.
                if (!InitialTPCollectionDone)
                {
                    InitialTPCollectionDone = !InitialTPCollectionDone;
                    SwapFixedIsSet(true);
                }
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        private void UIToggle_SwapTP_All_Click(object sender, RoutedEventArgs e)
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(PMSwapDirection.SwapAll);
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        private void UIDropDownListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void UIToggle_SwapTP_Selected_Click(object sender, RoutedEventArgs e)
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(PMSwapSingleSelected.SwapEntity);
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        private void UIToggle_SwapTP_PMSelected_Click(object sender, RoutedEventArgs e)
        {
            // The active toolpath name is read on the UI thread before the task starts; an empty
            // name returns before the overlay is shown, so no toggle is left unpaired.
            string activeTP = "";
            HandleJob(() => activeTP = PMGeneral.PMCheckGetActiveTP());
            if (activeTP == "") return;
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(() => PMSwapActiveTP.SwapActive(activeTP));
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        private void UIToggle_SwapTP_PMSingleSelected_Click(object sender, RoutedEventArgs e)
        {
            string activeTP = "";
            HandleJob(() => activeTP = PMGeneral.PMCheckGetActiveTP());
            if (activeTP == "") return;
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(() => PMSwapActiveTP.SwapActive(activeTP));
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
        /// <summary>
        /// Logs what a job throws, so the overlay toggle and error echo after it still run.
        /// </summary>
        private void HandleJob(Action job)
        {
            try
            {
                job();
            }
            catch (Exception ex)
            {
                Log.Echo("-- PM error: " + ex.Message);
            }
        }
        public void HandleEventComplete()
        {
            // Marshals the second overlay toggle from the worker task to the UI thread.
            Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
            HandleOverlay()));
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary> Open the knowledge article </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIVisualLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the help target through the shell, so its default handler, e.g. the browser
            // for a web address, opens it.
            Process.Start(new ProcessStartInfo(InternalStatic.knowledgeArticle) { UseShellExecute = true });
        }

        private void UIToggle_SwapTP_BySelection_Click(object sender, RoutedEventArgs e)
        {
            PopulateListOverlay();
        }
        private void PopulateListOverlay()
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                // Toolpaths are listed afresh so the checklist matches the instance's current
                // orientation types.
                HandleJob(PMGetToolPaths.ListTPParams);
                HandleEventComplete();
                // The show-fixed box is cleared to match the addAll=false build that follows.
                Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                UICheckToggle_ShowFixedTPInList.IsChecked = false));
                Application.Current.Dispatcher.Invoke((ThreadStart)(() =>
                BuildUIListView(false)));
            });
        }
        private void BuildUIListView(bool addAll)
        {
            var itemsList = new List<Item>();
            foreach (var item in PMStatic.TPList)
            {
                // Comparison is case-insensitive, so Free and FREE both count as free.
                var isFreeState = item.AxisType.ToLower() == "free";
                // Fixed toolpaths get a (fixed) suffix and a disabled checkbox, so they can be
                // shown but not ticked.
                var tpItem = new Item { Label = isFreeState ? item.Name : $"{item.Name}  (fixed)", IsChecked = false, IsEnabled = item.AxisType.ToLower() == "free", IsFree = isFreeState };
                // Free items are always listed and fixed ones only with addAll, e.g. 3 free and 2
                // fixed toolpaths give 3 or 5 rows.
                if (isFreeState) itemsList.Add(tpItem);
                if (!isFreeState & addAll) itemsList.Add(tpItem);
            }
            // New Item objects mean earlier ticks are lost; the overlay then covers the whole
            // panel.
            ItemsListBox.ItemsSource = itemsList;
            UI_ListPanelAreaOverlay.Visibility = Visibility.Visible;
        }
        private void UIToggle_ExitOverlay_Click(object sender, RoutedEventArgs e)
        {
            SelectAllState = false;
            UI_ListPanelAreaOverlay.Visibility = Visibility.Hidden;
        }
        private List<Item> GetSelectedItems()
        {
            // Ticks are read from the bound Item objects, which CheckBox.IsChecked updates because
            // that property binds two-way by default.
            var selectedItems = from item in ((IEnumerable<Item>)ItemsListBox.ItemsSource).ToList() where item.IsChecked select item;
            return selectedItems.ToList();
        }
        private void UIToggle_SwapListSelected_Click(object sender, RoutedEventArgs e)
        {
            SelectAllState = false;
            // Selection is captured on the UI thread before the task, so the list can be hidden at
            // once without affecting the job.
            List<Item> selectedItems = GetSelectedItems();
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(() => PMSetFixedDirection.SetSpecific(selectedItems));
                if (!InitialTPCollectionDone)
                {
                    InitialTPCollectionDone = !InitialTPCollectionDone;
                    SwapFixedIsSet(true);
                }
                HandleEventComplete();
                HandleErrorEcho();
            });
            // Hidden while the task still runs; the Working overlay shows progress instead.
            UI_ListPanelAreaOverlay.Visibility = Visibility.Hidden;
        }

        private void UICheckToggle_ShowFixedTPInList_Click(object sender, RoutedEventArgs e)
        {
            SelectAllState = false;
            // Without IsThreeState a click leaves IsChecked true or false.
            bool addAll = UICheckToggle_ShowFixedTPInList.IsChecked.Value;
            // Rebuilds from the existing TPList without querying the instance again; ticks made so
            // far are lost.
            BuildUIListView(addAll);
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            SelectAllState = !SelectAllState;
            foreach (Item item in ItemsListBox.ItemsSource as IEnumerable<Item>)
            {
                // Only free items change, so fixed rows shown by the checkbox stay unticked.
                if (item.IsFree)
                    item.IsChecked = SelectAllState;
            }
            // Item raises no change notifications, so the list is refreshed to redraw the
            // checkboxes.
            ItemsListBox.Items.Refresh();
        }

        /// <summary> Set all toolpaths free </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIToggle_FreeAll_Click(object sender, RoutedEventArgs e)
        {
            ResetErrorList();
            HandleOverlay();
            Task.Factory.StartNew(() =>
            {
                HandleJob(PMSetFixedDirection.SetAllFree);
                if (InitialTPCollectionDone)
                {
                    InitialTPCollectionDone = !InitialTPCollectionDone;
                    // Disables Swap All after a fixed run and clears the flag, so a later fixed run
                    // enables it again.
                    SwapFixedIsSet(false);
                }
                HandleEventComplete();
                HandleErrorEcho();
            });
        }
    }

}
