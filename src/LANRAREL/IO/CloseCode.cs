/*
 * Close reasons kept in bits 16 and up: codes 1 to 8 shifted left by 16, and CLOSE_ERR_MASK (15 <<
 * 16) isolates that field.
 */
using System.Net.Sockets;

namespace LANRAREL.IO
{
    //关闭连接原因
    public enum CloseCode
    {
        None = 0,
        CLOSE_ONRECV = 1 << 16,
        CLOSE_ONRESET = 2 << 16,
        CLOSE_ONSEND = 3 << 16,
        CLOSE_ACTIVE = 4 << 16,
        CLOSE_ONERROR = 5 << 16,
        CLOSE_TIMEOUT = 6 << 16,
        CLOSE_EXPIRE = 7 << 16,
        CLOSE_EXCEPTION = 8 << 16,
        CLOSE_ERR_MASK = 15 << 16
    };
}
