/*
 * Lets other code use the main window without a concrete Form: the region mirrors standard Form
 * members and events, and the rest exposes the menu, tray icon and menu, and main and right
 * panels, plus status, compact-mode, wait-cursor and locked-state calls. It extends ISaveableForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.FormState;

namespace Mars.quariVia.Core.UI
{
    public interface IMainForm : ISaveableForm
    {
        #region Form members

        bool Visible { get; }

        IntPtr Handle { get; }

        bool IsHandleCreated { get; }

        Icon Icon { get; set; }

        string Text { get; set; }

        Control ActiveControl { get; set; }

        bool UseWaitCursor { get; set; }
        
        event EventHandler Load;

        event EventHandler Shown;

        event FormClosingEventHandler FormClosing;

        event FormClosedEventHandler FormClosed;

        event EventHandler VisibleChanged;
        event EventHandler SizeChanged;
        event EventHandler ResizeBegin;
        event EventHandler Resize;
        event EventHandler ResizeEnd;
        
        void Show();

        void Hide();

        void Close();

        #endregion

        MenuStrip MainMenu { get; }
        
        NotifyIcon TrayIcon { get; }
        ContextMenuStrip TrayMenu { get; }
        Panel MainPanel { get; }
        Panel RightPanel { get; }

        /// <summary>
        /// StatusService calls this through the UI scheduler, so on that path it runs on the UI
        /// thread.
        /// </summary>
        void UpdateStatus(string status);
        void SetCompactMode(bool compactModeOn);

        void ResetWaitCursor();

        void SetLocked(bool locked);
    }
}
