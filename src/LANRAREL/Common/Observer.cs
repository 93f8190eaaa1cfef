/*
 * Callback that receives the Observable sending the notice and an argument object.
 */
using System;
namespace LANRAREL.Common
{
	// 监听接口
	public interface Observer
	{
		void update(Observable o, Object arg);
	}
	
}
