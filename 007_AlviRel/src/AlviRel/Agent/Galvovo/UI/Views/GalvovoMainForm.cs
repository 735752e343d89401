/*
 * A Windows Forms wizard that collects agent settings and stores them in the
 * AgentConfigurationViewModel passed to the constructor, which every step shares. Page switches
 * drive the flow. BeforeSwitchPages checks the page being left and inserts or removes the tier
 * pages. AfterSwitchPages runs the loader for the page now shown, mostly through
 * ExecuteMethodWitUIManagment, which disables the wizard buttons and shows a wait cursor
 * meanwhile. Controller fields are written into the shared AgentConfiguration as they change, and
 * the view model's PropertyChanged events come back to refresh labels, lists and the IIS tree.
 */
using AlviRel.Agent.Galvovo.ControllerCommunication;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Windows.Authentication;
using LanmeVia.Controls;
using LanmeVia.Controls.Wizard;
using SF.Controls.Tree;
using SF.Controls.Tree.NodeControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AlviRel.Properties;
using TooltipAlviRel=AlviRel.Properties.Resources;


namespace AlviRel.Agent.Galvovo.UI.Views
{
    /// <summary>
    /// Class GalvovoMainForm.
    /// </summary>
    public class GalvovoMainForm : Form
    {
        #region Constants

        /// <summary>
        /// Prefix that UpdateLogFolderLabel puts before the log directory path, so the label reads
        /// "Log directory: " followed by the path.
        /// </summary>
        private const string LogDir = "Log directory: ";

        /// <summary>
        /// Row terminator used by CopyListViewToClipboard, written as CR LF rather than taken from
        /// Environment.NewLine.
        /// </summary>
        private const string NewLine = "\r\n";

        private const string DefaultFontName = "Microsoft Sans Serif"; 

        /// <summary>
        /// Tier type values accepted by IsDotNetApplicationTier; tiers of any other type are kept
        /// out of the tier list box.
        /// </summary>
        private const string DotNetAgentTypeName = "DOT_NET_APP_AGENT";

        private const string DotNetMachineAgentTypeName = "DOT_NET_MACHINE_AGENT"; 

        /// <summary>
        /// How long, in milliseconds, the invalid application-name tooltip stays up once
        /// UpdateApplicationSelection shows it.
        /// </summary>
        private const int TooltipDuration = 2000;

        #endregion

        #region Static

        /// <summary>
        /// Read once from application settings when the type is first used. When false,
        /// SetIISDepthElementVisibility hides the depth combo box and its label, but the combo box
        /// is still filled.
        /// </summary>
        private static readonly bool EnableFullDepthIIScan = AlviRel.Properties.Settings.Default.EnableFullDepthIIScan;

        private static Logger _logger; 

        /// <summary>
        /// Created on first access and then reused for every static and instance log call in the
        /// form.
        /// </summary>
        private static Logger Logger
        {
            get
            {
                return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration"));
            }
        }

        #endregion

        #region UI Controls

        private IContainer components;

        private LocalWizardControl wizard;

        private WizardPage wizardPageWelcome;

        private Label label1;

        private WizardPage wizardPageController;

        private GroupBox groupBox1;

        private TextBox textBoxControllerPort;

        private Label label4;

        private TextBox textBoxControllerAddress;

        private Label label3;

        private CheckBox checkBoxEnableSSL;

        private CheckBox checkBoxEnableTLS;

        private TextBox textBoxAccountName;

        private Label label5;

        private TextBox textBoxAccountAccessKey;

        private Label label6;

        private Label label7;

        private WizardPage wizardPageFinish;

        private WizardPage wizardPageDefineTiers;

        private Button buttonDeleteTier;

        private TextBox textBoxTier;

        private Button buttonTierCreate;

        private Button buttonTierUnassign;

        private Label label9;

        private Button buttonTierAssign;

        private ListBox listBoxTiers;

        private Label label11;

        private Label label10;

        private Label label12;

        private WizardPage wizardPageApplication;

        private Label label14;

        private Button buttonTestController;

        private Label label2;

        private ListBox listBoxApplication;

        private RadioButton useConfigurationDeploymentRadioButton;

        private RadioButton newAppplicationRadioButton;

        private RadioButton radioButtonExistingApplications;

        private Label label13;

        private TextBox textBoxApplicationName;

        private TextBox textBoxControllerStatus;

        private TextBox textBoxControllerStatusForAppplications;

        private Label label15;

        private LinkLabel linkLabelController;

        private WizardPage wizardPageLogDirPermission;

        private Button buttonRemove;

        private Button buttonNewAccountAdd;

        private TextBox textBoxNewAccount;

        private Label label16;

        private Label label17;

        private Label label18;

        private ListView listViewIdentity;

        private ColumnHeader columnHeaderIdentity;

        private Label labelLogFolder;

        private Label label19;

        private WizardPage wizardPageLogDirPermissionGranting;

        private ListView accessGrantedAccountStatusListView;

        private ColumnHeader columnHeaderAccount;

        private ColumnHeader columnHeaderGrantStatus;

        private Label label20;

        private Label labelLogFolder2;

        private ContextMenuStrip contextMenuStripApplication;

        private ToolStripMenuItem toolStripMenuItemBrowse;

        private ToolStripMenuItem unassignToolStripMenuItem;

        private Label label8;

        private Label label21;

        private WizardPage wizardPageSummary;

        private ListView listViewSummary;

        private ColumnHeader columnHeaderSEction;

        private ColumnHeader columnHeaderSettingName;

        private ColumnHeader columnHeaderSettingValue;

        private Label label22;

        private WizardPage wizardPageApplying;

        private Label label25;

        private Label labelPromptTier;

        private Label labelApplyStatus;

        private Label label26;

        private ListView listViewApplyStatus;

        private ColumnHeader columnHeaderTime;

        private ColumnHeader columnHeaderTask;

        private Button buttonCopyToClipboard;

        private Label label24;

        private TextBox textBoxProxyPort;

        private CheckBox checkBoxUseProxy;

        private Label labelProxyPort;

        private TextBox textBoxProxyAddress;

        private Label labelProxyAddress;

        private Button buttonChangeLogDir;

        private TreeViewAdv treeView;

        private NodeTextBox iisApplicationTextBox;

        private NodeTextBox controlerApplicationTextBox;

        private NodeTextBox tierTextBox;

        /// <summary>
        /// Bold font applied to tree nodes whose IISItem is dirty, marking pending changes; nodes
        /// receive clones so no two nodes share one Font instance.
        /// </summary>
        private readonly Font defaultHightlightToUseFont = new Font(DefaultFontName, 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// Regular-weight counterpart of the highlight font, cloned onto tree nodes that carry no
        /// pending change.
        /// </summary>
        private readonly Font defaultToUseFont  = new Font(DefaultFontName, 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        private ComboBox iisTreeViewDepthSelectionComboBox;

        private Label iisTreeViewDepthSelectionLabel;

        private RichTextBox richTextBoxApplicationConcept;

        private WizardPage wizardPageTierAutomaticAdvancedFork;

        private RichTextBox richTextBoxADConceptTier;

        private Label label29;

        private Label label28;

        private RadioButton radioButtonManual;

        private RadioButton radioButtonAutomatic;

        private Label label27;

        private CheckBox checkBoxRestartIIS;

        private ToolTip tooltipAppName;

        /// <summary>
        /// Time of the last invalid-name tooltip; UpdateApplicationSelection shows a new one only
        /// when more than 2000 ms have passed, so quick typing does not stack tooltips.
        /// </summary>
        private DateTime lastTooltipShowTime = DateTime.Now;

        private CheckBox checkBoxMultiTenantController;

        /// <summary>
        /// Account name put into the account box when the configuration has none and whenever the
        /// multi-tenant box is cleared.
        /// </summary>
        private const string DefaultAccountName = "customer1"; 

        #endregion

        #region Fields

        /// <summary>
        /// Shared state for every step: all reads and writes of agent settings go through it, and
        /// its PropertyChanged events are routed to UpdateViewModelPropertyDependencies.
        /// </summary>
        private readonly AgentConfigurationViewModel agentConfigurationViewModel;

        /// <summary>
        /// Parameterless callback type used for the per-page loaders passed to
        /// ExecuteMethodWitUIManagment.
        /// </summary>
        private delegate void Action();

        /// <summary>
        /// Status fields like this let each Attach/Detach pair be called any number of times while
        /// adding or removing its handlers at most once.
        /// </summary>
        private EventHandlersAttachStatus agentConfigurationViewModelEventHandlersAttachStatus;

        private EventHandlersAttachStatus wizardEventHandlersAttachStatus;

        private EventHandlersAttachStatus listViewIdentityEventHandlersAttachStatus;

        private EventHandlersAttachStatus contextMenuStripApplicationEventHandlersAttachStatus;

        private EventHandlersAttachStatus treeViewEventHandlersAttachStatus;

        /// <summary>
        /// Holds the Next-button state while the wizard is suspended. SetWizardNextEnabledState
        /// writes here instead of to the wizard, and EnableWizardUIElements copies it back on
        /// reactivation.
        /// </summary>
        private bool suspendedNextButtonEnabledStatus;

        /// <summary>
        /// True between SuspendWizard and ReactivateWizard; decides whether
        /// SetWizardNextEnabledState changes the real button or the saved state.
        /// </summary>
        private bool isWizardUISuspended;

        /// <summary>
        /// Set by LoadApplications when fetching the application list fails; FinalizeWizardStep
        /// then retests the controller before letting the user leave the application page.
        /// </summary>
        private bool _hadFailedToCommunicateWithController;

        /// <summary>
        /// Copied from the view model at construction, so later changes to the view model's flag
        /// are not seen through this field.
        /// </summary>
        private readonly bool isEndUserMonitoringEnabled;

        #endregion

        #region Constructor

        /// <summary>
        /// The order of calls matters. Controls must exist (InitializeComponent) before any step
        /// reads or sets them. The mode, depth combo box, log folder and controller fields are then
        /// seeded, and the remaining handlers are attached last. The TextChanged and CheckedChanged
        /// handlers wired in InitializeComponent are already live by then, so filling the
        /// controller boxes also writes those same values back into AgentConfiguration.
        /// </summary>
        public GalvovoMainForm(AgentConfigurationViewModel agentConfigurationViewModel)
        {
            this.agentConfigurationViewModel = agentConfigurationViewModel;
            // A null view model is rejected with ArgumentException, and the check runs after the
            // field assignment.
            if (this.agentConfigurationViewModel == null)
            {
                throw new ArgumentException(Resources.Exception_ArgumentNotValid);
            }

            this.isWizardUISuspended = false;

            this.isEndUserMonitoringEnabled = this.agentConfigurationViewModel.IsEndUserMonitoringEnabled;

            this.InitializeComponent();

            // radioButtonAutomatic starts checked in InitializeComponent, so the mode starts as
            // Automatic.
            this.SetDefaultConfigurationMode();

            this.SetIISDepthElementVisibility();

            // Lets the view model load any earlier log directory before UpdateLogFolderLabel shows
            // the path.
            this.UpdateLogFileDirectoryWithPrviouslyConfigured();

            this.UpdateLogFolderLabel();

            this.UpdateUIElementsWithCommunicationConfigurationInViewModel();
            // Filling the combo box selects the "2" entry; the SelectedIndexChanged handler wired
            // in InitializeComponent passes the converted value to the view model.
            this.InitializeIISTreeViewDepthSelectionComboBox();
            this.AttachAgentConfigurationViewModelEventHandlers();
            this.AttachTreeViewEventHandlers();
            this.AttachWizardEventHandlers();
            this.AttachListViewIdentityEventHandlers();
            this.AttachContextMenuStripApplicationEventHandlers();
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Timestamp for apply-log rows, formatted with the invariant culture so the text does not
        /// depend on the machine's regional settings.
        /// </summary>
        private static string GetCurrentTime()
        {
            return DateTime.Now.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds tab-separated text: one header row of column titles, then one row per item. Every
        /// cell, including the last one, is followed by a tab, and each row ends with CR LF. For
        /// the apply log with columns Time and Task, the header row is "Time\tTask\t\r\n". Each
        /// item must have at least as many subitems as the list has columns, or the subitem indexer
        /// throws.
        /// </summary>
        private static void CopyListViewToClipboard(ListView listView)
        {
            var builder = new StringBuilder();

            for (int index = 0; index < listView.Columns.Count; index++)
            {
                builder.Append(listView.Columns[index].Text);
                builder.Append("\t");
            }
            builder.Append(NewLine);

            for (int index = 0; index < listView.Items.Count; index++)
            {
                for (int subIndex = 0; subIndex < listView.Columns.Count; subIndex++)
                {
                    builder.Append(listView.Items[index].SubItems[subIndex].Text);
                    builder.Append("\t");
                }

                builder.Append(NewLine);
            }

            // The text is never empty, because the header row always adds CR LF; Clipboard.SetText
            // rejects null or empty text.
            Clipboard.SetText(builder.ToString());
        }

        /// <summary>
        /// Returns true only when this call created the directory. A directory that already exists
        /// and a failure (logged, not rethrown) both return false.
        /// </summary>
        private static bool CreateLogDirectoryIfRequired(String logDirectory)
        {
            var createDirectory = false;
            try
            {
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                    createDirectory = true;
                }
            }
            catch (Exception exp)
            {
                Logger.LogException(exp);
            }
            return createDirectory;
        }
        /// <summary>
        /// Paired with SetCursorToActiveSymbol around blocking work on the UI thread, done by
        /// BeforeMethodExecutionOperationsExecution and AfterMethodExecutionOperationsExecution.
        /// </summary>
        private static void SetCursorToWaitSymbol()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        private static void SetCursorToActiveSymbol()
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// True when the tier's type equals either .NET agent type name; the comparison is exact
        /// and case-sensitive.
        /// </summary>
        private static bool IsDotNetApplicationTier(Model.Tier tier)
        {
            return tier.Type == DotNetAgentTypeName || tier.Type == DotNetMachineAgentTypeName;
        }

        #endregion


        #region Configuration Mode Related

        /// <summary>
        /// Automatic only when Automatic is checked and Manual is not; every other combination,
        /// including both unchecked, gives Manual. Deployer mode is never chosen here;
        /// FinalizeWizardStep sets it.
        /// </summary>
        private void SetDefaultConfigurationMode()
        {
            this.agentConfigurationViewModel.ConfigurationMode = (this.radioButtonAutomatic.Checked &&  !this.radioButtonManual.Checked) ? ConfigurationMode.Automatic : ConfigurationMode.Manual;
        }

        /// <summary>
        /// Only visibility changes; the depth value is still sent from the combo box either way.
        /// </summary>
        private void SetIISDepthElementVisibility()
        {
            this.iisTreeViewDepthSelectionComboBox.Visible = EnableFullDepthIIScan;
            this.iisTreeViewDepthSelectionLabel.Visible = EnableFullDepthIIScan;
        }
 
        /// <summary>
        /// DataSource is set to null before Items.Clear because a bound ComboBox throws when its
        /// Items collection is changed directly. The four choices become depths 2, 5, 10 and
        /// uint.MaxValue in ConvertComboxValueToUInt.
        /// </summary>
        private void InitializeIISTreeViewDepthSelectionComboBox()
        {
            this.iisTreeViewDepthSelectionComboBox.DataSource = null;
            this.iisTreeViewDepthSelectionComboBox.Items.Clear();
            this.iisTreeViewDepthSelectionComboBox.DataSource = new object[] {"2", "5", "10", "All"};
            this.iisTreeViewDepthSelectionComboBox.MaxDropDownItems = 4;
 
            // Index 0 may only be selected when the list has at least one entry.
            if (this.iisTreeViewDepthSelectionComboBox.Items.Count > 0)
            {
                this.SetSelectedItemIISTreeViewDepthSelectionComboBox();
            }
        }

        private void SetSelectedItemIISTreeViewDepthSelectionComboBox()
        {
            // default to 2, preference to NEVER do a full IIS tree depth.
            this.iisTreeViewDepthSelectionComboBox.SelectedIndex = 0; 
        }

        #endregion

        #region Step Related

   #region Apply Configuration Step

        /// <summary>
        /// Runs when the apply page is shown. It suspends the wizard and clears the log, then asks
        /// the view model to apply the configuration, restarting IIS if the box is ticked. Every
        /// returned message is listed, and the status label turns green or red from the result's
        /// bool conversion. Next is then re-enabled while ReactivateWizard(true) keeps Back and
        /// Cancel off, and the log footer is written last.
        /// </summary>
        private void ApplyConfiguration()
        {
            this.SuspendWizard();

            this.listViewApplyStatus.Items.Clear();
            this.labelApplyStatus.ForeColor = SystemColors.ControlText;
            this.labelApplyStatus.Text = Resources.AgentConfiguration_ApplyingConfiguration;

            ExtendedOperationResult extendedOperationResult;

            bool restartIIS = this.checkBoxRestartIIS.Checked;
            // Blocking call on the UI thread; the log list fills only after it returns, all at
            // once.
            extendedOperationResult = this.agentConfigurationViewModel.UpdateApplicationConfiguration(restartIIS);

            this.DisplayExtendOperationResult(extendedOperationResult);

            if ((bool)extendedOperationResult)
            {
                this.labelApplyStatus.Text = Resources.AgentConfiguration_ApplyConfigurationSucceeded;
                this.labelApplyStatus.ForeColor = Color.Green;
            }
            else
            {
                this.labelApplyStatus.Text = Resources.AgentConfiguration_ApplyConfigurationFailed;
                this.labelApplyStatus.ForeColor = Color.Red;
            }

            this.SetWizardNextEnabledState(true);
            this.ReactivateWizard(true);
            this.agentConfigurationViewModel.WriteLogFooter();
        }

        /// <summary>
        /// A null result adds no rows.
        /// </summary>
        private void DisplayExtendOperationResult(ExtendedOperationResult extendedOperationResult)
        {
            if (extendedOperationResult != null)
            {
                foreach (var operationResultMessage in extendedOperationResult.Messages)
                {
                    this.DisplayOperationResultMessage(operationResultMessage);
                }
            }
        }

        /// <summary>
        /// Maps message type to row colour: information uses control text, warnings orange, errors
        /// red and positive acknowledgements green. Any other type falls back to control text.
        /// </summary>
        private void DisplayOperationResultMessage(OperationResultMessage operationResultMessage)
        {
            Color color;

            switch (operationResultMessage.Type)
            {
                case OperationResultMessageType.Information:
                    color = SystemColors.ControlText;
                    break;

                case OperationResultMessageType.Warning:
                    color = Color.Orange;
                    break;

                case OperationResultMessageType.Error:
                    color = Color.Red;
                    break;

                case OperationResultMessageType.PositiveAcknowledgement:
                    color = Color.Green;
                    break;

                default:
                    color = SystemColors.ControlText;
                    break;
            }

            this.AddMessageToListView(operationResultMessage.Text, color);

        }

        /// <summary>
        /// Each row holds the time in the first column and the message in the second, with the
        /// message repeated as tooltip for long text. EnsureVisible scrolls so the newest row is in
        /// view.
        /// </summary>
        private void AddMessageToListView(string name, Color color)
        {
            var dateTime = GetCurrentTime();
            var listViewItem = new ListViewItem() {Text = dateTime};
            listViewItem.SubItems.Add(name);
            listViewItem.ForeColor = color;
            listViewItem.ToolTipText = name;
            this.listViewApplyStatus.Items.Add(listViewItem);
            listViewItem.EnsureVisible();
        }

        #endregion

   #region Summary Step

        /// <summary>
        /// Clears and rebuilds the summary on every visit, so going back and forward does not
        /// duplicate rows. The IIS restart box appears only when IIS was detected, and the
        /// applications section is added only when the view model reports the required IIS
        /// installed.
        /// </summary>
        private void DisplaySummary()
        {
            this.listViewSummary.Items.Clear();

            this.checkBoxRestartIIS.Visible = IISManager.IISDetected;

            this.DisplayControllerSummary();

            if (this.agentConfigurationViewModel.IsRequiredIISInstalled)
            {
                DisplayApplicationsSummary();
            }
        }

        /// <summary>
        /// Walks the IIS item tree recursively. Each dirty site child adds a row with its path in
        /// the second column. The third column holds its tier followed by ", EUM enabled" or ", EUM
        /// disabled", or the cleaning text when no tier is left. Children are visited whether or
        /// not the parent is dirty. For nodes that are not site children, whether the site name row
        /// is added depends on the recursive call's return value.
        /// </summary>
        private bool DisplayApplicationsSummary(IEnumerable<IISItem> nodes, ListView listViewSummary)
        {
            if (nodes == null)
            {
                return false;
            }

            bool hasChildren = false;

            foreach (var currentNode in nodes)
            {
                var nodeContent = currentNode.Object;
                if (nodeContent != null)
                {
                    if (nodeContent is IIISSiteChild)
                    {
                        if (currentNode.IsDirty)
                        {

                            var siteChild = currentNode.Object as IIISSiteChild;
                            if (siteChild != null)
                            {
                                var item = new ListViewItem();
                                // Example: an application at "/shop" shows "/shop", while a site
                                // root "/" shows the node's IISApp text instead; leading spaces
                                // are then trimmed.
                                var path = siteChild.Path == "/" ? currentNode.IISApp : siteChild.Path;
                                item.SubItems.Add(path.TrimStart(' '));

                                var tierName = currentNode.Tier;
                                var tierEUM = currentNode.EUM;
                                if (!string.IsNullOrEmpty(tierName))
                                {
                                    var applicationsStatus = tierName;
                                    if (tierEUM)
                                    {
                                        applicationsStatus += ", EUM enabled";
                                    }
                                    else
                                    {
                                        applicationsStatus += ", EUM disabled";
                                    }
                                    item.SubItems.Add(applicationsStatus);
                                }
                                else
                                {
                                    item.SubItems.Add(Resources.AgentConfiguration_CleaningConfiguration);
                                }

                                // The row's Tag keeps the site child it describes.
                                item.Tag = siteChild;

                                listViewSummary.Items.Add(item);
                            }
                        }
                        DisplayApplicationsSummary(currentNode.FirstChildren, listViewSummary);
                    }

                    if (!(nodeContent is IIISSiteChild))
                    {
                        if (DisplayApplicationsSummary(currentNode.FirstChildren, listViewSummary))
                        {
                            var site = nodeContent as IIISSite;
                            if (site != null)
                            {
                                this.AddSectionPlain(site.Name); 
                            }
                        }
                    }

                }
            }

            return hasChildren;
        }

        /// <summary>
        /// Adds the section header, then at most one marker row for the chosen mode. Deployment
        /// configuration takes precedence over Automatic, and the EUM row appears only under
        /// Automatic. Manual mode adds no marker; its assignments show up as the per-application
        /// rows.
        /// </summary>
        private void DisplayApplicationsSummary()
        {
            AddSection(Resources.AgentConfiguration_ApplicationTierAssigned);

            if (agentConfigurationViewModel.DeploymentConfigurationSpecified)
            {
                AddSetting("Configuration from Deployment", "True");
            }
            else if (radioButtonAutomatic.Checked)
            {
                AddSetting("Automatic", "True");
                if (agentConfigurationViewModel.IsEndUserMonitoringEnabled)
                {
                    AddSetting("EUM enabled", "True");
                }
            }
        
            // Rows come from the view model's IIS model, not from the tree view control, so they
            // appear even when the tier page was skipped.
            this.DisplayApplicationsSummary(agentConfigurationViewModel.IISItemModel.RootNodes, this.listViewSummary);
        }

        /// <summary>
        /// Lists the controller settings as name/value rows, printing booleans with the invariant
        /// culture as "True" or "False". Proxy host and port rows appear only when the proxy is on.
        /// Account name and access key appear only in multi-tenant mode.
        /// </summary>
        private void DisplayControllerSummary()
        {
            var agentConfiguration = GetAgentConfiguration();

            AddSection(Resources.AgentConfiguration_ControllerConfiguration);
            AddSetting(Resources.AgentConfiguration_Application, agentConfigurationViewModel.ApplicationName);
            AddSetting(Resources.AgentConfiguration_Address, agentConfiguration.Address);
            AddSetting(Resources.AgentConfiguration_Port, agentConfiguration.PortNumber);
            AddSetting(Resources.AgentConfiguration_SSL, agentConfiguration.SslIsEnabled.ToString(CultureInfo.InvariantCulture));
            AddSetting(Resources.AgentConfiguration_Tls12, agentConfiguration.Tls12IsEnabled.ToString(CultureInfo.InvariantCulture));
            AddSetting(Resources.AgentConfiguration_UseProxy, agentConfiguration.UseProxy.ToString(CultureInfo.InvariantCulture));
            if (agentConfiguration.UseProxy)
            {
                AddSetting(Resources.AgentConfiguration_ProxyHost, agentConfiguration.ProxyAddress);
                AddSetting(Resources.AgentConfiguration_ProxyPort, agentConfiguration.ProxyPortNumber);
            }
            if (agentConfiguration.IsRunningInMultiTenantMode)
            {
                this.AddSetting(Resources.AgentConfiguration_MultiTenant, bool.TrueString);
                AddSetting(Resources.AgentConfiguration_AccountName, agentConfiguration.AccountName);
                AddSetting(Resources.AgentConfiguration_AccountAccessKey, agentConfiguration.AccessKey);
            }
            else
            {
                this.AddSetting(Resources.AgentConfiguration_MultiTenant, bool.FalseString); 
            }
        }

        /// <summary>
        /// Single point through which the form reaches the view model's AgentConfiguration; every
        /// controller-field read and write goes through it.
        /// </summary>
        private AgentConfiguration GetAgentConfiguration()
        {
            return agentConfigurationViewModel.AgentConfiguration;
        }

        /// <summary>
        /// Section rows put their name in the first column, in a bold font derived from the item's
        /// own font.
        /// </summary>
        private void AddSection(String name)
        {
            var item = this.listViewSummary.Items.Add(new ListViewItem(name));
            item.SubItems[0].Font = new Font(item.Font, item.Font.Style | FontStyle.Bold);
        }

        /// <summary>
        /// Same as AddSection, but keeps the regular font.
        /// </summary>
        private void AddSectionPlain(String name)
        {
            this.listViewSummary.Items.Add(new ListViewItem(name));
        }

        /// <summary>
        /// A new ListViewItem already owns an empty first subitem, so the two Adds fill the Setting
        /// Name and Setting Value columns and leave Section blank.
        /// </summary>
        private void AddSetting(String name, String value)
        {
            var item = new ListViewItem();
            item.SubItems.Add(name);
            item.SubItems.Add(value);

            this.listViewSummary.Items.Add(item);
        }

        #endregion

   #region Grant Accounts Access To Log Directory

        /// <summary>
        /// Runs on the permission-granting page. It clears the status list, creates the log
        /// directory if missing, asks the view model to grant access, then lists one row per
        /// account. The result must hold one message per account, in the same order as
        /// AccountsNeedingLogDirectoryAccess, because message i is paired with account i. Success
        /// rows are green; other rows are red, with the message as tooltip. The log configuration
        /// is updated only after the loop, and any exception is logged and rethrown as
        /// ApplicationException.
        /// </summary>
        private void GrantAccountsAccessToLogDirectory()
        {
            try
            {
                this.accessGrantedAccountStatusListView.Items.Clear();

                this.CreateLogDirectoryAndAddToDirectoyList();

                var extendedOperationResult = this.agentConfigurationViewModel.GrantAccessToAccounts();

                for (int index = 0; index < this.agentConfigurationViewModel.AccountsNeedingLogDirectoryAccess.Count; index++)
                {
                    var operationResultMessage = extendedOperationResult.Messages[index];

                    var accountListViewItem = new ListViewItem() {Text = agentConfigurationViewModel.AccountsNeedingLogDirectoryAccess[index].DisplayName};
                    accountListViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(accountListViewItem, operationResultMessage.Text));
                    if (operationResultMessage.Type == OperationResultMessageType.PositiveAcknowledgement)
                    {
                        accountListViewItem.ForeColor = Color.Green;
                    }
                    else
                    {
                        accountListViewItem.ForeColor = Color.Red;
                        accountListViewItem.ToolTipText = operationResultMessage.Text;
                    }
                    this.accessGrantedAccountStatusListView.Items.Add(accountListViewItem);
                }

                this.agentConfigurationViewModel.UpdateLogConfig();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                throw new ApplicationException(Resources.GalvovoWizardStep_Failure, e);
            }
        }

        /// <summary>
        /// Adds a row only when CreateLogDirectoryIfRequired reports that it created the directory;
        /// the path shows in the second column and as tooltip.
        /// </summary>
        private void CreateLogDirectoryAndAddToDirectoyList()
        {
            var logDirectory = this.agentConfigurationViewModel.LogDirectoryPath;
            if (CreateLogDirectoryIfRequired(logDirectory))
            {
                var directoryCreatedListViewItem = new ListViewItem() {Text = Resources.AgentConfiguration_CreatedLogDirectoryAndAddToDirectoyList, ToolTipText = logDirectory};
                directoryCreatedListViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(directoryCreatedListViewItem, logDirectory

                    ));

                this.accessGrantedAccountStatusListView.Items.Add(directoryCreatedListViewItem);
            }
        }

#endregion

    #region application wizard step

        /// <summary>
        /// Fetches application names from the controller and fills the list. The status box shows
        /// "trying to connect", and wizard.Update repaints it before the blocking call. On success
        /// the names are listed, the status turns green and the link gets the controller's BaseUrl
        /// in its Tag. On failure the status turns red and _hadFailedToCommunicateWithController is
        /// set.
        /// </summary>
        private void LoadApplications()
        {
            this.listBoxApplication.Items.Clear();

            this.linkLabelController.Enabled = false;

            this.textBoxControllerStatusForAppplications.ForeColor = SystemColors.ControlText;
            this.textBoxControllerStatusForAppplications.Text = Resources.AgentConfiguration_LoadApplicationsTryingToConnect;

            this.wizard.Update();

            this._hadFailedToCommunicateWithController = false;

            OperationResult controllerCommunicationOperationResult;

            IList<string> applications;

            controllerCommunicationOperationResult = this.agentConfigurationViewModel.GetApplicationList(out applications);
            
            if ((bool)controllerCommunicationOperationResult)
            {
                foreach (var application in applications)
                {
                    this.listBoxApplication.Items.Add(application);
                }
             
                this.textBoxControllerStatusForAppplications.ForeColor = Color.Green;
                this.textBoxControllerStatusForAppplications.Text = Resources.ControllerCommunication_CommunicatedSuccessfully;

                this.linkLabelController.Enabled = true;
                this.linkLabelController.Tag = GetAgentConfiguration().BaseUrl;
            }
            else
            {
                this.textBoxControllerStatusForAppplications.ForeColor = Color.Red;
                this.textBoxControllerStatusForAppplications.Text = string.Format(Resources.AgentConfiguration_LoadApplicationsFailed, controllerCommunicationOperationResult);
                this._hadFailedToCommunicateWithController = true;
            }

            // Radio defaults follow the list. With at least one application, Existing is enabled
            // and checked; with none, it is disabled and New is checked. Changing Checked fires
            // the CheckedChanged handlers, which run UpdateApplicationSelection.
            this.radioButtonExistingApplications.Enabled = this.listBoxApplication.Items.Count != 0;
            this.radioButtonExistingApplications.Checked = this.radioButtonExistingApplications.Enabled;
            this.newAppplicationRadioButton.Checked = !this.radioButtonExistingApplications.Enabled;
        }

        #endregion

    #region IIS tree view Step

        /// <summary>
        /// Rebuilds the tree inside the suspend and wait-cursor wrapper; with nextOnly false, Back
        /// and Cancel are restored afterwards.
        /// </summary>
        private void ForceIISTreeviewUpate()
        {
            this.ExecuteMethodWitUIManagment(this.UpdateIISTreeView, false);

        }

        /// <summary>
        /// Binds the view model's IISItemModel to the tree. Inside BeginUpdate/EndUpdate, every
        /// node gets a bold font clone if dirty and a regular one otherwise. Enabled nodes are
        /// scrolled into view with EnsureVisible, while disabled nodes get EUM set to true. The
        /// assign and unassign buttons are recomputed before layout and repaint.
        /// </summary>
        private void UpdateIISTreeView()
        {
            Logger.LogDebug(LoggingResources.ResourceManager, "AgentConfiguration_UpdateIISTreeViewStarting");

            this.treeView.Model = this.agentConfigurationViewModel.IISItemModel;

            this.treeView.BeginUpdate();

            foreach (var node in this.treeView.AllNodes)
            {
                // Every node tag must be an IISItem; the direct cast throws otherwise.
                var nodeTag = (IISItem)node.Tag;
                Logger.LogDebug(LoggingResources.ResourceManager, "AgentConfiguration_UpdateIISTreeViewUpdateNode", nodeTag.Name);

                if (nodeTag.IsDirty)
                {
                    nodeTag.FontInfo = this.defaultHightlightToUseFont.Clone() as Font;
                }
                else
                {
                    nodeTag.FontInfo = this.defaultToUseFont.Clone() as Font;
                }

                if (!nodeTag.Disabled)
                {
                      this.treeView.EnsureVisible(node, false);
                }
                else
                {
                    nodeTag.EUM = true;
                }
            }

            this.UpdateAssignUnAssignButtons();

            this.treeView.EndUpdate();
            this.treeView.ArrangeControls();
            this.treeView.Refresh();
            this.Refresh();

            Logger.LogDebug(LoggingResources.ResourceManager, "AgentConfiguration_UpdateIISTreeViewCompleted");
        }
   
        #endregion

   #region Define Tier Step

        /// <summary>
        /// Rebuilds the identity list from the view model with each account's DisplayName as item
        /// text; ButtonRemove_Click_1 later passes that text to RemoveAccount.
        /// </summary>
        private void UpdateAccountList()
        {
            this.listViewIdentity.Items.Clear();

            foreach (var account in agentConfigurationViewModel.AccountsNeedingLogDirectoryAccess)
            {
                this.listViewIdentity.Items.Add(account.DisplayName, account.Name);
            }
        }

        /// <summary>
        /// Clears and refills the list from the view model's Tiers, then repaints; AddToTierList
        /// decides which tiers are shown.
        /// </summary>
        private void UpdateTierList()
        {
            this.listBoxTiers.Items.Clear();

            foreach (var tier in this.agentConfigurationViewModel.Tiers)
            {
                this.AddToTierList(tier);
            }

            this.Refresh();
        }

        /// <summary>
        /// Adds a tier only if its type is a .NET agent type and no item with exactly the same
        /// displayed text is listed yet. The list box is sorted, so a tier's position follows its
        /// text, not the order it was added.
        /// </summary>
        private void AddToTierList(Model.Tier tier)
        {

            if (IsDotNetApplicationTier(tier))
            {
                if (this.listBoxTiers.FindStringExact(tier.Name) == -1)
                {
                    this.listBoxTiers.Items.Add(tier);
                } 
            }        
        }

        /// <summary>
        /// Assign and Unassign are enabled when at least one selected node qualifies. A node
        /// qualifies when its object is a site child that is a site root ("/") or has a web.config
        /// in its physical path, with environment variables expanded. For example,
        /// "%SystemDrive%\inetpub\app" is expanded and then "\web.config" is appended. Unassign
        /// also needs a tier on the node, and Assign also needs a tier selected in the list. Each
        /// button is turned off at the end only when no node enabled it.
        /// </summary>
        private void UpdateAssignUnAssignButtons()
        {

            var assignable = false;
            var unassignable = false;

            foreach (TreeNodeAdv node in this.treeView.SelectedNodes)
            {
         
                var iisItem = (IISItem)node.Tag;

                var siteChild = iisItem.Object as IIISSiteChild;
                if (siteChild != null)
                {
                    if ((siteChild.Path == "/" || File.Exists(Environment.ExpandEnvironmentVariables(siteChild.PhysicalPath + "\\web.config"))))
                    {
                        if (!string.IsNullOrEmpty(iisItem.Tier))
                        {
                            this.buttonTierUnassign.Enabled = true;
                            unassignable = true;
                        } 
                        if (this.listBoxTiers.SelectedItem != null)
                        {
                            this.buttonTierAssign.Enabled = true;
                            assignable = true;
                        }
                    }
                }
            }

            if (!unassignable)
            {
                this.buttonTierUnassign.Enabled = false;
            }
            if (!assignable)
            {
                this.buttonTierAssign.Enabled = false;
            }

        }

        /// <summary>
        /// Clears the tier and application of every node assigned to the deleted tier, marks it
        /// dirty and bolds it, so the summary and apply step pick up the removal. string.Equals
        /// compares ordinally and case-sensitively.
        /// </summary>
        private void RemoveDeletedTierFromAssigment(string tier)
        {
            foreach (var node in this.treeView.AllNodes)
            {

                IISItem iisItem = ((IISItem)node.Tag);
                var currentTier = iisItem.Tier;

                if (tier.Equals(currentTier))
                {
                    iisItem.Tier = string.Empty;
                    iisItem.ADApp = string.Empty;
                    iisItem.IsDirty = true;
                    iisItem.FontInfo = this.defaultHightlightToUseFont.Clone() as Font;
                }
            }
            this.treeView.Refresh();
        }
        
        /// <summary>
        /// Clears tier and application on every selected node and marks it dirty, then disables
        /// Unassign; ButtonTierUnassign_Click repaints the tree and recomputes the buttons
        /// afterwards.
        /// </summary>
        private void UnAssign()
        {
            foreach (var node in this.treeView.SelectedNodes)
            {
                var iisItem = (IISItem)node.Tag;
                iisItem.Tier = string.Empty;
                iisItem.ADApp = string.Empty;
                iisItem.IsDirty = true;
                iisItem.FontInfo = this.defaultToUseFont.Clone() as Font;
            }

            this.buttonTierUnassign.Enabled = false;
        }

        #endregion

   #region application selection Step

        /// <summary>
        /// With an application name already in the view model, Existing mode is forced and the
        /// first list item starting with that name is selected. FindString matches by
        /// case-insensitive prefix, so if only "Shop2" is listed, a stored "Shop" selects it.
        /// Without a name, the radio state decides through UpdateApplicationSelection.
        /// </summary>
        private void InitializeApplicationList()
        {
            if (!string.IsNullOrEmpty(this.agentConfigurationViewModel.ApplicationName))
            {
                this.radioButtonExistingApplications.Checked = true;
                this.listBoxApplication.Enabled = true;
                this.textBoxApplicationName.Enabled = false;

                var index = this.listBoxApplication.FindString(this.agentConfigurationViewModel.ApplicationName);
                // FindString returns -1 when nothing matches, so no item is selected and Next
                // keeps its state.
                if (index >= 0 && index < this.listBoxApplication.Items.Count)
                {
                    this.listBoxApplication.SelectedIndex = index;
                    this.listBoxApplication.Select();
                    this.SetWizardNextEnabledState(this.listBoxApplication.SelectedItem != null);
                }
            }
            else
            {
                this.UpdateApplicationSelection();
            }
        }

        /// <summary>
        /// Applies the chosen application mode to the view model and enables Next to match.
        /// Existing needs a selected item, which becomes ApplicationName. New needs a trimmed name
        /// that is non-empty and not exactly equal to a listed application; otherwise Next is
        /// disabled and a hint tooltip appears at most once per 2000 ms. Deployment always enables
        /// Next and stores no name. Each branch sets IsApplicationNewlyCreated and
        /// DeploymentConfigurationSpecified together.
        /// </summary>
        private void UpdateApplicationSelection()
        {
            this.listBoxApplication.Enabled = this.radioButtonExistingApplications.Checked;
            this.textBoxApplicationName.Enabled = this.newAppplicationRadioButton.Checked;

            if (this.radioButtonExistingApplications.Checked)
            {
                this.agentConfigurationViewModel.IsApplicationNewlyCreated = false;
                this.agentConfigurationViewModel.DeploymentConfigurationSpecified = false;
                this.SetWizardNextEnabledState(this.listBoxApplication.SelectedItem != null);
                // The name is stored only when the wizard's Next is actually enabled; while the
                // wizard is suspended its Next is off, so that call stores no name.
                if (this.wizard.NextEnabled)
                {
                    this.agentConfigurationViewModel.ApplicationName = (string) this.listBoxApplication.SelectedItem;
                }
            }

            if (this.newAppplicationRadioButton.Checked)
            {
                this.agentConfigurationViewModel.IsApplicationNewlyCreated = true;
                this.agentConfigurationViewModel.DeploymentConfigurationSpecified = false;
                var applicationName = this.textBoxApplicationName.Text.Trim();
                // Example: with "Shop" listed, " Shop " trims to "Shop" and is rejected, and
                // FindStringExact ignores case, so "shop" is rejected too; "Shop2" passes.
                var valid = this.listBoxApplication.FindStringExact(applicationName) < 0 && applicationName.Length > 0;
                 
                if (!valid)
                {
                    if ((DateTime.Now - lastTooltipShowTime).TotalMilliseconds > 2000)
                    {
                        lastTooltipShowTime = DateTime.Now;
                        this.tooltipAppName.Show(TooltipAlviRel.GalvovoMainForm_ToolTipValidAppName, this.textBoxApplicationName, textBoxApplicationName.Width / 2, textBoxApplicationName.Height, TooltipDuration);
                    }

                }
                this.SetWizardNextEnabledState(valid);
                if (this.wizard.NextEnabled)
                {
                    this.agentConfigurationViewModel.ApplicationName = applicationName;
                }
            }
            if (this.useConfigurationDeploymentRadioButton.Checked)
            {
                this.agentConfigurationViewModel.DeploymentConfigurationSpecified = true;
                this.agentConfigurationViewModel.IsApplicationNewlyCreated = false;
                this.SetWizardNextEnabledState(true);
            }
        }

        #endregion

   #region Common Wizard Methods

        /// <summary>
        /// Called from the combo box's SelectedIndexChanged; sends the chosen depth to the view
        /// model without rebuilding the tree.
        /// </summary>
        private void UpdateIISModelTraversingDeepth()
        {
            var selectedValue = ConvertComboxValueToUInt();
            this.agentConfigurationViewModel.IISModelTraversingDeepth = selectedValue;
        }

        /// <summary>
        /// "2", "5" and "10" convert to those numbers. "All" makes Convert.ToUInt32 throw
        /// FormatException, and the catch turns any failure into uint.MaxValue (4294967295). A null
        /// SelectedValue converts to 0 without throwing.
        /// </summary>
        private uint ConvertComboxValueToUInt()
        {
            uint deepthToUpdate ;
            try
            {
                deepthToUpdate= Convert.ToUInt32(iisTreeViewDepthSelectionComboBox.SelectedValue);
            }
            catch
            {
                deepthToUpdate = uint.MaxValue; 
            }
            return deepthToUpdate;
        }

        /// <summary>
        /// Moves focus to the name box only in New mode, so typing can start right after choosing
        /// that mode.
        /// </summary>
        private void SetFocusToNewApplicationTextBox()
        {
            if (this.newAppplicationRadioButton.Checked)
            {
                this.textBoxApplicationName.Focus();
            }
        }

        /// <summary>
        /// Step code uses this instead of setting wizard.NextEnabled directly. During a suspended
        /// operation, a direct write would be overwritten by EnableWizardUIElements, while this
        /// method records the value to restore.
        /// </summary>
        private void SetWizardNextEnabledState(bool newNextEnabled)
        {
            if (this.isWizardUISuspended)
            {
                this.suspendedNextButtonEnabledStatus = newNextEnabled;
            }
            else
            {
                this.wizard.NextEnabled = newNextEnabled;
            }
        }

        /// <summary>
        /// Handles BeforeSwitchPages for the page being left (e.OldIndex); setting e.Cancel keeps
        /// the wizard on that page. The application and controller checks run only when moving
        /// forward, but leaving the tier-mode page in either direction re-adds or removes the tier
        /// assignment page.
        /// </summary>
        private void FinalizeWizardStep(BeforeSwitchPagesEventArgs e)
        {
            var currentWizardPage = this.wizard.Pages[e.OldIndex];

            var isGoingNext = e.NewIndex > e.OldIndex;
            // If the earlier list fetch failed, the controller is tested again, and a failure
            // cancels the move with an error box.
            if (currentWizardPage == this.wizardPageApplication && isGoingNext)
            {
                if (this._hadFailedToCommunicateWithController)
                {
                    var operationResult = ControllerCommunicationManager.IsCommunicating(this.agentConfigurationViewModel.AgentConfiguration, true);
                    if (!(bool)operationResult)
                    {
                        e.Cancel = true;
                        MessageBox.Show(this.wizardPageApplication, operationResult.ToString(), this.wizardPageApplication.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }

                // Deployment mode skips tier selection: the mode becomes Deployer and both tier
                // pages are removed from the page list. Otherwise the tier-mode page is put back
                // at the index being moved to, so it is the page shown next.
                if (this.agentConfigurationViewModel.DeploymentConfigurationSpecified)
                {
                    this.agentConfigurationViewModel.ConfigurationMode = ConfigurationMode.Deployer;
                    if (this.wizard.Pages.IndexOf(this.wizardPageTierAutomaticAdvancedFork) >= 0 )
                    {
                        this.wizard.Pages.Remove(this.wizardPageTierAutomaticAdvancedFork);
                    }
                    if (this.wizard.Pages.IndexOf(this.wizardPageDefineTiers) >= 0)
                    {
                        this.wizard.Pages.Remove(this.wizardPageDefineTiers); 
                    }
                }
                else
                {
                    if (this.wizard.Pages.IndexOf(this.wizardPageTierAutomaticAdvancedFork) < 0 )
                    {
                        this.wizard.Pages.Insert(e.NewIndex, this.wizardPageTierAutomaticAdvancedFork);
                    }
                }

            }

            // Leaving the controller page forward checks the fields, and an invalid set cancels
            // the move with the error text. The configuration is saved after the check whether or
            // not the move was cancelled.
            if (currentWizardPage == this.wizardPageController && isGoingNext)
            {
                var operationResult = this.agentConfigurationViewModel.AgentConfiguration.IsValidConfigurationForCommunication();
                if (!(bool)operationResult)
                {
                    e.Cancel = true;
                    MessageBox.Show(this.wizardPageController, operationResult.ToString(), this.wizardPageController.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.agentConfigurationViewModel.SaveControllerCommunicationConfiguration();
            }

            // Moving forward in Automatic mode asks for confirmation, and Cancel keeps the user on
            // this page. The assignment page is then inserted at the target index only for Manual
            // mode with the required IIS present and no deployment configuration; in every other
            // case it is removed.
            if (currentWizardPage == this.wizardPageTierAutomaticAdvancedFork)
            { 
                var goForward = true;
                if (this.IsProceedingWithAutomaticMode(e))
                {
                    goForward = this.ShouldProceedWithAutomaticSetup();
                    if (!goForward)
                    {
                        e.Cancel = true;
                    }
                }

                if (goForward)
                {
                    if (this.agentConfigurationViewModel.IsRequiredIISInstalled && this.agentConfigurationViewModel.ConfigurationMode == ConfigurationMode.Manual && !this.agentConfigurationViewModel.DeploymentConfigurationSpecified)
                    {
                        if (this.wizard.Pages.IndexOf(this.wizardPageDefineTiers) < 0)
                        {
                            this.wizard.Pages.Insert(e.NewIndex, this.wizardPageDefineTiers);
                        }
                    }
                    else if (this.wizard.Pages.IndexOf(this.wizardPageDefineTiers) >= 0)
                    {
                        this.wizard.Pages.Remove(this.wizardPageDefineTiers);
                    }
                }
            }

        }

        /// <summary>
        /// Forward means NewIndex &gt; OldIndex; Back produces a lower index and skips the
        /// confirmation.
        /// </summary>
        private bool IsProceedingWithAutomaticMode(BeforeSwitchPagesEventArgs e)
        {
            return this.agentConfigurationViewModel.ConfigurationMode == ConfigurationMode.Automatic && e.NewIndex > e.OldIndex;
        }

        /// <summary>
        /// Button2 (Cancel) is the default button, so pressing Enter does not proceed.
        /// </summary>
        private bool ShouldProceedWithAutomaticSetup()
        {
            return MessageBox.Show(this, Resources.GalvovoMainForm_ShouldProceedWithAutomaticSetupMessageBoxText,
                Resources.GalvovoMainForm_ShouldProceedWithAutomaticSetupMessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.OK;
        }

        /// <summary>
        /// Handles AfterSwitchPages: picks the loader for the page now shown and runs it under
        /// ExecuteMethodWitUIManagment. Welcome, Finish and any other page have no loader. The
        /// application-name tooltip is hidden first so it does not linger on other pages.
        /// </summary>
        private void LoadNextWizardStep(WizardPage newWizardPage)
        {
            this.tooltipAppName.Hide(this.textBoxApplicationName);

            Action action;

            if (newWizardPage == wizardPageLogDirPermission)
            {
                action = this.UpdateAccountList;
            }
            else if (newWizardPage == wizardPageLogDirPermissionGranting)
            {
                action = this.RunAfterSwitchLogDirPermissionGranting;
            }
            else if (newWizardPage == this.wizardPageController)
            {
                action = this.UpdateUIElementsWithCommunicationConfigurationInViewModel;
            }
            else if (newWizardPage == this.wizardPageApplication)
            {
                action = RunAfterSwitchPagesApplication;
            }
    
            else if (newWizardPage == this.wizardPageTierAutomaticAdvancedFork)
            {
                action = this.RunAfterSwitchTierAutomaticAdvancedFork;
            }
            else if (newWizardPage == this.wizardPageDefineTiers)
            {
                // The caption is set before the wrapped loader runs, outside the suspend and
                // cursor handling.
                UpdateDefineTierDescriptionText();
                action = this.RunAfterSwitchDefineTiers;
            }
            else if (newWizardPage == this.wizardPageSummary)
            {
                action = this.DisplaySummary;
            }
            else if (newWizardPage == this.wizardPageApplying)
            {
                // ApplyConfiguration also suspends and reactivates the wizard itself, nested
                // inside the wrapper's own suspend and restore.
                action = this.ApplyConfiguration;
            }

            else
            {
                action = null;
            }

            if (action != null)
            {
                this.ExecuteMethodWitUIManagment(action);
            }
        }

        /// <summary>
        /// Shows the target folder in the page label, then grants access; if granting throws, the
        /// wrapper's finally still restores the cursor and buttons.
        /// </summary>
        private void RunAfterSwitchLogDirPermissionGranting()
        {
            this.labelLogFolder2.Text = String.Format(Resources.AgentConfiguration_GrantingLogFolderPermissions, agentConfigurationViewModel.LogDirectoryPath);
            this.GrantAccountsAccessToLogDirectory();
        }

        /// <summary>
        /// Copies every controller setting from AgentConfiguration into the controller page.
        /// Because the change handlers are live, each assignment also writes back. An empty
        /// configured account name is replaced by the default, which then flows into
        /// AgentConfiguration.AccountName.
        /// </summary>
        private void UpdateUIElementsWithCommunicationConfigurationInViewModel()
        {
            var controllerCommunicationConfiguration = GetAgentConfiguration();

            this.textBoxControllerAddress.Text = controllerCommunicationConfiguration.Address;

            this.textBoxControllerPort.Text = controllerCommunicationConfiguration.PortNumber;

            this.SetSecureCommControlsState(controllerCommunicationConfiguration);

            this.textBoxAccountName.Text = controllerCommunicationConfiguration.AccountName;
            if (string.IsNullOrEmpty(this.textBoxAccountName.Text))
            {
                this.textBoxAccountName.Text = DefaultAccountName;    
            }
            this.textBoxAccountAccessKey.Text = controllerCommunicationConfiguration.AccessKey;

            this.checkBoxUseProxy.Checked = controllerCommunicationConfiguration.UseProxy;

            this.textBoxProxyAddress.Text = controllerCommunicationConfiguration.ProxyAddress;

            this.textBoxProxyPort.Text = controllerCommunicationConfiguration.ProxyPortNumber;
        }

        /// <summary>
        /// SSL is always editable. TLS 1.2 is forced off in the configuration when SSL is off, and
        /// its box is enabled only with SSL. Example: SSL false and TLS true in the configuration
        /// leaves TLS false, with its box unchecked and greyed.
        /// </summary>
        private void SetSecureCommControlsState(AgentConfiguration agentConfiguration)
        {
            this.checkBoxEnableSSL.Enabled = true;
            this.checkBoxEnableSSL.Checked = agentConfiguration.SslIsEnabled;
 
            agentConfiguration.Tls12IsEnabled = agentConfiguration.Tls12IsEnabled && agentConfiguration.SslIsEnabled;

            this.checkBoxEnableTLS.Enabled = agentConfiguration.SslIsEnabled;
            this.checkBoxEnableTLS.Checked = agentConfiguration.Tls12IsEnabled;
        }

        private void UpdateCommunicationConfigurationAddressWithUIValue()
        {
            GetAgentConfiguration().Address = this.textBoxControllerAddress.Text;
        }

        private void UpdateCommunicationConfigurationPortNumberWithUIValue()
        {
            GetAgentConfiguration().PortNumber = this.textBoxControllerPort.Text;

        }

        /// <summary>
        /// When the SSL box changed (sslChanged true), SSL is stored and TLS is enabled and ticked
        /// exactly when SSL is on, so turning SSL on also turns on TLS 1.2. The TLS value is stored
        /// in both cases. Ticking the TLS box here fires its CheckedChanged, which re-enters with
        /// sslChanged false and stores the same value.
        /// </summary>
        private void UpdateCommunicationConfigurationSslIsEnabledWithUIValue(bool sslChanged)
        {
            if (sslChanged)
            {
                GetAgentConfiguration().SslIsEnabled = this.checkBoxEnableSSL.Checked;
                this.checkBoxEnableTLS.Enabled = this.checkBoxEnableSSL.Checked;
                this.checkBoxEnableTLS.Checked = this.checkBoxEnableTLS.Enabled;
            }
            GetAgentConfiguration().Tls12IsEnabled = this.checkBoxEnableTLS.Checked;
        }

        /// <summary>
        /// A name containing "@" triggers a warning and every "@" is removed, so "ab@c" becomes
        /// "abc". Setting Text re-fires TextChanged, which re-enters this method with the cleaned
        /// text and stores it; the outer call then stores it again.
        /// </summary>
        private void UpdateCommunicationConfigurationAccountNameWithUIValue()
        {
            if (!string.IsNullOrEmpty(this.textBoxAccountName.Text) && this.textBoxAccountName.Text.Contains("@"))
            {
                MessageBox.Show(
                this,
                Resources.GalvovoMainForm_UpdateCommunicationConfigurationAccountNameWithUIValueDialogText,
                Resources.GalvovoMainForm_UpdateCommunicationConfigurationAccountNameWithUIValueDialogCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
                this.textBoxAccountName.Text = this.textBoxAccountName.Text.Replace("@", string.Empty);
            }
            GetAgentConfiguration().AccountName = this.textBoxAccountName.Text;

        }

        private void UpdateCommunicationConfigurationAccessKeyWithUIValue()
        {
            GetAgentConfiguration().AccessKey = this.textBoxAccountAccessKey.Text;
        }

        private void UpdateCommunicationConfigurationUseProxyWithUIValue()
        {
            GetAgentConfiguration().UseProxy = this.checkBoxUseProxy.Checked;
        }

        private void UpdateCommunicationConfigurationProxyAddressWithUIValue()
        {
            GetAgentConfiguration().ProxyAddress = this.textBoxProxyAddress.Text;
        }

        private void UpdateCommunicationConfigurationProxyPortNumberWithUIValue()
        {
            GetAgentConfiguration().ProxyPortNumber = this.textBoxProxyPort.Text;
        }

        /// <summary>
        /// InitializeApplicationList must run after LoadApplications, because it searches the
        /// freshly filled list for the stored name.
        /// </summary>
        private void RunAfterSwitchPagesApplication()
        {

            this.richTextBoxApplicationConcept.Rtf = Resources.AD_CONCEPT_APPLICATION;

            this.LoadApplications();

            this.InitializeApplicationList();
        }

        /// <summary>
        /// Sets the caption with the application name and picks the default mode from the existing
        /// configuration file. The mode is Manual when the file lists IIS applications and
        /// automatic mode is absent or disabled, and Automatic otherwise. A missing part of the
        /// config chain throws NullReferenceException, which is swallowed so the default stays
        /// Automatic. Setting the radios in finally fires their CheckedChanged handlers, which
        /// update the view model's mode.
        /// </summary>
        private void RunAfterSwitchTierAutomaticAdvancedFork()
        {
            this.richTextBoxADConceptTier.Rtf = Resources.AD_CONCEPT_TIER;
            this.wizardPageTierAutomaticAdvancedFork.Description = string.Format(Resources.AgentConfiguration_UpdateDefineTierDescriptionTextCaption, agentConfigurationViewModel.ApplicationName);

            var config = this.agentConfigurationViewModel.ConfigurationFile;
            var automatic = true;
            try
            {
                if (config.App_Agents.IIS.Applications.Count > 0)
                {
                    if (config.App_Agents.IIS.Automatic == null || !config.App_Agents.IIS.Automatic.Enabled)
                    {
                        automatic = false; 
                    }
                }
            }
            catch (NullReferenceException )
            {
            }
            finally
            {
                this.radioButtonAutomatic.Checked = automatic;
                this.radioButtonManual.Checked = !automatic;
            }
        }

        /// <summary>
        /// Tiers are refreshed first and the tree rebuilt next, because its button states read the
        /// tier list selection; only then is the empty-list prompt shown.
        /// </summary>
        private void RunAfterSwitchDefineTiers()
        {
            this.LoadAppplicationTiers();
            this.UpdateIISTreeView();
            this.UpdateTiersDependingUIElements();
        }

        private void UpdateDefineTierDescriptionText()
        {
            this.wizardPageDefineTiers.Description = string.Format(Resources.AgentConfiguration_UpdateDefineTierDescriptionTextCaption, agentConfigurationViewModel.ApplicationName);

        }

        /// <summary>
        /// With no tiers listed, a message box shows the labelPromptTier text and focus moves to
        /// the tier name box; otherwise focus goes to the tier list.
        /// </summary>
        private void UpdateTiersDependingUIElements()
        {
            if (this.listBoxTiers.Items.Count == 0)
            {
                MessageBox.Show(this.wizard, this.labelPromptTier.Text, this.wizardPageDefineTiers.Description, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.textBoxTier.Focus();
            }
            else
            {
                this.listBoxTiers.Focus();
            }
        }

        /// <summary>
        /// Skipped when no application name is set. A failed refresh is reported only for an
        /// existing application; for a newly created one, the failure is not shown.
        /// </summary>
        private void LoadAppplicationTiers()
        {
            if (!string.IsNullOrEmpty(this.agentConfigurationViewModel.ApplicationName))
            {
                var controllerCommunicationOperationResult = this.agentConfigurationViewModel.UpdateTierList();

                if (!this.agentConfigurationViewModel.IsApplicationNewlyCreated && !(bool)controllerCommunicationOperationResult)
                {
                    MessageBox.Show(this.wizard, String.Format(Resources.General_ControllerCommunicationFailed, controllerCommunicationOperationResult), this.wizardPageDefineTiers.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs the action between the before and after steps. The finally block restores the
        /// cursor and reactivates the wizard even when the action throws, and the exception still
        /// reaches the caller. With nextOnly true, Back and Cancel stay disabled afterwards.
        /// </summary>
        private void ExecuteMethodWitUIManagment(Action action, bool nextOnly = false)
        {
            try
            {
                this.BeforeMethodExecutionOperationsExecution();
                action();
            }
            finally
            {
                this.AfterMethodExecutionOperationsExecution(nextOnly);
            }
        }

        private void BeforeMethodExecutionOperationsExecution()
        {
            this.SuspendWizard();
            SetCursorToWaitSymbol();
            this.RefreshWizard();
        }

        /// <summary>
        /// The suspended flag is set first, then the current Next state is saved, then all three
        /// buttons are disabled. Saving after disabling would record false and leave Next off
        /// afterwards.
        /// </summary>
        private void SuspendWizard()
        {
            this.SuspendWizardNextEnabled();
            this.PreserverCurrentNextButtonEnabledState();
            this.SuspendWizardUIElements();
        }

        private void PreserverCurrentNextButtonEnabledState()
        {
            this.suspendedNextButtonEnabledStatus = this.wizard.NextEnabled;
        }

        private void SuspendWizardUIElements()
        {
            this.wizard.NextEnabled = false;
            this.wizard.BackEnabled = false;
            this.wizard.CancelEnabled = false;
        }

        private void SuspendWizardNextEnabled()
        {
            this.isWizardUISuspended = true;
        }

        /// <summary>
        /// Update repaints invalidated areas immediately, so the disabled buttons show before the
        /// blocking work begins.
        /// </summary>
        private void RefreshWizard()
        {
            this.wizard.Update();
        }

        /// <summary>
        /// The cursor is reset first; the flag is cleared before EnableWizardUIElements restores
        /// Next from the saved value.
        /// </summary>
        private void AfterMethodExecutionOperationsExecution(bool nextOnly = false)
        {
            SetCursorToActiveSymbol();
            this.ReactivateWizard(nextOnly);
        }

        private void ReactivateWizard(bool nextOnly)
        {
            this.ReactivateWizardNextEnabled();
            this.EnableWizardUIElements(nextOnly);
        }

        /// <summary>
        /// Next gets the value saved at suspension or written by SetWizardNextEnabledState during
        /// it; Back and Cancel follow nextOnly.
        /// </summary>
        private void EnableWizardUIElements(bool nextOnly = false)
        {
            this.wizard.NextEnabled = this.suspendedNextButtonEnabledStatus;
            this.wizard.BackEnabled = !nextOnly;
            this.wizard.CancelEnabled = !nextOnly;
        }

        private void ReactivateWizardNextEnabled()
        {
            this.isWizardUISuspended = false;
        }

        /// <summary>
        /// Parameterless wrapper matching the Action delegate, used by ButtonTestController_Click.
        /// </summary>
        private void TestCommunication()
        {
            TestCommunicationWithController();
        }

        /// <summary>
        /// Checks the fields first and stops with an error box if they are invalid, leaving the
        /// status text untouched. Otherwise the status box is cleared and repainted before the
        /// blocking test. On failure it shows the result text, adds an SSL hint when the SSL box is
        /// ticked, and logs the whole message as a warning.
        /// </summary>
        private void TestCommunicationWithController()
        {
            ExtendedOperationResult extendedOperationResult;
            var message = new StringBuilder();

            extendedOperationResult = this.agentConfigurationViewModel.AgentConfiguration.IsValidConfigurationForCommunication();
            if (!(bool)extendedOperationResult)
            {
                MessageBox.Show(this.wizardPageController, extendedOperationResult.ToString(), this.wizardPageController.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            this.textBoxControllerStatus.Clear();
            this.Update();

            extendedOperationResult = this.agentConfigurationViewModel.TestControllerCommunication();
            if ((bool)extendedOperationResult)
            {
                this.textBoxControllerStatus.ForeColor = Color.Green;
                message.Append(Resources.ControllerCommunication_CommunicatedSuccessfully);
            }
            else
            {
                this.textBoxControllerStatus.ForeColor = Color.Red;
                message.AppendLine(extendedOperationResult.ToString());

                if (this.checkBoxEnableSSL.Checked)
                {
                    message.AppendLine(Resources.GalvovoMainForm_TestCommunicationWithControllerSSLConnectionFailure);
                }
                Logger.LogWarning(message.ToString());
            }

            this.textBoxControllerStatus.Text = message.ToString();
        }

        #endregion

   #endregion

   #region ViewModel Property Dependencies

        /// <summary>
        /// Routes view-model property names to UI refreshes. Names are matched as exact strings, so
        /// any other name falls to the default branch and is logged as unknown. ApplicationName is
        /// recognised but needs no refresh.
        /// </summary>
        private void UpdateViewModelPropertyDependencies(string propertyName)
        {
            switch (propertyName)
            {
                case "LogDirectoryPath":
                    this.UpdateLogFolderLabel();
                    break;

                case "AgentConfiguration":
                    this.UpdateUIElementsWithCommunicationConfigurationInViewModel();
                    break;

                case "Accounts":
                    this.UpdateAccountList();
                    break;

                case "Tiers":
                    this.UpdateTierList();
                    break;

                case "IISItemModel":
                    this.ForceIISTreeviewUpate();
                    break;

                case "ApplicationName":
                    break;

                default:
                      Logger.LogError(LoggingResources.ResourceManager, "AgentConfiguration_UpdateViewModelPropertyDependenciesPropertyNameUnknown", propertyName);
                    break;
            }
        }

        #endregion

   #region UI Elements Update and Verification

        private void UpdateLogFileDirectoryWithPrviouslyConfigured()
        {
            this.agentConfigurationViewModel.UpdateLogFileDirectoryWithPrviouslyConfigured();
        }

        /// <summary>
        /// The label shows the prefix plus the current path; Refresh repaints the form immediately.
        /// </summary>
        private void UpdateLogFolderLabel()
        {
            this.labelLogFolder.Text = LogDir + this.agentConfigurationViewModel.LogDirectoryPath;
            this.Refresh(); 
        }

        /// <summary>
        /// Assigns the selected tier to every selected tree node through the view model. A node
        /// whose tag is not an IISItem ends the loop, leaving later nodes unassigned. Nothing
        /// happens when no tier is selected. Both the Assign button and a double-click on the tier
        /// list use this method.
        /// </summary>
        private void UpdateTierListItems()
        {
            var tier = this.listBoxTiers.SelectedItem as Model.Tier;

            if (tier != null)
            {
                foreach (TreeNodeAdv node in this.treeView.SelectedNodes)
                {
                   var iisItem = node.Tag as IISItem;
                    if (iisItem == null)
                    {
                        break;
                    }
                    this.agentConfigurationViewModel.UpdateIISItem(this.agentConfigurationViewModel.ApplicationName, tier, iisItem);
                }
            }
        }

        /// <summary>
        /// Tree assignments are cleared before the tier is removed from the view model; a null tier
        /// does nothing.
        /// </summary>
        private void DeleteTier(Model.Tier tier)
        {
            if (tier != null)
            {
                this.RemoveDeletedTierFromAssigment(tier.Name);
                this.agentConfigurationViewModel.DeleteTier(tier);
                this.buttonDeleteTier.Enabled = false;
            }
        }

        /// <summary>
        /// The dialog starts at the current log path, and only OK updates the view model. If the
        /// view model raises PropertyChanged for LogDirectoryPath,
        /// UpdateViewModelPropertyDependencies refreshes the label.
        /// </summary>
        private void ChangeLogDirectory()
        {
            var folderBrowser = new FolderBrowserDialog()
            {
                ShowNewFolderButton = true,
                SelectedPath = this.agentConfigurationViewModel.LogDirectoryPath,
                Description = Resources.AgentConfiguration_ChangeLogDirectoryLogFileLocation
            };

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                this.agentConfigurationViewModel.LogDirectoryPath = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// The proxy address and port fields and their labels are enabled together exactly when Use
        /// proxy is ticked; their values are kept while disabled.
        /// </summary>
        private void UpdateProxyUIElementActivationStatus()
        {
            if (this.checkBoxUseProxy.Checked)
            {
                this.labelProxyAddress.Enabled = true;
                this.labelProxyPort.Enabled = true;
                this.textBoxProxyAddress.Enabled = true;
                this.textBoxProxyPort.Enabled = true;
            }
            else
            {
                this.labelProxyAddress.Enabled = false;
                this.labelProxyPort.Enabled = false;
                this.textBoxProxyAddress.Enabled = false;
                this.textBoxProxyPort.Enabled = false;
            }
        }

        /// <summary>
        /// Same rule as SetDefaultConfigurationMode. Checking one radio unchecks the other, and
        /// both fire CheckedChanged, so this can run twice per click with the same result.
        /// </summary>
        private void SetConfigurationMode()
        {
            this.agentConfigurationViewModel.ConfigurationMode = (this.radioButtonAutomatic.Checked && !this.radioButtonManual.Checked) ? ConfigurationMode.Automatic : ConfigurationMode.Manual;
        }

        /// <summary>
        /// The tier name is passed as typed, without trimming; the box is cleared only when the
        /// view model accepts the tier.
        /// </summary>
        private void CreateTier()
        {
            var newTier = new Model.Tier(this.textBoxTier.Text, null, true);
            if ((bool) this.agentConfigurationViewModel.AddTier(newTier))
            {
                this.textBoxTier.Clear();
            }
        }

        /// <summary>
        /// Deletes the tier selected in the list; the overload it calls ignores a null selection.
        /// </summary>
        private void DeleteTier()
        {
            var tier =this.listBoxTiers.SelectedItem as Model.Tier;
            this.DeleteTier(tier);
        }

        #endregion

   #region Event Attach and Detach Operations

        /// <summary>
        /// BeforeSwitchPages runs FinalizeWizardStep and AfterSwitchPages runs LoadNextWizardStep.
        /// </summary>
        private void AttachWizardEventHandlers()
        {

            if (this.wizardEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.wizard.AfterSwitchPages += this.Wizard_AfterSwitchPages;
                this.wizard.BeforeSwitchPages += this.Wizard_BeforeSwitchPages;

                this.wizardEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachWizardEventHandlers()
        {
            if (this.wizardEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                this.wizard.AfterSwitchPages -= this.Wizard_AfterSwitchPages;
                this.wizard.BeforeSwitchPages -= this.Wizard_BeforeSwitchPages;

                this.wizardEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        private void AttachListViewIdentityEventHandlers()
        {
            if (this.listViewIdentityEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.listViewIdentity.ItemSelectionChanged += this.ListViewIdentity_IdentitySelectionChanged;

                this.listViewIdentityEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachListViewIdentityEventHandlers()
        {
            if (this.listViewIdentityEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                this.listViewIdentity.ItemSelectionChanged -= this.ListViewIdentity_IdentitySelectionChanged;

                this.listViewIdentityEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        private void AttachContextMenuStripApplicationEventHandlers()
        {
            if (this.contextMenuStripApplicationEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.contextMenuStripApplication.Opening += this.ContextMenuStripApplication_Opening;

                this.contextMenuStripApplicationEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachContextMenuStripApplicationEventHandlers()
        {
            if (this.contextMenuStripApplicationEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                this.contextMenuStripApplication.Opening -= this.ContextMenuStripApplication_Opening;

                this.contextMenuStripApplicationEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        /// <summary>
        /// Subscribing gives the view model a reference to this form; Dispose detaches it again.
        /// </summary>
        private void AttachAgentConfigurationViewModelEventHandlers()
        {
            if (this.agentConfigurationViewModelEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.agentConfigurationViewModel.PropertyChanged += this.AgentConfigurationViewModel_PropertyChanged;

                this.agentConfigurationViewModelEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachAgentConfigurationViewModelEventHandlers()
        {
            if (this.agentConfigurationViewModelEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                this.agentConfigurationViewModel.PropertyChanged -= this.AgentConfigurationViewModel_PropertyChanged;

                this.agentConfigurationViewModelEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        /// <summary>
        /// Selection changes recompute the assign and unassign buttons; the Expanding handler is
        /// empty.
        /// </summary>
        private void AttachTreeViewEventHandlers()
        {
            if (this.treeViewEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.treeView.SelectionChanged += this.TreeView_AfterSelect;
                this.treeView.Expanding += this.TreeView_Expanding;

                this.treeViewEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachTreeViewEventHandlers()
        {
            if (this.treeViewEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                this.treeView.SelectionChanged -= this.TreeView_AfterSelect;
                this.treeView.Expanding -= this.TreeView_Expanding;


                this.treeViewEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        #endregion

   #region Event Handlers

        /// <summary>
        /// Fires for every selection change in the tree, including changes to multi-node
        /// selections.
        /// </summary>
        private void TreeView_AfterSelect(object sender, EventArgs e)
        {
            this.UpdateAssignUnAssignButtons();
        }

        /// <summary>
        /// Each text box handler writes its value into AgentConfiguration on every keystroke;
        /// leaving the controller page calls SaveControllerCommunicationConfiguration.
        /// </summary>
        private void TextBoxControllerAddress_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationAddressWithUIValue();
        }

        private void TextBoxControllerPort_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationPortNumberWithUIValue();
        }

        /// <summary>
        /// True because the SSL box itself changed, so the TLS state is derived again from it.
        /// </summary>
        private void CheckBoxEnableSSL_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationSslIsEnabledWithUIValue(true); 
        }

        /// <summary>
        /// False, so only the TLS value is stored.
        /// </summary>
        private void CheckBoxEnableTLS_CheckedChanged(object sender, EventArgs e)
        {

            this.UpdateCommunicationConfigurationSslIsEnabledWithUIValue(false);
        }

        private void TextBoxAccountName_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationAccountNameWithUIValue();
        }

        private void TextBoxAccountAccessKey_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationAccessKeyWithUIValue();
        }

        private void TextBoxProxyAddress_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationProxyAddressWithUIValue();
        }

        private void TextBoxProxyPort_TextChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationProxyPortNumberWithUIValue();
        }

        /// <summary>
        /// Stores the flag first, then enables or disables the proxy fields.
        /// </summary>
        private void CheckBoxUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateCommunicationConfigurationUseProxyWithUIValue();
            this.UpdateProxyUIElementActivationStatus();
        }

        /// <summary>
        /// Takes the changed item from the event path's last node, marks it dirty and bolds it,
        /// then repaints.
        /// </summary>
        private void EndUserMonitoringNodeCheckBox_CheckStateChanged(object sender, TreePathEventArgs e)
        {

            var iisItem =(IISItem) e.Path.LastNode;
            iisItem.IsDirty = true;
            iisItem.FontInfo = this.defaultHightlightToUseFont.Clone() as Font;

            this.treeView.Refresh();
        }

        /// <summary>
        /// With no selected node, the menu is cancelled and does not open. Explore is always
        /// enabled. Unassign is enabled for nodes that are not applications, and for application
        /// nodes only when they hold a tier.
        /// </summary>
        private void ContextMenuStripApplication_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var node = this.treeView.SelectedNode;
            if (node == null)
            {
                e.Cancel = true;
                return; 
            }

            IISItem iisItem = (IISItem)node.Tag;
            var currentTier = iisItem.Tier;

            this.toolStripMenuItemBrowse.Enabled = true;
            if (!(iisItem.Object is IIISSiteChild))
            {
                unassignToolStripMenuItem.Enabled = true;

            }
            else
            {
                unassignToolStripMenuItem.Enabled = !string.IsNullOrEmpty(currentTier);

            }
        }

        /// <summary>
        /// Any selection enables Remove; on deselection it stays enabled only while another item is
        /// still selected.
        /// </summary>
        private void ListViewIdentity_IdentitySelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                this.buttonRemove.Enabled = true;
            }
            else
            {
                this.buttonRemove.Enabled = this.listViewIdentity.SelectedItems.Count > 0;
            }
        }

        private void Wizard_BeforeSwitchPages(object sender, BeforeSwitchPagesEventArgs e)
        {
            this.FinalizeWizardStep(e);
        }

        /// <summary>
        /// Looks the page up by its new index after the switch; pages inserted by
        /// FinalizeWizardStep are already in the list by then.
        /// </summary>
        private void Wizard_AfterSwitchPages(object sender, AfterSwitchPagesEventArgs e)
        {
            this.LoadNextWizardStep(this.wizard.Pages[e.NewIndex]);
        }

        /// <summary>
        /// Takes the first selected item; the list allows a single selection, and Remove is enabled
        /// only while one exists. The item text is passed to RemoveAccount.
        /// </summary>
        private void ButtonRemove_Click_1(object sender, EventArgs e)
        {
            var selectedIdentityListViewItem = this.listViewIdentity.SelectedItems[0];
            this.listViewIdentity.Items.Remove(selectedIdentityListViewItem);
            this.buttonRemove.Enabled = false;
            this.agentConfigurationViewModel.RemoveAccount(selectedIdentityListViewItem.Text);
        }

        /// <summary>
        /// Add is enabled only for non-empty text that does not already match an item's text,
        /// matching whole text rather than prefix, from index 0, ignoring subitems.
        /// </summary>
        private void TextBoxNewAccount_TextChanged_1(object sender, EventArgs e)
        {
            if (this.textBoxNewAccount.Text.Length > 0)
            {
                var item = this.listViewIdentity.FindItemWithText(this.textBoxNewAccount.Text, false, 0, false);
                this.buttonNewAccountAdd.Enabled = item == null;
            }
            else
            {
                this.buttonNewAccountAdd.Enabled = false;
            }
        }

        /// <summary>
        /// On success the box is cleared, which re-runs TextBoxNewAccount_TextChanged_1 and
        /// disables Add; on failure an error box shows the result text.
        /// </summary>
        private void ButtonNewAccountAdd_Click_1(object sender, EventArgs e)
        {
            var operationResult=this.agentConfigurationViewModel.AddAccount(this.textBoxNewAccount.Text);
            if ((bool)operationResult)
            {
                this.textBoxNewAccount.Text = string.Empty;
            }
            else
            {
                MessageBox.Show(
                this,
                string.Format(Resources.AgentConfiguration_ButtonNewAccountFailedText, operationResult),
                Resources.AgentConfiguration_ButtonNewAccounFailedCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
            }
        }

        private void RadioButtonManual_CheckedChanged(object sender, EventArgs e)
        {
            this.SetConfigurationMode();
        }

        private void RadioButtonAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            this.SetConfigurationMode();
        }

        /// <summary>
        /// Add Tier is enabled only for non-empty text with no case-insensitive exact match in the
        /// list; with "Web" listed, typing "web" keeps it disabled.
        /// </summary>
        private void TextBoxTier_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxTier.Text.Length > 0 && this.listBoxTiers.FindStringExact(this.textBoxTier.Text) < 0)
            {
                this.buttonTierCreate.Enabled = true;
            }
            else
            {
                this.buttonTierCreate.Enabled = false;
            }
        }

        private void ButtonTierCreate_Click(object sender, EventArgs e)
        {
            this.CreateTier();
        }

        /// <summary>
        /// Delete follows the selected tier's CanDelete; with no selection, the button keeps its
        /// current state.
        /// </summary>
        private void ListBoxTiers_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tier = this.listBoxTiers.SelectedItem as Model.Tier;
            if (tier != null)
            {
                this.buttonDeleteTier.Enabled = tier.CanDelete;
            }
    
            this.UpdateAssignUnAssignButtons();
        }

        private void ListBoxTiers_Doubleclick(object sender, EventArgs e)
        {
            this.UpdateTierListItems();
        }

        private void ButtonDeleteTier_Click(object sender, EventArgs e)
        {
            this.DeleteTier();
        }

        private void ButtonTierAssign_Click(object sender, EventArgs e)
        {
            this.UpdateTierListItems();
        }

        private void ButtonTierUnassign_Click(object sender, EventArgs e)
        {
            this.UnAssign();
            this.treeView.Refresh();
            this.UpdateAssignUnAssignButtons();
        }

        /// <summary>
        /// Runs the controller test under the wait cursor with the wizard buttons disabled.
        /// </summary>
        private void ButtonTestController_Click(object sender, EventArgs e)
        {
            ExecuteMethodWitUIManagment(this.TestCommunication);
        }

        private void RadioButtonExistingApplications_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationSelection();
        }

        /// <summary>
        /// Both radio handlers update the selection, then focus the name box if New mode is active.
        /// </summary>
        private void UseConfigurationDeploymentRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationSelection();
            this.SetFocusToNewApplicationTextBox();
        }

        private void NewAppplicationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationSelection();
            this.SetFocusToNewApplicationTextBox();
        }

        /// <summary>
        /// The Tag holds the controller BaseUrl stored by LoadApplications, which enables the link
        /// only after a successful fetch; Process.Start opens it with the shell's default handler.
        /// </summary>
        private void LinkLabelController_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(this.linkLabelController.Tag as string);
        }

        /// <summary>
        /// Each keystroke revalidates the new name and may show the hint tooltip.
        /// </summary>
        private void TextBoxApplicationName_TextChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationSelection();
        }

        private void ListBoxApplication_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationSelection();
        }

        private void TreeView_Expanding(object sender, TreeViewAdvEventArgs e)
        {
        }

        /// <summary>
        /// Every selection change sends the depth again; the tree is not rebuilt here.
        /// </summary>
        private void IISTreeViewDepthSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateIISModelTraversingDeepth();
        }

        /// <summary>
        /// Opens the selected application's folder, expanding environment variables in its physical
        /// path. For a node whose object is not a site child the cast throws; that error, like any
        /// Process.Start failure, is logged and shown in an error box.
        /// </summary>
        private void ToolStripMenuItemBrowse_Click(object sender, EventArgs e)
        {
            var node = this.treeView.SelectedNode ;
            if (node == null)
            {
                return; 
            }
            try
            {
                var siteChild = (IIISSiteChild)((IISItem)node.Tag).Object;
                var path = Environment.ExpandEnvironmentVariables(siteChild.PhysicalPath);
                System.Diagnostics.Process.Start(path);                
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                MessageBox.Show(this.wizard, string.Format(Resources.AgentConfiguration_FailedOpeningApplicationFolder, exc.Message), this.wizardPageDefineTiers.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        private void UnassignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.UnAssign();
        }

        /// <summary>
        /// Copies the apply log, with column headers, as tab-separated text.
        /// </summary>
        private void ButtonCopyToClipboard_Click(object sender, EventArgs e)
        {
            CopyListViewToClipboard(this.listViewApplyStatus);
        }

        private void ButtonChangeLogDir_Click(object sender, EventArgs e)
        {
            this.ChangeLogDirectory();
        }

        /// <summary>
        /// Only the property name is passed on; the sender is ignored.
        /// </summary>
        private void AgentConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateViewModelPropertyDependencies(e.PropertyName);
        }

        /// <summary>
        /// The account box and its label are editable only in multi-tenant mode. Clearing the check
        /// box resets the name to the default, which also writes through
        /// TextBoxAccountName_TextChanged into the configuration.
        /// </summary>
        private void CheckBoxMultiTenantController_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxAccountName.Enabled = this.checkBoxMultiTenantController.Checked;
            this.label5.Enabled = this.checkBoxMultiTenantController.Checked;

            if (!this.checkBoxMultiTenantController.Checked)
            {
                this.textBoxAccountName.Text = DefaultAccountName; 
            }
        }

#endregion

        #region Dispose Implementation

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The radio handlers wired in InitializeComponent are removed by hand, and the guarded
            // Detach methods remove the rest, before the components container is disposed;
            // base.Dispose runs in every case.
            if (disposing && (this.components != null))
            {
                this.newAppplicationRadioButton.CheckedChanged -= this.NewAppplicationRadioButton_CheckedChanged;
                this.radioButtonExistingApplications.CheckedChanged -= this.RadioButtonExistingApplications_CheckedChanged;
                this.radioButtonAutomatic.CheckedChanged -= this.RadioButtonAutomatic_CheckedChanged;
                this.radioButtonManual.CheckedChanged -= this.RadioButtonManual_CheckedChanged;

                this.DetachContextMenuStripApplicationEventHandlers();
                this.DetachListViewIdentityEventHandlers();
                this.DetachWizardEventHandlers();
                this.DetachTreeViewEventHandlers();
                this.DetachAgentConfigurationViewModelEventHandlers();

                this.components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalvovoMainForm));
            SF.Controls.Tree.TreeColumn treeColumn1 = new SF.Controls.Tree.TreeColumn();
            SF.Controls.Tree.TreeColumn treeColumn2 = new SF.Controls.Tree.TreeColumn();
            SF.Controls.Tree.TreeColumn treeColumn3 = new SF.Controls.Tree.TreeColumn();
            this.contextMenuStripApplication = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.unassignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wizard = new AlviRel.Agent.Galvovo.UI.Views.LocalWizardControl();
            this.wizardPageWelcome = new LanmeVia.Controls.WizardPage();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.wizardPageFinish = new LanmeVia.Controls.WizardPage();
            this.label24 = new System.Windows.Forms.Label();
            this.wizardPageApplying = new LanmeVia.Controls.WizardPage();
            this.buttonCopyToClipboard = new System.Windows.Forms.Button();
            this.labelApplyStatus = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.listViewApplyStatus = new System.Windows.Forms.ListView();
            this.columnHeaderTime = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderTask = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.wizardPageSummary = new LanmeVia.Controls.WizardPage();
            this.checkBoxRestartIIS = new System.Windows.Forms.CheckBox();
            this.listViewSummary = new System.Windows.Forms.ListView();
            this.columnHeaderSEction = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSettingName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSettingValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label22 = new System.Windows.Forms.Label();
            this.wizardPageDefineTiers = new LanmeVia.Controls.WizardPage();
            this.treeView = new SF.Controls.Tree.TreeViewAdv();
            this.iisApplicationTextBox = new SF.Controls.Tree.NodeControls.NodeTextBox();
            this.controlerApplicationTextBox = new SF.Controls.Tree.NodeControls.NodeTextBox();
            this.tierTextBox = new SF.Controls.Tree.NodeControls.NodeTextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.labelPromptTier = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.buttonDeleteTier = new System.Windows.Forms.Button();
            this.textBoxTier = new System.Windows.Forms.TextBox();
            this.buttonTierCreate = new System.Windows.Forms.Button();
            this.buttonTierUnassign = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonTierAssign = new System.Windows.Forms.Button();
            this.listBoxTiers = new System.Windows.Forms.ListBox();
            this.label8 = new System.Windows.Forms.Label();
            this.iisTreeViewDepthSelectionLabel = new System.Windows.Forms.Label();
            this.iisTreeViewDepthSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.wizardPageTierAutomaticAdvancedFork = new LanmeVia.Controls.WizardPage();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.label27 = new System.Windows.Forms.Label();
            this.richTextBoxADConceptTier = new System.Windows.Forms.RichTextBox();
            this.wizardPageApplication = new LanmeVia.Controls.WizardPage();
            this.richTextBoxApplicationConcept = new System.Windows.Forms.RichTextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.linkLabelController = new System.Windows.Forms.LinkLabel();
            this.textBoxControllerStatusForAppplications = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.listBoxApplication = new System.Windows.Forms.ListBox();
            this.useConfigurationDeploymentRadioButton = new System.Windows.Forms.RadioButton();
            this.newAppplicationRadioButton = new System.Windows.Forms.RadioButton();
            this.radioButtonExistingApplications = new System.Windows.Forms.RadioButton();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxApplicationName = new System.Windows.Forms.TextBox();
            this.wizardPageController = new LanmeVia.Controls.WizardPage();
            this.textBoxControllerStatus = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.buttonTestController = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxMultiTenantController = new System.Windows.Forms.CheckBox();
            this.textBoxProxyPort = new System.Windows.Forms.TextBox();
            this.checkBoxUseProxy = new System.Windows.Forms.CheckBox();
            this.labelProxyPort = new System.Windows.Forms.Label();
            this.textBoxAccountName = new System.Windows.Forms.TextBox();
            this.textBoxProxyAddress = new System.Windows.Forms.TextBox();
            this.labelProxyAddress = new System.Windows.Forms.Label();
            this.checkBoxEnableSSL = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableTLS = new System.Windows.Forms.CheckBox();
            this.textBoxControllerPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxControllerAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxAccountAccessKey = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.wizardPageLogDirPermissionGranting = new LanmeVia.Controls.WizardPage();
            this.accessGrantedAccountStatusListView = new System.Windows.Forms.ListView();
            this.columnHeaderAccount = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderGrantStatus = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.label20 = new System.Windows.Forms.Label();
            this.labelLogFolder2 = new System.Windows.Forms.Label();
            this.wizardPageLogDirPermission = new LanmeVia.Controls.WizardPage();
            this.buttonChangeLogDir = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonNewAccountAdd = new System.Windows.Forms.Button();
            this.textBoxNewAccount = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.listViewIdentity = new System.Windows.Forms.ListView();
            this.columnHeaderIdentity = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.labelLogFolder = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.tooltipAppName = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripApplication.SuspendLayout();
            this.wizard.SuspendLayout();
            this.wizardPageWelcome.SuspendLayout();
            this.wizardPageFinish.SuspendLayout();
            this.wizardPageApplying.SuspendLayout();
            this.wizardPageSummary.SuspendLayout();
            this.wizardPageDefineTiers.SuspendLayout();
            this.wizardPageTierAutomaticAdvancedFork.SuspendLayout();
            this.wizardPageApplication.SuspendLayout();
            this.wizardPageController.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.wizardPageLogDirPermissionGranting.SuspendLayout();
            this.wizardPageLogDirPermission.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripApplication
            // 
            this.contextMenuStripApplication.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripApplication.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemBrowse,
            this.unassignToolStripMenuItem});
            this.contextMenuStripApplication.Name = "contextMenuStripApplication";
            this.contextMenuStripApplication.Size = new System.Drawing.Size(123, 48);
            // 
            // toolStripMenuItemBrowse
            // 
            this.toolStripMenuItemBrowse.AutoToolTip = true;
            this.toolStripMenuItemBrowse.Name = "toolStripMenuItemBrowse";
            this.toolStripMenuItemBrowse.Size = new System.Drawing.Size(122, 22);
            this.toolStripMenuItemBrowse.Text = "Explore...";
            this.toolStripMenuItemBrowse.ToolTipText = "Open application directory in Explorer";
            this.toolStripMenuItemBrowse.Click += new System.EventHandler(this.ToolStripMenuItemBrowse_Click);
            // 
            // unassignToolStripMenuItem
            // 
            this.unassignToolStripMenuItem.Name = "unassignToolStripMenuItem";
            this.unassignToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.unassignToolStripMenuItem.Text = "Unassign";
            this.unassignToolStripMenuItem.Click += new System.EventHandler(this.UnassignToolStripMenuItem_Click);
            // 
            // wizard
            // 
            this.wizard.AutoSize = true;
            this.wizard.Controls.Add(this.wizardPageSummary);
            this.wizard.Controls.Add(this.wizardPageDefineTiers);
            this.wizard.Controls.Add(this.wizardPageTierAutomaticAdvancedFork);
            this.wizard.Controls.Add(this.wizardPageApplication);
            this.wizard.Controls.Add(this.wizardPageController);
            this.wizard.Controls.Add(this.wizardPageLogDirPermissionGranting);
            this.wizard.Controls.Add(this.wizardPageLogDirPermission);
            this.wizard.Controls.Add(this.wizardPageWelcome);
            this.wizard.Controls.Add(this.wizardPageApplying);
            this.wizard.Controls.Add(this.wizardPageFinish);
            this.wizard.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.HeaderImage = ((System.Drawing.Image)(resources.GetObject("wizard.HeaderImage")));
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Margin = new System.Windows.Forms.Padding(2);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new LanmeVia.Controls.WizardPage[] {
            this.wizardPageWelcome,
            this.wizardPageLogDirPermission,
            this.wizardPageLogDirPermissionGranting,
            this.wizardPageController,
            this.wizardPageApplication,
            this.wizardPageTierAutomaticAdvancedFork,
            this.wizardPageDefineTiers,
            this.wizardPageSummary,
            this.wizardPageApplying,
            this.wizardPageFinish});
            this.wizard.Size = new System.Drawing.Size(1065, 651);
            this.wizard.TabIndex = 0;
            this.wizard.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizard.WelcomeImage")));
            // 
            // wizardPageWelcome
            // 
            this.wizardPageWelcome.AutoScroll = true;
            this.wizardPageWelcome.Controls.Add(this.label10);
            this.wizardPageWelcome.Controls.Add(this.label1);
            this.wizardPageWelcome.Location = new System.Drawing.Point(0, 0);
            this.wizardPageWelcome.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageWelcome.Name = "wizardPageWelcome";
            this.wizardPageWelcome.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageWelcome.Style = LanmeVia.Controls.WizardPageStyle.Welcome;
            this.wizardPageWelcome.TabIndex = 10;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.SystemColors.Window;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label10.Location = new System.Drawing.Point(55, 291);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(386, 155);
            this.label10.TabIndex = 1;
            this.label10.Text = "This wizard will help you configure and deploy AlviRel .NET agent on this mac" +
    "hine.\r\n\r\n\r\n\r\n\r\nPlease press Next to continue.";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            this.label1.Location = new System.Drawing.Point(146, -8629);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(262, 115);
            this.label1.TabIndex = 0;
            this.label1.Text = "This wizard will help you to configure AlviRel .NET Agent on this machine.\r\n" +
    "\r\nPress Next to begin.\r\n\r\n";
            // 
            // wizardPageFinish
            // 
            this.wizardPageFinish.AutoScroll = true;
            this.wizardPageFinish.Controls.Add(this.label24);
            this.wizardPageFinish.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFinish.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageFinish.Name = "wizardPageFinish";
            this.wizardPageFinish.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageFinish.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.wizardPageFinish.TabIndex = 12;
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.SystemColors.Window;
            this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label24.Location = new System.Drawing.Point(59, 294);
            this.label24.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(489, 155);
            this.label24.TabIndex = 2;
            this.label24.Text = resources.GetString("label24.Text");
            // 
            // wizardPageApplying
            // 
            this.wizardPageApplying.AutoScroll = true;
            this.wizardPageApplying.Controls.Add(this.buttonCopyToClipboard);
            this.wizardPageApplying.Controls.Add(this.labelApplyStatus);
            this.wizardPageApplying.Controls.Add(this.label26);
            this.wizardPageApplying.Controls.Add(this.listViewApplyStatus);
            this.wizardPageApplying.Description = "Applying Configuration";
            this.wizardPageApplying.Location = new System.Drawing.Point(0, 0);
            this.wizardPageApplying.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageApplying.Name = "wizardPageApplying";
            this.wizardPageApplying.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageApplying.TabIndex = 19;
            // 
            // buttonCopyToClipboard
            // 
            this.buttonCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopyToClipboard.Location = new System.Drawing.Point(959, 64);
            this.buttonCopyToClipboard.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCopyToClipboard.Name = "buttonCopyToClipboard";
            this.buttonCopyToClipboard.Size = new System.Drawing.Size(104, 20);
            this.buttonCopyToClipboard.TabIndex = 3;
            this.buttonCopyToClipboard.Text = "Copy to Clipboard";
            this.buttonCopyToClipboard.UseVisualStyleBackColor = true;
            this.buttonCopyToClipboard.Click += new System.EventHandler(this.ButtonCopyToClipboard_Click);
            // 
            // labelApplyStatus
            // 
            this.labelApplyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelApplyStatus.AutoSize = true;
            this.labelApplyStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.labelApplyStatus.Location = new System.Drawing.Point(2, 582);
            this.labelApplyStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelApplyStatus.Name = "labelApplyStatus";
            this.labelApplyStatus.Size = new System.Drawing.Size(218, 13);
            this.labelApplyStatus.TabIndex = 2;
            this.labelApplyStatus.Text = "Applying configuration. Please wait...";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(2, 69);
            this.label26.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(28, 13);
            this.label26.TabIndex = 1;
            this.label26.Text = "Log:";
            // 
            // listViewApplyStatus
            // 
            this.listViewApplyStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewApplyStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTime,
            this.columnHeaderTask});
            this.listViewApplyStatus.FullRowSelect = true;
            this.listViewApplyStatus.GridLines = true;
            this.listViewApplyStatus.Location = new System.Drawing.Point(5, 87);
            this.listViewApplyStatus.Margin = new System.Windows.Forms.Padding(2);
            this.listViewApplyStatus.Name = "listViewApplyStatus";
            this.listViewApplyStatus.ShowItemToolTips = true;
            this.listViewApplyStatus.Size = new System.Drawing.Size(1059, 487);
            this.listViewApplyStatus.TabIndex = 0;
            this.listViewApplyStatus.UseCompatibleStateImageBehavior = false;
            this.listViewApplyStatus.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderTime
            // 
            this.columnHeaderTime.Text = "Time";
            this.columnHeaderTime.Width = 165;
            // 
            // columnHeaderTask
            // 
            this.columnHeaderTask.Text = "Task";
            this.columnHeaderTask.Width = 658;
            // 
            // wizardPageSummary
            // 
            this.wizardPageSummary.AutoScroll = true;
            this.wizardPageSummary.Controls.Add(this.checkBoxRestartIIS);
            this.wizardPageSummary.Controls.Add(this.listViewSummary);
            this.wizardPageSummary.Controls.Add(this.label22);
            this.wizardPageSummary.Description = "Configuration Summary";
            this.wizardPageSummary.Location = new System.Drawing.Point(0, 0);
            this.wizardPageSummary.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageSummary.Name = "wizardPageSummary";
            this.wizardPageSummary.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageSummary.TabIndex = 18;
            // 
            // checkBoxRestartIIS
            // 
            this.checkBoxRestartIIS.AutoSize = true;
            this.checkBoxRestartIIS.Checked = true;
            this.checkBoxRestartIIS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRestartIIS.Location = new System.Drawing.Point(4, 72);
            this.checkBoxRestartIIS.Name = "checkBoxRestartIIS";
            this.checkBoxRestartIIS.Size = new System.Drawing.Size(755, 17);
            this.checkBoxRestartIIS.TabIndex = 3;
            this.checkBoxRestartIIS.Text = "Restart IIS. IIS Restart is required to begin monitoring of your IIS Applications." +
    " If you don\'t want to restart IIS, monitoring will only begin after machine rebo" +
    "ot.";
            this.checkBoxRestartIIS.UseVisualStyleBackColor = true;
            // 
            // listViewSummary
            // 
            this.listViewSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSummary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSEction,
            this.columnHeaderSettingName,
            this.columnHeaderSettingValue});
            this.listViewSummary.FullRowSelect = true;
            this.listViewSummary.GridLines = true;
            this.listViewSummary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewSummary.Location = new System.Drawing.Point(3, 133);
            this.listViewSummary.Margin = new System.Windows.Forms.Padding(2);
            this.listViewSummary.MultiSelect = false;
            this.listViewSummary.Name = "listViewSummary";
            this.listViewSummary.Size = new System.Drawing.Size(1060, 468);
            this.listViewSummary.TabIndex = 2;
            this.listViewSummary.UseCompatibleStateImageBehavior = false;
            this.listViewSummary.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderSEction
            // 
            this.columnHeaderSEction.Text = "Section";
            this.columnHeaderSEction.Width = 174;
            // 
            // columnHeaderSettingName
            // 
            this.columnHeaderSettingName.Text = "Setting Name";
            this.columnHeaderSettingName.Width = 402;
            // 
            // columnHeaderSettingValue
            // 
            this.columnHeaderSettingValue.Text = "Setting Value";
            this.columnHeaderSettingValue.Width = 264;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(1, 98);
            this.label22.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(666, 32);
            this.label22.TabIndex = 0;
            this.label22.Text = "Please review your agent configuration choices and press Next to apply the config" +
    "uration. If changes are required please press the Back button to edit and change" +
    " the configuration.";
            // 
            // wizardPageDefineTiers
            // 
            this.wizardPageDefineTiers.AutoScroll = true;
            this.wizardPageDefineTiers.Controls.Add(this.treeView);
            this.wizardPageDefineTiers.Controls.Add(this.label25);
            this.wizardPageDefineTiers.Controls.Add(this.labelPromptTier);
            this.wizardPageDefineTiers.Controls.Add(this.label12);
            this.wizardPageDefineTiers.Controls.Add(this.buttonDeleteTier);
            this.wizardPageDefineTiers.Controls.Add(this.textBoxTier);
            this.wizardPageDefineTiers.Controls.Add(this.buttonTierCreate);
            this.wizardPageDefineTiers.Controls.Add(this.buttonTierUnassign);
            this.wizardPageDefineTiers.Controls.Add(this.label9);
            this.wizardPageDefineTiers.Controls.Add(this.buttonTierAssign);
            this.wizardPageDefineTiers.Controls.Add(this.listBoxTiers);
            this.wizardPageDefineTiers.Controls.Add(this.label8);
            this.wizardPageDefineTiers.Controls.Add(this.iisTreeViewDepthSelectionLabel);
            this.wizardPageDefineTiers.Controls.Add(this.iisTreeViewDepthSelectionComboBox);
            this.wizardPageDefineTiers.Description = "Assign IIS applications to tiers for this controller application";
            this.wizardPageDefineTiers.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.wizardPageDefineTiers.Location = new System.Drawing.Point(0, 0);
            this.wizardPageDefineTiers.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageDefineTiers.Name = "wizardPageDefineTiers";
            this.wizardPageDefineTiers.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageDefineTiers.TabIndex = 13;
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.BackColor = System.Drawing.SystemColors.Window;
            treeColumn1.Header = "IIS Application";
            treeColumn1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            treeColumn1.Width = 250;
            treeColumn2.Header = "AlviRel App";
            treeColumn2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            treeColumn2.Width = 150;
            treeColumn3.Header = "Tier";
            treeColumn3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            treeColumn3.Width = 150;
            this.treeView.Columns.Add(treeColumn1);
            this.treeView.Columns.Add(treeColumn2);
            this.treeView.Columns.Add(treeColumn3);
            this.treeView.ContextMenuStrip = this.contextMenuStripApplication;
            this.treeView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeView.FullRowSelect = true;
            this.treeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeView.Location = new System.Drawing.Point(273, 86);
            this.treeView.Margin = new System.Windows.Forms.Padding(4);
            this.treeView.Model = null;
            this.treeView.Name = "treeView";
            this.treeView.NodeControls.Add(this.iisApplicationTextBox);
            this.treeView.NodeControls.Add(this.controlerApplicationTextBox);
            this.treeView.NodeControls.Add(this.tierTextBox);
            this.treeView.SelectedNode = null;
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new System.Drawing.Size(789, 514);
            this.treeView.TabIndex = 1;
            this.treeView.Text = "treeViewAdv1";
            this.treeView.UseColumns = true;
            // 
            // iisApplicationTextBox
            // 
            this.iisApplicationTextBox.DataPropertyName = "IISApp";
            // 
            // controlerApplicationTextBox
            // 
            this.controlerApplicationTextBox.Column = 1;
            this.controlerApplicationTextBox.DataPropertyName = "ADApp";
            this.controlerApplicationTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tierTextBox
            // 
            this.tierTextBox.Column = 2;
            this.tierTextBox.DataPropertyName = "Tier";
            this.tierTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label25
            // 
            this.label25.ForeColor = System.Drawing.Color.Green;
            this.label25.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.label25.Location = new System.Drawing.Point(170, 322);
            this.label25.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(88, 150);
            this.label25.TabIndex = 14;
            this.label25.Text = "To delete a tier and all its assignments: select the tier name on the left and pr" +
    "ess Delete. You cannot delete tiers that are defined on the Controller.\r\n";
            // 
            // labelPromptTier
            // 
            this.labelPromptTier.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.labelPromptTier.ForeColor = System.Drawing.Color.Green;
            this.labelPromptTier.Location = new System.Drawing.Point(2, 496);
            this.labelPromptTier.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPromptTier.Name = "labelPromptTier";
            this.labelPromptTier.Size = new System.Drawing.Size(172, 27);
            this.labelPromptTier.TabIndex = 13;
            this.labelPromptTier.Text = "Please type the tier name and press Add Tier to add a new tier.";
            // 
            // label12
            // 
            this.label12.ForeColor = System.Drawing.Color.Green;
            this.label12.Location = new System.Drawing.Point(170, 137);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(88, 139);
            this.label12.TabIndex = 10;
            this.label12.Text = "Select the tier and then the application to assign the tier to that application." +
    " Select application to unassign a tier.";
            // 
            // buttonDeleteTier
            // 
            this.buttonDeleteTier.Enabled = false;
            this.buttonDeleteTier.Location = new System.Drawing.Point(170, 299);
            this.buttonDeleteTier.Margin = new System.Windows.Forms.Padding(2);
            this.buttonDeleteTier.Name = "buttonDeleteTier";
            this.buttonDeleteTier.Size = new System.Drawing.Size(86, 20);
            this.buttonDeleteTier.TabIndex = 9;
            this.buttonDeleteTier.Text = "Delete Tier";
            this.buttonDeleteTier.UseVisualStyleBackColor = true;
            this.buttonDeleteTier.Click += new System.EventHandler(this.ButtonDeleteTier_Click);
            // 
            // textBoxTier
            // 
            this.textBoxTier.Location = new System.Drawing.Point(68, 396);
            this.textBoxTier.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxTier.Name = "textBoxTier";
            this.textBoxTier.Size = new System.Drawing.Size(90, 19);
            this.textBoxTier.TabIndex = 8;
            this.textBoxTier.TextChanged += new System.EventHandler(this.TextBoxTier_TextChanged);
            // 
            // buttonTierCreate
            // 
            this.buttonTierCreate.Enabled = false;
            this.buttonTierCreate.Location = new System.Drawing.Point(5, 395);
            this.buttonTierCreate.Margin = new System.Windows.Forms.Padding(2);
            this.buttonTierCreate.Name = "buttonTierCreate";
            this.buttonTierCreate.Size = new System.Drawing.Size(60, 19);
            this.buttonTierCreate.TabIndex = 7;
            this.buttonTierCreate.Text = "Add Tier";
            this.buttonTierCreate.UseVisualStyleBackColor = true;
            this.buttonTierCreate.Click += new System.EventHandler(this.ButtonTierCreate_Click);
            // 
            // buttonTierUnassign
            // 
            this.buttonTierUnassign.Enabled = false;
            this.buttonTierUnassign.Location = new System.Drawing.Point(170, 113);
            this.buttonTierUnassign.Margin = new System.Windows.Forms.Padding(2);
            this.buttonTierUnassign.Name = "buttonTierUnassign";
            this.buttonTierUnassign.Size = new System.Drawing.Size(88, 22);
            this.buttonTierUnassign.TabIndex = 6;
            this.buttonTierUnassign.Text = "Unassign Tier";
            this.buttonTierUnassign.UseVisualStyleBackColor = true;
            this.buttonTierUnassign.Click += new System.EventHandler(this.ButtonTierUnassign_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(1, 70);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(33, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Tiers:";
            // 
            // buttonTierAssign
            // 
            this.buttonTierAssign.Enabled = false;
            this.buttonTierAssign.Location = new System.Drawing.Point(170, 86);
            this.buttonTierAssign.Margin = new System.Windows.Forms.Padding(2);
            this.buttonTierAssign.Name = "buttonTierAssign";
            this.buttonTierAssign.Size = new System.Drawing.Size(88, 22);
            this.buttonTierAssign.TabIndex = 4;
            this.buttonTierAssign.Text = "Assign tier";
            this.buttonTierAssign.UseVisualStyleBackColor = true;
            this.buttonTierAssign.Click += new System.EventHandler(this.ButtonTierAssign_Click);
            // 
            // listBoxTiers
            // 
            this.listBoxTiers.FormattingEnabled = true;
            this.listBoxTiers.Location = new System.Drawing.Point(2, 86);
            this.listBoxTiers.Margin = new System.Windows.Forms.Padding(2);
            this.listBoxTiers.Name = "listBoxTiers";
            this.listBoxTiers.Size = new System.Drawing.Size(156, 290);
            this.listBoxTiers.Sorted = true;
            this.listBoxTiers.TabIndex = 3;
            this.listBoxTiers.SelectedIndexChanged += new System.EventHandler(this.ListBoxTiers_SelectedIndexChanged);
            this.listBoxTiers.DoubleClick += new System.EventHandler(this.ListBoxTiers_Doubleclick);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(261, 70);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(154, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Local machine IIS applications:";
            // 
            // iisTreeViewDepthSelectionLabel
            // 
            this.iisTreeViewDepthSelectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iisTreeViewDepthSelectionLabel.AutoSize = true;
            this.iisTreeViewDepthSelectionLabel.Location = new System.Drawing.Point(261, 784);
            this.iisTreeViewDepthSelectionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.iisTreeViewDepthSelectionLabel.Name = "iisTreeViewDepthSelectionLabel";
            this.iisTreeViewDepthSelectionLabel.Size = new System.Drawing.Size(104, 13);
            this.iisTreeViewDepthSelectionLabel.TabIndex = 3;
            this.iisTreeViewDepthSelectionLabel.Text = "Show IIS tree depth:";
            // 
            // iisTreeViewDepthSelectionComboBox
            // 
            this.iisTreeViewDepthSelectionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iisTreeViewDepthSelectionComboBox.FormattingEnabled = true;
            this.iisTreeViewDepthSelectionComboBox.Location = new System.Drawing.Point(365, 780);
            this.iisTreeViewDepthSelectionComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.iisTreeViewDepthSelectionComboBox.Name = "iisTreeViewDepthSelectionComboBox";
            this.iisTreeViewDepthSelectionComboBox.Size = new System.Drawing.Size(70, 21);
            this.iisTreeViewDepthSelectionComboBox.TabIndex = 2;
            this.iisTreeViewDepthSelectionComboBox.Text = "test";
            this.iisTreeViewDepthSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.IISTreeViewDepthSelectionComboBox_SelectedIndexChanged);
            // 
            // wizardPageTierAutomaticAdvancedFork
            // 
            this.wizardPageTierAutomaticAdvancedFork.AutoScroll = true;
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.label29);
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.label28);
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.radioButtonManual);
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.radioButtonAutomatic);
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.label27);
            this.wizardPageTierAutomaticAdvancedFork.Controls.Add(this.richTextBoxADConceptTier);
            this.wizardPageTierAutomaticAdvancedFork.Description = "Tier Configuration for this controller application: ";
            this.wizardPageTierAutomaticAdvancedFork.Location = new System.Drawing.Point(0, 0);
            this.wizardPageTierAutomaticAdvancedFork.Name = "wizardPageTierAutomaticAdvancedFork";
            this.wizardPageTierAutomaticAdvancedFork.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageTierAutomaticAdvancedFork.TabIndex = 20;
            // 
            // label29
            // 
            this.label29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label29.Location = new System.Drawing.Point(31, 356);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(753, 69);
            this.label29.TabIndex = 23;
            this.label29.Text = resources.GetString("label29.Text");
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(31, 289);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(753, 44);
            this.label28.TabIndex = 22;
            this.label28.Text = resources.GetString("label28.Text");
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new System.Drawing.Point(15, 336);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(118, 17);
            this.radioButtonManual.TabIndex = 21;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "Manual (Advanced)";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.CheckedChanged += new System.EventHandler(this.RadioButtonManual_CheckedChanged);
            // 
            // radioButtonAutomatic
            // 
            this.radioButtonAutomatic.AutoSize = true;
            this.radioButtonAutomatic.Checked = true;
            this.radioButtonAutomatic.Location = new System.Drawing.Point(15, 269);
            this.radioButtonAutomatic.Name = "radioButtonAutomatic";
            this.radioButtonAutomatic.Size = new System.Drawing.Size(72, 17);
            this.radioButtonAutomatic.TabIndex = 20;
            this.radioButtonAutomatic.TabStop = true;
            this.radioButtonAutomatic.Text = "Automatic";
            this.radioButtonAutomatic.UseVisualStyleBackColor = true;
            this.radioButtonAutomatic.CheckedChanged += new System.EventHandler(this.RadioButtonAutomatic_CheckedChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label27.Location = new System.Drawing.Point(12, 239);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(347, 13);
            this.label27.TabIndex = 19;
            this.label27.Text = "Please select the method of tier generation and assignment:";
            // 
            // richTextBoxADConceptTier
            // 
            this.richTextBoxADConceptTier.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxADConceptTier.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxADConceptTier.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.richTextBoxADConceptTier.Location = new System.Drawing.Point(15, 78);
            this.richTextBoxADConceptTier.Margin = new System.Windows.Forms.Padding(2);
            this.richTextBoxADConceptTier.Name = "richTextBoxADConceptTier";
            this.richTextBoxADConceptTier.ReadOnly = true;
            this.richTextBoxADConceptTier.Size = new System.Drawing.Size(1222, 567);
            this.richTextBoxADConceptTier.TabIndex = 18;
            this.richTextBoxADConceptTier.Text = "";
            // 
            // wizardPageApplication
            // 
            this.wizardPageApplication.AutoScroll = true;
            this.wizardPageApplication.Controls.Add(this.richTextBoxApplicationConcept);
            this.wizardPageApplication.Controls.Add(this.label21);
            this.wizardPageApplication.Controls.Add(this.linkLabelController);
            this.wizardPageApplication.Controls.Add(this.textBoxControllerStatusForAppplications);
            this.wizardPageApplication.Controls.Add(this.label15);
            this.wizardPageApplication.Controls.Add(this.listBoxApplication);
            this.wizardPageApplication.Controls.Add(this.useConfigurationDeploymentRadioButton);
            this.wizardPageApplication.Controls.Add(this.newAppplicationRadioButton);
            this.wizardPageApplication.Controls.Add(this.radioButtonExistingApplications);
            this.wizardPageApplication.Controls.Add(this.label13);
            this.wizardPageApplication.Controls.Add(this.textBoxApplicationName);
            this.wizardPageApplication.Description = "Application Configuration";
            this.wizardPageApplication.Location = new System.Drawing.Point(0, 0);
            this.wizardPageApplication.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageApplication.Name = "wizardPageApplication";
            this.wizardPageApplication.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageApplication.TabIndex = 14;
            // 
            // richTextBoxApplicationConcept
            // 
            this.richTextBoxApplicationConcept.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxApplicationConcept.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.richTextBoxApplicationConcept.Location = new System.Drawing.Point(14, 72);
            this.richTextBoxApplicationConcept.Margin = new System.Windows.Forms.Padding(2);
            this.richTextBoxApplicationConcept.Name = "richTextBoxApplicationConcept";
            this.richTextBoxApplicationConcept.ReadOnly = true;
            this.richTextBoxApplicationConcept.Size = new System.Drawing.Size(866, 163);
            this.richTextBoxApplicationConcept.TabIndex = 13;
            this.richTextBoxApplicationConcept.Text = "";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label21.Location = new System.Drawing.Point(11, 556);
            this.label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(228, 13);
            this.label21.TabIndex = 12;
            this.label21.Text = "Select or define application to proceed";
            // 
            // linkLabelController
            // 
            this.linkLabelController.AutoSize = true;
            this.linkLabelController.Enabled = false;
            this.linkLabelController.Location = new System.Drawing.Point(10, 251);
            this.linkLabelController.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelController.Name = "linkLabelController";
            this.linkLabelController.Size = new System.Drawing.Size(265, 13);
            this.linkLabelController.TabIndex = 11;
            this.linkLabelController.TabStop = true;
            this.linkLabelController.Text = "Click here to open Controller UI in the browser window.";
            this.linkLabelController.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelController_LinkClicked);
            // 
            // textBoxControllerStatusForAppplications
            // 
            this.textBoxControllerStatusForAppplications.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxControllerStatusForAppplications.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxControllerStatusForAppplications.Location = new System.Drawing.Point(426, 317);
            this.textBoxControllerStatusForAppplications.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxControllerStatusForAppplications.Multiline = true;
            this.textBoxControllerStatusForAppplications.Name = "textBoxControllerStatusForAppplications";
            this.textBoxControllerStatusForAppplications.ReadOnly = true;
            this.textBoxControllerStatusForAppplications.Size = new System.Drawing.Size(639, 286);
            this.textBoxControllerStatusForAppplications.TabIndex = 10;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(423, 295);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(141, 13);
            this.label15.TabIndex = 9;
            this.label15.Text = "Controller connection status:";
            // 
            // listBoxApplication
            // 
            this.listBoxApplication.Enabled = false;
            this.listBoxApplication.FormattingEnabled = true;
            this.listBoxApplication.ItemHeight = 20;
            this.listBoxApplication.Location = new System.Drawing.Point(13, 317);
            this.listBoxApplication.Margin = new System.Windows.Forms.Padding(2);
            this.listBoxApplication.Name = "listBoxApplication";
            this.listBoxApplication.Size = new System.Drawing.Size(380, 95);
            this.listBoxApplication.Sorted = true;
            this.listBoxApplication.TabIndex = 7;
            this.listBoxApplication.SelectedIndexChanged += new System.EventHandler(this.ListBoxApplication_SelectedIndexChanged);
            // 
            // useConfigurationDeploymentRadioButton
            // 
            this.useConfigurationDeploymentRadioButton.AutoSize = true;
            this.useConfigurationDeploymentRadioButton.Location = new System.Drawing.Point(13, 512);
            this.useConfigurationDeploymentRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.useConfigurationDeploymentRadioButton.Name = "useConfigurationDeploymentRadioButton";
            this.useConfigurationDeploymentRadioButton.Size = new System.Drawing.Size(104, 17);
            this.useConfigurationDeploymentRadioButton.TabIndex = 6;
            this.useConfigurationDeploymentRadioButton.TabStop = true;
            this.useConfigurationDeploymentRadioButton.Text = "Register Machine with no Application.";
            this.useConfigurationDeploymentRadioButton.UseVisualStyleBackColor = true;
            this.useConfigurationDeploymentRadioButton.CheckedChanged += new System.EventHandler(this.UseConfigurationDeploymentRadioButton_CheckedChanged);
            // 
            // newAppplicationRadioButton
            // 
            this.newAppplicationRadioButton.AutoSize = true;
            this.newAppplicationRadioButton.Location = new System.Drawing.Point(13, 482);
            this.newAppplicationRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.newAppplicationRadioButton.Name = "newAppplicationRadioButton";
            this.newAppplicationRadioButton.Size = new System.Drawing.Size(104, 17);
            this.newAppplicationRadioButton.TabIndex = 6;
            this.newAppplicationRadioButton.TabStop = true;
            this.newAppplicationRadioButton.Text = "New application:";
            this.newAppplicationRadioButton.UseVisualStyleBackColor = true;
            this.newAppplicationRadioButton.CheckedChanged += new System.EventHandler(this.NewAppplicationRadioButton_CheckedChanged);
            // 
            // radioButtonExistingApplications
            // 
            this.radioButtonExistingApplications.AutoSize = true;
            this.radioButtonExistingApplications.Location = new System.Drawing.Point(13, 295);
            this.radioButtonExistingApplications.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonExistingApplications.Name = "radioButtonExistingApplications";
            this.radioButtonExistingApplications.Size = new System.Drawing.Size(212, 17);
            this.radioButtonExistingApplications.TabIndex = 5;
            this.radioButtonExistingApplications.TabStop = true;
            this.radioButtonExistingApplications.Text = "Existing Applications from the Controller:";
            this.radioButtonExistingApplications.UseVisualStyleBackColor = true;
            this.radioButtonExistingApplications.CheckedChanged += new System.EventHandler(this.RadioButtonExistingApplications_CheckedChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label13.Location = new System.Drawing.Point(10, 237);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(736, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Please select one of the existing applications defined on the Controller or Creat" +
    "e a new one by entering a new application name.\r\n";
            // 
            // textBoxApplicationName
            // 
            this.textBoxApplicationName.Enabled = false;
            this.textBoxApplicationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.textBoxApplicationName.Location = new System.Drawing.Point(118, 482);
            this.textBoxApplicationName.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxApplicationName.Name = "textBoxApplicationName";
            this.textBoxApplicationName.Size = new System.Drawing.Size(275, 19);
            this.textBoxApplicationName.TabIndex = 3;
            this.textBoxApplicationName.TextChanged += new System.EventHandler(this.TextBoxApplicationName_TextChanged);
            // 
            // wizardPageController
            // 
            this.wizardPageController.AutoScroll = true;
            this.wizardPageController.Controls.Add(this.textBoxControllerStatus);
            this.wizardPageController.Controls.Add(this.label14);
            this.wizardPageController.Controls.Add(this.buttonTestController);
            this.wizardPageController.Controls.Add(this.label2);
            this.wizardPageController.Controls.Add(this.label11);
            this.wizardPageController.Controls.Add(this.label7);
            this.wizardPageController.Controls.Add(this.groupBox1);
            this.wizardPageController.Description = "Controller Configuration";
            this.wizardPageController.Location = new System.Drawing.Point(0, 0);
            this.wizardPageController.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageController.Name = "wizardPageController";
            this.wizardPageController.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageController.TabIndex = 11;
            // 
            // textBoxControllerStatus
            // 
            this.textBoxControllerStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxControllerStatus.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxControllerStatus.Location = new System.Drawing.Point(423, 186);
            this.textBoxControllerStatus.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxControllerStatus.Multiline = true;
            this.textBoxControllerStatus.Name = "textBoxControllerStatus";
            this.textBoxControllerStatus.ReadOnly = true;
            this.textBoxControllerStatus.Size = new System.Drawing.Size(642, 417);
            this.textBoxControllerStatus.TabIndex = 8;
            this.textBoxControllerStatus.TabStop = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(421, 173);
            this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(141, 13);
            this.label14.TabIndex = 7;
            this.label14.Text = "Controller connection status:";
            // 
            // buttonTestController
            // 
            this.buttonTestController.Location = new System.Drawing.Point(423, 150);
            this.buttonTestController.Margin = new System.Windows.Forms.Padding(2);
            this.buttonTestController.Name = "buttonTestController";
            this.buttonTestController.Size = new System.Drawing.Size(239, 22);
            this.buttonTestController.TabIndex = 6;
            this.buttonTestController.Text = "Test Controller connection";
            this.buttonTestController.UseVisualStyleBackColor = true;
            this.buttonTestController.Click += new System.EventHandler(this.ButtonTestController_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 87);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(572, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Please enter controller configuration and then click on the \"Test controller con" +
    "nection\" button to the test the connection";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label11.Location = new System.Drawing.Point(133, 377);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(32, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "Bold";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 377);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(125, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Mandatory settings are in";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxMultiTenantController);
            this.groupBox1.Controls.Add(this.textBoxProxyPort);
            this.groupBox1.Controls.Add(this.checkBoxUseProxy);
            this.groupBox1.Controls.Add(this.labelProxyPort);
            this.groupBox1.Controls.Add(this.textBoxAccountName);
            this.groupBox1.Controls.Add(this.textBoxProxyAddress);
            this.groupBox1.Controls.Add(this.labelProxyAddress);
            this.groupBox1.Controls.Add(this.checkBoxEnableSSL);
            this.groupBox1.Controls.Add(this.checkBoxEnableTLS);
            this.groupBox1.Controls.Add(this.textBoxControllerPort);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textBoxControllerAddress);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBoxAccountAccessKey);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(12, 147);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(388, 219);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Controller configuration";
            // 
            // checkBoxMultiTenantController
            // 
            this.checkBoxMultiTenantController.AutoSize = true;
            this.checkBoxMultiTenantController.Location = new System.Drawing.Point(13, 67);
            this.checkBoxMultiTenantController.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxMultiTenantController.Name = "checkBoxMultiTenantController";
            this.checkBoxMultiTenantController.Size = new System.Drawing.Size(194, 24);
            this.checkBoxMultiTenantController.TabIndex = 14;
            this.checkBoxMultiTenantController.Text = "Multi-Tenant Controller";
            this.checkBoxMultiTenantController.UseVisualStyleBackColor = true;
            this.checkBoxMultiTenantController.CheckedChanged += new System.EventHandler(this.CheckBoxMultiTenantController_CheckedChanged);
            // 
            // textBoxProxyPort
            // 
            this.textBoxProxyPort.Enabled = false;
            this.textBoxProxyPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.textBoxProxyPort.Location = new System.Drawing.Point(118, 177);
            this.textBoxProxyPort.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxProxyPort.Name = "textBoxProxyPort";
            this.textBoxProxyPort.Size = new System.Drawing.Size(61, 19);
            this.textBoxProxyPort.TabIndex = 13;
            this.textBoxProxyPort.TextChanged += new System.EventHandler(this.TextBoxProxyPort_TextChanged);
            // 
            // checkBoxUseProxy
            // 
            this.checkBoxUseProxy.AutoSize = true;
            this.checkBoxUseProxy.Location = new System.Drawing.Point(13, 138);
            this.checkBoxUseProxy.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxUseProxy.Name = "checkBoxUseProxy";
            this.checkBoxUseProxy.Size = new System.Drawing.Size(76, 17);
            this.checkBoxUseProxy.TabIndex = 11;
            this.checkBoxUseProxy.Text = "Use proxy:";
            this.checkBoxUseProxy.UseVisualStyleBackColor = true;
            this.checkBoxUseProxy.CheckedChanged += new System.EventHandler(this.CheckBoxUseProxy_CheckedChanged);
            // 
            // labelProxyPort
            // 
            this.labelProxyPort.AutoSize = true;
            this.labelProxyPort.Enabled = false;
            this.labelProxyPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.labelProxyPort.Location = new System.Drawing.Point(10, 177);
            this.labelProxyPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new System.Drawing.Size(57, 13);
            this.labelProxyPort.TabIndex = 11;
            this.labelProxyPort.Text = "Proxy port:";
            // 
            // textBoxAccountName
            // 
            this.textBoxAccountName.Enabled = false;
            this.textBoxAccountName.Location = new System.Drawing.Point(132, 85);
            this.textBoxAccountName.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxAccountName.Name = "textBoxAccountName";
            this.textBoxAccountName.Size = new System.Drawing.Size(242, 20);
            this.textBoxAccountName.TabIndex = 6;
            this.textBoxAccountName.Text = "customer1";
            this.textBoxAccountName.TextChanged += new System.EventHandler(this.TextBoxAccountName_TextChanged);
            // 
            // textBoxProxyAddress
            // 
            this.textBoxProxyAddress.Enabled = false;
            this.textBoxProxyAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.textBoxProxyAddress.Location = new System.Drawing.Point(118, 157);
            this.textBoxProxyAddress.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxProxyAddress.Name = "textBoxProxyAddress";
            this.textBoxProxyAddress.Size = new System.Drawing.Size(258, 19);
            this.textBoxProxyAddress.TabIndex = 12;
            this.textBoxProxyAddress.TextChanged += new System.EventHandler(this.TextBoxProxyAddress_TextChanged);
            // 
            // labelProxyAddress
            // 
            this.labelProxyAddress.AutoSize = true;
            this.labelProxyAddress.Enabled = false;
            this.labelProxyAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.labelProxyAddress.Location = new System.Drawing.Point(10, 158);
            this.labelProxyAddress.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelProxyAddress.Name = "labelProxyAddress";
            this.labelProxyAddress.Size = new System.Drawing.Size(76, 13);
            this.labelProxyAddress.TabIndex = 9;
            this.labelProxyAddress.Text = "Proxy address:";
            // 
            // checkBoxEnableSSL
            // 
            this.checkBoxEnableSSL.AutoSize = true;
            this.checkBoxEnableSSL.Location = new System.Drawing.Point(191, 38);
            this.checkBoxEnableSSL.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxEnableSSL.Name = "checkBoxEnableSSL";
            this.checkBoxEnableSSL.Size = new System.Drawing.Size(82, 17);
            this.checkBoxEnableSSL.TabIndex = 5;
            this.checkBoxEnableSSL.Text = "Enable SSL";
            this.checkBoxEnableSSL.UseVisualStyleBackColor = true;
            this.checkBoxEnableSSL.CheckedChanged += new System.EventHandler(this.CheckBoxEnableSSL_CheckedChanged);
            // 
            // checkBoxEnableTLS
            // 
            this.checkBoxEnableTLS.AutoSize = true;
            this.checkBoxEnableTLS.Location = new System.Drawing.Point(271, 38);
            this.checkBoxEnableTLS.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxEnableTLS.Name = "checkBoxEnableTLS";
            this.checkBoxEnableTLS.Size = new System.Drawing.Size(82, 17);
            this.checkBoxEnableTLS.TabIndex = 6;
            this.checkBoxEnableTLS.Text = "Enable TLS 1.2";
            this.checkBoxEnableTLS.UseVisualStyleBackColor = true;
            this.checkBoxEnableTLS.CheckedChanged += new System.EventHandler(this.CheckBoxEnableTLS_CheckedChanged);
            // 
            // textBoxControllerPort
            // 
            this.textBoxControllerPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.textBoxControllerPort.Location = new System.Drawing.Point(118, 37);
            this.textBoxControllerPort.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxControllerPort.Name = "textBoxControllerPort";
            this.textBoxControllerPort.Size = new System.Drawing.Size(61, 19);
            this.textBoxControllerPort.TabIndex = 3;
            this.textBoxControllerPort.TextChanged += new System.EventHandler(this.TextBoxControllerPort_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(10, 37);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Port Number:";
            // 
            // textBoxControllerAddress
            // 
            this.textBoxControllerAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.textBoxControllerAddress.Location = new System.Drawing.Point(118, 17);
            this.textBoxControllerAddress.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxControllerAddress.Name = "textBoxControllerAddress";
            this.textBoxControllerAddress.Size = new System.Drawing.Size(258, 19);
            this.textBoxControllerAddress.TabIndex = 1;
            this.textBoxControllerAddress.TextChanged += new System.EventHandler(this.TextBoxControllerAddress_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(10, 18);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(106, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Server(Name/IP):";
            // 
            // textBoxAccountAccessKey
            // 
            this.textBoxAccountAccessKey.Location = new System.Drawing.Point(132, 105);
            this.textBoxAccountAccessKey.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxAccountAccessKey.Name = "textBoxAccountAccessKey";
            this.textBoxAccountAccessKey.Size = new System.Drawing.Size(242, 20);
            this.textBoxAccountAccessKey.TabIndex = 10;
            this.textBoxAccountAccessKey.TextChanged += new System.EventHandler(this.TextBoxAccountAccessKey_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(10, 104);
            this.label6.Margin = new System.Windows.Forms.Padding(2);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(109, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Account Access Key:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Enabled = false;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(10, 84);
            this.label5.Margin = new System.Windows.Forms.Padding(2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Account Name:";
            // 
            // wizardPageLogDirPermissionGranting
            // 
            this.wizardPageLogDirPermissionGranting.AutoScroll = true;
            this.wizardPageLogDirPermissionGranting.Controls.Add(this.accessGrantedAccountStatusListView);
            this.wizardPageLogDirPermissionGranting.Controls.Add(this.label20);
            this.wizardPageLogDirPermissionGranting.Controls.Add(this.labelLogFolder2);
            this.wizardPageLogDirPermissionGranting.Description = "Log directory permissions";
            this.wizardPageLogDirPermissionGranting.Location = new System.Drawing.Point(0, 0);
            this.wizardPageLogDirPermissionGranting.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageLogDirPermissionGranting.Name = "wizardPageLogDirPermissionGranting";
            this.wizardPageLogDirPermissionGranting.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageLogDirPermissionGranting.TabIndex = 16;
            // 
            // accessGrantedAccountStatusListView
            // 
            this.accessGrantedAccountStatusListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderAccount,
            this.columnHeaderGrantStatus});
            this.accessGrantedAccountStatusListView.FullRowSelect = true;
            this.accessGrantedAccountStatusListView.Location = new System.Drawing.Point(12, 115);
            this.accessGrantedAccountStatusListView.Margin = new System.Windows.Forms.Padding(2);
            this.accessGrantedAccountStatusListView.MultiSelect = false;
            this.accessGrantedAccountStatusListView.Name = "accessGrantedAccountStatusListView";
            this.accessGrantedAccountStatusListView.ShowItemToolTips = true;
            this.accessGrantedAccountStatusListView.Size = new System.Drawing.Size(1045, 412);
            this.accessGrantedAccountStatusListView.TabIndex = 5;
            this.accessGrantedAccountStatusListView.UseCompatibleStateImageBehavior = false;
            this.accessGrantedAccountStatusListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderAccount
            // 
            this.columnHeaderAccount.Text = "Account";
            this.columnHeaderAccount.Width = 266;
            // 
            // columnHeaderGrantStatus
            // 
            this.columnHeaderGrantStatus.Text = "Status";
            this.columnHeaderGrantStatus.Width = 548;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 99);
            this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(95, 13);
            this.label20.TabIndex = 4;
            this.label20.Text = "to these accounts:";
            // 
            // labelLogFolder2
            // 
            this.labelLogFolder2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLogFolder2.AutoSize = true;
            this.labelLogFolder2.Location = new System.Drawing.Point(10, 86);
            this.labelLogFolder2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLogFolder2.Name = "labelLogFolder2";
            this.labelLogFolder2.Size = new System.Drawing.Size(186, 13);
            this.labelLogFolder2.TabIndex = 3;
            this.labelLogFolder2.Text = "Granting permissions to the log folder: ";
            // 
            // wizardPageLogDirPermission
            // 
            this.wizardPageLogDirPermission.AutoScroll = true;
            this.wizardPageLogDirPermission.Controls.Add(this.buttonChangeLogDir);
            this.wizardPageLogDirPermission.Controls.Add(this.buttonRemove);
            this.wizardPageLogDirPermission.Controls.Add(this.buttonNewAccountAdd);
            this.wizardPageLogDirPermission.Controls.Add(this.textBoxNewAccount);
            this.wizardPageLogDirPermission.Controls.Add(this.label16);
            this.wizardPageLogDirPermission.Controls.Add(this.label17);
            this.wizardPageLogDirPermission.Controls.Add(this.label18);
            this.wizardPageLogDirPermission.Controls.Add(this.listViewIdentity);
            this.wizardPageLogDirPermission.Controls.Add(this.labelLogFolder);
            this.wizardPageLogDirPermission.Controls.Add(this.label19);
            this.wizardPageLogDirPermission.Description = "Log directory permissions";
            this.wizardPageLogDirPermission.Location = new System.Drawing.Point(0, 0);
            this.wizardPageLogDirPermission.Margin = new System.Windows.Forms.Padding(2);
            this.wizardPageLogDirPermission.Name = "wizardPageLogDirPermission";
            this.wizardPageLogDirPermission.Size = new System.Drawing.Size(1065, 603);
            this.wizardPageLogDirPermission.TabIndex = 15;
            // 
            // buttonChangeLogDir
            // 
            this.buttonChangeLogDir.Location = new System.Drawing.Point(30, 158);
            this.buttonChangeLogDir.Margin = new System.Windows.Forms.Padding(2);
            this.buttonChangeLogDir.Name = "buttonChangeLogDir";
            this.buttonChangeLogDir.Size = new System.Drawing.Size(60, 22);
            this.buttonChangeLogDir.TabIndex = 18;
            this.buttonChangeLogDir.Text = "Change...";
            this.buttonChangeLogDir.UseVisualStyleBackColor = true;
            this.buttonChangeLogDir.Click += new System.EventHandler(this.ButtonChangeLogDir_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(400, 321);
            this.buttonRemove.Margin = new System.Windows.Forms.Padding(2);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(60, 21);
            this.buttonRemove.TabIndex = 17;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.ButtonRemove_Click_1);
            // 
            // buttonNewAccountAdd
            // 
            this.buttonNewAccountAdd.Enabled = false;
            this.buttonNewAccountAdd.Location = new System.Drawing.Point(335, 321);
            this.buttonNewAccountAdd.Margin = new System.Windows.Forms.Padding(2);
            this.buttonNewAccountAdd.Name = "buttonNewAccountAdd";
            this.buttonNewAccountAdd.Size = new System.Drawing.Size(60, 21);
            this.buttonNewAccountAdd.TabIndex = 16;
            this.buttonNewAccountAdd.Text = "Add";
            this.buttonNewAccountAdd.UseVisualStyleBackColor = true;
            this.buttonNewAccountAdd.Click += new System.EventHandler(this.ButtonNewAccountAdd_Click_1);
            // 
            // textBoxNewAccount
            // 
            this.textBoxNewAccount.Location = new System.Drawing.Point(97, 322);
            this.textBoxNewAccount.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxNewAccount.Name = "textBoxNewAccount";
            this.textBoxNewAccount.Size = new System.Drawing.Size(233, 20);
            this.textBoxNewAccount.TabIndex = 15;
            this.textBoxNewAccount.TextChanged += new System.EventHandler(this.TextBoxNewAccount_TextChanged_1);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(27, 322);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(71, 13);
            this.label16.TabIndex = 14;
            this.label16.Text = "Add account:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(24, 398);
            this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(383, 13);
            this.label17.TabIndex = 13;
            this.label17.Text = "Press Next to grant all accounts in the list a Write permission to the log direct" +
    "ory.\r\n";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(27, 191);
            this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(372, 13);
            this.label18.TabIndex = 12;
            this.label18.Text = "The list of accounts below will be granted write permission to the log directory:" +
    "";
            // 
            // listViewIdentity
            // 
            this.listViewIdentity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewIdentity.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIdentity});
            this.listViewIdentity.FullRowSelect = true;
            this.listViewIdentity.Location = new System.Drawing.Point(30, 207);
            this.listViewIdentity.MultiSelect = false;
            this.listViewIdentity.Name = "listViewIdentity";
            this.listViewIdentity.Size = new System.Drawing.Size(1004, 110);
            this.listViewIdentity.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewIdentity.TabIndex = 11;
            this.listViewIdentity.UseCompatibleStateImageBehavior = false;
            this.listViewIdentity.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderIdentity
            // 
            this.columnHeaderIdentity.Text = "Identity";
            this.columnHeaderIdentity.Width = 400;
            // 
            // labelLogFolder
            // 
            this.labelLogFolder.AutoSize = true;
            this.labelLogFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.labelLogFolder.Location = new System.Drawing.Point(27, 142);
            this.labelLogFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLogFolder.Name = "labelLogFolder";
            this.labelLogFolder.Size = new System.Drawing.Size(282, 13);
            this.labelLogFolder.TabIndex = 10;
            this.labelLogFolder.Text = "Log directory: (Default is C:\\AlviRel\\Logs)";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(27, 76);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(631, 82);
            this.label19.TabIndex = 9;
            this.label19.Text = resources.GetString("label19.Text");
            // 
            // GalvovoMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1065, 651);
            this.Controls.Add(this.wizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GalvovoMainForm";
            this.Text = ".NET Agent Configuration";
            this.contextMenuStripApplication.ResumeLayout(false);
            this.wizard.ResumeLayout(false);
            this.wizardPageSummary.ResumeLayout(false);
            this.wizardPageSummary.PerformLayout();
            this.wizardPageDefineTiers.ResumeLayout(false);
            this.wizardPageDefineTiers.PerformLayout();
            this.wizardPageTierAutomaticAdvancedFork.ResumeLayout(false);
            this.wizardPageTierAutomaticAdvancedFork.PerformLayout();
            this.wizardPageApplication.ResumeLayout(false);
            this.wizardPageApplication.PerformLayout();
            this.wizardPageController.ResumeLayout(false);
            this.wizardPageController.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.wizardPageLogDirPermissionGranting.ResumeLayout(false);
            this.wizardPageLogDirPermissionGranting.PerformLayout();
            this.wizardPageLogDirPermission.ResumeLayout(false);
            this.wizardPageLogDirPermission.PerformLayout();
            this.wizardPageWelcome.ResumeLayout(false);
            this.wizardPageApplying.ResumeLayout(false);
            this.wizardPageApplying.PerformLayout();
            this.wizardPageFinish.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
