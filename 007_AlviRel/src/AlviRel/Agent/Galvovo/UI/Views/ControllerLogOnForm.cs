/*
 * The dialog round-trips one AgentConfiguration object owned by the view model: the constructor
 * copies it into the controls, and Log On copies the controls back before testing. Because the
 * copy-back writes into that shared object, values typed before a failed attempt stay in the view
 * model's configuration even if the user then cancels; they are only not saved. The test and save
 * run on the UI thread inside the click handler, so the form does not respond until they return,
 * with only the wait cursor shown.
 */
using System;
using System.Windows.Forms;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Infrastructure.Common;

namespace AlviRel.Agent.Galvovo.UI.Views
{
    /// <summary>
    /// Asks for the controller settings of the backend resolver. Log On writes the fields into the
    /// view model's configuration and tests the connection; only a working connection is saved
    /// and closes the dialog, otherwise the result stays in the status box.
    /// </summary>
    public class ControllerLogOnForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Supplies the configuration and runs the test and save; the form keeps no settings of its
        /// own beyond what the controls show.
        /// </summary>
        private readonly BackendResolverViewModel backendResolverViewModel;

        private Label labelControllerAddress;
        private TextBox textBoxControllerAddress;
        private Label labelControllerPort;
        private TextBox textBoxControllerPort;
        private CheckBox checkBoxEnableSSL;
        private CheckBox checkBoxEnableTLS;
        private Label labelAccountName;
        private TextBox textBoxAccountName;
        private Label labelAccountAccessKey;
        private TextBox textBoxAccountAccessKey;
        private CheckBox checkBoxUseProxy;
        private Label labelProxyAddress;
        private TextBox textBoxProxyAddress;
        private Label labelProxyPort;
        private TextBox textBoxProxyPort;
        private TextBox textBoxStatus;
        private Button buttonLogOn;
        private Button buttonCancel;

        #endregion Private Fields

        #region Public Constructors

        public ControllerLogOnForm(BackendResolverViewModel backendResolverViewModel)
        {
            this.backendResolverViewModel = backendResolverViewModel;
            this.InitializeComponent();
            // This must follow InitializeComponent, because it writes into the controls that
            // method creates.
            this.ShowAgentConfiguration();
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Ports are kept as strings in both directions, so the form never checks here that they
        /// are numbers.
        /// </summary>
        private void ShowAgentConfiguration()
        {
            AgentConfiguration agentConfiguration = this.backendResolverViewModel.AgentConfiguration;
            this.textBoxControllerAddress.Text = agentConfiguration.Address;
            this.textBoxControllerPort.Text = agentConfiguration.PortNumber;
            this.checkBoxEnableSSL.Checked = agentConfiguration.SslIsEnabled;
            this.checkBoxEnableTLS.Checked = agentConfiguration.Tls12IsEnabled;
            this.textBoxAccountName.Text = agentConfiguration.AccountName;
            this.textBoxAccountAccessKey.Text = agentConfiguration.AccessKey;
            this.checkBoxUseProxy.Checked = agentConfiguration.UseProxy;
            this.textBoxProxyAddress.Text = agentConfiguration.ProxyAddress;
            this.textBoxProxyPort.Text = agentConfiguration.ProxyPortNumber;
            // Called explicitly because CheckedChanged fires only on a change; if UseProxy loads
            // as false onto an unchecked box, no event runs, and the proxy fields would stay
            // enabled.
            this.UpdateProxyElementActivationStatus();
        }

        /// <summary>
        /// Every field is written, including proxy host and port while Use Proxy is off, so the
        /// text in a disabled field is still stored.
        /// </summary>
        private void UpdateAgentConfigurationWithUIValues()
        {
            AgentConfiguration agentConfiguration = this.backendResolverViewModel.AgentConfiguration;
            agentConfiguration.Address = this.textBoxControllerAddress.Text;
            agentConfiguration.PortNumber = this.textBoxControllerPort.Text;
            agentConfiguration.SslIsEnabled = this.checkBoxEnableSSL.Checked;
            agentConfiguration.Tls12IsEnabled = this.checkBoxEnableTLS.Checked;
            agentConfiguration.AccountName = this.textBoxAccountName.Text;
            agentConfiguration.AccessKey = this.textBoxAccountAccessKey.Text;
            agentConfiguration.UseProxy = this.checkBoxUseProxy.Checked;
            agentConfiguration.ProxyAddress = this.textBoxProxyAddress.Text;
            agentConfiguration.ProxyPortNumber = this.textBoxProxyPort.Text;
        }

        private void UpdateProxyElementActivationStatus()
        {
            // Disabling only greys the boxes out; their text is kept and still copied back on Log
            // On.
            this.textBoxProxyAddress.Enabled = this.checkBoxUseProxy.Checked;
            this.textBoxProxyPort.Enabled = this.checkBoxUseProxy.Checked;
        }

        private void LogOn()
        {
            // This runs first because TestControllerCommunication takes no arguments and works
            // from the view model's state, so it must see the values just typed.
            this.UpdateAgentConfigurationWithUIValues();

            ExtendedOperationResult result = this.backendResolverViewModel.TestControllerCommunication();
            // The result text is shown whether the test passes or fails; on success the dialog
            // closes right after.
            this.textBoxStatus.Text = result.ToString();
            // The result is used directly as a bool here, relying on its conversion to one.
            if (result)
            {
                // Saving happens only after a passing test, so this form never saves a
                // configuration that failed.
                this.backendResolverViewModel.SaveControllerCommunicationConfiguration();
                // Setting DialogResult to OK is what lets the caller of ShowDialog know that the
                // settings were saved.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void ButtonLogOn_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even if the test or the save throws; the
            // exception still leaves the click handler.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.LogOn();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void CheckBoxUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateProxyElementActivationStatus();
        }

        private static Label CreateLabel(string text, int top)
        {
            // Labels sit 3 pixels below the row top so their text lines up with the 20-pixel text
            // box beside them; for example, row 40 puts the label at 43.
            return new Label { AutoSize = true, Location = new System.Drawing.Point(12, top + 3), Text = text };
        }

        private static TextBox CreateTextBox(int top, int width)
        {
            // Every text box starts at x=130 with a height of 20; the width is 250 for hosts and
            // names and 60 for ports.
            return new TextBox { Location = new System.Drawing.Point(130, top), Size = new System.Drawing.Size(width, 20) };
        }

        /// <summary>
        /// Rows are 28 pixels apart (12, 40, 68 and so on up to 208), with the status box at 240
        /// and the buttons at 312. The proxy handler is attached here, before
        /// ShowAgentConfiguration, so loading a checked UseProxy value also fires it. Enter presses
        /// Log On and Escape presses Cancel, whose DialogResult closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControllerAddress = CreateLabel("Controller Host:", 12);
            this.textBoxControllerAddress = CreateTextBox(12, 250);
            this.textBoxControllerAddress.Name = "textBoxControllerAddress";
            this.labelControllerPort = CreateLabel("Controller Port:", 40);
            this.textBoxControllerPort = CreateTextBox(40, 60);
            this.textBoxControllerPort.Name = "textBoxControllerPort";
            this.checkBoxEnableSSL = new CheckBox { AutoSize = true, Location = new System.Drawing.Point(130, 68), Name = "checkBoxEnableSSL", Text = "Enable SSL" };
            this.checkBoxEnableTLS = new CheckBox { AutoSize = true, Location = new System.Drawing.Point(250, 68), Name = "checkBoxEnableTLS", Text = "Enable TLS 1.2" };
            this.labelAccountName = CreateLabel("Account Name:", 96);
            this.textBoxAccountName = CreateTextBox(96, 250);
            this.textBoxAccountName.Name = "textBoxAccountName";
            this.labelAccountAccessKey = CreateLabel("Access Key:", 124);
            this.textBoxAccountAccessKey = CreateTextBox(124, 250);
            this.textBoxAccountAccessKey.Name = "textBoxAccountAccessKey";
            this.textBoxAccountAccessKey.UseSystemPasswordChar = true;
            this.checkBoxUseProxy = new CheckBox { AutoSize = true, Location = new System.Drawing.Point(130, 152), Name = "checkBoxUseProxy", Text = "Use Proxy" };
            this.checkBoxUseProxy.CheckedChanged += new EventHandler(this.CheckBoxUseProxy_CheckedChanged);
            this.labelProxyAddress = CreateLabel("Proxy Host:", 180);
            this.textBoxProxyAddress = CreateTextBox(180, 250);
            this.textBoxProxyAddress.Name = "textBoxProxyAddress";
            this.labelProxyPort = CreateLabel("Proxy Port:", 208);
            this.textBoxProxyPort = CreateTextBox(208, 60);
            this.textBoxProxyPort.Name = "textBoxProxyPort";
            this.textBoxStatus = new TextBox
            {
                Location = new System.Drawing.Point(12, 240),
                Multiline = true,
                Name = "textBoxStatus",
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Size = new System.Drawing.Size(368, 60)
            };
            this.buttonLogOn = new Button { Location = new System.Drawing.Point(224, 312), Name = "buttonLogOn", Size = new System.Drawing.Size(75, 23), Text = "Log On" };
            this.buttonLogOn.Click += new EventHandler(this.ButtonLogOn_Click);
            this.buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(305, 312), Name = "buttonCancel", Size = new System.Drawing.Size(75, 23), Text = "Cancel" };

            this.AcceptButton = this.buttonLogOn;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(392, 347);
            this.Controls.AddRange(new Control[]
            {
                this.labelControllerAddress, this.textBoxControllerAddress, this.labelControllerPort, this.textBoxControllerPort,
                this.checkBoxEnableSSL, this.checkBoxEnableTLS, this.labelAccountName, this.textBoxAccountName,
                this.labelAccountAccessKey, this.textBoxAccountAccessKey, this.checkBoxUseProxy, this.labelProxyAddress,
                this.textBoxProxyAddress, this.labelProxyPort, this.textBoxProxyPort, this.textBoxStatus,
                this.buttonLogOn, this.buttonCancel
            });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControllerLogOnForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Log On to the Controller";
        }

        #endregion Private Methods
    }
}
