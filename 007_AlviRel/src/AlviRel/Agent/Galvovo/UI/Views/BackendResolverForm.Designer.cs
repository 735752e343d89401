namespace AlviRel.Agent.Galvovo.UI.Views
{
    partial class BackendResolverForm
    {
        #region Private Fields

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox applicationComboBox;
        private System.Windows.Forms.ListBox selectedBackendsListBox;
        private System.Windows.Forms.Button addBackendsToSelectionButton;
        private System.Windows.Forms.Button removeBackendsToSelectionButton;
        private System.Windows.Forms.Button sendResolvedBackendsButton;
        private System.Windows.Forms.Label applicationLabel;
        private System.Windows.Forms.ListBox assignableBackendsListBox;
        private System.Windows.Forms.Label TierTextLabel;
        private System.Windows.Forms.ComboBox resolveToDestinationSelectionComboBox;
        private System.Windows.Forms.Button createTierButton;
        private System.Windows.Forms.CheckBox hideResolvedBackendsCheckedBox;
        private System.Windows.Forms.Label resolveTypeTextLabel;
        private System.Windows.Forms.ComboBox resolveTypeComboBox;
        private System.Windows.Forms.Label resolvedBackendFilterTextLabel;
        private System.Windows.Forms.ComboBox filterTypeComboBox;
        private System.Windows.Forms.TextBox filterTextBox;

        #endregion Private Fields
    }
}
