/*
 * Collects the controller host, port, SSL flag, account name, access key, application name and
 * web-app flag, limits what can be typed or pasted into them, and keeps them per solution in an
 * XML file under the temp directory. The constructor sets defaults and works out the file path
 * from the first argument. Load then overwrites those defaults with any saved values, and
 * FormClosing writes the fields back on every close. Apply checks that no field is empty, then
 * either closes at once or runs a background connection test. That test closes the form only when
 * it returns one exact success message. Only NonCancelClose clears the aborted flag before the
 * save, so every other way of closing records the install as aborted.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using System.Linq;

using System.Xml;
using System.IO;
using System.Xml.Serialization;


namespace AlviRel.Nuget.Galvovo
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared folder for all solutions' config files; SaveConfigFromUi creates it if missing.
        /// </summary>
        private static readonly string AlviRelTempDir = Path.Combine(Path.GetTempPath(), "AlviRel");

        /// <summary>
        /// First constructor argument, or empty when none is passed; also the default application
        /// name.
        /// </summary>
        private readonly string _solutionName;
        /// <summary>
        /// For solution "Shop" this is &lt;temp&gt;\AlviRel\Shop_UserConfig.xml; with no arguments
        /// it becomes &lt;temp&gt;\AlviRel\_UserConfig.xml.
        /// </summary>
        private readonly string _azureNugetConfigFile;
        /// <summary>
        /// Each PreviewKeyDown handler sets its flag, and the KeyPress for the same keystroke reads
        /// it; resetting to true on each key down keeps one rejected key from blocking the next.
        /// </summary>
        private bool _txtBoxPortTextIsValid;
        private bool _txtBoxAccNameTextIsValid;
        private bool _txtBoxKeyTextIsValid;
        /// <summary>
        /// Starts true so that Escape, the window close box and failed tests all save
        /// InstallationAborted as true; only NonCancelClose sets it to false.
        /// </summary>
        private bool _installAborted = true;

        //Begin of Code

        #region CodeForm1

        //CTOR
        public MainForm(params string[] args)
        {
            _solutionName = args.Length > 0 ? args[0] : string.Empty;
            _azureNugetConfigFile = Path.Combine(AlviRelTempDir, _solutionName + "_UserConfig.xml");

            this.StartPosition = FormStartPosition.CenterScreen;
            // Must run before any control is touched below, since it creates them.
            InitializeComponent();

            // CheckedChanged is already wired here, so a change of value runs the handler, which
            // writes the same value back to Program.IsWebApp.
            this.checkBoxAzureWebApp.Checked = Program.IsWebApp;

            //Adding context menu to text boxes
            txtBoxControllerPort.ContextMenuStrip = BuildContextMenu("port");
            // The menu's Name is what ClickPaste switches on to choose a validation rule;
            // "appName" matches no case, so pastes into the application name are never checked.
            txtBoxAccName.ContextMenuStrip = BuildContextMenu("accountName");
            txtBoxKey.ContextMenuStrip = BuildContextMenu("key");
            txtBoxAppName.ContextMenuStrip = BuildContextMenu("appName");

            //Set fields defaults
            txtBoxControllerPort.Text = "80";
            // These defaults hold only when no saved config exists, because Form1_Load runs
            // afterwards and overwrites them.
            txtBoxAppName.Text = _solutionName;

            //Setting versionStripLabel to have real version number
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.versionStripLabel.Text = string.Format("{0}.{1}.{2}", fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart);

            BringToFront();
        }

        #endregion

        #region CodeForm_Load

        //Restoring the last saved settings into the fields
        private void Form1_Load(object sender, EventArgs e)
        {
            RestoreConfigToUi();
        }
        #endregion

        #region HandlingEvents

        //Handling while pasting\entering data into the fields
        private void ClickPaste(object sender, EventArgs args) {
            var item = (ToolStripMenuItem)sender;
            // The clicked item's parent is the ContextMenuStrip built by BuildContextMenu, whose
            // Name identifies the field.
            var context = (ContextMenuStrip)item.GetCurrentParent();
            var passedToTextBox = true; 

            switch (context.Name)
            {
                //In port field, if clipboard is non-numeric throw tool tip error, and doesn't paste it.
                case "port":
                    // ClipBoardTextTrimmed also writes the trimmed text back to the clipboard, so
                    // the Paste below inserts the trimmed value.
                    passedToTextBox = Utils.IsUintOrEmpty(ClipBoardTextTrimmed());
                    if (!passedToTextBox) {
                        toolTip1.Show("Port number must be a positive integer.", this.txtBoxControllerPort, 50, 10, 2000);
                    }
                break;
                
                //Checking that the name is url safe, allowing only: a-zA-Z0-9_-
                case "accountName":
                    passedToTextBox = Utils.IsUrlSafeOrEmpty(ClipBoardTextTrimmed());
                    if (!passedToTextBox) {
                        toolTip2.Show("Only letters, numbers, '_', and '-' characters are valid for Account name.", this.txtBoxAccName, 50, 10, 2000);
                    }
                break;

                //Disabling pasting a key that contains a space
                case "key":
                    passedToTextBox = !ClipBoardTextTrimmed().Contains(" ");
                    if (!passedToTextBox) {
                        toolTip3.Show("No space is allowed in the Access Key", this.txtBoxKey, 50, 10, 2000);
                    }
                break;

                default:
                    break;
            }

            if (passedToTextBox)
            {
                // SourceControl is the text box on which the menu was opened.
                var passingTextBox = (TextBox)context.SourceControl;
                passingTextBox.Paste();
            }
        }

        private void ClickCut(object sender, EventArgs args)
        {
            var item = (ToolStripMenuItem)sender;
            var context = (ContextMenuStrip)item.GetCurrentParent();
            var passingTextBox = (TextBox)context.SourceControl;
            passingTextBox.Cut();
        }

        private void ClickCopy(object sender, EventArgs args)
        {
            var item = (ToolStripMenuItem)sender;
            var context = (ContextMenuStrip)item.GetCurrentParent();
            var passingTextBox = (TextBox)context.SourceControl;
            passingTextBox.Copy();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            //Throw an error message if some field was left empty
            if (EmptyFields(true))
            {
                // GetEmptyField lists only the blank fields, for example "The  'Controller Host',
                // 'Access Key' field(s) cannot be empty!".
                MessageBox.Show(@"The " + GetEmptyField(true) + @" field(s) cannot be empty!", @"Error!", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            if (checkBoxTestConnection.Checked)
            {
                // Apply stays disabled until RunWorkerCompleted, which keeps RunWorkerAsync from
                // being called while the worker is still busy.
                btnApply.Enabled = false;
                this.UseWaitCursor = true;
                this.connectionStatusStripLabel.ForeColor = Color.Black;
                this.connectionStatusStripLabel.Text = "Connecting";
                // Values are read here on the UI thread because DoWork runs on a worker thread;
                // the array order must match the casts in testConnectionWorker_DoWork.
                testConnectionWorker.RunWorkerAsync(new object[] { txtBoxControllerHost.Text.Trim(), txtBoxControllerPort.Text.Trim(), GetUserName(), GetPassword(), checkBoxSsl.Checked });
            }
            else //else ok, continue to install
            {
                NonCancelClose();
            }
        }

        private void checkBoxSsl_CheckedChanged(object sender, EventArgs e)
        {
            // Only the default ports are swapped; a custom port such as 8080 is left as typed.
            if ( checkBoxSsl.Checked && txtBoxControllerPort.Text.Trim() == "80" )
            {
                txtBoxControllerPort.Text = "443";
            }
            else if( !checkBoxSsl.Checked && txtBoxControllerPort.Text.Trim() == "443" )
            {
                txtBoxControllerPort.Text = "80";
            }
        }

        private void checkBoxAzureWebApp_CheckedChanged(object sender, EventArgs e)
        {
            var checkbox = (CheckBox) sender;
            // Also runs when the constructor or RestoreConfigToUi sets Checked, so the restored
            // value reaches Program.IsWebApp.
            Program.IsWebApp = checkbox.Checked;
        }

        private void txtBoxControllerPort_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            _txtBoxPortTextIsValid = true;
            // KeyData for Ctrl+V renders as "V, Control", so only that shortcut checks the
            // clipboard contents.
            if (e.KeyData.ToString().Contains("V") && e.KeyData.ToString().Contains("Control"))
            {
                _txtBoxPortTextIsValid = Utils.IsUintOrEmpty(ClipBoardTextTrimmed());
            }
        }

        private void txtBoxControllerPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace, and the Ctrl+V character itself, skip this
            // check and keep the flag set in PreviewKeyDown.
            if( !Char.IsControl(e.KeyChar) )
            {
                _txtBoxPortTextIsValid = Utils.IsUintOrEmpty(e.KeyChar.ToString());
            }
            if( !_txtBoxPortTextIsValid )
            {
                toolTip1.Show("Port number must be a positive integer.", this.txtBoxControllerPort, 50, 10, 2000);
                // Marking the keystroke handled stops the text box from acting on it.
                e.Handled = true;
            }
        }

        private void txtBoxAccName_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            _txtBoxAccNameTextIsValid = true;
            if (e.KeyData.ToString().Contains("V") && e.KeyData.ToString().Contains("Control"))
            {
                _txtBoxAccNameTextIsValid = Utils.IsUrlSafeOrEmpty(ClipBoardTextTrimmed());
            }
        }

        private void txtBoxAccName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                _txtBoxAccNameTextIsValid = Utils.IsUrlSafeOrEmpty(e.KeyChar.ToString());
            }
            if (!_txtBoxAccNameTextIsValid)
            {
                toolTip2.Show("Only letters, numbers, '_', and '-' characters are valid for Account name.", this.txtBoxAccName, 50, 10, 2000);
                e.Handled = true;
            }
        }
        
        
        private void txtBoxKey_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            _txtBoxKeyTextIsValid = true;
            if (e.KeyData.ToString().Contains("V") && e.KeyData.ToString().Contains("Control"))
            {
                _txtBoxKeyTextIsValid = !ClipBoardTextTrimmed().Contains(" ");
            }
        }
        private void txtBoxKey_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                // Tab is a control character and is skipped above, so in practice only typed
                // spaces and other printable whitespace are rejected.
                _txtBoxKeyTextIsValid = !Char.IsWhiteSpace(e.KeyChar);
            }
            if (!_txtBoxKeyTextIsValid)
            {
                toolTip3.Show("No space is allowed in the Access Key", this.txtBoxKey, 50, 10, 2000);
                e.Handled = true;
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Runs on every close, including after NonCancelClose; an error is shown but does
                // not cancel the close.
                SaveConfigFromUi();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            DrawToolTip(sender, e);
        }

        private void toolTip2_Draw(object sender, DrawToolTipEventArgs e)
        {
            DrawToolTip(sender, e);
        }

        private void toolTip3_Draw(object sender, DrawToolTipEventArgs e)
        {
            DrawToolTip(sender, e);
        }

        private void testConnectionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Exceptions are turned into their message, so RunWorkerCompleted always receives
                // a string result.
                var args = (object[])e.Argument;
                var controllerCommunicator = new ControllerCommunicator((string)args[0], (string)args[1], (string)args[2], (string)args[3], (bool)args[4]);
                string reasonOfFailure;
                controllerCommunicator.TestConnection(out reasonOfFailure);
                e.Result = reasonOfFailure;
            }
            catch (Exception ex)
            {
                e.Result = ex.Message;
            }
        }

        private void testConnectionWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            connectionStatusStripLabel.Text = (string)e.Result;
            connectionStatusStripLabel.ToolTipText = (string)e.Result;

            // Only this exact text counts as success; any other failure reason is left on the
            // status strip in red, and the form stays open.
            if (e.Result as string == "Successfully connected to controller")
            {
                NonCancelClose();
            }

            else //Error\not connected
            {
                connectionStatusStripLabel.ForeColor = Color.Red;
            }
            // Runs in both branches so the form is usable again after a failed test.
            this.UseWaitCursor = false;
            btnApply.Enabled = true;
        }
        
        #endregion 

        #region Misc

        //Handle Escape
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Closes without NonCancelClose, so the saved config records InstallationAborted
                // as true; returning true stops further key handling.
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private string GetUserName()
        {
            if (!string.IsNullOrEmpty(txtBoxAccName.Text.Trim()))
            {
                // For account "team1" this returns "ralbevel-agent@team1".
                return "ralbevel-agent@" + txtBoxAccName.Text.Trim();
            }
            return "ralbevel-agent@customer1";
        }

        private string GetPassword()
        {
            if (!string.IsNullOrEmpty(txtBoxKey.Text.Trim()))
            {
                return txtBoxKey.Text.Trim();
            }
            // Returns this placeholder when the key box is blank after trimming.
            return "<DEFAULT_ACCESS_KEY>";
        }

        private bool EmptyFields(bool checkAppName)
        {
            // Whitespace-only text counts as empty because every field is trimmed first.
            var isEmptyFields = (txtBoxControllerHost.Text.Trim() == "" || txtBoxControllerPort.Text.Trim() == "" || 
                                 txtBoxAccName.Text.Trim() == "" || txtBoxKey.Text.Trim() == "");
            if (checkAppName)
            {
                isEmptyFields = (isEmptyFields || txtBoxAppName.Text.Trim() == "");
            }
            return isEmptyFields;
        }

        private string GetEmptyField(bool checkAppName)
        {
            // Each blank field adds " 'Name',"; for blank host and key this builds " 'Controller
            // Host', 'Access Key',", and Trim(',') drops only the trailing comma.
            string emptyfilels = string.Empty;
            emptyfilels += (txtBoxControllerHost.Text.Trim() == "" ? " 'Controller Host'," : "");
            emptyfilels += (txtBoxControllerPort.Text.Trim() == "" ? " 'Controller Port'," : "");
            emptyfilels += (txtBoxAccName.Text.Trim() == "" ? " 'Account Name'," : "");
            emptyfilels += (txtBoxKey.Text.Trim() == "" ? " 'Access Key'," : "");
            if (checkAppName)
            {
                emptyfilels += (txtBoxAppName.Text.Trim() == "" ? " 'Application Name'," : "");
            }
            char[] ch = { ',' };
            return emptyfilels.Trim(ch);
        }

        private void DrawToolTip(object sender, DrawToolTipEventArgs e)
        {
            // Draw Normal tool tip, but with specific format
            e.DrawBackground();
            e.DrawBorder();
            using (var sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // No hotkey prefix, so an '&' in the message is shown as is; NoWrap keeps the
                // message on one line.
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                Font font = new Font("Cambria", 9);
                e.Graphics.DrawString(e.ToolTipText, font, SystemBrushes.ButtonHighlight, e.Bounds, sf);
            }
            e.DrawText();
        }

        //General function purpose, get ClipBoard text after triming the string
        private string ClipBoardTextTrimmed() {
            if (Clipboard.ContainsText())
            {
                // Clipboard text that is only whitespace is left unchanged and returned untrimmed.
                if (Clipboard.GetText().Trim() != "")
                {
                    // Replaces the clipboard contents, for example "  443 " becomes "443".
                    Clipboard.SetText(Clipboard.GetText().Trim());
                }
                return Clipboard.GetText();
            }
            // A clipboard without text yields an empty string, which passes the port, account name
            // and key checks.
            return string.Empty;
        }

        //Custom context menu designed specially for this app.
        #region MenuMenageTextBox

        private ContextMenuStrip BuildContextMenu(string name) {
            //Create a new ContextMenuStrip control.
            var contextMenu = new ContextMenuStrip();
            // ClickPaste reads this name back to pick its validation.
            contextMenu.Name = name;
            //Add the Cut, Copy and Paste items.
            contextMenu.Items.Add("Cut");
            // Items are reached by index, so the handlers depend on the Cut, Copy, Paste order in
            // which they are added.
            contextMenu.Items[0].Click += ClickCut;
            contextMenu.Items.Add("Copy");
            contextMenu.Items[1].Click += ClickCopy;
            contextMenu.Items.Add("Paste");
            contextMenu.Items[2].Click += ClickPaste;
            return contextMenu;
        }

        #endregion

        #region ConfigMenageUI

        private void RestoreConfigToUi()
        {
            // With no saved file, the constructor's defaults remain.
            if (File.Exists(_azureNugetConfigFile))
            {
                var xmlSerialiser = new XmlSerializer(typeof(Config));
                using (StreamReader reader = new StreamReader(_azureNugetConfigFile))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    Config c = (Config)xmlSerialiser.Deserialize(xmlReader);
                    this.txtBoxControllerHost.Text = c.ControllerHost;
                    this.txtBoxControllerPort.Text = c.ControllerPort;
                    this.txtBoxAccName.Text = c.AccountName;
                    this.txtBoxKey.Text = c.AccountKey;
                    this.txtBoxAppName.Text = c.AppName;
                    // Setting this after the port runs checkBoxSsl_CheckedChanged; a file saved
                    // with port 80 and SSL enabled reloads showing port 443.
                    this.checkBoxSsl.Checked = c.SSLEnabled;
                    // Through checkBoxAzureWebApp_CheckedChanged this also updates
                    // Program.IsWebApp.
                    this.checkBoxAzureWebApp.Checked = c.IsWebApp;
                }
            }
        }

        private void SaveConfigFromUi()
        {
            Config config = new Config();

            //Set 'config' object fields from UI fields
            config.ControllerHost = txtBoxControllerHost.Text.Trim();
            config.ControllerPort = txtBoxControllerPort.Text.Trim();
            config.AccountName = txtBoxAccName.Text.Trim();
            config.AccountKey = txtBoxKey.Text.Trim();
            config.AppName = txtBoxAppName.Text.Trim();
            config.SSLEnabled = checkBoxSsl.Checked;
            // Stored as the tick count of the local time, written out as a string.
            config.LastTimeModified = DateTime.Now.Ticks.ToString();
            config.InstallationAborted = _installAborted;
            config.IsWebApp = checkBoxAzureWebApp.Checked;

            if (!Directory.Exists(AlviRelTempDir))
            {
                Directory.CreateDirectory(AlviRelTempDir);
            }

            var settings = new XmlWriterSettings();
            // The file is written without an XML declaration and with indenting.
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;

            //Serialize 'config' object to save to proper xml file
            XmlSerializer xs = new XmlSerializer(typeof(Config));
            // XmlWriter.Create with a path replaces any existing file for this solution.
            using (var xw = XmlWriter.Create(_azureNugetConfigFile, settings))
            {
                // An empty namespace set keeps the serializer from adding xmlns:xsi and xmlns:xsd
                // to the root element.
                xs.Serialize(xw, config, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
            }
        }

        private void NonCancelClose()
        {
            // Must be set before Close, because Close raises FormClosing, which saves this flag.
            _installAborted = false;
            Close();
        }
        #endregion

        #endregion

        //End of Code
    }
}
