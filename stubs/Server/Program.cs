// Console entry of the stand-in server: dotnet run --project stubs/Server -- PORT FOLDER
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18650;
            string folder = args.Length > 1 ? args[1] : "serverdata";
            using (var server = StandInServer.Start(port, folder))
            {
                Console.WriteLine("stand-in server on http://127.0.0.1:" + server.Port + "/, data in " + server.DataFolder);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
