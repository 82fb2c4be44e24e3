using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.FormState
{
    /// <summary>
    /// Keeps the window state, location and size of a form in the settings of a subclass.
    /// </summary>
    public abstract class FormStateSettings
    {
        private const int MinVisibleWidth = 50;

        private readonly ISaveableForm form;

        protected FormStateSettings(ISaveableForm form)
        {
            this.form = form;
        }

        #region Stored values

        /// <summary>
        /// Gets or sets the saved location; <see cref="Point.Empty"/> means none is saved.
        /// </summary>
        protected abstract Point SavedLocation { get; set; }

        /// <summary>
        /// Gets or sets the saved size; null when the size is not kept.
        /// </summary>
        protected abstract Size? SavedSize { get; set; }

        /// <summary>
        /// Gets or sets the saved window state; null when the state is not kept.
        /// </summary>
        protected abstract FormWindowState? SavedWindowsState { get; set; }

        /// <summary>
        /// Writes the stored values to the settings storage.
        /// </summary>
        protected abstract void SaveSettings();

        #endregion

        #region Load and save

        /// <summary>
        /// Restores the saved size, location and window state on the form.
        /// A location that would put the form off every screen is not applied.
        /// </summary>
        public void Load()
        {
            Size? size = SavedSize;
            if (size.HasValue && size.Value.Width > 0 && size.Value.Height > 0)
            {
                form.Size = size.Value;
            }

            Point location = SavedLocation;
            if (location != Point.Empty && IsOnScreen(new Rectangle(location, form.Size)))
            {
                Form window = form as Form;
                if (window != null)
                {
                    window.StartPosition = FormStartPosition.Manual;
                }
                form.Location = location;
            }

            FormWindowState? state = SavedWindowsState;
            if (state.HasValue && state.Value != FormWindowState.Minimized)
            {
                form.WindowState = state.Value;
            }
        }

        /// <summary>
        /// Stores the form's state and saves the settings.
        /// </summary>
        public void Save()
        {
            StoreFormState();
            SaveSettings();
        }

        /// <summary>
        /// Stores the form's state into the saved values without saving the settings.
        /// The location and size are those of the normal (not maximized or minimized) window.
        /// </summary>
        protected void StoreFormState()
        {
            FormWindowState state = form.WindowState;
            Rectangle bounds = Rectangle.Empty;
            if (state == FormWindowState.Normal)
            {
                bounds = new Rectangle(form.Location, form.Size);
            }
            else
            {
                Form window = form as Form;
                if (window != null)
                {
                    bounds = window.RestoreBounds;
                }
            }

            if (bounds.Width > 0 && bounds.Height > 0)
            {
                SavedLocation = bounds.Location;
                SavedSize = bounds.Size;
            }
            SavedWindowsState = state == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        private static bool IsOnScreen(Rectangle bounds)
        {
            var titleBar = new Rectangle(bounds.X, bounds.Y, bounds.Width, SystemInformation.CaptionHeight);
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle visible = Rectangle.Intersect(screen.WorkingArea, titleBar);
                if (visible.Height > 0 && visible.Width >= Math.Min(MinVisibleWidth, titleBar.Width))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
