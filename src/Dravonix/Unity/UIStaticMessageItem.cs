using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	/// <summary>
	/// Struct UI message.
	/// </summary>
	public class IUIStaticMessageItem : IUIMessageItem {
		private readonly string msg;

		public enum Reason
		{
			GameState,
			Commit,
			Scene,
			ForcedTutorial,
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.IUIStaticMessageItem"/> class.
		/// </summary>
		/// <param name="reason">Reason.</param>
		public IUIStaticMessageItem(Reason reason)
		{
			// The text is looked up once here, so a later language change does not update it.
			this.msg = UILoadingMessageLocale.Format(reason);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.IUIStaticMessageItem"/> class.
		/// </summary>
		/// <param name="msg">Message.</param>
		public IUIStaticMessageItem(string msg)
		{
			this.msg = msg;
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>
		/// The message.
		/// </value>
		public string Message
		{
			get
			{
				return this.msg;
			}
		}
	}

	static class UILoadingMessageLocale {
		/// <summary>
		/// Every Reason needs an entry here; a missing one makes Format throw KeyNotFoundException.
		/// </summary>
		private readonly static Dictionary<IUIStaticMessageItem.Reason, string> locale = new Dictionary<IUIStaticMessageItem.Reason, string> {
			{ IUIStaticMessageItem.Reason.Commit, "boot.loading.commit" },
			{ IUIStaticMessageItem.Reason.GameState, "boot.loading.gamestate" },
			{ IUIStaticMessageItem.Reason.Scene, "boot.loading.scene" },
			{ IUIStaticMessageItem.Reason.ForcedTutorial, "tutorial.loading"},
		};

		public static string Format(IUIStaticMessageItem.Reason reason)
		{
			return Locale.L(locale[reason]);
		}
	}
}
