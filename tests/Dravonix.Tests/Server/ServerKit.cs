using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dravonix;
using Dravonix.Unity;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// A game-server stand-in on a free port of 127.0.0.1 and a client joined as the game joins it: the config
    /// read from data/config with serverconst pointed at that port, the beans on one fresh thread (beans are
    /// [ThreadStatic]), the connection set up as GameBootUp does, and NetworkMan.Update pumping the replies.
    /// </summary>
    sealed class ServerKit : IDisposable
    {
        public readonly string Identity = "test-" + Guid.NewGuid().ToString("N");
        public readonly int Port;
        readonly string saveRoot = Path.Combine(Path.GetTempPath(), "dravonix-server-" + Guid.NewGuid().ToString("N"));
        GameServer.GameServer server;

        public ServerKit(bool startServer = true)
        {
            Directory.CreateDirectory(saveRoot);
            AppConfig.path_context = new ConfPathContext { external_folder = saveRoot, locale = "zhcn", os = "StandaloneWindows", save = "save" };
            string config = RepoFolder("data/config");
            ConfigSerializer.ReadStaticFields(typeof(Config), new[] { config, Path.Combine(config, "activities") }, DravonixDataFormat.DATA_FORMAT_XML);
            Port = FreePort();
            Config.serverconst.server_list[0].address_list[0].random_port = new[] { Port };
            if (startServer)
                server = GameServer.GameServer.Start(Config.serverconst.server_list[0].address_list[0].address, Port, Config.serverconst.server_list[0].serverid);
        }

        /// <summary>The repository holding this source file (the build folder may lie elsewhere).</summary>
        static string RepoFolder(string relative, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            string dir = Path.GetDirectoryName(source);
            while (dir != null && !File.Exists(Path.Combine(dir, "Dravonix.sln")))
                dir = Path.GetDirectoryName(dir);
            Assert.True(dir != null, "no Dravonix.sln above " + source);
            return Path.Combine(dir, relative);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Creates the client's beans on the calling thread and points NetworkMan at the server.</summary>
        public void JoinClient(bool localMode)
        {
            BeanMan beans = Singleton<BeanMan>.Instance;
            beans.RegisterBean(Bean<MailMan>.CreateInstance());
            beans.RegisterBean(Bean<TaskMan>.CreateInstance());
            beans.RegisterBean(Bean<VipMan>.CreateInstance());
            beans.RegisterBean(Bean<SDKMan>.CreateInstance());
            FightSimulatorBeanInit.InitAllBeans();
            Config.BoradCastLoaded();
            Bean<GameData>.Instance.settings.isLocalMode = localMode;
            Bean<NetworkMan>.Instance.SetupConnection(new ConnectInfo(Config.serverconst.server_list[0], Identity, 0, "test", "", "", "",
                Config.serverconst.server_status_url, Bean<UserMan>.Instance.OnConnectServer));
        }

        /// <summary>Pumps NetworkMan on this thread until the commit finishes; fails naming the job after 10 s.</summary>
        public CommitResult Run(string job, WaitResult<CommitResult> commit)
        {
            Assert.True(commit != null, job + ": no commit was started");
            PumpUntil(job + " answer", () => commit.IsFinished);
            Assert.True(commit.Result.IsAccpeted, job + ": rejected, " + commit.Result.type + " retcode " + commit.Result.retcode);
            return commit.Result;
        }

        /// <summary>Pumps NetworkMan as the game's frames do until the condition holds.</summary>
        public void PumpUntil(string job, Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < end)
            {
                Bean<NetworkMan>.Instance.Update();
                Thread.Sleep(2);
            }
            Assert.True(done(), job + ": not reached within 10 s");
        }

        /// <summary>Runs the body on a new thread, so that it gets its own fresh beans.</summary>
        public static void OnFreshThread(Action body)
        {
            Exception error = null;
            Thread t = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            t.Start();
            t.Join();
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Dispose()
        {
            if (server != null)
                server.Stop();
            if (Bean<NetworkMan>.Instance != null)
                Bean<NetworkMan>.Instance.Disconnect();
            try { Directory.Delete(saveRoot, true); } catch (IOException) { }
        }
    }
}
