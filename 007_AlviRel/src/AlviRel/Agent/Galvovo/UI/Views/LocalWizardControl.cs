using LanmeVia.Controls.Wizard;

namespace AlviRel.Agent.Galvovo.UI.Views
{
    /// <summary>
    /// The wizard control of GalvovoMainForm; it takes the pages, buttons and switch events of
    /// Wizard as they are.
    /// </summary>
    public class LocalWizardControl : Wizard
    {
    }
}
