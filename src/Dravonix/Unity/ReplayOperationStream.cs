/*
 * Steps through a copied fight log one action at a time, with a parallel checksum array read at
 * the same position and a pause flag that callers check before advancing.
 */
namespace Dravonix.Unity
{
	public class ReplayOperationStream
	{
		bool paused;
		int pos;
		DataFightLogItem[] queue;
		DataFightStateCheckSum[] checksums;

		public ReplayOperationStream ()
		{
		}

		public void Reset(DataFightLog log)
		{
			this.queue = log.actions.ToArray();
			this.checksums = log.checksums.ToArray();
			this.paused = false;
			this.pos = 0;
		}

		public void Clear()
		{	
			this.queue = null;
			this.checksums = null;
			this.paused = false;
			this.pos = 0;
		}

		public void SetPos(int step)
		{
			// No bounds check is made; a step past the end makes GetNext return null at once.
			this.pos = step;
		}

		public bool HasReplay()
		{
			return this.queue != null;
		}
		
		public DataFightLogItem GetNext()
		{
			if (this.queue != null && this.pos < this.queue.Length) {
				// Returns the item at pos and then advances, so a GetCurrentCheckSum call
				// afterwards reads the next index.
				return this.queue[this.pos++];
			} else {
				return null;
			}
		}

		public void Pause()
		{
			paused = true;
		}

		public bool IsPaused() {
			return paused;
		}

		public DataFightStateCheckSum GetCurrentCheckSum()
		{
			// Gives null before Reset or past the end of the checksum array.
			if (this.checksums != null && this.pos < this.checksums.Length) {
				return checksums[this.pos];
			} else {
				return null;
			}
		}
	}

}
