/*
 * Installs a staged update: doUpdates passes KeyBox.exe to updateFile, which copies a matching
 * package from the temp folder next to the running assembly as a ".new" file, deletes the old file
 * and renames the copy into place.
 */
using System;
using System.IO;
using System.Reflection;

namespace KBUpdater
{
    public class FileUpdater
    {
        public static string tmppath = Path.GetTempPath();
        public static string dstpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        static string targetFile = "KeyBox.exe";
        public static void doUpdates()
        {
            updateFile(targetFile);
        }

        public static void updateFile(string filename)
        {
            Console.WriteLine("~ Attempting to update {0}.", filename);
            try
            {
                // Only the text before the first dot names the package, so KeyBox.exe is looked up
                // as KeyBox.upd.
                string[] tarname = filename.Split('.');
                string tmpfile = Path.Combine(tmppath, tarname[0] + ".upd");
                string dstfile = Path.Combine(dstpath, filename);
                if (File.Exists(tmpfile))
                {
                    Console.WriteLine("~ Copying file {0} to {1}.", tmpfile, dstfile);
                    File.Copy(tmpfile, dstfile + ".new", true);
                    // File.Move throws if the destination exists, so the old file is removed
                    // first.
                    if (File.Exists(dstfile))
                        File.Delete(dstfile);
                    File.Move(dstfile + ".new", dstfile);
                    Console.WriteLine("~ Successfully updated {0}.", filename);
                }
                else
                {
                    Console.WriteLine("~ No update package found for {0}.", filename);
                }
            }
            catch (Exception e)
            {
                // Errors are only logged; callers never learn the update failed.
                Console.WriteLine("Failed to update {0}.", filename);
                Console.WriteLine("Exception: {0}", e.ToString());
            }
        }
    }
}
