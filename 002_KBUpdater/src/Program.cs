namespace KBUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            FileUpdater.doUpdates();
        }
    }
}
