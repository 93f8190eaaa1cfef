/*
 * An empty serializable lottery result type with only a parameterless constructor.
 */
using System;
using UnityEngine;

namespace Dravonix
{
	/*
	 * 抽卡随机结果数据
	 */
	[Serializable]
	public class DataLottery
	{
		public DataLottery()
		{
		}
	}
}
