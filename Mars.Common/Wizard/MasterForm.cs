/*
 * A wizard dialog that shows one page control at a time in a panel above a button row. Pages are
 * added in order with AddPage. Each time the form becomes visible it shows the first page, and
 * Back and Next move through the list. Next and Finish first run ValidateChildren, and Finish sets
 * DialogResult OK on the last page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.Wizard
{
    /// <summary>
    /// The wizard window: a page area over a row of Back / Next / Finish / Cancel buttons.
    /// </summary>
    public class MasterForm : Form, IMasterForm
    {
        private readonly List<Control> pages = new List<Control>();
        /// <summary>
        /// -1 means no page has been shown yet.
        /// </summary>
        private int pageIndex = -1;

        private Panel pagePanel;
        private Panel buttonsPanel;
        private Label separator;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;

        public MasterForm()
        {
            InitializeComponent();
        }

        #region Pages

        public void AddPage(Control page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            pages.Add(page);
            // Before the first page is shown, the buttons are left for ShowPage to set.
            if (pageIndex >= 0)
            {
                UpdateButtons();
            }
        }

        private bool IsLastPage
        {
            // With no pages, -1 >= -1 holds, so an empty wizard counts as being on its last page.
            get { return pageIndex >= pages.Count - 1; }
        }

        private void ShowPage(int index)
        {
            pagePanel.SuspendLayout();
            // Clear removes the previous page without disposing it, so going back shows it with
            // its state kept.
            pagePanel.Controls.Clear();
            pageIndex = index;
            if (index >= 0 && index < pages.Count)
            {
                Control page = pages[index];
                page.Dock = DockStyle.Fill;
                pagePanel.Controls.Add(page);
            }
            pagePanel.ResumeLayout(true);
            UpdateButtons();
            // Moves focus to the first tab stop inside the new page.
            SelectNextControl(pagePanel, true, true, true, false);
        }

        private void UpdateButtons()
        {
            btnBack.Enabled = pageIndex > 0;
            btnNext.Enabled = !IsLastPage;
            btnFinish.Enabled = IsLastPage;
            // Enter presses Finish on the last page and Next on the others.
            AcceptButton = IsLastPage ? btnFinish : btnNext;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                ShowPage(0);
            }
        }

        #endregion

        #region Buttons

        private void BtnBackClick(object sender, EventArgs e)
        {
            if (pageIndex > 0)
            {
                ShowPage(pageIndex - 1);
            }
        }

        private void BtnNextClick(object sender, EventArgs e)
        {
            // Back and Cancel have CausesValidation false, so only Next and Finish are held back
            // by invalid input on the page.
            if (!IsLastPage && ValidateChildren())
            {
                ShowPage(pageIndex + 1);
            }
        }

        private void BtnFinishClick(object sender, EventArgs e)
        {
            if (IsLastPage && ValidateChildren())
            {
                DialogResult = DialogResult.OK;
            }
        }

        #endregion

        #region Vs code

        private void InitializeComponent()
        {
            pagePanel = new Panel();
            buttonsPanel = new Panel();
            separator = new Label();
            btnBack = new Button();
            btnNext = new Button();
            btnFinish = new Button();
            btnCancel = new Button();
            buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // pagePanel
            // 
            pagePanel.Dock = DockStyle.Fill;
            pagePanel.Name = "pagePanel";
            pagePanel.Padding = new Padding(10);
            // 
            // buttonsPanel
            // 
            buttonsPanel.Controls.Add(separator);
            buttonsPanel.Controls.Add(btnBack);
            buttonsPanel.Controls.Add(btnNext);
            buttonsPanel.Controls.Add(btnFinish);
            buttonsPanel.Controls.Add(btnCancel);
            buttonsPanel.CausesValidation = false;
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.Name = "buttonsPanel";
            buttonsPanel.Size = new Size(504, 48);
            // 
            // separator
            // 
            separator.BorderStyle = BorderStyle.Fixed3D;
            separator.Dock = DockStyle.Top;
            separator.Name = "separator";
            separator.Size = new Size(504, 2);
            // 
            // btnBack
            // 
            btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnBack.CausesValidation = false;
            btnBack.Location = new Point(99, 14);
            btnBack.Name = "btnBack";
            btnBack.Size = new Size(90, 25);
            btnBack.TabIndex = 0;
            btnBack.Text = "< Back";
            btnBack.Click += BtnBackClick;
            // 
            // btnNext
            // 
            btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnNext.Location = new Point(195, 14);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(90, 25);
            btnNext.TabIndex = 1;
            btnNext.Text = "Next >";
            btnNext.Click += BtnNextClick;
            // 
            // btnFinish
            // 
            btnFinish.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnFinish.Location = new Point(303, 14);
            btnFinish.Name = "btnFinish";
            btnFinish.Size = new Size(90, 25);
            btnFinish.TabIndex = 2;
            btnFinish.Text = "Finish";
            btnFinish.Click += BtnFinishClick;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.CausesValidation = false;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(402, 14);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 25);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            // 
            // MasterForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(504, 360);
            Controls.Add(pagePanel);
            Controls.Add(buttonsPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MasterForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
