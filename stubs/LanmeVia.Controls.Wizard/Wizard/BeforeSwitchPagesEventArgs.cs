// Stand-in for the event data of the third-party LanmeVia wizard control (not served): a page switch
// about to happen, which a handler may cancel.
namespace LanmeVia.Controls.Wizard
{
    public class BeforeSwitchPagesEventArgs : AfterSwitchPagesEventArgs
    {
        public BeforeSwitchPagesEventArgs(int oldIndex, int newIndex)
            : base(oldIndex, newIndex)
        {
        }

        public bool Cancel { get; set; }
    }
}
