/*
 * Forwards Unity's OnGUI and Update calls to the shared console object, and runs only while that
 * console is visible.
 */
using Dravonix.Unity;
using UnityEngine;

namespace Dravonix
{
	/// <summary>
	/// 显示游戏内置的调试控制台
	/// </summary>
	public class ConsoleHost : MonoBehaviour
	{
		private OConsole 	uiConsole;
		
		
		public void Init()
		{
			uiConsole	= Bean<OConsole>.Instance;
			uiConsole.OnSetVisible		+= OnConsoleVisibleChanged;

			// Unity sends no OnGUI or Update calls to a disabled MonoBehaviour, so this matches
			// forwarding to the console's current visibility.
			enabled		= uiConsole.IsVisible();
		}

		void OnGUI()
		{
			if (uiConsole != null) uiConsole.OnGUI();
		}

		void Update()
		{
			if (uiConsole != null) uiConsole.Update();
		}

		private void OnConsoleVisibleChanged(bool visible)
		{
			enabled			= visible;
		}
	}
}
