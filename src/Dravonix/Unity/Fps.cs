/*
 * Counts frames per wall-clock second: each OnFrame call bumps a counter, and when the
 * whole-second value changes, that count becomes CurFps and restarts from zero.
 */
using System;

namespace Dravonix.Unity
{
	public class Fps
	{
		private int frameCount;
		private int lastFps;
		
		private long lastUpdateTimeSecond;
		public int CurFps
		{
			get { return lastFps; }
		}

		public void OnFrame()
		{
			frameCount++;
			long curTimeSecond = (long)TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds;
			if (curTimeSecond != lastUpdateTimeSecond)
			{
				lastUpdateTimeSecond = curTimeSecond;
				OnSecondTick();
			}
		}

		private void OnSecondTick()
		{
			lastFps = frameCount;
			frameCount = 0;
		}
	}
}
