/*
 * Does the host program's part for the panel: behind the trial check, it starts the WPF
 * application that Log needs and shows a new MainUC in a window.
 */
using Library_PM_FAC.Internal;
using Library_PM_FAC.Views;
using System;
using System.Windows;

namespace Example
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            if (!AppLicenseHandler.VerifyValidateEndDate())
            {
                MessageBox.Show("The trial has ended.");
                return;
            }
            new Application().Run(new Window { Title = "Machine Axis Control", Content = new MainUC() });
        }
    }
}
