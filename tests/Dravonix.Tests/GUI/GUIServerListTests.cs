using Dravonix.Unity;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Boot")]
    public class GUIServerListTests
    {
        // serverconst: live "A" (new), test "B", live "C"; the client is not redirected to test servers.
        static GUIServerList Open(int lastId, out UILabel offered, out Collider play)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            Config.serverconst = new ConfServerConst
            {
                server_list = new[]
                {
                    new ConfServer { serverid = 1, name = "A", is_new = true },
                    new ConfServer { serverid = 2, name = "B", test = true, is_new = true },
                    new ConfServer { serverid = 3, name = "C" },
                }
            };
            Bean<ResourceMan>.CreateInstance().redirectToTestServer = false;
            AppConfig.server.choice = -1;

            var go = new GameObject("serverListUi");
            var screen = go.AddComponent<GUIServerList>();
            screen.startPlayRoot = new GameObject("startPlay");
            screen.selectServerRoot = new GameObject("selectServer");
            screen.labelRecentServer = screen.startPlayRoot.AddComponent<UILabel>();
            screen.btnPlay = play = new GameObject("btnPlay").AddComponent<BoxCollider>();
            screen.btnSelect = new GameObject("btnSelect").AddComponent<BoxCollider>();
            screen.backCollider = new GameObject("btnBack").AddComponent<BoxCollider>();
            screen.serverList = new GameObject("serverList");
            screen.recentServer = new GameObject("recentServer");
            offered = screen.labelRecentServer;

            screen.StartCoroutine(screen.Show(lastId));
            for (int i = 0; i < 10; i++) EngineLoop.Step();
            return screen;
        }

        // The last server played is offered again; Play stores its index in the whole server list
        // (test servers included), which is what the boot reads back as the chosen server.
        [Fact]
        public void PlayOnTheOfferedLastServerStoresItsIndexInTheFullList()
        {
            UILabel offered;
            Collider play;
            Open(3, out offered, out play);

            Assert.Equal("C", offered.text);
            play.gameObject.SendMessage("OnClick");

            Assert.Equal(2, AppConfig.server.choice);
            Assert.Equal("C", AppConfig.server.GetSelectedServer().name);
        }

        // A last server of the other kind (a test server on a live client) is dropped: a new live
        // server is offered instead.
        [Fact]
        public void ALastServerOfTheOtherKindIsReplacedByANewLiveServer()
        {
            UILabel offered;
            Collider play;
            Open(2, out offered, out play);

            Assert.Equal("A", offered.text);
            play.gameObject.SendMessage("OnClick");

            Assert.Equal(0, AppConfig.server.choice);
        }
    }
}
