// Stand-in for the vendor's FWupdate.exe and the USB devices it flashes (an MST module and a
// dock), which are not here. It answers only the calls that RalriRel makes and logs each one.
using System;
using System.Linq;
using System.IO;

namespace FWupdate
{
    class Program
    {
        static int Main(string[] args)
        {
            string vid = args.First(a => a.StartsWith("/VID_")).Substring(5);
            string pid = args.First(a => a.StartsWith("/PID_")).Substring(5);
            string logFilePath = "FWUpdate_" + pid + ".log";     //log in working directory

            if (args.Contains("-Ver"))
            {
                File.AppendAllText(logFilePath, "Version read: VID_" + vid + " PID_" + pid + Environment.NewLine);
                return 0;
            }

            // The update succeeds when the firmware file exists and is not empty, else it fails with 2.
            string firmware = args.First(a => a.StartsWith("-f:")).Substring(3);
            long length = File.Exists(firmware) ? new FileInfo(firmware).Length : 0;
            int update_result = length > 0 ? 0 : 2;
            // Reports its progress on the console, one line for each 256 bytes of firmware written.
            for (long done = 0; done < length; done += 256)
                Console.WriteLine("Written " + done + " bytes of " + firmware);
            File.AppendAllText(logFilePath, "USB update: " + update_result + Environment.NewLine);
            return update_result;
        }
    }
}
