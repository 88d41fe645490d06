/*
 * Stand-in for the connection library ADControlAPI and the CAM program behind it, which can't be
 * had here. Each call reads the session file (see Session), applies the commands that the panel
 * sends to the instance with the caller's process id, writes the file back and answers as text
 * whose lines end in CRLF. Commands it does not model (dialogs, graphics, ribbon, draw, reset,
 * simulate, other parameter edits) are taken with an empty reply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ADControlAPI
{
    public class ADAPI
    {
        // One string can hold several commands, also on one line; each alternative is one
        // command, and the empty groups only tell which one matched.
        private static readonly Regex Commands = new Regex(
            @"\bprint\s+entity\s+toolpath\b(?<list>)" +
            @"|\bactivate\s+toolpath\s+""(?<activate>[^""]*)""" +
            @"|\bdeactivate\s+toolpath\b(?<deactivate>)" +
            @"|\bprint\s+par\s+terse\s+""entity\('toolpath','(?<name>.*?)'\)\.(?<par>[^""]+)""" +
            @"|\bprint\s+par\s+terse\s+\$\{entity_exists\('toolpath',\s*'(?<exists>.*?)'\)\}" +
            @"|\bprint\s+\$entity\('toolpath';'(?<entity>.*?)'\)\.name" +
            @"|\bprint\s+'(?<text>[^']*)'" +
            @"|\bedit\s+par\s+'OrientationVector\.Type'\s+'(?<type>[^']*)'" +
            @"|\bedit\s+toolaxis\s+orientation\s+off\b(?<free>)" +
            @"|\bmode\s+toolcontrolpad\s+fliporientation\b(?<flip>)",
            RegexOptions.IgnoreCase);

        public static List<PMObject> PowerMILL_ConnectOpenCOMInstances()
        {
            return Session.Read().Instances.Select(inst => inst.PM).ToList();
        }

        /// <summary>
        /// Returns null, sending nothing, when there is no instance or it no longer runs.
        /// </summary>
        public static object PowerMILL_ExcecuteCommand(PMObject pm, string command)
        {
            if (pm == null)
                return null;
            Session session = Session.Read();
            Instance inst = session.Instances.Find(x => x.PM.ProcID == pm.ProcID);
            if (inst == null)
                return null;

            var reply = new StringBuilder();
            foreach (Match m in Commands.Matches(command))
            {
                if (m.Groups["list"].Success)
                    inst.Toolpaths.ForEach(tp => reply.Append($"Toolpath '{tp[0]}'\r\n"));
                else if (m.Groups["activate"].Success)
                    inst.Active = m.Groups["activate"].Value;
                else if (m.Groups["deactivate"].Success)
                    inst.Active = "";
                else if (m.Groups["name"].Success)
                {
                    string[] tp = inst.Find(m.Groups["name"].Value);
                    int index = Array.IndexOf(Session.Params, m.Groups["par"].Value);
                    reply.Append(tp == null || index < 0 ? $"#ERROR: no value for {m.Value}\r\n" : tp[index + 1] + "\r\n");
                }
                else if (m.Groups["exists"].Success)
                    reply.Append(inst.Find(m.Groups["exists"].Value) == null ? "0\r\n" : "1\r\n");
                else if (m.Groups["entity"].Success)
                    reply.Append((inst.Find(m.Groups["entity"].Value)?[0] ?? "#ERROR: no such toolpath") + "\r\n");
                else if (m.Groups["text"].Success)
                    reply.Append(m.Groups["text"].Value + "\r\n");
                else if (inst.Find("") is string[] active)
                {
                    // The edits act on the active toolpath, and on nothing when none is active.
                    if (m.Groups["type"].Success)
                        active[1] = m.Groups["type"].Value;
                    else if (m.Groups["free"].Success)
                        active[1] = "free";
                    else
                        active[3] = ((double.Parse(active[3], CultureInfo.InvariantCulture) + 180) % 360).ToString(CultureInfo.InvariantCulture);
                }
            }
            session.Write();
            return reply.ToString();
        }
    }

    public class ADProcess
    {
        /// <summary>
        /// Every instance in the session file counts as a running process of the given name.
        /// </summary>
        public static List<PMObject> CheckProcess(string processName)
        {
            return ADAPI.PowerMILL_ConnectOpenCOMInstances();
        }
    }
}
