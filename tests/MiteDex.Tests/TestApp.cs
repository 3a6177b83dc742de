using System.Net;
using System.Net.Sockets;
using MiteDex.Helper;
using MiteDex.Host;
using PortalServer;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>The app shares one UI thread and its static state: its tests run one at a time.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppCollection
    {
        public const string Name = "App";
    }

    /// <summary>
    /// The real App started through the Host's platform stand-in, against a PortalServer freshly seeded on this
    /// process's loopback port (the app reads the server's address once, from MITEDEX_SERVER).
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        public const string Email = "demo@example.com";
        public const string Password = "Passw0rd!";

        private static readonly int Port;
        private static PortalHost _server;

        public static string DataFolder { get; }

        static TestApp()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "MiteDex.Tests." + Environment.ProcessId);
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("MITEDEX_HOST_DATA", Path.Combine(DataFolder, "host"));
            Environment.SetEnvironmentVariable("MITEDEX_APPCENTER_LOG", Path.Combine(DataFolder, "appcenter.log"));
            Environment.SetEnvironmentVariable("PORTAL_LOG_FILE", Path.Combine(DataFolder, "portal-log.txt"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("MITEDEX_SERVER", $"http://127.0.0.1:{Port}");
        }

        /// <summary>Starts a fresh server and the app; a new device (no stored preferences) unless told otherwise.</summary>
        public TestApp(bool newDevice = true)
        {
            _server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            _server = PortalServer.Program.Start($"http://127.0.0.1:{Port}");
            var device = Path.Combine(DataFolder, "device");
            if (newDevice && Directory.Exists(device))
                Directory.Delete(device, true);
            Environment.SetEnvironmentVariable("MITEDEX_DATA_DIR", device);
            Host = new HostSession();
            Screen = Host.Start();
        }

        public HostSession Host { get; }
        public PortalHost Server => _server;
        public string Screen { get; private set; }

        /// <summary>Carries out one Host command and returns the screen that follows.</summary>
        public string Run(string command) => Screen = Host.Run(command);

        /// <summary>Runs each command in turn; returns the last screen.</summary>
        public string Run(params string[] commands)
        {
            foreach (var command in commands)
                Run(command);
            return Screen;
        }

        /// <summary>Types the e-mail and password on the login page and taps Log In.</summary>
        public string SignIn(string email = Email, string password = Password) =>
            Run($"type email {email}", $"type password {password}", "tap loginButton");

        public T OnUi<T>(Func<T> func) => Host.OnUi(func);

        /// <summary>Ends the session and clears what a signed-in session leaves in the app's static state.</summary>
        public void Dispose()
        {
            OnUi(() =>
            {
                if (AppHelper.IsUserLoggedIn)
                    Tools.LogoutSession();
                return true;
            });
            Host.Dispose();
        }
    }
}
