using System;
using UnityEngine;

namespace Dravonix.Unity
{
	/// <summary>
	/// RAII lock of get across data commiting.
	/// </summary>
	public class UICommitingLock: IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.UICommitingLock"/> class.
		/// </summary>
		public UICommitingLock ()
		{
			Bean<UiDialogMan>.Instance.BeginWaiting();
		}
		
		/// <summary>
		/// Releases all resource used by the <see cref="Dravonix.Unity.UICommitingLock"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="Dravonix.Unity.UICommitingLock"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="Dravonix.Unity.UICommitingLock"/> in an unusable state. After
		/// calling <see cref="Dispose"/>, you must release all references to the <see cref="Dravonix.Unity.UICommitingLock"/> so
		/// the garbage collector can reclaim the memory that the <see cref="Dravonix.Unity.UICommitingLock"/> was occupying.</remarks>
		public void Dispose()
		{
			Bean<UiDialogMan>.Instance.EndWaiting();
		}
	}

	/// <summary>
	/// RAII lock of get across data commiting.
	/// </summary>
	public struct UIEnterLock: IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.UIEnterLock"/> class.
		/// </summary>
		public UIEnterLock (IUIProgressMessageItem item)
		{
			Bean<SceneEnter>.Instance.BeginProgress(item);
		}
		
		/// <summary>
		/// Releases all resource used by the <see cref="Dravonix.Unity.UIEnterLock"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="Dravonix.Unity.UIEnterLock"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="Dravonix.Unity.UIEnterLock"/> in an unusable state. After
		/// calling <see cref="Dispose"/>, you must release all references to the <see cref="Dravonix.Unity.UIEnterLock"/> so
		/// the garbage collector can reclaim the memory that the <see cref="Dravonix.Unity.UIEnterLock"/> was occupying.</remarks>
		public void Dispose()
		{
			Bean<SceneEnter>.Instance.EndProgress();
		}
	}

	/// <summary>
	/// RALL lock of game loading.
	/// </summary>
	public struct UILoadingLock: IDisposable
	{
		private readonly IUIMessageItem item;

		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.UILoadingLock"/> class.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="isSceneLoading">If set to <c>true</c> is scene loading.</param>
		public UILoadingLock (IUIMessageItem item, bool isSceneLoading=true)
		{
			this.item = item;
			Bean<UiDialogMan>.Instance.BeginLoading(item, isSceneLoading);
		}
		
		/// <summary>
		/// Releases all resource used by the <see cref="Dravonix.Unity.UILoadingLock"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="Dravonix.Unity.UILoadingLock"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="Dravonix.Unity.UILoadingLock"/> in an unusable state. After
		/// calling <see cref="Dispose"/>, you must release all references to the <see cref="Dravonix.Unity.UILoadingLock"/> so
		/// the garbage collector can reclaim the memory that the <see cref="Dravonix.Unity.UILoadingLock"/> was occupying.</remarks>
		public void Dispose()
		{
			Bean<UiDialogMan>.Instance.EndLoading(item);
		}
	}
}
