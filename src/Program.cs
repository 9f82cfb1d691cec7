/*
 * Runs an external updater tool three times in turn with fixed argument strings, then scans a log
 * beside this executable and returns an integer parsed from it, or -1 if none is found. Any
 * earlier log is deleted first, so a log read afterwards was created after this run began.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace RalriRel
{
    class Program
    {
        static int Main(string[] args)
        {

            int update_result = -1;

            string line;
            // Each entry is the whole argument string for one tool run, used in array order.
            string[] toolArguments = {
                                 @"/VID_0BDA /PID_4042 -USB -f:0x190F_ALC4042_Zalmero_BRIVERIA_Docking.rfw",     //for DP/Type-C MST module
                                 @"/VID_0B05 /PID_190F -Ver",   //docking
                                 @"/VID_0B05 /PID_190F -USB -f:0x190F_ALC4042_Zalmero_BRIVERIA_Docking.rfw"      //docking
                            };
            string logFileName = "FWUpdate_190F.log";
            var exeDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);     //directory of this executable

            if (File.Exists(exeDirectory + "\\" + logFileName))
            {
                File.Delete(exeDirectory + "\\" + logFileName);
            }
            
            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo
                {
                    FileName = "FWupdate.exe",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };

                // The same Process object is restarted for each entry, and each run ends before
                // the next starts.
                for (int i = 0; i < toolArguments.Length; i++)
                {
                    process.StartInfo.Arguments = toolArguments[i];
                    process.Start();
                    // Reading all output before WaitForExit keeps the child from stalling on a
                    // full redirected pipe. The text is discarded.
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }
            }

            // The log is looked for beside the executable, where the delete above removed any earlier
            // one; if no log exists, -1 is returned.
            if (File.Exists(exeDirectory + "\\" + logFileName))
            {
                using (StreamReader sr = File.OpenText(exeDirectory + "\\" + logFileName))     //read log
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("USB update"))
                        {
                            // Parses the text from index 12 onward. If several lines match, the
                            // last one wins. A shorter line or non-numeric text throws.
                            update_result = Int32.Parse(line.Substring(12));
                        }
                    }
                }
            }

            return update_result;
        }
    }
}
