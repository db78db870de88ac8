/*
 * Polls every five seconds until no process named KeyBox is running, then starts KBUpdater.exe
 * from the launcher's own directory.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace KBUpdateLauncher {
    class Program {
        static string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        static string updater = "KBUpdater.exe";
        

        static void Main(string[] args) {
            // There is no timeout, so this waits as long as any KeyBox process stays open.
            while (Process.GetProcessesByName("KeyBox").Length > 0) {
                Thread.Sleep(5000);
            }
            new Process { StartInfo = { FileName = Path.Combine(path, updater) } }.Start();
        }
    }
}
