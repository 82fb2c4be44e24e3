using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mars.quariVia.Core.UI.HotKeys
{
	/// <summary>
	/// Hot key management service.
	/// </summary>
	public class HotKeyManager : IHotKeyManager, IService
	{
		/// <summary>
		/// One handler per key combination. Modifier flags are part of Keys, so Ctrl+S and S are
		/// separate entries.
		/// </summary>
		private readonly Dictionary<Keys, Action<Keys>> handlers = new Dictionary<Keys, Action<Keys>>();

		#region HotKeyManager Members

		/// <summary>
		/// Registers the hot key.
		/// </summary>
		public void RegisterHotKey(Keys keys, Action<Keys> handler)
		{
			// A second registration replaces the first handler instead of letting Add throw on the
			// duplicate.
			if (handlers.ContainsKey(keys)) {
				handlers.Remove(keys);
			}

			handlers.Add(keys, handler);
		}

		/// <summary>
		/// Unregisters the hot key.
		/// </summary>
		public void UnregisterHotKey(Keys keys)
		{
			// Removing a key that is not registered does nothing.
			handlers.Remove(keys);
		}

		/// <summary>
		/// Processes the hot key.
		/// </summary>
		/// <param name="keyData">Pressed keys.</param>
		public bool ProcessKey(Keys keyData)
		{
			// True tells the caller the key was consumed.
			if (handlers.ContainsKey(keyData)) {
				handlers[keyData].Invoke(keyData);
				return true;
			}

			return false;
		}

		#endregion
	}
}
