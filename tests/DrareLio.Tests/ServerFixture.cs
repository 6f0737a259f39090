using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The tests share the program's settings and HttpUtil's server address.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrareLio.Tests
{
    /// <summary>
    /// The stand-in server, started in this process on a free port, with the program's server
    /// setting pointed at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public StubServer.Server Server { get; private set; }

        public string MailDir { get; private set; }

        public ServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string seed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            MailDir = Path.Combine(Path.GetTempPath(), "drarelio-mail-" + port);
            Server = new StubServer.Server(port, seed, MailDir);
            Server.Start();
            Properties.Settings.Default.rootUri = Server.BaseUrl;
            LoginForm.clearLoginInfo();
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
