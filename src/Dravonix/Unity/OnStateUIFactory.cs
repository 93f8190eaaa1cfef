using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	/// <summary>
	/// Maps each command type to one registered UI element; Alloc hands back that same element and
	/// never makes a new one.
	/// </summary>
	public class OnStateUIFactory : IUIElemFactory {
		private Dictionary<Type, IUIElem> cmdToUi = new Dictionary<Type, IUIElem>();
		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.OnStateUIFactory"/> class.
		/// </summary>
		public OnStateUIFactory()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Dravonix.Unity.OnStateUIFactory"/> class.
		/// </summary>
		/// <param name="elemList">Elem list.</param>
		public OnStateUIFactory(params IUIElem[] elemList)
		{
			this.RegisterAndHide(elemList);
		}

		/// <summary>
		/// Registers the and hide.
		/// </summary>
		/// <param name="elemList">Elem list.</param>
		public void RegisterAndHide(params IUIElem[] elemList)
		{
			foreach (var elem in elemList)
			{
				// The first element that fails stops the whole call, so elements after it are
				// neither registered nor hidden.
				if (!this.CanRegister(elem))
				{
					return ;
				}

				foreach (var cmd in elem.GetCommandTypes())
				{
					// Hide runs once per command type, so an element with several types is hidden
					// several times.
					this.cmdToUi[cmd] = elem;

					elem.Hide();
				}
			}
		}

		private bool CanRegister(IUIElem elem)
		{
			if (elem == null)
			{
				LogMan.Error("OnStateUIFactory.Register(), elem is null");
				return false;
			}

			foreach (var t in elem.GetCommandTypes())
			{
				if (t == null)
				{
					LogMan.Error("OnStateUIFactory.Register({0}), whose command list contains null", elem.GetType().Name);
					return false;
				}
				
				// A command type may belong to one element only; a second claim is refused and
				// logged.
				if (this.cmdToUi.ContainsKey(t))
				{
					LogMan.Error("OnStateUIFactory.Register({0}), whose command list contains type {1}, which conflicts with {2}",
					             elem.GetType().Name,
					             t.Name,
					             this.cmdToUi[t].GetType().Name);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Alloc the specified command type, which must be a valid <see cref="Dravonix.Unity.IUIElem" />.
		/// </summary>
		/// <param name="cmdType">Command type.</param>
		public IUIElem Alloc (Type cmdType)
		{
			IUIElem elem;
			// An unknown type gives null, which the stack treats as no element to show.
			this.cmdToUi.TryGetValue(cmdType, out elem);
			return elem;
		}
		
		/// <summary>
		/// Delloc the specified elem.
		/// </summary>
		/// <param name="elem">Elem.</param>
		public void Delloc (IUIElem elem)
		{

		}
	}
}
