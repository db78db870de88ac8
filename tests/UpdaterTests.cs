/*
 * Tests drive the updater by pointing its static package and destination paths at a fresh
 * temporary folder, capturing console output, and checking both the printed message and the
 * resulting KeyBox.exe contents. The last test instead runs the built launcher under mono while a
 * process named KeyBox is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace KBUpdater.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// The static paths must be set before doUpdates runs, and Console.SetOut swaps the
        /// process-wide writer, so every message doUpdates prints lands in the returned string.
        /// </summary>
        string Update(string dstpath)
        {
            FileUpdater.tmppath = dir;
            FileUpdater.dstpath = dstpath;
            var output = new StringWriter();
            Console.SetOut(output);
            FileUpdater.doUpdates();
            return output.ToString();
        }

        [Fact]
        public void PackageReplacesExe()
        {
            File.WriteAllText(Path.Combine(dir, "KeyBox.upd"), "new");
            File.WriteAllText(Path.Combine(dir, "KeyBox.exe"), "old");
            Assert.Contains("~ Successfully updated KeyBox.exe.", Update(dir));
            Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "KeyBox.exe")));
        }

        [Fact]
        public void MissingPackageLeavesExe()
        {
            File.WriteAllText(Path.Combine(dir, "KeyBox.exe"), "old");
            Assert.Contains("~ No update package found for KeyBox.exe.", Update(dir));
            Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "KeyBox.exe")));
        }

        [Fact]
        public void FailedCopyIsReported()
        {
            File.WriteAllText(Path.Combine(dir, "KeyBox.upd"), "new");
            // The destination subfolder is never created, so writing KeyBox.exe there is expected
            // to fail.
            Assert.Contains("Failed to update KeyBox.exe.", Update(Path.Combine(dir, "missing")));
        }

        [Fact]
        public void LauncherWaitsForKeyBoxThenUpdates()
        {
            string app = Directory.CreateDirectory(Path.Combine(dir, "app")).FullName;
            string build = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string exe in new[] { "KBUpdateLauncher.exe", "KBUpdater.exe" })
                File.Copy(Path.Combine(build, exe), Path.Combine(app, exe));
            File.WriteAllText(Path.Combine(dir, "KeyBox.upd"), "new");
            // A copy of sleep named KeyBox, given 7, keeps a KeyBox process alive for seven
            // seconds.
            File.Copy("/bin/sleep", Path.Combine(dir, "KeyBox"));
            Process keyBox = Process.Start(Path.Combine(dir, "KeyBox"), "7");
            var launcher = new ProcessStartInfo("mono", "\"" + app + "/KBUpdateLauncher.exe\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            // On Unix Path.GetTempPath reads TMPDIR, so the launcher looks for KeyBox.upd in this
            // test's folder.
            launcher.EnvironmentVariables["TMPDIR"] = dir;
            // ReadToEnd returns only once the launcher closes its output, which is why KeyBox must
            // already have exited.
            string output = Process.Start(launcher).StandardOutput.ReadToEnd();
            Assert.True(keyBox.HasExited);
            Assert.Contains("~ Successfully updated KeyBox.exe.", output);
            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "KeyBox.exe")));
        }
    }
}
