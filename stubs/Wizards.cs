// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// A wizard control that shows its pages one at a time with Back, Next, Finish, Cancel and Help.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ABBInternal.Wizards
{
    public enum ButtonLayoutKind
    {
        RightAligned
    }

    public class WizardEventArgs : EventArgs
    {
    }

    public class PageChangedEventArgs : EventArgs
    {
        internal PageChangedEventArgs(int tabIndex)
        {
            TabIndex = tabIndex;
        }

        /// <summary>The index of the page now shown.</summary>
        public int TabIndex { get; private set; }
    }

    /// <summary>
    /// Shows one WizardPage at a time above a row of buttons. Next raises Next, moves to the
    /// following page and raises PageChanged; Back moves to the page's PreviousPage (or the one
    /// before) and raises PageChanged. Finish is shown when FinishButton is set or on the last
    /// page; Help when HelpButton is set.
    /// </summary>
    public class AdvancedWizard : UserControl
    {
        internal readonly Button buttonBack = new Button();
        internal readonly Button buttonNext = new Button();
        internal readonly Button buttonFinish = new Button();
        internal readonly Button buttonCancel = new Button();
        internal readonly Button buttonHelp = new Button();

        readonly FlowLayoutPanel buttonRow = new FlowLayoutPanel();
        readonly WizardPageCollection pages;
        int current = -1;
        bool nextButtonEnabled = true;
        bool finishButtonEnabled = true;
        bool finishButton;
        bool helpButton;
        bool currentPageIsFinishPage;

        public AdvancedWizard()
        {
            pages = new WizardPageCollection(this);
            buttonRow.Dock = DockStyle.Bottom;
            buttonRow.FlowDirection = FlowDirection.RightToLeft;
            buttonRow.Height = 36;
            buttonRow.Padding = new Padding(4);
            AddButton(buttonHelp, "Help", (s, e) => OnEvent(Help));
            AddButton(buttonCancel, "Cancel", (s, e) => OnEvent(Cancel));
            AddButton(buttonFinish, "Finish", (s, e) => OnEvent(Finish));
            AddButton(buttonNext, "Next >", ButtonNext_Click);
            AddButton(buttonBack, "< Back", ButtonBack_Click);
            Controls.Add(buttonRow);
            Size = new Size(500, 400);
            UpdateButtons();
        }

        public event EventHandler Cancel;

        public event EventHandler<WizardEventArgs> Next;

        public event EventHandler Finish;

        public event EventHandler Help;

        public event EventHandler<PageChangedEventArgs> PageChanged;

        /// <summary>Kept as given; the buttons are always right aligned.</summary>
        public ButtonLayoutKind ButtonLayout { get; set; }

        /// <summary>When true, the current page is treated as the last one: Finish is shown.</summary>
        public bool CurrentPageIsFinishPage
        {
            set
            {
                currentPageIsFinishPage = value;
                UpdateButtons();
            }
        }

        /// <summary>When true, Finish is shown on every page, not only on the last one.</summary>
        public bool FinishButton
        {
            set
            {
                finishButton = value;
                UpdateButtons();
            }
        }

        public FlatStyle FlatStyle
        {
            set
            {
                foreach (Button button in new[] { buttonBack, buttonNext, buttonFinish, buttonCancel, buttonHelp })
                {
                    button.FlatStyle = value;
                }
            }
        }

        public bool HelpButton
        {
            set
            {
                helpButton = value;
                UpdateButtons();
            }
        }

        /// <summary>Kept as given.</summary>
        public bool ProcessKeys { get; set; }

        public bool NextButtonEnabled
        {
            set
            {
                nextButtonEnabled = value;
                UpdateButtons();
            }
        }

        public bool FinishButtonEnabled
        {
            set
            {
                finishButtonEnabled = value;
                UpdateButtons();
            }
        }

        public WizardPage CurrentPage
        {
            get { return current >= 0 && current < pages.Count ? pages[current] : null; }
        }

        public WizardPageCollection WizardPages
        {
            get { return pages; }
        }

        /// <summary>Called by the page collection when a page is added.</summary>
        internal void PageAdded(WizardPage page)
        {
            if (page.Parent != this)
            {
                Controls.Add(page);
            }
            page.Dock = DockStyle.Fill;
            page.BringToFront();
            if (current < 0)
            {
                current = 0;
            }
            ShowCurrentPage();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is WizardPage)
            {
                // The page fills what the button row leaves, and only the current one is shown.
                e.Control.Dock = DockStyle.Fill;
                e.Control.BringToFront();
                e.Control.Visible = e.Control == CurrentPage;
            }
        }

        void AddButton(Button button, string text, EventHandler click)
        {
            button.Text = text;
            button.Width = 80;
            button.Margin = new Padding(3);
            button.Click += click;
            buttonRow.Controls.Add(button);
        }

        void ButtonNext_Click(object sender, EventArgs e)
        {
            if (current + 1 >= pages.Count)
            {
                return;
            }
            if (Next != null)
            {
                Next(this, new WizardEventArgs());
            }
            ChangePage(current + 1);
        }

        void ButtonBack_Click(object sender, EventArgs e)
        {
            if (current <= 0)
            {
                return;
            }
            int previous = pages[current].PreviousPage;
            ChangePage(previous >= 0 && previous < current ? previous : current - 1);
        }

        void ChangePage(int index)
        {
            current = index;
            ShowCurrentPage();
            if (PageChanged != null)
            {
                PageChanged(this, new PageChangedEventArgs(index));
            }
        }

        void ShowCurrentPage()
        {
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Visible = i == current;
            }
            UpdateButtons();
        }

        void UpdateButtons()
        {
            bool last = current >= pages.Count - 1;
            buttonBack.Enabled = current > 0;
            buttonNext.Enabled = nextButtonEnabled && !last;
            buttonFinish.Visible = finishButton || last || currentPageIsFinishPage;
            buttonFinish.Enabled = finishButtonEnabled;
            buttonHelp.Visible = helpButton;
        }

        void OnEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class WizardPageCollection
    {
        readonly List<WizardPage> pages = new List<WizardPage>();
        readonly AdvancedWizard wizard;

        internal WizardPageCollection(AdvancedWizard wizard)
        {
            this.wizard = wizard;
        }

        internal int Count
        {
            get { return pages.Count; }
        }

        internal WizardPage this[int index]
        {
            get { return pages[index]; }
        }

        public void Add(WizardPage page)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }
            pages.Add(page);
            wizard.PageAdded(page);
        }
    }

    /// <summary>A page of a wizard. With Header set, its title and subtitle are drawn in a band at the top.</summary>
    public class WizardPage : Panel
    {
        string headerTitle = string.Empty;
        string subTitle = string.Empty;
        bool header;
        Color headerBackgroundColor = Color.White;
        Font headerFont = new Font(Control.DefaultFont, FontStyle.Bold);
        Font subTitleFont = Control.DefaultFont;

        public WizardPage()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public string HeaderTitle
        {
            get
            {
                return headerTitle;
            }
            set
            {
                headerTitle = value ?? string.Empty;
                Invalidate();
            }
        }

        public string SubTitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                subTitle = value ?? string.Empty;
                Invalidate();
            }
        }

        public bool Header
        {
            set
            {
                header = value;
                Invalidate();
            }
        }

        public Color HeaderBackgroundColor
        {
            set
            {
                headerBackgroundColor = value;
                Invalidate();
            }
        }

        public Font HeaderFont
        {
            set
            {
                headerFont = value ?? headerFont;
                Invalidate();
            }
        }

        /// <summary>Kept as given; the stand-in draws no header image.</summary>
        public bool HeaderImageVisible { get; set; }

        /// <summary>The index of the page that Back returns to.</summary>
        public int PreviousPage { get; set; }

        public Font SubTitleFont
        {
            set
            {
                subTitleFont = value ?? subTitleFont;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (header)
            {
                int titleHeight = headerFont.Height;
                int subTitleHeight = string.IsNullOrEmpty(subTitle) ? 0 : subTitleFont.Height;
                var band = new Rectangle(0, 0, ClientSize.Width, titleHeight + subTitleHeight + 16);
                using (var brush = new SolidBrush(headerBackgroundColor))
                {
                    e.Graphics.FillRectangle(brush, band);
                }
                TextRenderer.DrawText(e.Graphics, headerTitle, headerFont, new Point(8, 6), ForeColor);
                if (subTitleHeight > 0)
                {
                    TextRenderer.DrawText(e.Graphics, subTitle, subTitleFont, new Point(16, 8 + titleHeight), ForeColor);
                }
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, band.Bottom - 1, band.Right, band.Bottom - 1);
            }
            base.OnPaint(e);
        }
    }
}
