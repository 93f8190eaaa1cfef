/*
 * Stores the invite code string handed to OnSetInviteCode, replacing any earlier value.
 */
using System;

namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP)]
    [Serializable]
    public class DataInviteCode
    {
        public DataInviteCode() { ; }

        public void OnSetInviteCode(string code)
        {
            inviteCodeStr = code;
        }

        public string inviteCodeStr;
    }
}
