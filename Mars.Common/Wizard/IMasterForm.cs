using System.Windows.Forms;

namespace Mars.Common.Wizard
{
    /// <summary>
    /// A wizard: shows its pages one after another with Back / Next / Finish / Cancel buttons.
    /// </summary>
    public interface IMasterForm
    {
        /// <summary>
        /// Gets or sets the wizard's title.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Adds a page after the added ones. Before the wizard leaves a page by Next or Finish the page
        /// and its controls are validated; a page cancels its <see cref="Control.Validating"/> event to stay.
        /// </summary>
        void AddPage(Control page);

        /// <summary>
        /// Runs the wizard from its first page; returns <see cref="DialogResult.OK"/> when it was finished.
        /// </summary>
        DialogResult ShowDialog(IWin32Window owner);
    }
}
