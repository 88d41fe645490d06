/*
 * Writes a session file of the test's own for the ADControlAPI stand-in, points
 * ADCONTROLAPI_SESSION at it and makes its first instance the active one, as the panel does. The
 * variable and InternalStatic are process-wide, so no two tests run at once.
 */
using ADControlAPI;
using Library_PM_FAC.Internal;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library_PM_FAC.Tests
{
    static class TestSession
    {
        public static void Start(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("ADCONTROLAPI_SESSION", path);
            InternalStatic.ActivePMInstance = ADAPI.PowerMILL_ConnectOpenCOMInstances()[0];
        }

        public static string Send(string command)
        {
            return ADAPI.PowerMILL_ExcecuteCommand(InternalStatic.ActivePMInstance, command).ToString();
        }

        public static string ActiveToolpath()
        {
            return Send("print par terse ${entity_exists('toolpath', '')}") == "0\r\n" ? "" : Send("print $entity('toolpath';'').name").Replace("\r\n", "");
        }
    }
}
