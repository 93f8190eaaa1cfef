/*
 * Base for one request to the server. Start records the commit serial, clears the previous outcome
 * and calls RemoteTaskBegin, which subclasses override to send their protocols. Replies pass
 * through BeforeProcess, which turns a nonzero retcode into a rejection. The first of
 * SetFinishAccept, SetFinishReject or SetFinishReboot settles the outcome, and later calls are
 * ignored. BeginCommit and EndCommit bracket a transaction, and both messages carry the same
 * commit serial and transaction id.
 */
using LANRAREL;
using LANRAREL.IO;
using LANRAREL.Common;
using LANRAREL.Realm;

namespace Dravonix
{
    /** 网路请求任务
    */
    public class NetworkTask
    {
        int commitSerial;
        bool finished;
        bool success;
		bool resync;
        object result;
        int retcode;
        Result failInfo;
        int transaction;

        readonly GameLinker link = GameLinker.Instance;
        
        public NetworkTask()
        {
        }
   
        //// Debug 用, 记住最后一次不正常返回原因
        public static string DEBUG_LAST_REJECT_INFO = string.Empty;
        
        /** 开始任务, 由 NetworkMan 在合适的时机调用 
        */
        public void Start(int commitSerial)
        {
            this.commitSerial = commitSerial;
            this.finished = false;
            this.success = false;
            this.result = null;
            this.retcode = 0;
            this.failInfo = Result.None;
            
            RemoteTaskBegin();
        }
        
        /** 自有任务是否完成
        */
        public bool IsFinished
        {
            get { return this.finished; }
        }
        /**  完成性质是否为成功
        */
        public bool IsSuccessed
        {
            get { return this.success; }
        }
        /** 需重新登入
        */
        public bool IsResync
        {
            get { return this.resync; }
        }
        /** 是否不需要提示（一般用于透明提交）
        */        
        public virtual bool IsSilent
        {
            get { return false; }
        }
        /** 获取完成的结果
        */
        public object GetResult()
        {
            return this.result;
        }
        /** 获取返回码
        */
        public int GetRetCode()
        {
            return this.retcode;
        }
        /** 获取失败讯息
        */
        public Result GetFailInfo()
        {
            return this.failInfo;
        }

        /** 本地执行请求, 通常只有拔线调试模式会用
        */
        public virtual void LocalDebugRun()
        {
            // Without an override, a local run ends as a rejection with retcode 0.
            SetFinishReject(0);
        }
        
        /** 所有通讯回覆经过的地方
        */
        public virtual void BeforeProcess(Protocol p)
        {
            Global.Assert(p != null);

            // A zero retcode leaves the task unfinished here.
            int retcode = p.GetValueEx<int>("retcode");
            if (retcode != 0)
            {
                if (p is ErrorInfo)
                {
                    ErrorInfo err = p as ErrorInfo;
                    DEBUG_LAST_REJECT_INFO = err.msg;
                    if (NeedReloadOnErrorInfo(err.retcode))
                    {
                        // When the code needs a reboot, this finishes the task first with resync
                        // set, so the SetFinishReject below has no effect.
                        SetFinishReboot(Result.RetcodeNotZero, err.retcode);
                    }
                }
                SetFinishReject(retcode);
            }
        }
        
        /** 远程请求函数, 必须各自重新实做
        */
        protected virtual void RemoteTaskBegin()
        {
        }
        
        protected void SetFinishAccept(object result)
        {
            // The finished flag makes the first outcome final.
            if (!this.finished)
            {
                this.finished = true;
                this.success = true;
                this.result = result;
            }
        }
        
        protected void SetFinishReject(int retcode)
        {
            if (!this.finished)
            {
                this.finished = true;
                // A rejection asks for resync only when RetCode.IsNeedReboot accepts the code.
                this.resync = NeedReloadOnErrorInfo(retcode);
                this.retcode = retcode;
                this.failInfo = Result.RetcodeNotZero;
            }
        }
        
        protected void SetFinishReboot(Result failInfo, int retcode)
        {
            if (!this.finished)
            {
                this.finished = true;
                this.resync = true;
                this.retcode = retcode;
                this.failInfo = failInfo;
            }
        }
        
        protected void Send(Protocol protocol)
        {
            link.Send(protocol);
        }
        
        protected void BeginCommit(int transaction)
        {
            // Kept so EndCommit sends the same transaction id as this CommitBegin; EndCommit then
            // clears it to 0.
            this.transaction = transaction;
            this.Send(new CommitBegin()
            {
                commitserial = this.commitSerial,
                transaction = transaction,
            });
        }
        
        protected void EndCommit(long dataserial)
        {
            this.Send(new CommitEnd()
            {
                commitserial = this.commitSerial,
                dataserial = dataserial,
                transaction = this.transaction,
            });
            this.transaction = 0;
        }
        
        protected void OnErrorInfo(ErrorInfo p)
        {
        }
        
        static bool NeedReloadOnErrorInfo(int retcode)
        {
            return RetCode.IsNeedReboot(retcode);
        }
    }
}
