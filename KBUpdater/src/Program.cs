/*
 * Entry point that only calls FileUpdater.doUpdates and reads no command-line arguments.
 */
namespace KBUpdater
{
    class Program
    {
        static void Main()
        {
            FileUpdater.doUpdates();
        }
    }
}
