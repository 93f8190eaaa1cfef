using System.Collections.Generic;

namespace LANRAREL.Common
{
	/// <summary>
	/// Keeps a list of observers; notifyObservers calls each observer's update(this, null), and
	/// only when setChanged was called since the last notification.
	/// </summary>
	public class Observable
	{
		private readonly List<Observer> observers = new List<Observer>();
		private bool changed;

		public void addObserver(Observer o)
		{
			lock (observers)
			{
				if (!observers.Contains(o))
					observers.Add(o);
			}
		}

		protected void setChanged()
		{
			lock (observers)
			{
				changed = true;
			}
		}

		public void notifyObservers()
		{
			Observer[] list;
			lock (observers)
			{
				if (!changed)
					return;
				changed = false;
				list = observers.ToArray();
			}
			foreach (Observer o in list)
			{
				o.update(this, null);
			}
		}
	}
}
