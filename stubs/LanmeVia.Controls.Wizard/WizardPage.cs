// Stand-in for LanmeVia.Controls.WizardPage (third-party wizard control, not served): one page of the
// wizard. Standard pages get a header band with the description and the wizard's header image;
// Welcome and Finish pages show the wizard's welcome image.
using System.Drawing;
using System.Windows.Forms;

namespace LanmeVia.Controls
{
    public class WizardPage : Panel
    {
        public const int HeaderHeight = 64;

        private string description = string.Empty;
        private WizardPageStyle style;

        public WizardPage()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value ?? string.Empty;
                this.Invalidate();
            }
        }

        public WizardPageStyle Style
        {
            get { return this.style; }
            set
            {
                this.style = value;
                if (value == WizardPageStyle.Welcome || value == WizardPageStyle.Finish)
                {
                    this.BackColor = SystemColors.Window;
                }
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Wizard.Wizard wizard = this.Parent as Wizard.Wizard;
            if (wizard == null)
            {
                return;
            }

            if (this.style == WizardPageStyle.Standard)
            {
                Rectangle header = new Rectangle(0, 0, this.ClientSize.Width, HeaderHeight);
                e.Graphics.FillRectangle(SystemBrushes.Window, header);
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, header.Width, HeaderHeight - 1);
                int textRight = header.Width - 12;
                if (wizard.HeaderImage != null)
                {
                    Image image = wizard.HeaderImage;
                    textRight -= image.Width + 12;
                    e.Graphics.DrawImage(image, header.Width - image.Width - 12, (HeaderHeight - image.Height) / 2, image.Width, image.Height);
                }
                TextRenderer.DrawText(e.Graphics, this.description, wizard.HeaderFont ?? this.Font,
                    Rectangle.FromLTRB(12, 8, textRight, HeaderHeight - 8), SystemColors.WindowText,
                    TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
            }
            else if (this.style != WizardPageStyle.Custom && wizard.WelcomeImage != null)
            {
                Image image = wizard.WelcomeImage;
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
        }
    }
}
