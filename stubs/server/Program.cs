// Stand-in for the service's server, which cannot be had here: starts StubServer on
// 127.0.0.1 at the port given on the command line, seeded from seed.json beside it (or the seed
// file given second), writing the mail it sends into the folder given third.
using System;
using System.IO;

namespace StubServer
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            string seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            string mailDir = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "stubserver-mail");
            Server server = new Server(port, File.ReadAllText(seed), mailDir);
            server.Start();
            Console.WriteLine("listening on " + server.BaseUrl);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
