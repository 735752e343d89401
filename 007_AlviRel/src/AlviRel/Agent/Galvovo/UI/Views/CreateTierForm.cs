/*
 * The tier name is trimmed both when Create's enabled state is decided and when the name goes to
 * the view model, so the check and the request see the same text. The application name is read
 * once for the label but checked again on every keystroke.
 */
using System;
using System.Windows.Forms;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Infrastructure.Common;

namespace AlviRel.Agent.Galvovo.UI.Views
{
    /// <summary>
    /// Asks for the name of a new tier of the selected application and has the view model create
    /// it on the controller. On success the dialog closes and the new tier is the chosen one; on
    /// failure the result stays in the status box.
    /// </summary>
    public class CreateTierForm : Form
    {
        #region Private Fields

        private readonly BackendResolverViewModel backendResolverViewModel;

        private Label labelApplication;
        private Label labelTierName;
        private TextBox textBoxTierName;
        private TextBox textBoxStatus;
        private Button buttonCreate;
        private Button buttonCancel;

        #endregion Private Fields

        #region Public Constructors

        public CreateTierForm(BackendResolverViewModel backendResolverViewModel)
        {
            this.backendResolverViewModel = backendResolverViewModel;
            this.InitializeComponent();
            this.labelApplication.Text = "Application: " + this.backendResolverViewModel.ApplicationName;
            // Run once here because TextChanged has not fired yet, so Create starts disabled for
            // the empty name.
            this.UpdateCreateButtonActivationStatus();
        }

        #endregion Public Constructors

        #region Private Methods

        private void UpdateCreateButtonActivationStatus()
        {
            // Creating needs both a non-blank tier name and an application; "   " trims to empty
            // and keeps Create disabled.
            this.buttonCreate.Enabled = !string.IsNullOrEmpty(this.textBoxTierName.Text.Trim()) && !string.IsNullOrEmpty(this.backendResolverViewModel.ApplicationName);
        }

        private void CreateTier()
        {
            // The view model does the creation; this form only shows its result and closes with OK
            // on success.
            OperationResult result = this.backendResolverViewModel.CreateTier(this.textBoxTierName.Text.Trim());
            this.textBoxStatus.Text = result.ToString();
            // The result is used directly as a bool here, relying on its conversion to one.
            if (result)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even if CreateTier throws, and the exception
            // still propagates.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.CreateTier();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void TextBoxTierName_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCreateButtonActivationStatus();
        }

        private void InitializeComponent()
        {
            this.labelApplication = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 12), Name = "labelApplication" };
            this.labelTierName = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 43), Name = "labelTierName", Text = "Tier Name:" };
            this.textBoxTierName = new TextBox { Location = new System.Drawing.Point(100, 40), Name = "textBoxTierName", Size = new System.Drawing.Size(250, 20) };
            this.textBoxTierName.TextChanged += new EventHandler(this.TextBoxTierName_TextChanged);
            this.textBoxStatus = new TextBox
            {
                Location = new System.Drawing.Point(12, 72),
                Multiline = true,
                Name = "textBoxStatus",
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Size = new System.Drawing.Size(338, 48)
            };
            this.buttonCreate = new Button { Location = new System.Drawing.Point(194, 132), Name = "buttonCreate", Size = new System.Drawing.Size(75, 23), Text = "Create" };
            this.buttonCreate.Click += new EventHandler(this.ButtonCreate_Click);
            this.buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(275, 132), Name = "buttonCancel", Size = new System.Drawing.Size(75, 23), Text = "Cancel" };

            this.AcceptButton = this.buttonCreate;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(362, 167);
            this.Controls.AddRange(new Control[] { this.labelApplication, this.labelTierName, this.textBoxTierName, this.textBoxStatus, this.buttonCreate, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateTierForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create Tier";
        }

        #endregion Private Methods
    }
}
