/*
 * Tracks the sessions it manages in a set guarded by ilock. Its public operations act on a session
 * only while it is in that set and return false otherwise. Subclasses receive add, delete, abort
 * and connect-failure notices through abstract hooks; exceptions from each hook are logged rather
 * than passed on. Protocol-type policies come from the registered Protocol stubs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;

namespace LANRAREL.IO
{
  public abstract class Manager
  {
    protected internal abstract void OnAddSession(Session session);
    protected internal abstract void OnDelSession(Session session);
    protected internal abstract void OnAbortSession(Session session);
    protected internal abstract void OnConnectOpenFail();

    public abstract string Identification();

	private readonly HashSet<Session> set = new HashSet<Session>();
    private object ilock = new object();

    protected Manager()
    {
    }
    
    public string HostName { get; set; }
    public int Port { get; set; }

    internal void ConnectFail()
    {
      try
      {
        OnConnectOpenFail();
      }
      catch (Exception e)
      {
        Dravonix.LogMan.Log(e, new object[] {});
      }
    }

    internal void AddSession(Session session) 
    {
      // The session joins the set before OnAddSession runs, so the hook can already Send or change
      // security on it.
      lock(ilock)
      {
         set.Add(session);
      }
      try
      {
        OnAddSession(session);
      }catch(Exception e)
      {
        Dravonix.LogMan.Log(e, new object[] {});
      }
    } 

    internal void DelSession(Session session)
    {
      // OnDelSession runs while the session is still in the set, so the hook can still act on it;
      // the session is removed only afterwards.
      try
      {
        OnDelSession(session);
      }
      catch (Exception e)
      {
        Dravonix.LogMan.Log(e, new object[] {});
      }
      lock(ilock)
      {
         set.Remove(session);
      }
    }

    /// <summary>
    /// Unlike DelSession, this leaves the set unchanged.
    /// </summary>
    internal void AbortSession(Session session)
    {
      try
      {
          OnAbortSession(session);
      }catch(Exception e)
      {
        Dravonix.LogMan.Log(e, new object[] {});
      }
    }

    protected internal bool SetISecurity(Session session, Security.Type type, Octets key)
    {
      lock(ilock)
      {
        if(!set.Contains(session))
          return false;
      }
      session.SetISecurity(type,key);
      return true;
    }

    protected internal bool SetOSecurity(Session session, Security.Type type, Octets key)
    {
      lock(ilock)
      {
        if(!set.Contains(session))
          return false;
      }
      session.SetOSecurity(type,key);
      return true;
    }

    public bool Send(Session session, Protocol protocol)
    {
      lock(ilock)
      {
        if(!set.Contains(session))
          return false;
      }
      return session.Send(protocol);
    }

    public bool Close(Session session)
    {
      lock(ilock)
      {
        if(!set.Contains(session))
           return false;
      }
      // True means the close was requested, not that the connection is already gone.
      session.Close(CloseCode.CLOSE_ACTIVE);
      return true;
    }

    public bool ChangeState(Session session, string name)
    {
      lock(ilock)
      {
        if(!set.Contains(session))
           return false;
      }
      session.ChangeState(name);
      return true;
    }

    internal int PriorPolicy(int type)
    {
      Protocol pro = Protocol.GetStub(type);
      // A type with no registered stub gets the default priority 1.
      return pro != null ? pro.PriorPolicy() : 1;
    }

	internal bool InputPolicy(int type, int size)
    {
      Protocol pro = Protocol.GetStub(type);
      // Accepts a type only when a Protocol stub is registered for it.
      return pro != null;
    }

    protected internal virtual IPEndPoint OnCheckAddress(IPEndPoint sa)
    {
      return sa;
    }

    public virtual void OnRecvProtocol(Session session, Protocol protocol)
    {
    }
  }
}
