using System.Windows.Forms;

namespace Mars.Common.Options
{
    /// <summary>
    /// A page of the options dialog that edits a part of the settings.
    /// </summary>
    public interface IOptionPage
    {
        /// <summary>
        /// Gets the caption of the page's tab.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Gets the control shown on the page.
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Gets the position of the page among the others (lower comes first).
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets the text of the error in the entered values, or an empty string when they are valid.
        /// </summary>
        string ErrorText { get; }

        /// <summary>
        /// Gets the text telling that the changes apply after a restart, or an empty string.
        /// </summary>
        string ApplyAfterRestartText { get; }

        /// <summary>
        /// Shows the current settings on the page.
        /// </summary>
        void LoadFromSettings();

        /// <summary>
        /// Stores the page's values into the settings.
        /// </summary>
        void SaveToSettings();

        /// <summary>
        /// Sets the page's values to their defaults.
        /// </summary>
        void Reset();
    }
}
