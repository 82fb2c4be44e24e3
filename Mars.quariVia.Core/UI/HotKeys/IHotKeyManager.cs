/*
 * Maps key combinations to handlers that receive the keys; ProcessKey passes a key in and returns
 * a bool.
 */
using System;
using System.Windows.Forms;
using Mars.Common;

namespace Mars.quariVia.Core.UI.HotKeys
{
    [ServiceMeta(Shared = true)]
    public interface IHotKeyManager : IService
    {
        void RegisterHotKey(Keys keys, Action<Keys> handler);
        void UnregisterHotKey(Keys keys);

        bool ProcessKey(Keys keyData);
    }
}
