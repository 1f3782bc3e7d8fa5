// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// Input controls of the host: numeric boxes in display units, vector controls, object picker, unit label.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// A number kept in SI units and shown in the display unit of its quantity. Typing a display
    /// value sets the SI value; a value outside MinValue..MaxValue, or text that is no number, makes
    /// it invalid and shows an error on the ErrorProvider.
    /// </summary>
    public class NumericTextBox : UserControl
    {
        readonly TextBox textBox = new TextBox();
        readonly Label unitLabel = new Label();
        ErrorProvider errorProvider;
        BuiltinQuantity quantity = BuiltinQuantity.None;
        double value;
        double minValue = double.MinValue;
        double maxValue = double.MaxValue;
        bool textIsNumber = true;
        bool isValid = true;
        bool showingText;

        public NumericTextBox()
        {
            textBox.Dock = DockStyle.Fill;
            textBox.TextAlign = HorizontalAlignment.Right;
            textBox.TextChanged += TextBox_TextChanged;
            unitLabel.Dock = DockStyle.Right;
            unitLabel.AutoSize = true;
            unitLabel.TextAlign = ContentAlignment.MiddleLeft;
            unitLabel.Padding = new Padding(2, 3, 0, 0);
            Controls.Add(textBox);
            Controls.Add(unitLabel);
            Size = new Size(100, textBox.PreferredHeight);
            ShowUnit();
            ShowText();
        }

        public event EventHandler ValueChanged;

        public event EventHandler IsValidChanged;

        /// <summary>The value in SI units.</summary>
        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                bool changed = !this.value.Equals(value);
                this.value = value;
                textIsNumber = true;
                ShowText();
                UpdateValidity();
                if (changed)
                {
                    OnValueChanged();
                }
            }
        }

        public bool IsValid
        {
            get { return isValid; }
        }

        public ErrorProvider ErrorProviderControl
        {
            set
            {
                if (errorProvider != null)
                {
                    errorProvider.SetError(this, string.Empty);
                }
                errorProvider = value;
                ShowError();
            }
        }

        /// <summary>The largest valid value, in SI units.</summary>
        public double MaxValue
        {
            set
            {
                maxValue = value;
                UpdateValidity();
            }
        }

        /// <summary>The smallest valid value, in SI units.</summary>
        public double MinValue
        {
            set
            {
                minValue = value;
                UpdateValidity();
            }
        }

        public BuiltinQuantity Quantity
        {
            set
            {
                quantity = value;
                ShowUnit();
                if (textIsNumber)
                {
                    ShowText();
                }
                ShowError();
            }
        }

        public bool ReadOnly
        {
            set { textBox.ReadOnly = value; }
        }

        public bool ShowLabel
        {
            set { unitLabel.Visible = value; }
        }

        /// <summary>Kept as given; the stand-in has no spin buttons.</summary>
        public double StepSize { get; set; }

        /// <summary>Set when the user types a value.</summary>
        public bool UserEdited { get; set; }

        MeasuringUnit Unit
        {
            get { return ABB.Robotics.RobotStudio.Quantity.GetBuiltinQuantity(quantity).ActiveMeasuringUnit; }
        }

        void ShowUnit()
        {
            unitLabel.Text = Unit.DisplayName;
        }

        void ShowText()
        {
            showingText = true;
            textBox.Text = ToDisplayText(value);
            showingText = false;
        }

        string ToDisplayText(double si)
        {
            return System.Math.Round(Unit.ConvertFromSI(si), 6).ToString(CultureInfo.CurrentCulture);
        }

        void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (showingText)
            {
                return;
            }
            UserEdited = true;
            double display;
            textIsNumber = double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out display)
                || double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out display);
            bool changed = false;
            if (textIsNumber)
            {
                double si = Unit.ConvertToSI(display);
                changed = !value.Equals(si);
                value = si;
            }
            UpdateValidity();
            if (changed)
            {
                OnValueChanged();
            }
        }

        void UpdateValidity()
        {
            bool valid = textIsNumber && value >= minValue && value <= maxValue;
            bool changed = valid != isValid;
            isValid = valid;
            ShowError();
            if (changed && IsValidChanged != null)
            {
                IsValidChanged(this, EventArgs.Empty);
            }
        }

        void ShowError()
        {
            if (errorProvider == null)
            {
                return;
            }
            string message = string.Empty;
            if (!textIsNumber)
            {
                message = "Enter a number.";
            }
            else if (value < minValue)
            {
                message = string.Format("The value must be at least {0} {1}.", ToDisplayText(minValue), Unit.DisplayName).Replace(" .", ".");
            }
            else if (value > maxValue)
            {
                message = string.Format("The value must be at most {0} {1}.", ToDisplayText(maxValue), Unit.DisplayName).Replace(" .", ".");
            }
            errorProvider.SetError(this, message);
        }

        void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Three numeric boxes with captions, laid out in a row or a column, read and written as one
    /// Vector3. Shared by the vector controls below.
    /// </summary>
    internal sealed class VectorBoxes
    {
        readonly NumericTextBox[] boxes = new NumericTextBox[3];
        readonly Label[] captions = new Label[3];
        readonly TableLayoutPanel table = new TableLayoutPanel();
        bool settingValue;
        bool isValid = true;
        bool vertical;

        internal VectorBoxes(Control owner, string[] names)
        {
            table.Dock = DockStyle.Fill;
            table.Margin = Padding.Empty;
            for (int i = 0; i < 3; i++)
            {
                captions[i] = new Label
                {
                    Text = names[i],
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(0, 0, 2, 0)
                };
                boxes[i] = new NumericTextBox { Dock = DockStyle.Fill, Margin = new Padding(0, 1, 4, 1) };
                boxes[i].ValueChanged += Box_ValueChanged;
                boxes[i].IsValidChanged += Box_IsValidChanged;
            }
            Arrange();
            owner.Controls.Add(table);
            owner.Size = new Size(300, table.GetPreferredSize(new Size(300, 0)).Height);
        }

        internal event EventHandler ValueChanged;

        internal event EventHandler IsValidChanged;

        internal Vector3 Value
        {
            get
            {
                return new Vector3(boxes[0].Value, boxes[1].Value, boxes[2].Value);
            }
            set
            {
                Vector3 old = Value;
                settingValue = true;
                boxes[0].Value = value.x;
                boxes[1].Value = value.y;
                boxes[2].Value = value.z;
                settingValue = false;
                UpdateValidity();
                if ((old.x != value.x || old.y != value.y || old.z != value.z) && ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        internal bool IsValid
        {
            get { return isValid; }
        }

        internal BuiltinQuantity Quantity
        {
            set
            {
                foreach (NumericTextBox box in boxes)
                {
                    box.Quantity = value;
                }
            }
        }

        internal ErrorProvider ErrorProvider
        {
            set
            {
                foreach (NumericTextBox box in boxes)
                {
                    box.ErrorProviderControl = value;
                }
            }
        }

        internal bool ReadOnly
        {
            set
            {
                foreach (NumericTextBox box in boxes)
                {
                    box.ReadOnly = value;
                }
            }
        }

        internal bool ShowLabel
        {
            set
            {
                foreach (NumericTextBox box in boxes)
                {
                    box.ShowLabel = value;
                }
            }
        }

        internal bool Vertical
        {
            set
            {
                if (vertical != value)
                {
                    vertical = value;
                    Arrange();
                }
            }
        }

        void Arrange()
        {
            table.SuspendLayout();
            table.Controls.Clear();
            table.ColumnStyles.Clear();
            table.RowStyles.Clear();
            if (vertical)
            {
                table.ColumnCount = 2;
                table.RowCount = 3;
                table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                for (int i = 0; i < 3; i++)
                {
                    table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    table.Controls.Add(captions[i], 0, i);
                    table.Controls.Add(boxes[i], 1, i);
                }
            }
            else
            {
                table.ColumnCount = 6;
                table.RowCount = 1;
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                for (int i = 0; i < 3; i++)
                {
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
                    table.Controls.Add(captions[i], 2 * i, 0);
                    table.Controls.Add(boxes[i], 2 * i + 1, 0);
                }
            }
            table.ResumeLayout();
        }

        void Box_ValueChanged(object sender, EventArgs e)
        {
            if (!settingValue && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        void Box_IsValidChanged(object sender, EventArgs e)
        {
            if (!settingValue)
            {
                UpdateValidity();
            }
        }

        void UpdateValidity()
        {
            bool valid = boxes[0].IsValid && boxes[1].IsValid && boxes[2].IsValid;
            if (valid != isValid)
            {
                isValid = valid;
                if (IsValidChanged != null)
                {
                    IsValidChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Three boxes holding a vector in SI units, shown in the display unit of LabelQuantity: the
    /// common part of the position, orientation and inertia controls.
    /// </summary>
    public abstract class VectorControl : UserControl
    {
        readonly VectorBoxes boxes;

        internal VectorControl(string[] names, BuiltinQuantity quantity)
        {
            boxes = new VectorBoxes(this, names);
            boxes.ValueChanged += (s, e) => OnEvent(ValueChanged);
            boxes.IsValidChanged += (s, e) => OnEvent(IsValidChanged);
            boxes.Quantity = quantity;
        }

        public event EventHandler ValueChanged;

        public event EventHandler IsValidChanged;

        public Vector3 Value
        {
            get { return boxes.Value; }
            set { boxes.Value = value; }
        }

        public bool IsValid
        {
            get { return boxes.IsValid; }
        }

        public ErrorProvider ErrorProviderControl
        {
            set { boxes.ErrorProvider = value; }
        }

        public BuiltinQuantity LabelQuantity
        {
            set { boxes.Quantity = value; }
        }

        /// <summary>Kept as given; the value always has three components.</summary>
        public int NumTextBoxes { get; set; }

        public bool ReadOnly
        {
            set { boxes.ReadOnly = value; }
        }

        public bool ShowLabel
        {
            set { boxes.ShowLabel = value; }
        }

        public bool VerticalLayout
        {
            set { boxes.Vertical = value; }
        }

        void OnEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>A position (x, y, z) in SI units, shown in the display unit of LabelQuantity.</summary>
    public class PositionControl : VectorControl
    {
        public PositionControl()
            : base(new[] { "X", "Y", "Z" }, BuiltinQuantity.Length)
        {
        }

        /// <summary>The frame the values are given in; kept for the caller, who converts.</summary>
        public RefCoordSys RefCoordSys { get; set; }
    }

    /// <summary>An orientation as Euler ZYX angles (x, y, z) in radians, shown in display units.</summary>
    public class OrientationControl : VectorControl
    {
        public OrientationControl()
            : base(new[] { "RX", "RY", "RZ" }, BuiltinQuantity.Angle)
        {
        }

        /// <summary>Kept as given; the stand-in always shows Euler angles.</summary>
        public bool EnableModeChange { get; set; }

        /// <summary>Kept as given; the stand-in always shows Euler angles.</summary>
        public bool QuaternionMode { get; set; }
    }

    /// <summary>The principal moments of inertia (x, y, z) in kg m^2, shown in display units.</summary>
    public class InertiaControl : VectorControl
    {
        public InertiaControl()
            : base(new[] { "IX", "IY", "IZ" }, BuiltinQuantity.MassatLengthSquared)
        {
        }
    }

    /// <summary>A direction vector (x, y, z) without unit, after a caption.</summary>
    public class DirectionControl : UserControl
    {
        readonly VectorBoxes boxes;
        readonly Label caption = new Label();

        public DirectionControl()
        {
            boxes = new VectorBoxes(this, new[] { "X", "Y", "Z" });
            boxes.ValueChanged += (s, e) =>
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            };
            boxes.ShowLabel = false;
            caption.Dock = DockStyle.Left;
            caption.AutoSize = true;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.Visible = false;
            Controls.Add(caption);
        }

        public event EventHandler ValueChanged;

        public Vector3 Value
        {
            get { return boxes.Value; }
            set { boxes.Value = value; }
        }

        public string LabelText
        {
            set
            {
                caption.Text = value;
                caption.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public bool ReadOnly
        {
            set { boxes.ReadOnly = value; }
        }
    }

    /// <summary>
    /// Picks a station object of the valid types from a drop-down. The objects come from the
    /// drop-down scopes (a station: its components, their members, and its targets), or from the
    /// active station when no scope was added.
    /// </summary>
    public class ObjectSelectionControl : UserControl
    {
        readonly Label label = new Label();
        readonly ComboBox comboBox = new ComboBox();
        readonly List<Type> validTypes = new List<Type>();
        readonly List<ProjectObject> scopes = new List<ProjectObject>();
        ProjectObject selectedObject;
        string initialText = string.Empty;
        bool autoSelectNextControl;
        bool filling;

        public ObjectSelectionControl()
        {
            label.Dock = DockStyle.Left;
            label.AutoSize = true;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Visible = false;
            comboBox.Dock = DockStyle.Fill;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DropDown += (s, e) => FillItems();
            comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            Controls.Add(comboBox);
            Controls.Add(label);
            Size = new Size(200, comboBox.PreferredHeight);
            FillItems();
        }

        public event EventHandler SelectedObjectChanged;

        public string InitialText
        {
            set
            {
                initialText = value ?? string.Empty;
                FillItems();
            }
        }

        /// <summary>When true, focus moves on to the next control after the user picks an object.</summary>
        public bool AutoSelectNextControl
        {
            set { autoSelectNextControl = value; }
        }

        /// <summary>Kept as given.</summary>
        public object Filter { get; set; }

        public string LabelText
        {
            set
            {
                label.Text = value;
                label.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public bool ReadOnly
        {
            set { comboBox.Enabled = !value; }
        }

        public ProjectObject SelectedObject
        {
            get
            {
                return selectedObject;
            }
            set
            {
                if (selectedObject == value)
                {
                    return;
                }
                selectedObject = value;
                FillItems();
                OnSelectedObjectChanged();
            }
        }

        /// <summary>The objects the drop-down offers now.</summary>
        List<ProjectObject> FindCandidates()
        {
            var result = new List<ProjectObject>();
            var searched = new List<ProjectObject>(scopes);
            if (searched.Count == 0 && Station.ActiveStation != null)
            {
                searched.Add(Station.ActiveStation);
            }
            foreach (ProjectObject scope in searched)
            {
                var station = scope as Station;
                if (station != null)
                {
                    foreach (GraphicComponent component in station.GraphicComponents)
                    {
                        Collect(component, result);
                    }
                    foreach (ProjectObject target in station.Targets)
                    {
                        AddIfValid(target, result);
                    }
                }
                else
                {
                    var component = scope as GraphicComponent;
                    if (component != null)
                    {
                        Collect(component, result);
                    }
                }
            }
            return result;
        }

        public void AddValidType(Type type)
        {
            if (type != null && !validTypes.Contains(type))
            {
                validTypes.Add(type);
            }
        }

        public void AddDropDownScope(ProjectObject scope)
        {
            if (scope != null && !scopes.Contains(scope))
            {
                scopes.Add(scope);
            }
        }

        void Collect(GraphicComponent component, List<ProjectObject> result)
        {
            AddIfValid(component, result);
            var group = component as GraphicComponentGroup;
            if (group != null)
            {
                foreach (GraphicComponent member in group.GraphicComponents)
                {
                    Collect(member, result);
                }
            }
            var mechanism = component as Mechanism;
            if (mechanism != null)
            {
                foreach (GraphicComponent member in mechanism.GraphicComponents)
                {
                    Collect(member, result);
                }
            }
        }

        void AddIfValid(ProjectObject item, List<ProjectObject> result)
        {
            if (result.Contains(item))
            {
                return;
            }
            bool valid = validTypes.Count == 0;
            foreach (Type type in validTypes)
            {
                if (type.IsInstanceOfType(item))
                {
                    valid = true;
                }
            }
            if (valid)
            {
                result.Add(item);
            }
        }

        /// <summary>Lists the initial text (for no selection) and the candidates, and shows the selection.</summary>
        void FillItems()
        {
            filling = true;
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            var none = new Entry(null, initialText);
            comboBox.Items.Add(none);
            Entry selected = none;
            List<ProjectObject> candidates = FindCandidates();
            if (selectedObject != null && !candidates.Contains(selectedObject))
            {
                candidates.Insert(0, selectedObject);
            }
            foreach (ProjectObject item in candidates)
            {
                var entry = new Entry(item, item.Name);
                comboBox.Items.Add(entry);
                if (item == selectedObject)
                {
                    selected = entry;
                }
            }
            comboBox.SelectedItem = selected;
            comboBox.EndUpdate();
            filling = false;
        }

        void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filling)
            {
                return;
            }
            var entry = comboBox.SelectedItem as Entry;
            ProjectObject picked = entry == null ? null : entry.Item;
            if (picked == selectedObject)
            {
                return;
            }
            selectedObject = picked;
            OnSelectedObjectChanged();
            if (picked != null && autoSelectNextControl && Parent != null)
            {
                Parent.SelectNextControl(this, true, true, true, true);
            }
        }

        void OnSelectedObjectChanged()
        {
            if (SelectedObjectChanged != null)
            {
                SelectedObjectChanged(this, EventArgs.Empty);
            }
        }

        sealed class Entry
        {
            internal Entry(ProjectObject item, string text)
            {
                Item = item;
                Text = text;
            }

            internal ProjectObject Item { get; private set; }

            internal string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }

    /// <summary>Shows the display unit name of its quantity.</summary>
    public class UnitLabel : Control
    {
        public UnitLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(40, 16);
        }

        public BuiltinQuantity Quantity
        {
            set { Text = ABB.Robotics.RobotStudio.Quantity.GetBuiltinQuantity(value).ActiveMeasuringUnit.DisplayName; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
