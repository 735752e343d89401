/*
 * Four wizard page kinds: standard, welcome, finish and custom.
 */
namespace LanmeVia.Controls
{
    public enum WizardPageStyle
    {
        Standard,
        Welcome,
        Finish,
        Custom
    }
}
