// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// Host GUI helpers: message boxes, images, help, combo widths and the slider control.
using System;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;

namespace ABBInternal.GUISupport
{
    /// <summary>
    /// Shows the host's message boxes. Tests set Answer so that no modal box waits: it gets the
    /// text and gives the answer instead. LastMessage keeps the text last shown or answered.
    /// </summary>
    internal static class DialogStandIn
    {
        internal static Func<string, DialogResult> Answer;

        internal static string LastMessage;

        internal static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            LastMessage = text;
            if (Answer != null)
            {
                return Answer(text);
            }
            return MessageBox.Show(text, "Host", buttons, icon);
        }
    }

    public static class ShellTaskDialog
    {
        public static void ShowErrorMessage(string text)
        {
            DialogStandIn.Show(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfoMessage(string text)
        {
            DialogStandIn.Show(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestionYesNo(string text)
        {
            return DialogStandIn.Show(text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }

    public static class Messages
    {
        public static DialogResult MessageBoxWarningYesNo(string text)
        {
            return DialogStandIn.Show(text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }
    }

    /// <summary>Icons of the host; the stand-in has blank 16 x 16 placeholders.</summary>
    public static class Images
    {
        static readonly Image mechanism = Blank();
        static readonly Image link = Blank();
        static readonly Image joint = Blank();
        static readonly Image frame = Blank();
        static readonly Image ok = Blank();
        static readonly Image component = Blank();
        static readonly Image robot = Blank();
        static readonly Image tool = Blank();
        static readonly Image no = Blank();

        public static Image Mechanism
        {
            get { return mechanism; }
        }

        public static Image Link
        {
            get { return link; }
        }

        public static Image Joint
        {
            get { return joint; }
        }

        public static Image Frame
        {
            get { return frame; }
        }

        public static Image OK
        {
            get { return ok; }
        }

        public static Image Component
        {
            get { return component; }
        }

        public static Image Robot
        {
            get { return robot; }
        }

        public static Image Tool
        {
            get { return tool; }
        }

        public static Image No
        {
            get { return no; }
        }

        static Image Blank()
        {
            return new Bitmap(16, 16);
        }
    }

    public static class WinFormsUtils
    {
        /// <summary>Widens the drop-down list of the combo box so that its longest item fits.</summary>
        public static void AdjustDropDown(ComboBox comboBox)
        {
            int width = comboBox.Width;
            int scrollBar = comboBox.Items.Count > comboBox.MaxDropDownItems ? SystemInformation.VerticalScrollBarWidth : 0;
            foreach (object item in comboBox.Items)
            {
                int itemWidth = TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width + scrollBar + 4;
                width = Math.Max(width, itemWidth);
            }
            comboBox.DropDownWidth = width;
        }
    }

    /// <summary>Opens the help for a topic. The stand-in has no help viewer: it logs the topic.</summary>
    public class HelpTool
    {
        public string HelpID { get; set; }

        public Control HelpParent { get; set; }

        public void ShowHelp()
        {
            string parent = HelpParent == null ? string.Empty : " (from " + HelpParent.Text + ")";
            Logger.AddMessage(new LogMessage("Help: topic '" + HelpID + "'" + parent));
        }
    }

    /// <summary>
    /// A slider for a value in SI units between OuterMinLimit and OuterMaxLimit, kept within the
    /// inner limits, with the value shown in the display unit of its quantity.
    /// </summary>
    public class SliderEx : UserControl
    {
        const int Steps = 1000;

        readonly TrackBar trackBar = new TrackBar();
        readonly Label valueLabel = new Label();
        Quantity quantity;
        double value;
        double outerMin = -100;
        double outerMax = 100;
        double innerMin = -100;
        double innerMax = 100;
        bool movingTrackBar;

        public SliderEx()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            trackBar.Minimum = 0;
            trackBar.Maximum = Steps;
            trackBar.TickStyle = TickStyle.None;
            trackBar.Dock = DockStyle.Fill;
            trackBar.BackColor = SystemColors.Control;
            trackBar.ValueChanged += TrackBar_ValueChanged;
            trackBar.MouseDown += (s, e) => OnEvent(BeginDrag);
            trackBar.MouseUp += (s, e) => OnEvent(EndDrag);
            valueLabel.Dock = DockStyle.Top;
            valueLabel.Height = 16;
            valueLabel.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(trackBar);
            Controls.Add(valueLabel);
            Size = new Size(250, 16 + trackBar.Height);
            ShowValue();
        }

        public event EventHandler ValueChanged;

        public event EventHandler BeginDrag;

        public event EventHandler EndDrag;

        /// <summary>The value in SI units, kept within the limits.</summary>
        public double Value
        {
            get { return value; }
            set { SetValue(value); }
        }

        public Quantity Quantity
        {
            set
            {
                quantity = value;
                ShowValue();
            }
        }

        public double OuterMaxLimit
        {
            set
            {
                outerMax = value;
                SetValue(this.value);
            }
        }

        public double OuterMinLimit
        {
            set
            {
                outerMin = value;
                SetValue(this.value);
            }
        }

        public double InnerMaxLimit
        {
            set
            {
                innerMax = value;
                SetValue(this.value);
            }
        }

        public double InnerMinLimit
        {
            set
            {
                innerMin = value;
                SetValue(this.value);
            }
        }

        public double FineTuneDelta { get; set; }

        public bool FineTune { get; set; }

        public bool AllowEdit { get; set; }

        public bool IsExtAxis { get; set; }

        public double LargeDelta { get; set; }

        public double SmallDelta { get; set; }

        public bool RubberBandMode { get; set; }

        public bool ShowButtons { get; set; }

        public bool ShowLimits { get; set; }

        public bool ShowSliderValue
        {
            set { valueLabel.Visible = value; }
        }

        double Low
        {
            get { return Math.Max(outerMin, innerMin); }
        }

        double High
        {
            get { return Math.Min(outerMax, innerMax); }
        }

        void SetValue(double newValue)
        {
            if (Low <= High)
            {
                newValue = Math.Min(Math.Max(newValue, Low), High);
            }
            bool changed = !value.Equals(newValue);
            value = newValue;
            ShowValue();
            if (changed)
            {
                OnEvent(ValueChanged);
            }
        }

        /// <summary>Puts the track bar at the value within the outer limits and shows the value as text.</summary>
        void ShowValue()
        {
            double range = outerMax - outerMin;
            int position = range > 0 ? (int)Math.Round((value - outerMin) / range * Steps) : 0;
            movingTrackBar = true;
            trackBar.Value = Math.Min(Math.Max(position, 0), Steps);
            movingTrackBar = false;
            string caption = string.IsNullOrEmpty(Text) ? "" : Text + ": ";
            if (quantity == null)
            {
                valueLabel.Text = caption + value.ToString("0.###");
            }
            else
            {
                MeasuringUnit unit = quantity.ActiveMeasuringUnit;
                valueLabel.Text = caption + unit.ConvertFromSIToDisplayString(value, 2) + " " + unit.DisplayName;
            }
        }

        /// <summary>The control's text, such as a joint name, is shown before the value.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ShowValue();
        }

        void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (movingTrackBar)
            {
                return;
            }
            SetValue(outerMin + (outerMax - outerMin) * trackBar.Value / Steps);
        }

        void OnEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
