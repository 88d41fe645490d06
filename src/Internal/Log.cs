/*
 * Appends lines to the main view's log text box through the WPF dispatcher, so callers on any
 * thread can log.
 */
using Library_PM_FAC.Internal;
using System.Threading;
using System.Windows;

namespace Library_PM_FAC.Internal
{
    class Log
    {

        public static void Echo(string txt)
        {
            // Invoke is synchronous, so the caller waits until the line has been appended and
            // scrolled into view.
            Application.Current.Dispatcher.Invoke(new ThreadStart(() => AppendLog(txt)));
        }

        public static void EchoClear()
        {
            Application.Current.Dispatcher.Invoke(new ThreadStart(() => InternalStatic._MainUC.UIVisualLog.Clear()));
        }

        private static void AppendLog(string txt)
        {
            InternalStatic._MainUC.UIVisualLog.AppendText(txt + "\r\n");
            InternalStatic._MainUC.UIVisualLog.ScrollToEnd();
        }

    }

}
