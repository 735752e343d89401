// Stand-in for LanmeVia.Controls.Wizard.Wizard (third-party wizard control, not served): shows one
// page of Pages at a time above a Back / Next / Cancel button bar. Next on the last page reads
// Finish; Finish and Cancel close the form. Each switch raises BeforeSwitchPages, which may cancel
// it or change the page list, then AfterSwitchPages.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeVia.Controls.Wizard
{
    public class Wizard : UserControl
    {
        private const int ButtonBarHeight = 48;
        private const string NextText = "&Next >";
        private const string FinishText = "&Finish";

        private readonly Button backButton;
        private readonly Button nextButton;
        private readonly Button cancelButton;
        private Image headerImage;
        private Image welcomeImage;
        private Font headerFont;
        private WizardPage currentPage;

        public Wizard()
        {
            this.Pages = new WizardPageCollection(this);
            this.backButton = this.CreateButton("< &Back", this.BackButton_Click);
            this.nextButton = this.CreateButton(NextText, this.NextButton_Click);
            this.cancelButton = this.CreateButton("Cancel", this.CancelButton_Click);
            this.backButton.Enabled = false;
        }

        public event EventHandler<BeforeSwitchPagesEventArgs> BeforeSwitchPages;

        public event EventHandler<AfterSwitchPagesEventArgs> AfterSwitchPages;

        public WizardPageCollection Pages { get; private set; }

        public Image HeaderImage
        {
            get { return this.headerImage; }
            set
            {
                this.headerImage = value;
                this.InvalidateCurrentPage();
            }
        }

        public Image WelcomeImage
        {
            get { return this.welcomeImage; }
            set
            {
                this.welcomeImage = value;
                this.InvalidateCurrentPage();
            }
        }

        public Font HeaderFont
        {
            get { return this.headerFont ?? this.Font; }
            set
            {
                this.headerFont = value;
                this.InvalidateCurrentPage();
            }
        }

        public bool NextEnabled
        {
            get { return this.nextButton.Enabled; }
            set { this.nextButton.Enabled = value; }
        }

        public bool BackEnabled
        {
            get { return this.backButton.Enabled; }
            set { this.backButton.Enabled = value; }
        }

        public bool CancelEnabled
        {
            get { return this.cancelButton.Enabled; }
            set { this.cancelButton.Enabled = value; }
        }

        internal void OnPageAdded(WizardPage page)
        {
            if (!this.Controls.Contains(page))
            {
                this.Controls.Add(page);
            }
            if (this.currentPage == null)
            {
                this.ShowPage(this.Pages.IndexOf(page));
            }
            else
            {
                page.Visible = page == this.currentPage;
                this.UpdateNextText();
            }
        }

        internal void OnPageRemoved(WizardPage page)
        {
            if (page == this.currentPage)
            {
                this.currentPage = null;
                if (this.Pages.Count > 0)
                {
                    this.ShowPage(0);
                }
            }
            if (!this.Pages.Contains(page))
            {
                page.Visible = false;
            }
            this.UpdateNextText();
        }

        /// <summary>
        /// The pages and buttons are laid out to fit the wizard, so it keeps the size it is given.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return this.Size;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            Rectangle pageBounds = new Rectangle(0, 0, this.ClientSize.Width, Math.Max(0, this.ClientSize.Height - ButtonBarHeight));
            foreach (WizardPage page in this.Pages)
            {
                page.Bounds = pageBounds;
            }

            if (this.cancelButton == null)
            {
                base.OnLayout(e);
                return;
            }

            int top = pageBounds.Bottom + (ButtonBarHeight - this.nextButton.Height) / 2;
            int right = this.ClientSize.Width - 12;
            this.cancelButton.Location = new Point(right - this.cancelButton.Width, top);
            this.nextButton.Location = new Point(this.cancelButton.Left - 12 - this.nextButton.Width, top);
            this.backButton.Location = new Point(this.nextButton.Left - this.backButton.Width, top);
            base.OnLayout(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            WizardPage page = e.Control as WizardPage;
            if (page != null)
            {
                page.Visible = page == this.currentPage;
            }
        }

        private Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Size = new Size(88, 26), TabIndex = 100 + this.Controls.Count };
            button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        private void ShowPage(int index)
        {
            WizardPage page = this.Pages[index];
            this.currentPage = page;
            foreach (Control control in this.Controls)
            {
                if (control is WizardPage)
                {
                    control.Visible = control == page;
                }
            }

            this.backButton.Enabled = index > 0;
            this.nextButton.Enabled = true;
            this.UpdateNextText();
            this.PerformLayout();
            page.Invalidate();
        }

        private void UpdateNextText()
        {
            int index = this.Pages.IndexOf(this.currentPage);
            this.nextButton.Text = index >= 0 && index == this.Pages.Count - 1 ? FinishText : NextText;
        }

        private void SwitchPages(int newIndex)
        {
            int oldIndex = this.Pages.IndexOf(this.currentPage);
            BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(oldIndex, newIndex);
            EventHandler<BeforeSwitchPagesEventArgs> beforeHandler = this.BeforeSwitchPages;
            if (beforeHandler != null)
            {
                beforeHandler(this, before);
            }
            if (before.Cancel || before.NewIndex < 0 || before.NewIndex >= this.Pages.Count)
            {
                return;
            }

            this.ShowPage(before.NewIndex);
            EventHandler<AfterSwitchPagesEventArgs> afterHandler = this.AfterSwitchPages;
            if (afterHandler != null)
            {
                afterHandler(this, new AfterSwitchPagesEventArgs(oldIndex, before.NewIndex));
            }
        }

        private void InvalidateCurrentPage()
        {
            if (this.currentPage != null)
            {
                this.currentPage.Invalidate();
            }
        }

        private void CloseForm()
        {
            Form form = this.FindForm();
            if (form != null)
            {
                form.Close();
            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            int index = this.Pages.IndexOf(this.currentPage);
            if (index > 0)
            {
                this.SwitchPages(index - 1);
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            int index = this.Pages.IndexOf(this.currentPage);
            if (index < this.Pages.Count - 1)
            {
                this.SwitchPages(index + 1);
            }
            else
            {
                this.CloseForm();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.CloseForm();
        }
    }
}
