/*
 * Holds client state saved locally (DataLocal) and a pending-change record (DataLocalChange),
 * whose tutorial history is merged with history received from the network.
 */
using System;

namespace Dravonix
{
	// 存储到本地的数据结构
	[Serializable]
	public class DataLocal
	{
        public DataNewState newState = new DataNewState();

		public DataLocal()
		{ 

		}

		public void Clear()
		{
            this.newState = new DataNewState();
		}
	}

	[Serializable]
	public class DataLocalChange
	{
        public DataTutorialHistory tutorials;
		
		public DataLocalChange()
		{ 

		}

		public void Clear()
		{
            this.tutorials = null;
		}

		public void ClearNetData()
		{

		}

		public void SyncNetTutorials(DataTutorialHistory netTutorial)
		{
			// The first sync keeps a clone of the network history. Later syncs merge into that
			// copy with AddAll.
			if(this.tutorials == null)
				this.tutorials = netTutorial.Clone();
			else
				this.tutorials.AddAll(netTutorial);
		}
	}
}
