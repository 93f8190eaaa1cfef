using System;

namespace Dravonix
{
	// Singleton is a generic template base class for classes that need a
	// per-thread singleton implementation.
	public class Singleton<T> where T : Singleton<T>, new()
	{
		// We use [ThreadStatic] here to make this per-thread.
	    [ThreadStatic] static T instance;

	    public static T Instance
	    {
	        // Each thread lazily creates and keeps its own T, which other threads never see.
	        get { return instance ?? (instance = new T()); }
	    }
	}
}
