/*
 * Stand-in for the state of the running CAM instances: the plain text file that the environment
 * variable ADCONTROLAPI_SESSION names. With no variable or no file, no instance runs. One line an
 * instance, then one line for each of its toolpaths:
 *   instance|process id|window title|version|active toolpath, empty when none
 *   toolpath|name|OrientationVector.Type|ApplySimOVs|OrientationVector.FixedDirectionAzimuth|IsMultiAxis()
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ADControlAPI
{
    class Session
    {
        /// <summary>
        /// The parameters that a toolpath line holds after its name, in the order of the line.
        /// </summary>
        public static readonly string[] Params = { "OrientationVector.Type", "ApplySimOVs", "OrientationVector.FixedDirectionAzimuth", "IsMultiAxis()" };

        public List<Instance> Instances = new List<Instance>();
        private string path;

        public static Session Read()
        {
            var session = new Session { path = Environment.GetEnvironmentVariable("ADCONTROLAPI_SESSION") };
            if (string.IsNullOrEmpty(session.path) || !File.Exists(session.path))
                return session;

            foreach (string line in File.ReadAllLines(session.path))
            {
                string[] fields = line.Split('|');
                if (fields[0] == "instance")
                    session.Instances.Add(new Instance { PM = new PMObject { ProcID = int.Parse(fields[1]), WinProjectTitle = fields[2], PMVersion = fields[3] }, Active = fields[4] });
                else if (fields[0] == "toolpath")
                    session.Instances[session.Instances.Count - 1].Toolpaths.Add(fields.Skip(1).ToArray());
            }
            return session;
        }

        public void Write()
        {
            var lines = new List<string>();
            foreach (var inst in Instances)
            {
                lines.Add(string.Join("|", "instance", inst.PM.ProcID, inst.PM.WinProjectTitle, inst.PM.PMVersion, inst.Active));
                lines.AddRange(inst.Toolpaths.Select(tp => "toolpath|" + string.Join("|", tp)));
            }
            File.WriteAllLines(path, lines);
        }
    }

    class Instance
    {
        public PMObject PM;
        public string Active;
        /// <summary>
        /// Each toolpath is its name followed by the values of Session.Params.
        /// </summary>
        public List<string[]> Toolpaths = new List<string[]>();

        /// <summary>
        /// An empty name means the active toolpath; null when there is no such toolpath.
        /// </summary>
        public string[] Find(string name)
        {
            string wanted = name == "" ? Active : name;
            return wanted == "" ? null : Toolpaths.Find(tp => tp[0] == wanted);
        }
    }
}
