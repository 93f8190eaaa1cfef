/*
 * Exposes whichever IUpdater was set through the UI message and progress interfaces, falling back
 * to a localized updating message and zero progress while no updater is set.
 */
namespace Dravonix.Unity {
	/// <summary>
	/// UI界面显示用的消息和进度接口
	/// </summary>
	public class UIUpdateMessageItem : IUIMessageItem, IUIProgressMessageItem {
		private IUpdater updater;

		public void SetUpdater(IUpdater updater) {
			this.updater = updater;
		}

		// IUIMessageItem
		public string Message {
			get { return updater != null ? updater.Info : Locale.L("boot.update.updating"); }
		}
		public int MaxProgress {
			get { return updater != null ? updater.MaxProgress : 0; }
		}
		public int CurrentProgress {
			get { return updater != null ? updater.CurrentProgress : 0; }
		}
	}
}
