/*
 * UI hooks around a commit: begin and end notices, plus prompts that report the user's choice or
 * their completion through the delegates passed in.
 */
using System;

namespace Dravonix
{
    public interface ICommitorUI
    {
        void WaitInputNeedRetry(Action<bool> needRetry);

        void WaitShowReject(int retcode, Action finish);

        void WaitShowNeedReboot(int retcode, Result failInfo);

        void WaitShowMessage(string message, Action finish);

        void OnCommitBegin();

        void OnCommitEnd();
    }
}
