/*
 * Holds the RPC return codes the client recognises and the subset of them that calls for a reboot.
 * IsNeedReboot answers by checking whether a code is in that subset.
 */
using System.Collections.Generic;

namespace Dravonix {

/// <summary>
/// Mapping to RPC return code known to client
/// </summary>
public class RetCode {

    public const int Success = 0;
    public const int Failed = 1;
    public const int InternalError = -1;
    public const int TokenError = 8;
    public const int RoleNotExist = 10003;
    public const int SpNotEqual = 10014;
    public const int ElsePlayerLoggedIn = 10017;
    public const int LoginFailAlreadyInElseDungeon = 10018;
    public const int LoginFailAlreadyInSpecifiedDungeon = 10038;
    public const int AlreadyInDungeon = 12001;
    public const int NonePayRecordFound = 18002;

    /// <summary>
    /// Only these five codes call for a reboot. Any other code, including Failed and InternalError,
    /// gives false.
    /// </summary>
    static readonly HashSet<int> needReboot = new HashSet<int>() {
        TokenError,
        RoleNotExist,
        SpNotEqual,
        ElsePlayerLoggedIn,
        AlreadyInDungeon
    };
    public static bool IsNeedReboot(int retcode) {
        return needReboot.Contains(retcode);
    }
}

}
