/*
 * Lets the user pick an application, choose a tier or application node as the target, and move
 * backends from an assignable list into a selected list that is then sent to the controller. All
 * state lives in one view model: each control event writes its value into it. Changes the view
 * model reports through PropertyChanged are routed by property name to methods that rebind or
 * enable controls. The constructor's order matters. Controls are built before anything touches
 * them, the log-on dialog runs before the PropertyChanged handler is attached, and the handler is
 * attached before the initial values are pushed. Lists are rebound by clearing the data source and
 * then binding a fresh copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Infrastructure.Common;
using AlviRel.Agent.Galvovo.ViewModel;
using Resources = AlviRel.Properties.Resources;

namespace AlviRel.Agent.Galvovo.UI.Views
{
    public partial class BackendResolverForm : Form
    {
        #region Private Fields

        /// <summary>
        /// The single state holder for the form; the log-on and create-tier dialogs get this same
        /// instance, so their changes land where this form reads.
        /// </summary>
        private readonly BackendResolverViewModel backendResolverViewModel;

        /// <summary>
        /// To make sure that events are attached and de belonging event are not fired
        /// </summary>
        private EventHandlersAttachStatus backendResolverViewModelEventHandlersAttachStatus;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The log-on dialog is shown before the PropertyChanged handler is attached, so changes it
        /// causes are not routed to this form. The handler is attached before
        /// InitializeApplications, so an Applications notification raised there fills the combo
        /// box.
        /// </summary>
        public BackendResolverForm()
        {
            this.backendResolverViewModel = new BackendResolverViewModel();

            this.backendResolverViewModel.Initialize();

            this.InitializeComponent();

            // Blocks until the modal log-on dialog closes, before this form itself is shown.
            this.LogOnToController();

            this.AttachBackendResolverViewModelEventHandlers();

            this.InitializeApplications();
            this.InitializeResolverToType();

            this.InitializeResolveToComboBox();

            // Copies the checkbox state, which the designer sets to checked, so the view model
            // starts with resolved backends hidden.
            this.InitializeBackendFilter();
            // Runs last, so its selection is written after the application, resolve type and
            // filter state are already in the view model.
            this.InitializeFilterTypeComboBox();
        }

        #endregion Public Constructors

        #region Private Methods

        private void LogOnToController()
        {
            // A form shown with ShowDialog is not disposed when it closes, hence the explicit
            // Dispose right after it returns.
            ControllerLogOnForm controllerLogOnForm = new ControllerLogOnForm(this.backendResolverViewModel);

            controllerLogOnForm.ShowDialog(this);
            controllerLogOnForm.Dispose();
        }

        private void InitializeApplications()
        {
            this.backendResolverViewModel.InitializeApplications();
        }

        private void InitializeBackendFilter()
        {
            this.backendResolverViewModel.HideResolvedBackends = this.hideResolvedBackendsCheckedBox.Checked;
        }

        private void InitializeResolverToType()
        {
            // Tier is the starting target type; a ResolveToType notification then fills the
            // destination combo box with tiers.
            this.backendResolverViewModel.ResolveToType = ResolveToType.Tier;
        }

        private void SendUpdatedBackendsToController()
        {
            // The view model send runs only after a Yes answer, because && short-circuits. No is
            // the default button, so pressing Enter does not send.
            if (MessageBox.Show(this,
                                Resources.MainForm_SendResolvedBackendsButtonSendMessageBoxText,
                                Resources.MainForm_SendResolvedBackendsButtonSendMessageBoxTitle,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes &&
                this.backendResolverViewModel.SendResolvedBackendendListForApplication())
            {
                // Reached only when the send reports success; on a false result the selection
                // stays so the user can retry.
                this.backendResolverViewModel.ClearSelectedBackends();
            }
        }

        /// <summary>
        /// The case labels must match exactly the property names the view model reports; any other
        /// name falls to default and changes nothing.
        /// </summary>
        private void UpdateUIElementsBasedOnViewModelPropertyChange(String propertyName)
        {
            switch (propertyName)
            {
                case "Applications":
                    {
                        this.InitializeApplicationComboBox();
                        break;
                    }
                case "Tiers":
                    {
                        this.InitializeResolveToTierElements();
                        break;
                    }
                case "ApplicationName":
                    {
                        this.UpdateApplicationNameDependingUIElements();
                        break;
                    }
                case "TierName":
                    {
                        this.UpdateTierNameDependingUIElements();
                        break;
                    }
                case "ResolveToType":
                    {
                        this.UpdateResolveToTypeComboBox();
                        // First rebinds the shared destination combo box to tiers or nodes, then
                        // puts the type combo box on the matching index.
                        this.SetResolveToTypeComboBoxSelectedItem();
                        break;
                    }
                case "ApplicationNodes":
                    {
                        this.InitializeResolveToApplicationNodeElements();
                        break;
                    }
                // Uses the same enable/disable logic as ApplicationName.
                case "ApplicationNodeName":
                    {
                        this.UpdateApplicationNameDependingUIElements();
                        break;
                    }
                case "SelectableBackends":
                    {
                        this.LoadAssignableBackendsListBox();
                        break;
                    }
                case "SelectableBackendFilterText":
                    {
                        this.UpdateFilterTextDependingUIElements();
                        break;
                    }
                case "SelectableBackendFilterType":
                    {
                        this.UpdateAssignableBackendsFilterType();
                        break;
                    }
                case "SelectedBackends":
                    {
                        this.LoadSelectedBackendsListBox();
                        // Runs after the list reload, so the send button reflects the new count:
                        // enabled only when at least one backend is selected.
                        this.UpdateResolveBackensButtonState();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The destination combo box is shared, so this picks which collection it shows and what
        /// its label says.
        /// </summary>
        private void UpdateResolveToTypeComboBox()
        {
            if (this.backendResolverViewModel.ResolveToType == ResolveToType.Tier)
            {
                this.InitializeResolveToTierElements();
            }
            else
            {
                this.InitializeResolveToApplicationNodeElements();
            }
        }

        private void InitializeResolveToComboBox()
        {
            // Items cannot be cleared while a DataSource is bound, so the binding is removed
            // first.
            this.resolveTypeComboBox.DataSource = null;
            this.resolveTypeComboBox.Items.Clear();

            // The names follow the enum's value order, so a combo box index maps back to the enum
            // member by position.
            this.resolveTypeComboBox.DataSource = Enum.GetNames(typeof(ResolveToType));

            if (this.resolveTypeComboBox.Items.Count > 0)
            {
                this.SetResolveToTypeComboBoxSelectedItem();
            }
        }

        private void SetResolveToTypeComboBoxSelectedItem()
        {
            // Uses the enum's numeric value as the index. This matches the GetNames order only
            // while the values run 0, 1, 2…; for example, value 1 selects the second name.
            this.resolveTypeComboBox.SelectedIndex = Convert.ToInt32(this.backendResolverViewModel.ResolveToType);
        }

        /// <summary>
        /// An empty name disables every downstream control. A non-empty one enables only the
        /// destination combo box and the create button, because the backend controls wait for a
        /// tier name.
        /// </summary>
        private void UpdateApplicationNameDependingUIElements()
        {
            if (String.IsNullOrEmpty(this.backendResolverViewModel.ApplicationName))
            {
                this.DisableAllApplicationDependingUIElements();
            }
            else
            {
                this.EnableApplicationDependingUIElements();
            }

            this.Refresh();
        }

        private void InitializeApplicationComboBox()
        {
            this.applicationComboBox.DataSource = null;
            this.applicationComboBox.Items.Clear();

            // Unlike the other lists, this binds the view model's Applications collection directly
            // rather than a copy.
            this.applicationComboBox.DataSource = this.backendResolverViewModel.Applications;

            if (this.applicationComboBox.Items.Count > 0)
            {
                this.SetApplicationComboBoxSelectedItem();
            }
        }

        private void SetApplicationComboBoxSelectedItem()
        {
            // A stored name takes precedence. Without one, the first application is selected, and
            // its SelectedIndexChanged writes that name back to the view model.
            if (!String.IsNullOrEmpty(this.backendResolverViewModel.ApplicationName))
            {
                this.applicationComboBox.SelectedItem = this.backendResolverViewModel.ApplicationName;
            }
            else if (this.applicationComboBox.Items.Count > 0)
            {
                this.applicationComboBox.SelectedIndex = 0;
            }
        }

        private void InitializeResolveToTierElements()
        {
            this.SetResolveToTierTextLabel();

            this.InitializeTierComboBox();
        }

        private void SetResolveToTierTextLabel()
        {
            this.TierTextLabel.Text = String.Format(Resources.MainForm_ResolveToDestinationLabelText, Resources.General_TierName);
        }

        private void InitializeTierComboBox()
        {
            this.resolveToDestinationSelectionComboBox.DataSource = null;
            this.resolveToDestinationSelectionComboBox.Items.Clear();

            // Binds a new list copied from Tiers, so later changes to the view model collection
            // show up only after a Tiers notification rebinds it.
            this.resolveToDestinationSelectionComboBox.DataSource = new List<Tier>(this.backendResolverViewModel.Tiers);
            this.resolveToDestinationSelectionComboBox.DisplayMember = "DisplayDetails";

            if (this.resolveToDestinationSelectionComboBox.Items.Count > 0)
            {
                this.SetTierComboBoxSelectedItem();
            }
        }

        private void SetTierComboBoxSelectedItem()
        {
            if (!String.IsNullOrEmpty(this.backendResolverViewModel.TierName))
            {
                // The combo box holds Tier objects, not names, so the stored name has to be turned
                // back into the matching object before it can be selected.
                Tier selectedTier = this.backendResolverViewModel.Tiers.GetItemWithItemName(this.backendResolverViewModel.TierName);

                this.resolveToDestinationSelectionComboBox.SelectedItem = selectedTier;
            }
            else if (this.resolveToDestinationSelectionComboBox.Items.Count > 0)
            {
                this.resolveToDestinationSelectionComboBox.SelectedIndex = 0;
            }
        }

        private void InitializeResolveToApplicationNodeElements()
        {
            this.SetResolveToApplicationNodeTextLabel();

            this.InitializeApplicationNodeComboBox();
        }

        private void SetResolveToApplicationNodeTextLabel()
        {
            this.TierTextLabel.Text = String.Format(Resources.MainForm_ResolveToDestinationLabelText, Resources.General_TierName);
        }

        private void InitializeApplicationNodeComboBox()
        {
            this.resolveToDestinationSelectionComboBox.DataSource = null;
            this.resolveToDestinationSelectionComboBox.Items.Clear();

            // The same pattern as the tier combo box, but filled with ApplicationNode objects.
            this.resolveToDestinationSelectionComboBox.DataSource = new List<ApplicationNode>(this.backendResolverViewModel.ApplicationNodes);
            this.resolveToDestinationSelectionComboBox.DisplayMember = "DisplayDetails";

            if (this.resolveToDestinationSelectionComboBox.Items.Count > 0)
            {
                this.SetApplicationNodeComboBoxSelectedItem();
            }
        }

        private void SetApplicationNodeComboBoxSelectedItem()
        {
            if (!String.IsNullOrEmpty(this.backendResolverViewModel.ApplicationNodeName))
            {
                // Resolves the stored node name to the ApplicationNode object that the combo box
                // holds.
                ApplicationNode selectedApplicationNode = this.backendResolverViewModel.ApplicationNodes.GetItemWithItemName(this.backendResolverViewModel.ApplicationNodeName);

                this.resolveToDestinationSelectionComboBox.SelectedItem = selectedApplicationNode;
            }
            else if (this.resolveToDestinationSelectionComboBox.Items.Count > 0)
            {
                this.resolveToDestinationSelectionComboBox.SelectedIndex = 0;
            }
        }

        private void SetApplicationName()
        {
            // With no ValueMember set, SelectedValue is the selected item itself, here a string.
            // No selection becomes an empty name, which disables the dependent controls through
            // the ApplicationName case.
            this.backendResolverViewModel.ApplicationName = this.applicationComboBox.SelectedValue == null ?
                String.Empty :
                this.applicationComboBox.SelectedValue as String;
        }

        private void SetResolveToType()
        {
            // The inverse of SetResolveToTypeComboBoxSelectedItem: the index is cast back to the
            // enum member with that value.
            this.backendResolverViewModel.ResolveToType = (ResolveToType)this.resolveTypeComboBox.SelectedIndex;
        }

        private void SetResolveToDestination()
        {
            // The combo box holds Tier or ApplicationNode objects depending on ResolveToType, so
            // the cast in each setter must follow the current type.
            if (this.backendResolverViewModel.ResolveToType == ResolveToType.Tier)
            {
                this.SetTierName();
            }
            else
            {
                this.SetApplicationNodeName();
            }
        }

        private void SetApplicationNodeName()
        {
            // An empty result clears the node name in the view model rather than leaving the
            // previous one.
            this.backendResolverViewModel.ApplicationNodeName = this.resolveToDestinationSelectionComboBox.SelectedValue == null ?
                               String.Empty :
                               ((ApplicationNode)this.resolveToDestinationSelectionComboBox.SelectedValue).Name;
        }

        private void SetTierName()
        {
            // An empty tier name disables all backend controls through the TierName case.
            this.backendResolverViewModel.TierName = this.resolveToDestinationSelectionComboBox.SelectedValue == null ?
                               String.Empty :
                               ((Tier)this.resolveToDestinationSelectionComboBox.SelectedValue).Name;
        }

        private void CreateNewTier()
        {
            // Gets the shared view model, so any Tiers change it makes reaches this form through
            // the Tiers case.
            CreateTierForm createTierForm = new CreateTierForm(this.backendResolverViewModel);
            createTierForm.ShowDialog(this);
            createTierForm.Dispose();
        }

        private void UpdateFilterTextDependingUIElements()
        {
            // Mirrors the view model's filter text into the text box, for example when the view
            // model changes the filter itself.
            this.filterTextBox.Text = this.backendResolverViewModel.SelectableBackendFilterText;

            this.Refresh();
        }

        private void InitializeFilterTypeComboBox()
        {
            this.filterTypeComboBox.DataSource = null;
            this.filterTypeComboBox.Items.Clear();

            // Same rebinding pattern as the resolve-type combo box: names listed in the enum's
            // value order.
            this.filterTypeComboBox.DataSource = Enum.GetNames(typeof(FilterType));

            if (this.filterTypeComboBox.Items.Count > 0)
            {
                this.SetFilterTypeComboBoxSelectedItem();
            }
        }

        private void SetFilterTypeComboBoxSelectedItem()
        {
            // Relies on the same index-equals-value mapping as
            // SetResolveToTypeComboBoxSelectedItem.
            this.filterTypeComboBox.SelectedIndex = Convert.ToInt32(this.backendResolverViewModel.SelectableBackendFilterType);
        }

        private void UpdateAssignableBackendsFilterText()
        {
            this.backendResolverViewModel.SelectableBackendFilterText = this.filterTextBox.Text;
        }

        private void UpdateAssignableBackendsFilterType()
        {
            // Called both by the combo box event and by the SelectableBackendFilterType case; both
            // times the combo box index is the value written to the view model.
            this.backendResolverViewModel.SelectableBackendFilterType = (FilterType)this.filterTypeComboBox.SelectedIndex;
        }

        private void AddUISelectionToSelectedBackends()
        {
            // Only unresolved backends are passed on. For example, selecting three rows of which
            // one is resolved passes two. An empty selection passes an empty list.
            IList<Backend> selections = new List<Backend>(this.assignableBackendsListBox.SelectedItems.Count);

            foreach (Backend backend in this.assignableBackendsListBox.SelectedItems)
            {
                if (!backend.IsResolved)
                {
                    selections.Add(backend);
                }
            }

            this.backendResolverViewModel.AddBackendsToSelectedBackends(selections);
        }

        private void RemoveUISelectionFromSelectedBackends()
        {
            // Copies the selection into its own list, so the view model call does not depend on
            // the list box's SelectedItems.
            IList<Backend> selections = new List<Backend>(this.selectedBackendsListBox.SelectedItems.Count);

            foreach (Backend backend in this.selectedBackendsListBox.SelectedItems)
            {
                selections.Add(backend);
            }

            this.backendResolverViewModel.RemoveBackendsFromSelectedBackends(selections);
        }

        private void SetHideResolvedBackends()
        {
            this.backendResolverViewModel.HideResolvedBackends = this.hideResolvedBackendsCheckedBox.Checked;
        }

        private void DisableAllApplicationDependingUIElements()
        {
            // Covers the destination combo box, the create button and every backend control,
            // because nothing below the application choice applies without an application.
            this.resolveToDestinationSelectionComboBox.Enabled = false;
            this.createTierButton.Enabled = false;

            this.addBackendsToSelectionButton.Enabled = false;
            this.removeBackendsToSelectionButton.Enabled = false;
            this.assignableBackendsListBox.Enabled = false;
            this.selectedBackendsListBox.Enabled = false;
            this.hideResolvedBackendsCheckedBox.Enabled = false;
            this.sendResolvedBackendsButton.Enabled = false;
        }

        private void EnableApplicationDependingUIElements()
        {
            this.resolveToDestinationSelectionComboBox.Enabled = true;
            // Only the destination controls are enabled here; the backend controls stay as they
            // are until a tier name is set.
            this.createTierButton.Enabled = true;
        }

        private void UpdateTierNameDependingUIElements()
        {
            // The backend controls depend on TierName being non-empty.
            if (String.IsNullOrEmpty(this.backendResolverViewModel.TierName))
            {
                this.DisableAllTierDependingUIElements();
            }
            else
            {
                this.EnableTierDependingUIElements();
            }
        }

        private void DisableAllTierDependingUIElements()
        {
            this.addBackendsToSelectionButton.Enabled = false;
            this.removeBackendsToSelectionButton.Enabled = false;
            this.assignableBackendsListBox.Enabled = false;
            this.selectedBackendsListBox.Enabled = false;
            this.hideResolvedBackendsCheckedBox.Enabled = false;
            this.sendResolvedBackendsButton.Enabled = false;
        }

        private void EnableTierDependingUIElements()
        {
            this.addBackendsToSelectionButton.Enabled = true;
            this.removeBackendsToSelectionButton.Enabled = true;
            this.assignableBackendsListBox.Enabled = true;
            this.selectedBackendsListBox.Enabled = true;
            this.hideResolvedBackendsCheckedBox.Enabled = true;
            // Enables the send button no matter how many backends are selected;
            // UpdateResolveBackensButtonState narrows it when SelectedBackends changes.
            this.sendResolvedBackendsButton.Enabled = true;
        }

        private void LoadAssignableBackendsListBox()
        {
            // Unbinds and clears before binding a fresh copy of SelectableBackends; each Backend
            // is shown through its DisplayDetails property.
            this.assignableBackendsListBox.DataSource = null;
            this.assignableBackendsListBox.Items.Clear();

            this.assignableBackendsListBox.DataSource = new List<Backend>(this.backendResolverViewModel.SelectableBackends);
            this.assignableBackendsListBox.DisplayMember = "DisplayDetails";

            // Refresh ListBox just in case somthing has not been displayed correctly so far
            this.assignableBackendsListBox.Refresh();
        }

        private void LoadSelectedBackendsListBox()
        {
            // Same rebinding as the assignable list, using the view model's SelectedBackends.
            this.selectedBackendsListBox.DataSource = null;
            this.selectedBackendsListBox.Items.Clear();

            this.selectedBackendsListBox.DataSource = new List<Backend>(this.backendResolverViewModel.SelectedBackends);
            this.selectedBackendsListBox.DisplayMember = "DisplayDetails";

            // Refresh ListBox just in case somthing has not been displayed correctly so far
            this.selectedBackendsListBox.Refresh();
        }

        private void UpdateResolveBackensButtonState()
        {
            this.sendResolvedBackendsButton.Enabled = this.backendResolverViewModel.SelectedBackends.Count > 0;
        }

        private void AttachBackendResolverViewModelEventHandlers()
        {
            // The status guard makes attaching idempotent: a second call does not subscribe again,
            // so each change is handled once.
            if (this.backendResolverViewModelEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                this.backendResolverViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.BackendResolverViewModel_PropertyChanged);
                this.backendResolverViewModelEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachBackendResolverViewModelEventHandlers()
        {
            if (this.backendResolverViewModelEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                // Removal works with a new delegate instance because delegates compare equal by
                // target and method.
                this.backendResolverViewModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.BackendResolverViewModel_PropertyChanged);
                this.backendResolverViewModelEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        #endregion Private Methods

        #region PrivateEvent Handlers

        private void ApplicationComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            this.SetApplicationName();
        }

        private void ResolveTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetResolveToType();
        }

        private void ResolvedToDestinationSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetResolveToDestination();
        }

        private void CreateTierButton_Click(object sender, EventArgs e)
        {
            this.CreateNewTier();
        }

        private void filterTypeComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            this.UpdateAssignableBackendsFilterType();
        }

        private void FilterTextBox_TextChanged(object sender, System.EventArgs e)
        {
            this.UpdateAssignableBackendsFilterText();
        }

        private void AddBackendsToSelectionButton_Click(Object sender, EventArgs e)
        {
            this.AddUISelectionToSelectedBackends();
        }

        private void RemoveBackendsToSelectionButton_Click(Object sender, EventArgs e)
        {
            this.RemoveUISelectionFromSelectedBackends();
        }

        private void HideResolvedBackendsCheckedBox_CheckedChanged(Object sender, EventArgs e)
        {
            this.SetHideResolvedBackends();
        }

        private void SendResolvedBackendsButton_Click(Object sender, EventArgs e)
        {
            this.SendUpdatedBackendsToController();
        }

        private void BackendResolverViewModel_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every reported view model change passes through here to the dispatch switch.
            this.UpdateUIElementsBasedOnViewModelPropertyChange(e.PropertyName);
        }

        #endregion Private Event Handlers

        #region Protected Methods

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (this.components != null))
            {
                // Detaching removes the view model's reference to this form through its
                // PropertyChanged subscription, so no more notifications reach a disposed form.
                this.DetachBackendResolverViewModelEventHandlers();
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Supplement Constructor Code

        /// <summary>
        /// Creates, positions and wires every control. Layout is suspended until all are added.
        /// Defaults set here matter at runtime: send starts disabled, Create Tier is hidden, the
        /// hide-resolved box starts checked, and both backend lists allow multi-extended selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.applicationComboBox = new System.Windows.Forms.ComboBox();
            this.assignableBackendsListBox = new System.Windows.Forms.ListBox();
            this.selectedBackendsListBox = new System.Windows.Forms.ListBox();
            this.addBackendsToSelectionButton = new System.Windows.Forms.Button();
            this.removeBackendsToSelectionButton = new System.Windows.Forms.Button();
            this.sendResolvedBackendsButton = new System.Windows.Forms.Button();
            this.applicationLabel = new System.Windows.Forms.Label();
            this.TierTextLabel = new System.Windows.Forms.Label();
            this.resolveToDestinationSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.createTierButton = new System.Windows.Forms.Button();
            this.hideResolvedBackendsCheckedBox = new System.Windows.Forms.CheckBox();
            this.resolveTypeTextLabel = new System.Windows.Forms.Label();
            this.resolveTypeComboBox = new System.Windows.Forms.ComboBox();
            this.resolvedBackendFilterTextLabel = new System.Windows.Forms.Label();
            this.filterTypeComboBox = new System.Windows.Forms.ComboBox();
            this.filterTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // applicationComboBox
            // 
            this.applicationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.applicationComboBox.FormattingEnabled = true;
            this.applicationComboBox.Location = new System.Drawing.Point(158, 12);
            this.applicationComboBox.Name = "applicationComboBox";
            this.applicationComboBox.Size = new System.Drawing.Size(411, 24);
            this.applicationComboBox.TabIndex = 0;
            this.applicationComboBox.SelectedIndexChanged += new System.EventHandler(this.ApplicationComboBox_SelectedIndexChanged);
            // 
            // assignableBackendsListBox
            // 
            this.assignableBackendsListBox.FormattingEnabled = true;
            this.assignableBackendsListBox.HorizontalScrollbar = true;
            this.assignableBackendsListBox.ItemHeight = 16;
            this.assignableBackendsListBox.Location = new System.Drawing.Point(12, 117);
            this.assignableBackendsListBox.Name = "assignableBackendsListBox";
            this.assignableBackendsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.assignableBackendsListBox.Size = new System.Drawing.Size(390, 484);
            this.assignableBackendsListBox.TabIndex = 2;
            // 
            // selectedBackendsListBox
            // 
            this.selectedBackendsListBox.FormattingEnabled = true;
            this.selectedBackendsListBox.HorizontalScrollbar = true;
            this.selectedBackendsListBox.ItemHeight = 16;
            this.selectedBackendsListBox.Location = new System.Drawing.Point(580, 117);
            this.selectedBackendsListBox.Name = "selectedBackendsListBox";
            this.selectedBackendsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.selectedBackendsListBox.Size = new System.Drawing.Size(390, 484);
            this.selectedBackendsListBox.TabIndex = 3;
            // 
            // addBackendsToSelectionButton
            // 
            this.addBackendsToSelectionButton.Location = new System.Drawing.Point(415, 278);
            this.addBackendsToSelectionButton.Name = "addBackendsToSelectionButton";
            this.addBackendsToSelectionButton.Size = new System.Drawing.Size(154, 27);
            this.addBackendsToSelectionButton.TabIndex = 4;
            this.addBackendsToSelectionButton.Text = "add backends >>";
            this.addBackendsToSelectionButton.UseVisualStyleBackColor = true;
            this.addBackendsToSelectionButton.Click += new System.EventHandler(this.AddBackendsToSelectionButton_Click);
            // 
            // removeBackendsToSelectionButton
            // 
            this.removeBackendsToSelectionButton.Location = new System.Drawing.Point(415, 336);
            this.removeBackendsToSelectionButton.Name = "removeBackendsToSelectionButton";
            this.removeBackendsToSelectionButton.Size = new System.Drawing.Size(154, 27);
            this.removeBackendsToSelectionButton.TabIndex = 5;
            this.removeBackendsToSelectionButton.Text = "<< remove backends";
            this.removeBackendsToSelectionButton.UseVisualStyleBackColor = true;
            this.removeBackendsToSelectionButton.Click += new System.EventHandler(this.RemoveBackendsToSelectionButton_Click);
            // 
            // sendResolvedBackendsButton
            // 
            this.sendResolvedBackendsButton.Enabled = false;
            this.sendResolvedBackendsButton.Location = new System.Drawing.Point(699, 620);
            this.sendResolvedBackendsButton.Name = "sendResolvedBackendsButton";
            this.sendResolvedBackendsButton.Size = new System.Drawing.Size(271, 27);
            this.sendResolvedBackendsButton.TabIndex = 6;
            this.sendResolvedBackendsButton.Text = "Send resolved backends to Controller";
            this.sendResolvedBackendsButton.UseVisualStyleBackColor = true;
            this.sendResolvedBackendsButton.Click += new System.EventHandler(this.SendResolvedBackendsButton_Click);
            // 
            // applicationLabel
            // 
            this.applicationLabel.AutoSize = true;
            this.applicationLabel.Location = new System.Drawing.Point(12, 15);
            this.applicationLabel.Name = "applicationLabel";
            this.applicationLabel.Size = new System.Drawing.Size(120, 17);
            this.applicationLabel.TabIndex = 7;
            this.applicationLabel.Text = "Select Application";
            // 
            // TierTextLabel
            // 
            this.TierTextLabel.AutoSize = true;
            this.TierTextLabel.Location = new System.Drawing.Point(12, 53);
            this.TierTextLabel.Name = "TierTextLabel";
            this.TierTextLabel.Size = new System.Drawing.Size(108, 17);
            this.TierTextLabel.TabIndex = 12;
            this.TierTextLabel.Text = "{0} to resolve to";
            // 
            // resolveToDestinationSelectionComboBox
            // 
            this.resolveToDestinationSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resolveToDestinationSelectionComboBox.FormattingEnabled = true;
            this.resolveToDestinationSelectionComboBox.Location = new System.Drawing.Point(158, 50);
            this.resolveToDestinationSelectionComboBox.Name = "resolveToDestinationSelectionComboBox";
            this.resolveToDestinationSelectionComboBox.Size = new System.Drawing.Size(619, 24);
            this.resolveToDestinationSelectionComboBox.TabIndex = 11;
            this.resolveToDestinationSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.ResolvedToDestinationSelectionComboBox_SelectedIndexChanged);
            // 
            // createTierButton
            // 
            this.createTierButton.Location = new System.Drawing.Point(849, 48);
            this.createTierButton.Name = "createTierButton";
            this.createTierButton.Size = new System.Drawing.Size(121, 27);
            this.createTierButton.TabIndex = 13;
            this.createTierButton.Text = "Create Tier";
            this.createTierButton.UseVisualStyleBackColor = true;
            this.createTierButton.Visible = false;
            this.createTierButton.Click += new System.EventHandler(this.CreateTierButton_Click);
            // 
            // hideResolvedBackendsCheckedBox
            // 
            this.hideResolvedBackendsCheckedBox.AutoSize = true;
            this.hideResolvedBackendsCheckedBox.Checked = true;
            this.hideResolvedBackendsCheckedBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.hideResolvedBackendsCheckedBox.Location = new System.Drawing.Point(15, 624);
            this.hideResolvedBackendsCheckedBox.Name = "hideResolvedBackendsCheckedBox";
            this.hideResolvedBackendsCheckedBox.Size = new System.Drawing.Size(234, 21);
            this.hideResolvedBackendsCheckedBox.TabIndex = 14;
            this.hideResolvedBackendsCheckedBox.Text = "Only show unresolved backends";
            this.hideResolvedBackendsCheckedBox.UseVisualStyleBackColor = true;
            this.hideResolvedBackendsCheckedBox.CheckedChanged += new System.EventHandler(this.HideResolvedBackendsCheckedBox_CheckedChanged);
            // 
            // resolveTypeTextLabel
            // 
            this.resolveTypeTextLabel.AutoSize = true;
            this.resolveTypeTextLabel.Location = new System.Drawing.Point(594, 15);
            this.resolveTypeTextLabel.Name = "resolveTypeTextLabel";
            this.resolveTypeTextLabel.Size = new System.Drawing.Size(75, 17);
            this.resolveTypeTextLabel.TabIndex = 16;
            this.resolveTypeTextLabel.Text = "Resolve to";
            // 
            // resolveTypeComboBox
            // 
            this.resolveTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resolveTypeComboBox.FormattingEnabled = true;
            this.resolveTypeComboBox.Location = new System.Drawing.Point(675, 12);
            this.resolveTypeComboBox.Name = "resolveTypeComboBox";
            this.resolveTypeComboBox.Size = new System.Drawing.Size(102, 24);
            this.resolveTypeComboBox.TabIndex = 15;
            this.resolveTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ResolveTypeComboBox_SelectedIndexChanged);
            // 
            // resolvedBackendFilterTextLabel
            // 
            this.resolvedBackendFilterTextLabel.AutoSize = true;
            this.resolvedBackendFilterTextLabel.Location = new System.Drawing.Point(12, 94);
            this.resolvedBackendFilterTextLabel.Name = "resolvedBackendFilterTextLabel";
            this.resolvedBackendFilterTextLabel.Size = new System.Drawing.Size(59, 17);
            this.resolvedBackendFilterTextLabel.TabIndex = 17;
            this.resolvedBackendFilterTextLabel.Text = "Filter on";
            // 
            // filterTypeComboBox
            // 
            this.filterTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterTypeComboBox.FormattingEnabled = true;
            this.filterTypeComboBox.Location = new System.Drawing.Point(77, 91);
            this.filterTypeComboBox.Name = "filterTypeComboBox";
            this.filterTypeComboBox.Size = new System.Drawing.Size(102, 24);
            this.filterTypeComboBox.TabIndex = 18;
            this.filterTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.filterTypeComboBox_SelectedIndexChanged);
            // 
            // filterTextBox
            // 
            this.filterTextBox.Location = new System.Drawing.Point(186, 94);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Size = new System.Drawing.Size(216, 22);
            this.filterTextBox.TabIndex = 19;
            this.filterTextBox.TextChanged += new System.EventHandler(this.FilterTextBox_TextChanged);
            // 
            // BackendResolverForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 655);
            this.Controls.Add(this.filterTextBox);
            this.Controls.Add(this.filterTypeComboBox);
            this.Controls.Add(this.resolvedBackendFilterTextLabel);
            this.Controls.Add(this.resolveTypeTextLabel);
            this.Controls.Add(this.resolveTypeComboBox);
            this.Controls.Add(this.hideResolvedBackendsCheckedBox);
            this.Controls.Add(this.createTierButton);
            this.Controls.Add(this.TierTextLabel);
            this.Controls.Add(this.resolveToDestinationSelectionComboBox);
            this.Controls.Add(this.applicationLabel);
            this.Controls.Add(this.sendResolvedBackendsButton);
            this.Controls.Add(this.removeBackendsToSelectionButton);
            this.Controls.Add(this.addBackendsToSelectionButton);
            this.Controls.Add(this.selectedBackendsListBox);
            this.Controls.Add(this.assignableBackendsListBox);
            this.Controls.Add(this.applicationComboBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackendResolverForm";
            this.Text = "AlviRel Backend Resolver";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Supplement Constructor Code
    }
}
