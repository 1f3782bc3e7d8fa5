/*
 * A WinForms panel for creating or modifying a joint dependency, either as a constant factor on a
 * lead joint or as a variable formula. Changes to the joint combo box, the lead joint combo box,
 * the mode radio button, the factor box and the formula box each raise FinalizeChanged, so a host
 * can read CanBeFinalized again. The Dependency getter writes the control state into a
 * DependencyNode, and the setter loads a node back into the controls. SetFunctionError lets a
 * caller mark the formula text after its own check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;


namespace MechanismModeler
{
    internal class DependencyEditor : UserControl, IMechanismModelerForm
    {
        /// <summary>
        /// Raised through RaiseFinalizedChanged after any input changes. Subscribers can then read
        /// CanBeFinalized.
        /// </summary>
        public event EventHandler FinalizeChanged;
        /// <summary>
        /// Starts false and stays false until the joint selection handler has run. That handler
        /// sets it false while the chosen joint's name is already taken by another dependency.
        /// CanBeFinalized refuses while it is false.
        /// </summary>
        private bool _jointValid = false;
        /// <summary>
        /// Null while creating a new dependency. It becomes non-null once the setter loads a node
        /// or the getter runs. That switches TitleText to modify and lets the taken-name check skip
        /// the node's own joint.
        /// </summary>
        private DependencyNode _dependencyNode;
        #region Constructors
        /// <summary>
        /// The designer seeds each combo box with one string placeholder, so the joints are
        /// appended after it. Index 0 therefore selects the placeholder, and it exists even when
        /// availableJoints is empty.
        /// </summary>
        public DependencyEditor(JointNode[] availableJoints)
        {
            InitializeComponent();

            // populate list 
            comboBoxJoint.Items.AddRange(availableJoints);
            comboBoxLeadJoint.Items.AddRange(availableJoints);
            comboBoxJoint.SelectedIndex = 0;
            comboBoxLeadJoint.SelectedIndex = 0;

            // make sure the factor will only accept correct input
            numericUpDownFactor.TextChanged += NumericUpDownFactor_TextChanged;
        }

        /// <summary>
        /// Follows typed text before NumericUpDown commits it to Value, so Factor and
        /// FinalizeChanged track each keystroke. Text that does not parse as a decimal, such as a
        /// lone minus sign, leaves Factor unchanged.
        /// </summary>
        private void NumericUpDownFactor_TextChanged(object sender, EventArgs e)
        {
            decimal factor;
            if (decimal.TryParse(numericUpDownFactor.Text, out factor))
            {
                Factor = (double)factor;
                RaiseFinalizedChanged();
            }
        }
        #region Dependency
        /// <summary>
        /// Every read rewrites the stored node from the controls, so reading changes a node that
        /// was passed to the setter.
        /// </summary>
        public DependencyNode Dependency
        {
            get
            {
                if (_dependencyNode == null)
                {
                    // A joint must be selected here, because the DependencyNode constructor reads
                    // joint.Name.
                    _dependencyNode = new DependencyNode(SelectedJoint);
                }
                else
                {
                    // The node's Joint setter replaces the node's first child with an entry for
                    // the new joint.
                    _dependencyNode.Joint = SelectedJoint;
                }

                if (FactorMode)
                {
                    _dependencyNode.LeadJoint = SelectedLeadJoint;
                    _dependencyNode.Factor = Factor;
                    _dependencyNode.Function = null;
                    _dependencyNode.DependencyType = LimitType.Constant;
                }
                else
                {
                    // Assigning null removes the lead joint child that the LeadJoint setter
                    // appended, and it adds none.
                    _dependencyNode.LeadJoint = null;
                    _dependencyNode.Factor = 0;
                    _dependencyNode.Function = textBoxFormula.Text.Trim();
                    _dependencyNode.DependencyType = LimitType.Variable;                    
                }
                return _dependencyNode;
            }
            // Loads a node into the controls, and value must not be null. For a constant node the
            // radio buttons are left as they are.
            set
            {
                _dependencyNode = value;
                // The node is stored before the joint is selected. That way the selection handler
                // sees the node's own joint and does not flag its name as taken.
                SelectedJoint = _dependencyNode.Joint;

                if (_dependencyNode.DependencyType == LimitType.Constant)
                {
                    SelectedLeadJoint = _dependencyNode.LeadJoint;
                    // Assigning Value raises ValueChanged when the number differs, and that is how
                    // Factor picks up the loaded number.
                    numericUpDownFactor.Value = (decimal)_dependencyNode.Factor;
                }
                else
                {
                    // Checking the formula button unchecks its sibling in the same container. The
                    // factor button's CheckedChanged handler then swaps which inputs are enabled.
                    FactorMode = false;
                    textBoxFormula.Text = _dependencyNode.Function;
                }
            }
        }
        /// <summary>
        /// Validation starts over on each change: the handler clears the error, assumes the joint
        /// is valid, and only then looks for a name clash.
        /// </summary>
        private void comboBoxJoint_SelectedValueChanged(object sender, EventArgs e)
        {
            errorProviderDependency.SetError(comboBoxJoint, string.Empty);
            _jointValid = true;

            JointNode selectedJoint = SelectedJoint;
            if (selectedJoint != null)
            {
                //make sure that the selected name of the dialog are not taken
                if ((_dependencyNode == null || _dependencyNode.Joint != selectedJoint) && MechanismModelerControl.NameExists(selectedJoint.Name, typeof(DependencyNode)))
                {
                    errorProviderDependency.SetError(comboBoxJoint, MechanismModelerResource.DEPENDENCY_JOINT_TAKEN_ERROR);
                    _jointValid = false;
                }

                // remove initial entry made in order to see that something
                // is missing
                if (comboBoxJoint.Items[0] is string)
                {
                    comboBoxJoint.Items.RemoveAt(0);
                }
            }

            // Whether the lead joint is valid depends on the main joint, so it is checked again.
            // ValidateLeadJoint also raises FinalizeChanged.
            ValidateLeadJoint();
        }
        #endregion
        /// <summary>
        /// Example in factor mode with joint A, lead joint B and factor 0.5: the result is true.
        /// The result is false with lead joint A, no lead joint, or a factor that
        /// Globals.AlmostEquals treats as 0.
        /// </summary>
        public bool CanBeFinalized
        {
            get
            {
                JointNode selectedJoint = SelectedJoint;

                // the joint must be set
                if (selectedJoint == null || !_jointValid)
                {
                    return false;
                }

                if (FactorMode)
                {
                    JointNode selectedLeadJoint = SelectedLeadJoint;

                    // the lead joint must be set and shoudl not be the same joint as this one
                    // we also need a value for the factor
                    return selectedLeadJoint != null && selectedLeadJoint != selectedJoint && !Globals.AlmostEquals(Factor, 0);
                }
                else
                {
                    // we need at least a single character
                    return !string.IsNullOrEmpty(textBoxFormula.Text.Trim());
                }
            }
        }

        public string TitleText
        {
            get
            {
                // Reads _dependencyNode without creating it, so the title shows create until a
                // node is loaded or the getter has run once.
                return string.Format(MechanismModelerResource.TITLE_DEPENDENCY, _dependencyNode == null ? MechanismModelerResource.CREATE : MechanismModelerResource.MODIFY);
            }
        }

        #region Properties
        private JointNode SelectedJoint
        {
            get
            {
                return comboBoxJoint.SelectedItem as JointNode;
            }
            set
            {
                comboBoxJoint.SelectedItem = value;
            }
        }
        private JointNode SelectedLeadJoint
        {
            get
            {
                return comboBoxLeadJoint.SelectedItem as JointNode;
            }
            set
            {
                comboBoxLeadJoint.SelectedItem = value;
            }
        }
        /// <summary>
        /// The getter reads the factor button. The setter writes only the formula button, and the
        /// paired radio buttons handle the factor button.
        /// </summary>
        private bool FactorMode
        {
            get
            {
                return radioButtonFactor.Checked;
            }
            set
            {
                radioButtonFormula.Checked = !value;
            }
        }
        /// <summary>
        /// A double copy of the factor box, kept up to date by its ValueChanged and TextChanged
        /// handlers. It starts at 0, which CanBeFinalized rejects in factor mode.
        /// </summary>
        private double Factor { get; set; }
        #endregion

        /// <summary>
        /// Only shows an error icon and message on the formula box. The decision that the formula
        /// is invalid is made by the caller.
        /// </summary>
        public void SetFunctionError()
        {
            errorProviderDependency.SetError(textBoxFormula, MechanismModelerResource.FORMULA_NOT_VALID);
        }
        /// <summary>
        /// This is the only mode handler wired up, and it fires on both check and uncheck of the
        /// factor button. It enables either the factor group or the formula box, never both.
        /// </summary>
        private void radioButtonFactor_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxFactor.Enabled = FactorMode;
            textBoxFormula.Enabled = !FactorMode;

            ValidateLeadJoint();
            RaiseFinalizedChanged();
        }
        private void textBoxFormula_TextChanged(object sender, EventArgs e)
        {
            RaiseFinalizedChanged();
        }
        /// <summary>
        /// The null check keeps the placeholder while the placeholder itself is the selection.
        /// </summary>
        private void comboBoxLeadJoint_SelectedValueChanged(object sender, EventArgs e)
        {
            // remove initial entry made in order to see that something
            // is missing
            if (SelectedLeadJoint != null && comboBoxLeadJoint.Items[0] is string)
            {
                comboBoxLeadJoint.Items.RemoveAt(0);
            }
            ValidateLeadJoint();
        }
        /// <summary>
        /// Only factor mode checks the lead joint. In formula mode the error is just cleared. A
        /// missing selection is not flagged here, because CanBeFinalized rejects it instead.
        /// </summary>
        private void ValidateLeadJoint()
        {
            errorProviderDependency.SetError(comboBoxLeadJoint, string.Empty);

            if (FactorMode)
            {
                JointNode selectedJoint = SelectedJoint;
                JointNode leadJoint = SelectedLeadJoint;

                if (selectedJoint == null || leadJoint == null)
                {
                    return;
                }

                if (selectedJoint == leadJoint)
                {
                    errorProviderDependency.SetError(comboBoxLeadJoint, MechanismModelerResource.DEPENDENCY_SAME_JOINTS_ERROR);
                }
            }

            RaiseFinalizedChanged();
        }

        private void numericUpDownFactor_ValueChanged(object sender, EventArgs e)
        {
            Factor = (double)numericUpDownFactor.Value;

            RaiseFinalizedChanged();
        }

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        private void RaiseFinalizedChanged()
        {
            if (FinalizeChanged != null)
            {
                FinalizeChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Component Designer generated code
        private IContainer components;
        private Label labelJoint;
        private ComboBox comboBoxJoint;
        private RadioButton radioButtonFactor;
        private RadioButton radioButtonFormula;
        private GroupBox groupBoxFactor;
        private ComboBox comboBoxLeadJoint;
        private Label labelLeadJoint;
        private TextBox textBoxFormula;
        private ErrorProvider errorProviderDependency;
        private Label labelFactor;
        private NumericUpDown numericUpDownFactor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. The combo boxes are DropDownList, so only listed items can be
        /// chosen. The factor box shows two decimal places, and factor mode is checked by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DependencyEditor));
            this.labelJoint = new Label();
            this.comboBoxJoint = new ComboBox();
            this.radioButtonFactor = new RadioButton();
            this.radioButtonFormula = new RadioButton();
            this.groupBoxFactor = new GroupBox();
            this.labelLeadJoint = new Label();
            this.comboBoxLeadJoint = new ComboBox();
            this.textBoxFormula = new TextBox();
            this.errorProviderDependency = new ErrorProvider(this.components);
            this.labelFactor = new Label();
            this.numericUpDownFactor = new NumericUpDown();
            this.groupBoxFactor.SuspendLayout();
            ((ISupportInitialize)(this.errorProviderDependency)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // labelJoint
            // 
            resources.ApplyResources(this.labelJoint, "labelJoint");
            this.labelJoint.Name = "labelJoint";
            // 
            // comboBoxJoint
            // 
            this.comboBoxJoint.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxJoint.FormattingEnabled = true;
            this.comboBoxJoint.Items.AddRange(new object[] {
            resources.GetString("comboBoxJoint.Items")});
            resources.ApplyResources(this.comboBoxJoint, "comboBoxJoint");
            this.comboBoxJoint.Name = "comboBoxJoint";
            this.comboBoxJoint.SelectedValueChanged += new EventHandler(this.comboBoxJoint_SelectedValueChanged);
            // 
            // radioButtonFactor
            // 
            resources.ApplyResources(this.radioButtonFactor, "radioButtonFactor");
            this.radioButtonFactor.Checked = true;
            this.radioButtonFactor.Name = "radioButtonFactor";
            this.radioButtonFactor.TabStop = true;
            this.radioButtonFactor.UseVisualStyleBackColor = true;
            this.radioButtonFactor.CheckedChanged += new EventHandler(this.radioButtonFactor_CheckedChanged);
            // 
            // radioButtonFormula
            // 
            resources.ApplyResources(this.radioButtonFormula, "radioButtonFormula");
            this.radioButtonFormula.Name = "radioButtonFormula";
            this.radioButtonFormula.UseVisualStyleBackColor = true;
            // 
            // groupBoxFactor
            // 
            this.groupBoxFactor.Controls.Add(this.labelFactor);
            this.groupBoxFactor.Controls.Add(this.numericUpDownFactor);
            this.groupBoxFactor.Controls.Add(this.labelLeadJoint);
            this.groupBoxFactor.Controls.Add(this.comboBoxLeadJoint);
            resources.ApplyResources(this.groupBoxFactor, "groupBoxFactor");
            this.groupBoxFactor.Name = "groupBoxFactor";
            this.groupBoxFactor.TabStop = false;
            // 
            // labelLeadJoint
            // 
            resources.ApplyResources(this.labelLeadJoint, "labelLeadJoint");
            this.labelLeadJoint.Name = "labelLeadJoint";
            // 
            // comboBoxLeadJoint
            // 
            this.comboBoxLeadJoint.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLeadJoint.FormattingEnabled = true;
            this.comboBoxLeadJoint.Items.AddRange(new object[] {
            resources.GetString("comboBoxLeadJoint.Items")});
            resources.ApplyResources(this.comboBoxLeadJoint, "comboBoxLeadJoint");
            this.comboBoxLeadJoint.Name = "comboBoxLeadJoint";
            this.comboBoxLeadJoint.SelectedValueChanged += new EventHandler(this.comboBoxLeadJoint_SelectedValueChanged);
            // 
            // textBoxFormula
            // 
            resources.ApplyResources(this.textBoxFormula, "textBoxFormula");
            this.errorProviderDependency.SetIconAlignment(this.textBoxFormula, ((ErrorIconAlignment)(resources.GetObject("textBoxFormula.IconAlignment"))));
            this.textBoxFormula.Name = "textBoxFormula";
            this.textBoxFormula.TextChanged += new EventHandler(this.textBoxFormula_TextChanged);
            // 
            // errorProviderDependency
            // 
            this.errorProviderDependency.ContainerControl = this;
            // 
            // labelFactor
            // 
            resources.ApplyResources(this.labelFactor, "labelFactor");
            this.labelFactor.Name = "labelFactor";
            // 
            // numericUpDownFactor
            // 
            this.numericUpDownFactor.DecimalPlaces = 2;
            this.numericUpDownFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericUpDownFactor, "numericUpDownFactor");
            this.numericUpDownFactor.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.numericUpDownFactor.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.numericUpDownFactor.Name = "numericUpDownFactor";
            this.numericUpDownFactor.ValueChanged += new EventHandler(this.numericUpDownFactor_ValueChanged);
            // 
            // DependencyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.textBoxFormula);
            this.Controls.Add(this.groupBoxFactor);
            this.Controls.Add(this.radioButtonFormula);
            this.Controls.Add(this.radioButtonFactor);
            this.Controls.Add(this.comboBoxJoint);
            this.Controls.Add(this.labelJoint);
            this.Name = "DependencyEditor";
            this.groupBoxFactor.ResumeLayout(false);
            this.groupBoxFactor.PerformLayout();
            ((ISupportInitialize)(this.errorProviderDependency)).EndInit();
            ((ISupportInitialize)(this.numericUpDownFactor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
