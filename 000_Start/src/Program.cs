using System;

namespace RobotPatient.Start
{
    /// <summary>
    /// The program's start: creates the parts and sets them going, then runs until a line is read
    /// from standard input or the input ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var lanlaria = LanlariaStart.Start();
            var host = new JsonRpcHost(lanlaria);
            var symeTix = SymeTixStart.Start();
            Console.WriteLine($"Started; remote clients are served at {host.Address}. Press Enter to stop.");
            Console.ReadLine();
            symeTix.Dispose();
            host.Dispose();
            LanlariaStart.Stop(lanlaria);
            Environment.Exit(0);
        }
    }
}
