/*
 * Coordinates the game's network use. It holds the login settings and exposes connection state
 * read from the shared NetworkCore. It sends each task either to an immediate local debug result
 * or to the Commitor, together with a fresh serial. The stored ConnectInfo from SetupConnection is
 * what every later remote Commit passes on. The composite commit methods build a CommitQueue from
 * time calibration, local-change upload, the caller's task and server sync, and differ only in
 * where the task sits. OnInit must run before the other members, since it fills the fields they
 * use.
 */
using System;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Realm;

namespace Dravonix
{
    /// <summary>
    /// Login parameters for one connection, built once and handed to SetupConnection.
    /// </summary>
    public class ConnectInfo
    {
        public ConfServer server;
        public string clientId;
        public int sdkChannel;
        public string sdkUid;
        public string sdkToken;
        public string sdkUserName;
        public string sdkOS;
        public Action<DataServer> OnConnect;
        public string statusServerUrl;
        
        public ConnectInfo(ConfServer server, string clientId, int channel, string os, string uid, string token, string username, string statusServerUrl, Action<DataServer> OnConnect)
        {
            this.server = server;
            this.clientId = clientId;
            this.sdkChannel = channel;
            this.sdkUid = uid;
            this.sdkToken = token;
            this.sdkUserName = username;
            this.sdkOS = os;
            this.OnConnect = OnConnect;
            // The status URL is a format template whose {0} receives the server id, so a template
            // ending in status/{0} with serverid 7 yields status/7. Server is dereferenced here,
            // so a null server throws before SetupConnection's assert can report it.
            this.statusServerUrl = string.Format(statusServerUrl, server.serverid);
        }
    }
    
    /// <summary>
    /// 网络管理
    ///   <para> NetworkData: 核心通讯部分</para>
    ///   <para> Commitor: 提交任务, 逻辑互斥</para>
    ///   <para> NetworkTask: 任务基类</para>
    /// </summary>
    public class NetworkMan : Bean<NetworkMan>
    {
        GameData data;
		NetworkCore core;
        SerialCounter serial;
        Commitor commitor;
        ConnectInfo connInfo;
        
        public NetworkMan()
        {
		}
        
        /// <summary>
        /// Resolves the shared singletons and creates this manager's own Commitor; until it runs
        /// these fields are null and the members using them throw.
        /// </summary>
        public override void OnInit()
        {
            data = Bean<GameData>.Instance;
            core = Bean<NetworkCore>.Instance;
            serial = Bean<SerialCounter>.Instance;
            commitor = new Commitor();
        }
        
        public void InitAdapterInfo(INetworkAdapterInfo adapterInfo)
        {
            this.commitor.SetAdapterInfo(adapterInfo);
        }
        
        /** 是否未连线
        */
        public bool IsLocalMode
        {
            get { 
                // Settings that are not yet loaded count as local mode, so commits are answered
                // locally rather than sent.
                return data.settings == null || data.settings.isLocalMode; 
            }
        }
        
        /** 网络状态
        */
        public NetworkState NetState
        { 
            get { 
                return core.State; 
            }
        }
        
        /** 是否未连线
        */
        public bool IsNotInAnyConnection
        { 
            get { return core.State == NetworkState.NotConnected; }
        }
        
        /** 是否已登入成功
        */
        public bool IsLoginOk
        { 
            get { return core.State == NetworkState.Online; }
        }

		public bool IsInCommit
		{
			get { return commitor.IsInCommit; }
		}

        /** 建立连线
        */
        public void SetupConnection(ConnectInfo connInfo)
        {
            Global.Assert(connInfo != null, Result.ArgumentIsNull);
            Global.Assert(connInfo.server != null, Result.ArgumentIsNull);
            // An SDK uid is required only for a nonzero SDK channel; channel 0 may have an empty
            // uid.
            Global.Assert(connInfo.sdkChannel == 0 || !string.IsNullOrEmpty(connInfo.sdkUid), Result.ArgumentIsNull);
            
            // The token is logged as a fixed mask, never its value.
            LogMan.Log("NetworkMan.SetupConnection:  [{0}] as [{1}] sdk [channel:{2}, uid:{3}, token:{4}, name:{5}]", StringUtil.Format(connInfo.server.address_list), 
                                                                                                        connInfo.clientId, connInfo.sdkChannel, connInfo.sdkUid, 
                                                                                                        "***", connInfo.sdkUserName);

            // Only stores the info; nothing connects here, and the value is passed to the Commitor
            // with every remote Commit.
            this.connInfo = connInfo;
        }
        
        /** 断线
        */
        public void Disconnect()
        {
            // The core is disconnected first, then the Commitor is told.
            core.Disconnect();
            this.commitor.OnDisconnect();
		}
        
        /** 设定 UI
        */
        public void SetCommitorUI(ICommitorUI ui)
        {
            this.commitor.SetUI(ui);
        }
        
        /** 立刻提交一个任务
        */
        public WaitResult<CommitResult> Commit(NetworkTask task)
        {
            Global.Assert(task != null, Result.ArgumentIsNull);
            
            // Local mode takes no serial from the counter, so locally answered tasks do not
            // advance it.
            if (this.IsLocalMode)
            {
                return this.commitor.DebugGetLocalResultImmediate(task);
            }
            else
            {
                return this.commitor.Commit(task, this.connInfo, serial.TakeSerial());
            }
        }

        /** 立刻提交一个任务, actionOnAccept, actionOnReject
        */
        public WaitResult<CommitResult> Commit<TResultType>(NetworkTask task, Action<TResultType> onAccpet, Action<CommitResult, TResultType> onReject = null) where TResultType : class
        {
            // The result is cast with as, so a result of another type reaches the callback as
            // null; onReject is optional and skipped when null.
            return this.Commit(task).OnFinish(o => 
            {
                if (o.IsAccpeted)
                    onAccpet(o.result as TResultType);
                else if (onReject != null)
                    onReject(o, o.result as TResultType);
            });
        }

        /// <summary>
        /// 先将本地数据提交至服务器, 再提交新任务, 在再把服务器数据下载回本地, 可通过返回结果知道该新提交任务执行成功与否
        /// </summary>
        public WaitResult<CommitResult> CommitWithLocalChangeAndSync<TResultType>(NetworkTask task, Action<TResultType> onAccpet, Action<CommitResult, TResultType> onReject = null) where TResultType : class
        {
            CommitQueue q = new CommitQueue();
            
            TimeMan tm = Bean<TimeMan>.Instance;
            UserMan um = Bean<UserMan>.Instance;
            
            // Steps are added in this order: time calibration if needed, local changes, the
            // caller's task, then server sync; the lambda defers the task's Commit until the queue
            // invokes it.
            tm.AddCommitCalabrateTimeIfNeed(q);
            um.AddCommitLocalChange(q);
            q.Add(() => this.Commit<TResultType>(task, onAccpet, onReject));
            um.AddSyncServerChange(q);

            return q.CommitAll();
        }
        
        /// <summary>
        /// 先将本地数据提交至服务器, 再把服务器数据下载回本地, 可通过返回结果知道数据执行成功与否
        /// </summary>
        public WaitResult<CommitResult> CommitAllLocalChangeAndSync()
        {
            CommitQueue q = new CommitQueue();
            
            TimeMan tm = Bean<TimeMan>.Instance;
            UserMan um = Bean<UserMan>.Instance;
            
            tm.AddCommitCalabrateTimeIfNeed(q);
            um.AddCommitLocalChange(q);
            um.AddSyncServerChange(q);
            
            return q.CommitAll();
        }
        
        /// <summary>
        /// 先将本地数据提交至服务器, 再提交新任务, 再把服务器数据下载回本地.
        /// </summary>
        public WaitResult<CommitResult> CommitAfterLocalChangeAndSync<TResultType>(NetworkTask task, Action<TResultType> onAccpet, Action<CommitResult, TResultType> onReject = null) where TResultType : class
        {
            CommitQueue q = new CommitQueue();
            
            TimeMan tm = Bean<TimeMan>.Instance;
            UserMan um = Bean<UserMan>.Instance;
            
            tm.AddCommitCalabrateTimeIfNeed(q);
            um.AddCommitLocalChange(q);
            // Here the task is placed after the server sync, not before it as in
            // CommitWithLocalChangeAndSync.
            um.AddSyncServerChange(q);
            q.Add(() => this.Commit<TResultType>(task, onAccpet, onReject));

            return q.CommitAll();
        }
        
        /** 每帧更新
        */
        public void Update()
        {
            core.Update();
            this.commitor.Update();
        }
        
        /** 设定网路模式
        */
        public void SetLocalMode(bool isLocalMode)
        {
            // The assert reports missing settings, and the guard still skips the write when they
            // are null; data is written only when the mode actually changes.
            Global.Assert(data.settings != null, Result.ArgumentIsNull);
            
            if (data.settings != null && data.settings.isLocalMode != isLocalMode)
            {
                data.settings.isLocalMode = isLocalMode;
                Bean<UserMan>.Instance.WriteData();
            }
        }
    }
}
