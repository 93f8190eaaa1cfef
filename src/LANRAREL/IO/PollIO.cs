/*
 * Runs one static select loop for all registered sockets. register puts new IO objects into a
 * pending map, which each Poll merges into iomap under its own lock; so registering from any
 * thread, or from inside a callback, never alters iomap mid-scan. Each Poll asks every IO object
 * which events it wants and closes and drops those that ask to close. It then waits in
 * Socket.Select and calls PollIn, PollOut or PollErr for each ready socket. A single shared Task
 * runs Poll and requeues itself on the ThreadPool, starting from Init.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using LANRAREL.Common;

namespace LANRAREL.IO
{
  public class PollIO
  {
    protected Socket channel;

    internal PollIO(Socket sc)
    {
	    channel = sc;
		// Non-blocking mode means a socket call made from a poll callback returns instead of
		// stalling the whole loop.
		channel.Blocking = false;
	}

    protected class EventType
    {
      public EventType() 
      {
         POLLIN=false;
         POLLOUT=false;
         POLLCLOSE=false;
         POLLERR =false;
      } 

      public bool POLLIN { get; set; }
      public bool POLLOUT { get; set; }
      public bool POLLCLOSE { get; set; }
      public bool POLLERR { get; set; }
      public bool EVENT { get { return POLLIN || POLLOUT || POLLCLOSE || POLLERR; } }
    }

    protected virtual EventType UpdateEvent()
    {
      return new EventType();
    }

    internal virtual void PollIn()
    {
    }

    internal virtual void PollOut()
    {
    }

    internal virtual void PollErr()
    {
    }

    internal virtual bool Close(CloseCode errcode)
    {
      return true;
    }

    private static readonly List<Socket> rlist = new List<Socket>();
    private static readonly List<Socket> wlist = new List<Socket>();
    private static readonly List<Socket> elist = new List<Socket>();

    private static readonly Dictionary<Socket, PollIO> iomap = new Dictionary<Socket, PollIO>();
    private static readonly Dictionary<Socket, PollIO> ionew = new Dictionary<Socket, PollIO>();

    private static readonly Runnable task = new Task();

    private class Task : Runnable
    {
      internal Task() 
	  {
      }

      public override void run()
      { 	
        PollIO.Poll(1000); 
        // Requeuing itself keeps the loop going for as long as the ThreadPool runs tasks.
        ThreadPool.AddTask(this);
      }
    }

    private static object poll_locker = new object();
    public static PollIO register(PollIO io)
    {
      lock(ionew_locker)
      {
        ionew[io.channel]=io;
        return io;
      }
    }

    static void UpdateEvent(PollIO io)
    {
      EventType et = io.UpdateEvent();
      if(et.POLLCLOSE) {
        // The socket is closed only on a true result, and errors from closing it are ignored.
        if(io.Close(CloseCode.CLOSE_ACTIVE)) {
          try {
            io.channel.Close();
          } catch(System.Exception) {
          }
          iomap.Remove(io.channel);
        }
      } else {
        if(et.POLLIN) rlist.Add(io.channel);
        if(et.POLLOUT) wlist.Add(io.channel);
        if(et.POLLERR) elist.Add(io.channel);
        channelset.Add(io.channel);
      }
    }

    static void TriggerEvent(Socket channel)
    {
      // The indexer finds the socket because channelset holds only sockets taken from iomap during
      // this poll.
      PollIO io = iomap[channel];

      if(rlist.Contains(channel))
         io.PollIn();
      if(wlist.Contains(channel))
         io.PollOut();
      if(elist.Contains(channel))
         io.PollErr();
    }


    public static void Init()
    {
      rlist.Clear();
      wlist.Clear();
      elist.Clear();

      ThreadPool.AddThread();
      ThreadPool.AddTask(GetTask());
    }

    public static void ShutDown()
    {
      // lock poll to wait for pending poll operation
      lock (poll_locker) 
      {
        // clear before exit poll
        iomap.Clear();
      }
    }

    public static void CloseIO()
    {
      ThreadPool.ShutDown();
    }

    private static readonly object channelset_locker = new object();
    private static readonly object ionew_locker = new object();

    private static readonly HashSet<Socket> channelset = new HashSet<Socket>();

    internal static void Poll(int timeout)
    {
      if(timeout < 0) timeout=1000;
      lock(poll_locker)
      {
        // add new PollIO
		lock(ionew_locker)
		{
          foreach(var kp in ionew)
		  {
            iomap[kp.Key]=kp.Value;
          }
          ionew.Clear(); 
        }

        lock(channelset_locker)
        {
          channelset.Clear();

          // Iterating a copy lets UpdateEvent remove closed entries from iomap during the loop;
          // null values are skipped.
          var iordd = new HashSet<PollIO>();
          foreach(var kp in iomap)
		  {
			if(kp.Value != null)
            	iordd.Add(kp.Value);
		  }
          foreach(var io in iordd) {
            UpdateEvent(io);
          }

          // make sure the channel set is not empty
          if( channelset.Count > 0) {
            // Socket.Select takes microseconds, so Poll(1000) waits at most one millisecond. It
            // leaves in each list only the sockets that are ready, which TriggerEvent then tests.
            Socket.Select(rlist,wlist,elist,timeout);
            foreach(var channel in channelset) {
              TriggerEvent(channel); 
            }
            rlist.Clear();
            wlist.Clear();
            elist.Clear();
          }
        }

      } // lock(poll_locker)

    }	
    public static Runnable GetTask()
    {
      return task;
    }
  }
}//namespace LANRAREL
