/*
 * Performs the connection handshake with the online server. It answers a challenge with an MD5
 * digest, exchanges keys to set up the link's outgoing and incoming security, and finishes when
 * the server announces the user as online. It extends NetworkTask directly, so it gets none of the
 * Dravonix base's notification handling or commit helpers. RemoteTaskBegin sends nothing; the
 * server's Challenge starts the exchange.
 */
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.Realm;


namespace Dravonix {
    public class TaskConnectOnline : NetworkTask {
        public class Result {
            public int zoneid;
            public int serverid;
            public long userid;
            public int mode;
        }

        public static readonly string Commonkey = "COMMON_KEY_PLACEHOLDER";
        const int forceLoginErrorCode = 10;
        const int beKickedOut = 32;

        private readonly ConnectInfo info;
        private readonly GameLinker link = GameLinker.Instance;

        public TaskConnectOnline(ConnectInfo info) {
            this.info = info;
        }

        protected override void RemoteTaskBegin() {
        }


        /// <summary>
        /// The digest input is, in order, the shared constant's ASCII bytes, the client id's ASCII
        /// bytes and the server nonce. The response also carries the SDK login details.
        /// </summary>
        private void OnChallenge(Challenge p) {
            Octets key = new Octets();
            key.replace(System.Text.Encoding.ASCII.GetBytes(Commonkey));
            key.insert(key.size(), System.Text.Encoding.ASCII.GetBytes(info.clientId));
            key.insert(key.size(), p.nonce);

            Response r = new Response();
            r.identity = info.clientId;
            r.uid = info.sdkUid;
            r.token = info.sdkToken;
            r.username = info.sdkUserName;
            r.channel = info.sdkChannel;
            r.os = info.sdkOS; 
            r.response = MD5Hash.Digest(key);

            Send(r);
        }

        private void OnKeyExchange(KeyExchange p) {
            Octets key = new Octets();
            key.replace(System.Text.Encoding.ASCII.GetBytes(Commonkey));
            key.insert(key.size(), System.Text.Encoding.ASCII.GetBytes(info.clientId));
            key.insert(key.size(), p.key);

            // The outgoing side is keyed first, with the digest of the constant, the client id and
            // the server's key.
            link.SetOSecurity(Security.Type.CompressArc4, MD5Hash.Digest(key));

            KeyExchange re = new KeyExchange();
            // A fresh 16-byte random key is generated and sent back; the incoming side is keyed
            // from it.
            re.key.resize(16);
            new Random().Update(re.key);

            link.Send(re);

            // replace resets the buffer, so the incoming key is built from the same prefix plus
            // the client's own random key.
            key.replace(System.Text.Encoding.ASCII.GetBytes(Commonkey));
            key.insert(key.size(), System.Text.Encoding.ASCII.GetBytes(info.clientId));
            key.insert(key.size(), re.key);

            link.SetISecurity(Security.Type.DecompressArc4, MD5Hash.Digest(key));
        }

        /// <summary>
        /// mode takes the announce's target field.
        /// </summary>
        private void OnOnlineAnnounce(OnlineAnnounce p) {
            Result re = new Result {
                zoneid = p.zoneid,
                userid = p.userid,
                mode = p.target,
                serverid = p.serverid
            };
            LogMan.Log("OnOnlineAnnounce: userid={0} zoneid ={1}", p.userid, p.zoneid);
            SetFinishAccept(re);
        }

    }

}
