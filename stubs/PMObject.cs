/*
 * Stand-in for ADControlAPI's handle on one running CAM instance, read from a session file line:
 * its process id, window title and version.
 */
namespace ADControlAPI
{
    public class PMObject
    {
        public int ProcID { get; set; }
        public string WinProjectTitle { get; set; }
        public string PMVersion { get; set; }
    }
}
