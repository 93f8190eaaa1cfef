/*
 * Listens for TCP connections and turns each accepted socket into a StreamIO with its own clone of
 * the prototype session. Open binds and listens, then registers the listener with PollIO. On each
 * poll the listener asks for read readiness until the prototype is marked closing, then asks to be
 * closed. PollIn accepts one connection each time it runs.
 */
using System;
using System.Net.Sockets;
using LANRAREL.Common;

namespace LANRAREL.IO
{
  public class PassiveIO : PollIO
  {
  	enum Type {
  	  STREAM=0,
  	  DGRAM=1,
  	}

  	Type type;
    NetSession assoc_session;

    private PassiveIO(Socket ssc,NetSession session,Type t) : base(ssc)
    {
      type = t;
      assoc_session = session;
      assoc_session.InitSession();
    } 

    protected override EventType UpdateEvent()
    {
      EventType et = new EventType();
      if(assoc_session.closing)
        et.POLLCLOSE=true;
      else
        et.POLLIN=true;
      return et;
    }

    internal override void PollIn()
    {
      // Only the stream type accepts; a DGRAM listener does nothing on read readiness.
      if(type == Type.STREAM) 
      {
        try
        {
            Socket ac_channel = channel.Accept();
            NetSession session = (NetSession)assoc_session.Clone();
            session.setPeerAddress((System.Net.IPEndPoint)(ac_channel.RemoteEndPoint));
                        
            PollIO.register(new StreamIO(ac_channel,session));
        }catch(Exception e)
        {
              // A failed accept is logged, and the listener stays registered for the next poll.
              Dravonix.LogMan.Log(e.StackTrace,new object[] {});
              Dravonix.LogMan.Log(e.Message,new object[] {});
        }

      }
    } 

    /// <summary>
    /// Listens at the session's manager's HostName (a literal IP address) and Port, and hands
    /// each accepted connection a clone of assoc_session. Polling runs once PollIO.Init is called.
    /// </summary>
    public static PassiveIO Open(NetSession assoc_session)
    {
      Session session = (Session)assoc_session;
      Socket ssc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      ssc.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
      ssc.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(session.GetHostName()), session.GetPort()));
      // Up to 16 connections may wait to be accepted between polls.
      ssc.Listen(16);
      return (PassiveIO)PollIO.register(new PassiveIO(ssc, assoc_session, Type.STREAM));
    } 

  }
}
