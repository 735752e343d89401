// Stand-in for the event data of the third-party LanmeVia wizard control (not served): the page
// indexes of a switch that has happened.
using System;

namespace LanmeVia.Controls.Wizard
{
    public class AfterSwitchPagesEventArgs : EventArgs
    {
        public AfterSwitchPagesEventArgs(int oldIndex, int newIndex)
        {
            this.OldIndex = oldIndex;
            this.NewIndex = newIndex;
        }

        public int OldIndex { get; private set; }

        public int NewIndex { get; private set; }
    }
}
