namespace LANRAREL.Common
{
	/// <summary>
	/// A job for ThreadPool or TimerTask.
	/// </summary>
	public abstract class Runnable
	{
		public abstract void run();
	}
}
