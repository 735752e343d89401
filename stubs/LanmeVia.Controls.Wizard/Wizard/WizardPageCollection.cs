// Stand-in for the page list of the third-party LanmeVia wizard control (not served): keeps the
// wizard's child controls and current page in step with the list.
using System.Collections.ObjectModel;

namespace LanmeVia.Controls.Wizard
{
    public class WizardPageCollection : Collection<WizardPage>
    {
        private readonly Wizard owner;

        internal WizardPageCollection(Wizard owner)
        {
            this.owner = owner;
        }

        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
            {
                this.Add(page);
            }
        }

        protected override void InsertItem(int index, WizardPage item)
        {
            base.InsertItem(index, item);
            this.owner.OnPageAdded(item);
        }

        protected override void SetItem(int index, WizardPage item)
        {
            WizardPage old = this[index];
            base.SetItem(index, item);
            this.owner.OnPageRemoved(old);
            this.owner.OnPageAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            WizardPage old = this[index];
            base.RemoveItem(index);
            this.owner.OnPageRemoved(old);
        }

        protected override void ClearItems()
        {
            WizardPage[] old = new WizardPage[this.Count];
            this.CopyTo(old, 0);
            base.ClearItems();
            foreach (WizardPage page in old)
            {
                this.owner.OnPageRemoved(page);
            }
        }
    }
}
