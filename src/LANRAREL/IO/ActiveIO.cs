/*
 * Opens an outgoing TCP connection for a session prototype on a ThreadPool thread. Open queues a
 * task that creates the socket, resets the prototype with InitSession and starts an asynchronous
 * connect, which it waits on for up to five seconds. On success the callback clones the prototype,
 * records the peer address and registers a StreamIO with PollIO. On timeout or any failure, the
 * prototype's OnClose is called.
 */
using System;
using System.Net;
using System.Net.Sockets;
using LANRAREL.Common;

namespace LANRAREL.IO
{
  public class ActiveIO
  {
    private const int SO_SENDBUF = 65535;
    private const int SO_RECVBUF = 65535;
    private readonly NetSession session;
    private readonly string hostName;
    private readonly int port;
    private Socket socket;
    private volatile bool closed;

    private ActiveIO(NetSession session, string hostName, int port)
    {
      this.session=session;
      this.hostName=hostName;
      this.port=port;
    }

    public static ActiveIO Open(NetSession assoc_session, Manager manager)
    {
      // Returns null without queuing anything when either argument is null.
      if(assoc_session==null || manager==null)
        return null;
      ActiveIO io = new ActiveIO(assoc_session, manager.HostName, manager.Port);
      ThreadPool.AddTask(new Task(io));
      return io;
    }

    private class Task : Runnable
    {
      private readonly ActiveIO io;
      public Task(ActiveIO io){
        this.io=io;
      }

      public override void run()
      {
        io.Open();
      }
    }

    private void Open()
    {
      try
      {
        socket =new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
        socket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.KeepAlive,true);
        socket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.SendBuffer,SO_SENDBUF);
        socket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.ReceiveBuffer,SO_RECVBUF);

        // IPAddress.Parse needs a literal address, not a host name, and it must be IPv4 to match
        // the InterNetwork socket.
        EndPoint endpoint = new IPEndPoint(IPAddress.Parse(hostName),port);
        session.InitSession();
        IAsyncResult iar = socket.BeginConnect(endpoint,new AsyncCallback(ConnectCallback),socket);
        bool success = iar.AsyncWaitHandle.WaitOne(5000);
        if (!success)
        {
            // Setting closed before the socket closes makes a late ConnectCallback return without
            // touching the session.
            Close();
        }
      }catch(Exception e)
      { 
        Dravonix.LogMan.Log(e, new object[] {});
        closed = true;
        if(socket!=null)
        {
          socket.Close();
        }
        session.OnClose();
      }
    }

    private void Close()
    {
      closed = true;
      socket.Close();
      session.OnClose();
    }

    private void ConnectCallback(IAsyncResult ar)
    {
      if(closed)
        return;
      try
      {
        socket.EndConnect(ar);

        // The connection runs on a clone, so the prototype can be cloned again for later
        // connections.
        NetSession s = (NetSession)session.Clone();
        s.setPeerAddress((IPEndPoint)socket.RemoteEndPoint);
        PollIO.register(new StreamIO(socket,s));
      }catch(SocketException e)
      {
        Dravonix.LogMan.Log("Connect failed, error code {0}", new object[] {e.ErrorCode});
        session.OnClose();
      }catch(Exception e)
      { 
        Dravonix.LogMan.Log("Connect failed, {0}", new object[] {e});
        session.OnClose();
      }
    }
  }

}
