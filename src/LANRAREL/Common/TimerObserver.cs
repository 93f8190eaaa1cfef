namespace LANRAREL.Common
{
	// `TimerObserver' is shared through GetInstance().
	// It is the observable; a system timer notifies its observers every second.
	// Client can add itself to `TimerObserver' as an observer.
    public class TimerObserver : Observable {
        private readonly System.Threading.Timer timer;
		public TimerObserver() {
			// Fires at once and then every 1000 ms on a pool thread. Each tick marks the
			// observable changed before notifying.
			timer = new System.Threading.Timer(state => {
				instance.setChanged();
				instance.notifyObservers();
            }, null, 0, 1000);
		}
        private static readonly TimerObserver instance = new TimerObserver();
        public static TimerObserver GetInstance() {
            return instance;
        }
        /// <summary>
        /// Stops further ticks; GetInstance still returns the same object.
        /// </summary>
        public void StopTimer() {
            timer.Dispose();
        }
    }
}
