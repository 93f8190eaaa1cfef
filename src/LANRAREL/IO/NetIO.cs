/*
 * Base for socket IO tied to one NetSession. Close keeps the first recorded error code, calls
 * OnClose and returns true, so PollIO closes and drops the socket.
 */
using System.Net.Sockets;
using LANRAREL.Common;

namespace LANRAREL.IO
{
  public abstract class NetIO : PollIO
  {
    internal NetSession session;

    internal NetIO(Socket sc,NetSession s) :base(sc) 
    {
      session = s;
    }

    internal override bool Close(CloseCode errcode)
    {
      if(session.errcode == default(CloseCode))
          session.errcode = errcode;
      session.OnClose();
      return true;
    }
  }
}
