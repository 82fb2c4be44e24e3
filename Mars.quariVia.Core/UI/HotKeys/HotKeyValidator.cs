using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core.UI.HotKeys
{
	/// <summary>
	/// Represents a hot key validator.
	/// </summary>
	public class HotKeyValidator : IHotKeyValidator, IService
	{
		private readonly IMessagingService messaging;
		/// <summary>
		/// This is a deferred query, so each Validate walks the current menu tree again and sees
		/// later changes to the lists.
		/// </summary>
		private readonly IEnumerable<Keys> hotKeys;

		/// <summary>
		/// Initializes new instance of <see cref="HotKeyValidator"/> class.
		/// </summary>
		/// <param name="menuItems">All menu items.</param>
		/// <param name="messaging">Used to report validation error.</param>
		public HotKeyValidator(List<MenuItemAdapter> menuItems, IMessagingService messaging)
		{
			this.messaging = messaging;
			hotKeys = CollectHotKeys(menuItems);
		}

		#region IHotKeyValidator Members

		/// <summary>
		/// Validates the hot key.
		/// </summary>
		/// <param name="hotKey">The hot key for validation.</param>
		/// <returns>False if validation failed, otherwise true.</returns>
		public bool Validate(HotKey hotKey)
		{
			// A key used by no menu item passes. A conflict is reported to the user and then
			// rejected.
			if (!hotKeys.Contains((Keys)hotKey))
				return true;

			var message = string.Format(Resources.HotKeyValidator_HotKeyAlreadyUsed, hotKey);
			messaging.Error(message);
			return false;
		}

		#endregion

		/// <summary>
		/// Collects all hot keys from a collection of MenuItemAdapter objects.
		/// Recursively collects hot keys from menu items.
		/// </summary>
		/// <returns>Sequence of hot keys from a collection of MenuItemAdapter objects.</returns>
		private static IEnumerable<Keys> CollectHotKeys(List<MenuItemAdapter> adapters)
		{
			// Nested items are collected recursively. Keys.None is dropped, so items without a
			// shortcut never cause a conflict, and an empty list yields no keys.
			return adapters
				.Select(menuItemAdapter => menuItemAdapter.ShortcutKeys)
				.Concat(adapters.SelectMany(x => CollectHotKeys(x.Items)))
				.Where(x => x != Keys.None);
		}
	}
}
