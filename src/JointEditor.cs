/*
 * A WinForms panel for creating or editing a mechanism joint between two links: its name, parent
 * and child link, joint type (rotational, prismatic or four-bar), axis points and motion limits.
 * Almost every input handler ends in SetFinalizeMode, which raises FinalizeChanged so the host can
 * re-query CanBeFinalized, then re-enables or disables the jog slider. The Joint getter copies the
 * form state into a JointNode, and the setter fills the form from one. While the form is open it
 * draws temporary axis lines and highlights the child link's components, and it removes both on
 * dispose. Jogging moves the child link's components inside an undo step opened on BeginDrag and
 * cancelled on EndDrag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using System.Windows.Media;
using ABBInternal.GUISupport;
using System.Windows.Media.Media3D;
using ABB.Robotics.RobotStudio.Environment;
using Controls = System.Windows.Controls;
using System.Linq;
using Media = System.Windows.Media;

namespace MechanismModeler {

    /// <summary>
    /// The host reads TitleText, CanBeFinalized and Joint through this control and listens to
    /// FinalizeChanged to know when to check the state again.
    /// </summary>
    class JointEditor : UserControl, IMechanismModelerForm
    {
        /// <summary>
        /// The slider value last applied during a drag. BeginDrag resets it to 0 so each
        /// ValueChanged applies only the difference; readings of 0.1 then 0.3 give steps of 0.1 and
        /// 0.2.
        /// </summary>
        private double _oldSliderValue;
        private JointNode _jointNode;
        /// <summary>
        /// The components highlighted for the selected child link, kept so the highlight can be
        /// undone when the selection changes or the control is disposed.
        /// </summary>
        private GraphicComponent [] _highLightedChildLinkComponents;
        /// <summary>
        /// The control height with the variable-limit group visible; the limit-type handler shrinks
        /// the height relative to this value.
        /// </summary>
        private int _originalHeight;
        /// <summary>
        /// Set while JointAxisPositionControlChanged writes the direction control, so that
        /// jointAxisDirection_ValueChanged does not write the second point back and start the
        /// handler chain again.
        /// </summary>
        private bool _isUpdatingDirection;

        /// <summary>
        /// The temporary axis lines now drawn. They are deleted and rebuilt on every axis or pivot
        /// position change.
        /// </summary>
        private List<TemporaryGraphic> _tmpGfx = new List<TemporaryGraphic>();

        /// <summary>
        /// Raised whenever an input changes that may alter CanBeFinalized.
        /// </summary>
        public event EventHandler FinalizeChanged;

        /// <summary>
        /// The same availableLinks array fills all four link selectors. A suggested parent is
        /// preselected and is locked when it is the base link, and the child defaults to the link
        /// after it in the list.
        /// </summary>
        internal JointEditor(LinkNode[] availableLinks, LinkNode suggestedParentLink)
        {
            InitializeComponent();

            // The axis points are entered and shown in this single UCS reference system;
            // ToRefCoord and FromRefCoord convert against it.
            refCoordSys1.Items.Add(new UcsRefCoordSys("UCS"));
            refCoordSys1.Current = refCoordSys1.Items[0];
            positionControlFirstPoint.RefCoordSys = refCoordSys1;
            positionControlSecondPoint.RefCoordSys = refCoordSys1;

            // Angle quantities and ±π limits match the rotational radio button, which the designer
            // checks by default.
            sliderExJogJoint.Quantity = Quantity.Angle;
            numericTextBoxLimitMax.Value = Math.PI;
            numericTextBoxLimitMin.Value = -Math.PI;
            numericTextBoxPoint.MaxValue = Math.PI;
            numericTextBoxPoint.MinValue = -Math.PI;
            numericTextBoxPoint.Quantity = BuiltinQuantity.Angle;
            numericTextBoxPoint.Value = 0;
            // Hides the four-bar panel and moves the bottom panel up by its height if it was
            // visible. This must run before _originalHeight is read.
            ToggleFourBarUI(false);

            // Captured before the next line, because selecting index 0 fires
            // comboBoxLimitType_SelectedIndexChanged, which shrinks the height relative to this
            // value.
            _originalHeight = this.Height;
            comboBoxLimitType.SelectedIndex = 0;

            comboBoxParentLink.Items.AddRange(availableLinks);
            comboBoxChildLink.Items.AddRange(availableLinks);
            _rockerLinkSelector.Items.AddRange(availableLinks);
            _crankLinkSelector.Items.AddRange(availableLinks);

            // With no suggestion nothing is preselected and the parent selector stays editable.
            if (suggestedParentLink == null)
                return;
            this.SelectedParentLink = suggestedParentLink;
            // A base link as parent cannot be changed by the user.
            this.comboBoxParentLink.Enabled = !suggestedParentLink.BaseLink;
            
            // For a parent at index 2 of 5 links, the child becomes index 3. If the parent is the
            // last link, the child stays unselected.
            int indexNextLink = this.comboBoxParentLink.SelectedIndex + 1;

            if (indexNextLink < availableLinks.Length)
            {
                this.comboBoxChildLink.SelectedIndex = indexNextLink;
            }
        }

        #region public interface

        public string TitleText
        {
            get
            {
                // Shows the CREATE wording until a JointNode exists (a new joint), and MODIFY once
                // one has been set or built.
                return string.Format(MechanismModelerResource.TITLE_JOINT, _jointNode == null ? MechanismModelerResource.CREATE : MechanismModelerResource.MODIFY);
            }
        }
        public bool CanBeFinalized
        {
            get
            {
                // The non-short-circuit & evaluates all five checks, so each one sets or clears
                // its own error icon even when an earlier check has already failed.
                return LinksValid & IsJointNameValid & AreVariableLimitPointsValid & JointParametersValid & AreFourBarJointPositionsValid;
            }
        }

        /// <summary>
        /// Reading this creates _jointNode on the first call and then updates that same instance.
        /// After the first read, TitleText reports modify and IsJointNameValid skips the
        /// duplicate-name check for the unchanged name.
        /// </summary>
        internal JointNode Joint
        {
            get
            {

                string jointName = textBoxJointName.Text.Trim();
                if (_jointNode == null)
                    _jointNode = new JointNode(jointName);
                else
                {
                    _jointNode.Text = jointName;
                    _jointNode.Name = jointName;
                }
               
                _jointNode.ParentLink = SelectedParentLink;
                _jointNode.ChildLink = SelectedChildLink;
                _jointNode.ModelerJointType = ModelerJointType;
                _jointNode.IsActive = checkBoxActive.Checked;
                // The positions are stored in global coordinates, converted from the UCS values
                // shown in the controls.
                _jointNode.StartVector = FromRefCoord(positionControlFirstPoint.Value);
                _jointNode.EndVector = FromRefCoord(positionControlSecondPoint.Value);
                // FourBar joint specific
                if (ModelerJointType == ModelerJointType.FourBar)
                {
                    _jointNode.CrankLink = (LinkNode)_crankLinkSelector.SelectedItem;
                    _jointNode.RockerLink = (LinkNode)_rockerLinkSelector.SelectedItem;
                }
                _jointNode.CrankChildPosition = FromRefCoord(_crankChildPositionControl.Value);
                _jointNode.ParentRockerPosition = FromRefCoord(_parentRockerPostionControl.Value);
                _jointNode.RockerChildPosition = FromRefCoord(_rockerChildPositionControl.Value);
                

                // A fresh Limits object is built on each read. For LimitType.No, Max, Min and
                // Points keep the Limits defaults.
                Limits limits = new Limits();
                limits.LimitType = SelectedLimitType;
                if (limits.LimitType != LimitType.No)
                {
                    limits.Max = numericTextBoxLimitMax.Value;
                    limits.Min = numericTextBoxLimitMin.Value;

                    if (limits.LimitType == LimitType.Variable)
                    {
                        // Each list entry holds its value in SI units (radians or length), so the
                        // stored points need no conversion.
                        List<double> points = new List<double>(listBoxPoints.Items.Count);
                        foreach (QuantityDouble  qd in listBoxPoints.Items)
                            points.Add(qd.Value);

                        limits.Points = points.ToArray();
                    }
                }

                _jointNode.Limits = limits;

                return _jointNode;
            }
            // The value and its ParentLink must be non-null, since BaseLink is read from the
            // parent. Setting ModelerJointType can fire JointTypeChanged, which clears the points
            // and resets the limits, so the limits are applied after it.
            set
            {
                _jointNode = value;

                textBoxJointName.Text = _jointNode.Name;
                SelectedParentLink = _jointNode.ParentLink;
                this.comboBoxParentLink.Enabled = !_jointNode.ParentLink.BaseLink;
                SelectedChildLink = _jointNode.ChildLink;
                ModelerJointType = _jointNode.ModelerJointType;
                checkBoxActive.Checked = _jointNode.IsActive;
                positionControlFirstPoint.Value = ToRefCoord(_jointNode.StartVector);
                positionControlSecondPoint.Value = ToRefCoord(_jointNode.EndVector);
                _crankLinkSelector.SelectedItem = _jointNode.CrankLink;
                _rockerLinkSelector.SelectedItem = _jointNode.RockerLink;
                _crankChildPositionControl.Value = ToRefCoord(_jointNode.CrankChildPosition);
                _parentRockerPostionControl.Value = ToRefCoord(_jointNode.ParentRockerPosition);
                _rockerChildPositionControl.Value = ToRefCoord(_jointNode.RockerChildPosition);

                Limits limits = _jointNode.Limits;
                SelectedLimitType = limits.LimitType;
                // With no limits the limit boxes keep the values the type change gave them.
                if (limits.LimitType == LimitType.No)
                    return;
                numericTextBoxLimitMax.Value = limits.Max;
                numericTextBoxLimitMin.Value = limits.Min;

                if (limits.LimitType == LimitType.Constant)
                    return;

                // Batches the redraw while the stored points are appended.
                listBoxPoints.BeginUpdate();

                foreach (double val in limits.Points)
                    listBoxPoints.Items.Add(new QuantityDouble(val, ModelerJointType == ModelerJointType.Rotational || ModelerJointType == ModelerJointType.FourBar));
                listBoxPoints.EndUpdate();
            }
        }
        /// <summary>
        /// The suggested name is selected and focused so that typing replaces it at once.
        /// </summary>
        internal string SuggestedJointName
        {
            set
            {
                textBoxJointName.Text = value;
                textBoxJointName.SelectAll();
                textBoxJointName.Focus();
            }
        }
        /// <summary>
        /// Needs a child link, max not below min, and two valid, distinct axis points. The parent
        /// is checked in LinksValid.
        /// </summary>
        bool JointParametersValid
        {
            get
            {
                Vector3 axisVector;
                double min = numericTextBoxLimitMin.Value;
                double max = numericTextBoxLimitMax.Value;

                return SelectedChildLink != null && max >= min && TryGetAxisVector(out axisVector);
            }
        }
        /// <summary>
        /// Checks the name syntax first, then its uniqueness. The uniqueness check is skipped when
        /// the name equals the name of the joint being edited, so keeping a name is not reported as
        /// taken.
        /// </summary>
        bool IsJointNameValid
        {
            get
            {
                string jointName = textBoxJointName.Text.Trim();

                if (!MechanismModelerHelper.MechanismItemNameValid(jointName))
                {
                    errorProviderJoint.SetError(textBoxJointName, MechanismModelerResource.INVALID_NAME);
                    return false;
                }

                if (_jointNode == null || _jointNode.Name != jointName)
                {
                    if (MechanismModelerControl.NameExists(jointName, typeof(JointNode)))
                    {
                        errorProviderJoint.SetError(textBoxJointName, MechanismModelerResource.JOINT_NAME_TAKEN_ERROR);
                        return false;
                    }
                }

                errorProviderJoint.SetError(textBoxJointName, String.Empty);
                return true;
            }
        }
        /// <summary>
        /// Maps combo indices 0 to Constant, 1 to Variable and anything else to No. This order must
        /// match the item order loaded from resources.
        /// </summary>
        LimitType SelectedLimitType
        {
            get
            {
                switch (comboBoxLimitType.SelectedIndex)
                {
                case 0:
                    return LimitType.Constant;
                case 1:
                    return LimitType.Variable;
                default:
                    return LimitType.No;
                }
            }
            set
            {
                int index;
                switch (value)
                {
                case LimitType.Constant:
                    index = 0;
                    break;
                case LimitType.Variable:
                    index = 1;
                    break;
                default:
                    index = 2;
                    break;
                }
                comboBoxLimitType.SelectedIndex = index;
            }
        }
        /// <summary>
        /// 'as' gives null when nothing is selected; the validity checks rely on this.
        /// </summary>
        LinkNode SelectedParentLink
        {
            get
            {
                return comboBoxParentLink.SelectedItem as LinkNode;
            }
            set
            {
                comboBoxParentLink.SelectedItem = value;
            }
        }
        LinkNode SelectedChildLink
        {
            get
            {
                return comboBoxChildLink.SelectedItem as LinkNode;
            }
            set
            {
                comboBoxChildLink.SelectedItem = value;
            }
        }
        LinkNode SelectedCrankLink
        {
            get { return _crankLinkSelector.SelectedItem as LinkNode; }
            set { _crankLinkSelector.SelectedItem = value; }
        }
        LinkNode SelectedRockerLink
        {
            get { return _rockerLinkSelector.SelectedItem as LinkNode; }
            set { _rockerLinkSelector.SelectedItem = value; }
        }

        #region private helper methods
        /// <summary>
        /// Deletes every temporary line from the view and empties the list so the next draw starts
        /// fresh.
        /// </summary>
        void RemoveGraphicalAxisLine()
        {
            if (_tmpGfx == null || _tmpGfx.Count == 0)
                return;
            foreach(var tmp in _tmpGfx)
            {
                tmp.Delete();
            }
            _tmpGfx.Clear();
        }
        /// <summary>
        /// Wraps the point in a matrix, applies the inverse of the UCS global matrix and returns
        /// the resulting translation, turning a global point into UCS coordinates. With a UCS
        /// shifted by (1,0,0) and no rotation, global (3,0,0) becomes (2,0,0).
        /// </summary>
        Vector3 ToRefCoord(Vector3 vector)
        {
            Matrix4 m = new Matrix4(vector);
            Matrix4 rm = refCoordSys1.Current.Transform.GlobalMatrix.Inverse() * m;
            return rm.Translation;
        }
        /// <summary>
        /// The inverse of ToRefCoord: applies the UCS global matrix, so (2,0,0) in that UCS becomes
        /// global (3,0,0).
        /// </summary>
        Vector3 FromRefCoord(Vector3 vector)
        {
            Matrix4 m = new Matrix4(vector);
            Matrix4 gm = refCoordSys1.Current.Transform.GlobalMatrix* m;
            return gm.Translation;
        }
      
        /// <summary>
        /// Read from the radio buttons. The setter throws ArgumentException for Undefined or any
        /// value other than the three joint types.
        /// </summary>
        ModelerJointType ModelerJointType
        {
            get
            {
                if (radioButtonRotational.Checked)
                    return ModelerJointType.Rotational;
                else if (radioButtonPrismatic.Checked)
                    return ModelerJointType.Prismatic;
                else if (_radioButtonFourBar.Checked)
                    return ModelerJointType.FourBar;
                return ModelerJointType.Undefined;
            }
            set
            {
                switch (value)
                {
                    case ModelerJointType.Rotational:
                        radioButtonRotational.Checked = true;
                        break;
                    case ModelerJointType.Prismatic:
                        radioButtonPrismatic.Checked = true;
                        break;
                    case ModelerJointType.FourBar:
                        _radioButtonFourBar.Checked = true;
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Writes Enabled only when it differs from the current value.
        /// </summary>
        public bool EnableFourBarJoint {
            get { return _radioButtonFourBar.Enabled; }
            set {
                if (value != _radioButtonFourBar.Enabled)
                    _radioButtonFourBar.Enabled = value;
            }
        }

        /// <summary>
        /// Notifies the host first, then refreshes the slider, which depends on the same inputs.
        /// </summary>
        void SetFinalizeMode()
        {
            if (FinalizeChanged != null)
                FinalizeChanged(this, EventArgs.Empty);
            UpdateJogJointSlider();
        }

        /// <summary>
        /// Returns a unit axis in global coordinates, or false when either point control is invalid
        /// or the points coincide. First (0,0,0) and second (0,0,2) give (0,0,1).
        /// </summary>
        bool TryGetAxisVector(out Vector3 axisVector)
        {
            axisVector = new Vector3();

            if (!positionControlFirstPoint.IsValid || !positionControlSecondPoint.IsValid)
                return false;

            axisVector = FromRefCoord(positionControlSecondPoint.Value) - FromRefCoord(positionControlFirstPoint.Value);
            if (axisVector.AlmostEquals(Vector3.ZeroVector))
                return false;
            axisVector.Normalize();
            return true;
        }
        #endregion private helper methods
        #endregion public interface

        #region event handlers

        /// <summary>
        /// Shared by the two axis point controls (on value and validity changes) and by the three
        /// four-bar pivot controls. Old lines are always removed before new ones are drawn, so
        /// lines never pile up.
        /// </summary>
        void JointAxisPositionControlChanged(object sender, EventArgs e)
        {
            SetFinalizeMode();
            RemoveGraphicalAxisLine();
            _isUpdatingDirection = true;
            // The direction control shows second minus first in UCS terms. The guard flag stops
            // its change handler from moving the second point.
            jointAxisDirection.Value = positionControlSecondPoint.Value - positionControlFirstPoint.Value;
            _isUpdatingDirection = false;
            Vector3 axis;
            if (TryGetAxisVector(out axis))
            {
                // The main axis line receives the current limits and whether the joint rotates.
                _tmpGfx.Add(MechanismModelerHelper.CreateGraphicalJointAxisLine(axis, this.FromRefCoord(positionControlFirstPoint.Value), this.FromRefCoord(positionControlSecondPoint.Value),
                    numericTextBoxLimitMax.Value, numericTextBoxLimitMin.Value,
                    ModelerJointType == ModelerJointType.Rotational || ModelerJointType == ModelerJointType.FourBar));

                // For four-bar joints, one extra line is drawn at each of the three pivots,
                // running from the pivot to the pivot plus the unit axis, with 1 and 0 passed as
                // the limit values.
                if (ModelerJointType == ModelerJointType.FourBar)
                {
                    _tmpGfx.Add(MechanismModelerHelper.CreateGraphicalJointAxisLine(axis, this.FromRefCoord(_parentRockerPostionControl.Value), this.FromRefCoord(_parentRockerPostionControl.Value + axis),
                    1, 0, true));
                    _tmpGfx.Add(MechanismModelerHelper.CreateGraphicalJointAxisLine(axis, this.FromRefCoord(_rockerChildPositionControl.Value), this.FromRefCoord(_rockerChildPositionControl.Value + axis),
                    1, 0, true));
                    _tmpGfx.Add(MechanismModelerHelper.CreateGraphicalJointAxisLine(axis, this.FromRefCoord(_crankChildPositionControl.Value), this.FromRefCoord(_crankChildPositionControl.Value+axis),
                    1, 0, true));

                }
            }
        }

        /// <summary>
        /// Wired to all three radio buttons' CheckedChanged, so it runs for both the button being
        /// cleared and the button being checked. Points are cleared because their units may change.
        /// The limits reset to ±π for angular types and ±1 for prismatic.
        /// </summary>
        void JointTypeChanged(object sender, EventArgs e)
        {
            listBoxPoints.Items.Clear();
            ToggleFourBarUI(ModelerJointType == ModelerJointType.FourBar);

            if (ModelerJointType == ModelerJointType.Rotational ||  ModelerJointType == ModelerJointType.FourBar)
            {
                sliderExJogJoint.Quantity = Quantity.Angle;
                numericTextBoxLimitMax.Quantity = BuiltinQuantity.Angle;
                numericTextBoxLimitMin.Quantity = BuiltinQuantity.Angle;
                numericTextBoxLimitMax.Value = Math.PI;
                numericTextBoxLimitMin.Value = -Math.PI;

                numericTextBoxPoint.Quantity = BuiltinQuantity.Angle;
                numericTextBoxPoint.Value = 0;
            }
            else
            {
                
                sliderExJogJoint.Quantity = Quantity.Length;
                numericTextBoxLimitMax.Quantity = BuiltinQuantity.Length;
                numericTextBoxLimitMin.Quantity = BuiltinQuantity.Length;
                numericTextBoxLimitMax.Value = 1;
                numericTextBoxLimitMin.Value = -1;

                numericTextBoxPoint.Quantity = BuiltinQuantity.Length;
                numericTextBoxPoint.Value = 0;

                SetFinalizeMode();
            }
        }

        /// <summary>
        /// The Visible checks make repeated calls harmless: the bottom panel moves by the panel
        /// height only when visibility actually changes. The WPF illustration is created once, on
        /// the first show.
        /// </summary>
        private void ToggleFourBarUI(bool show)
        {
            if(show && !_fourBarPanel.Visible)
            {
                var off = _bottomPanel.Location;
                off.Y += _fourBarPanel.Height;
                _bottomPanel.Location = off;
                _fourBarPanel.Show();
                if (elementHost1.Child == null)
                {
                   elementHost1.Child = new FourBarIllustration();
                }

            }
            else if(!show && _fourBarPanel.Visible)
            {
                _fourBarPanel.Hide();

                var off = _bottomPanel.Location;
                off.Y -= _fourBarPanel.Height;
                _bottomPanel.Location = off;
            }
            // Four-bar joints are always active, so the checkbox is forced on and locked. Other
            // types unlock it and leave its state as it is.
            if (ModelerJointType == ModelerJointType.FourBar)
            {
                checkBoxActive.Checked = true;
                checkBoxActive.Enabled = false;
            }
            else
            {
                checkBoxActive.Enabled = true;
            }


            UpdateJogJointSlider();
        }

        /// <summary>
        /// Jogging needs valid joint parameters and is never offered for four-bar joints, whose
        /// ValueChanged handler does nothing.
        /// </summary>
        private void UpdateJogJointSlider() {
            sliderExJogJoint.Enabled = JointParametersValid && ModelerJointType != ModelerJointType.FourBar;
        }

        /// <summary>
        /// The max limit bounds the slider and the entry box for variable-limit points.
        /// numericTextBoxLimitMin_ValueChanged mirrors this for the minimum.
        /// </summary>
        void numericTextBoxLimitMax_ValueChanged(object sender, EventArgs e)
        {
            double limitMax = numericTextBoxLimitMax.Value;
            sliderExJogJoint.OuterMaxLimit = limitMax;
            sliderExJogJoint.InnerMaxLimit = limitMax;
            numericTextBoxPoint.MaxValue = limitMax;

            SetFinalizeMode();
        }

        /// <summary>
        /// Clears the list error first. The check passes whenever the variable group is hidden,
        /// which means the type is not Variable. Fewer than two points fail without an error icon.
        /// With limits ±π, a point of 4 sets VARIABLE_LIMITS_ERROR.
        /// </summary>
        bool AreVariableLimitPointsValid
        {
            get
            {
                errorProviderJoint.SetError(listBoxPoints, String.Empty);

                if (!groupBoxVariableLimits.Visible)
                    return true;
                
                if (listBoxPoints.Items.Count < 2)
                    return false;

                double max = numericTextBoxLimitMax.Value;
                double min = numericTextBoxLimitMin.Value;
                foreach (QuantityDouble qd in listBoxPoints.Items)

                    if (qd.Value > max || qd.Value < min)
                    {
                        errorProviderJoint.SetError(listBoxPoints, MechanismModelerResource.VARIABLE_LIMITS_ERROR);
                        return false;
                    }

                return true;
            }
        }

        /// <summary>
        /// Projects the three pivots onto the plane through the first axis point, normal to the
        /// axis, taking them relative to that point. All three cross products must not point
        /// against the normal. For normal z, crank (1,0,0), rocker (0,1,0) and parent pivot
        /// (-1,0.1,0) pass; swapping crank and rocker makes the first product negative. Collinear
        /// points give zero products and pass.
        /// </summary>
        bool AreFourBarJointPositionsValid
        {
            get
            {
                if (!_radioButtonFourBar.Checked)
                    return true;
                var valid = true;
                var origin = positionControlFirstPoint.Value;
                var normal = positionControlSecondPoint.Value - origin;
                var plane = new ABB.Robotics.Math.Plane(normal, origin);
                var parentRocker = plane.ProjectPoint(_parentRockerPostionControl.Value);
                var rockerEnd = plane.ProjectPoint(_rockerChildPositionControl.Value);
                var crankEnd = plane.ProjectPoint(_crankChildPositionControl.Value) - origin;
                var rockerEnd2D = rockerEnd - origin;
                var parentRocker2D = parentRocker - origin;

                var planNormC = crankEnd.Cross(rockerEnd2D);
                var planNormR = rockerEnd2D.Cross(parentRocker2D);
                var planNormCR = crankEnd.Cross(parentRocker2D);

                // check direction should then be the same for all
                if ((planNormC.Dot(normal) < 0) || (planNormR.Dot(normal) < 0) || (planNormCR.Dot(normal) < 0))
                {
                    valid = false;
                    errorProviderJoint.SetError(_radioButtonFourBar, MechanismModelerResource.FourBarInvalidJointPos);
                }
                else
                {
                    errorProviderJoint.SetError(_radioButtonFourBar, null);
                }
                return valid;


            }
        }

        void numericTextBoxLimitMin_ValueChanged(object sender, EventArgs e)
        {
            double limitMin = numericTextBoxLimitMin.Value;
            sliderExJogJoint.OuterMinLimit = limitMin;
            sliderExJogJoint.InnerMinLimit = limitMin;
            numericTextBoxPoint.MinValue = limitMin;

            SetFinalizeMode();
        }

        /// <summary>
        /// Shared by the parent, crank and rocker selectors; the child selector has its own handler
        /// because it also highlights.
        /// </summary>
        void LinkComboBoxChanged(object sender, EventArgs e)
        {
            this.SetFinalizeMode();
        }

        /// <summary>
        /// Removes the old highlight before storing and highlighting the new child's components.
        /// </summary>
        private void comboBoxChildLink_SelectedValueChanged(object sender, EventArgs e)
        {
            HighLightChildLink(false);
            LinkNode childLink = SelectedChildLink;
            if (childLink != null)
            {
                _highLightedChildLinkComponents = childLink.Components;
                HighLightChildLink(true);
            }
            SetFinalizeMode();
        }

        /// <summary>
        /// Unhighlighting also drops the stored array, so a second call with false does nothing.
        /// </summary>
        void HighLightChildLink(bool enable)
        {
            if (_highLightedChildLinkComponents == null)
                return;
            foreach (GraphicComponent comp in _highLightedChildLinkComponents)
                comp.Highlight(enable);
            if (enable)
                return;
            _highLightedChildLinkComponents = null;
        }

        /// <summary>
        /// Needs two different links. A four-bar joint also needs crank and rocker, and all four
        /// links must be distinct. A parent-child pair already used by another joint is rejected,
        /// but the pair of the joint being edited is allowed.
        /// </summary>
        bool LinksValid
        {
            get
            {
                errorProviderJoint.SetError(comboBoxChildLink, String.Empty);

                LinkNode parentLink = SelectedParentLink;
                LinkNode childlink = SelectedChildLink;
                if (parentLink == null || childlink == null)
                    return false;
                if (parentLink == childlink)
                {
                    errorProviderJoint.SetError(comboBoxChildLink, MechanismModelerResource.PARENT_CHILD_LINKS_SAME_ERROR);
                    return false;
                }
                if (ModelerJointType == ModelerJointType.FourBar)
                {
                    if (SelectedCrankLink == null || SelectedRockerLink == null)
                        return false;
                    if (new[] { SelectedCrankLink, SelectedRockerLink, SelectedParentLink, SelectedChildLink }.Distinct().Count() != 4)
                        return false;
                }
                Dictionary<LinkNode, JointNode> pairs = MechanismModelerControl.GetParentChildPairs(parentLink);
                if (pairs != null)
                {
                    JointNode joint;
                    if (pairs.TryGetValue(childlink, out joint) && joint != _jointNode)
                    {
                        errorProviderJoint.SetError(comboBoxChildLink, String.Format(MechanismModelerResource.PARENT_CHILD_LINKS_COMBINATION_ERROR, joint.Name));
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Opens an undo step that wraps all component moves made during the drag.
        /// </summary>
        void sliderExJogJoint_BeginDrag(object sender, EventArgs e)
        {
            _oldSliderValue = 0;
            Project.UndoContext.BeginUndoStep(GetType().ToString());
        }

        /// <summary>
        /// Applies only the change since the last event. A prismatic slide from 0.2 to 0.5 with
        /// axis (0,0,1) moves each child component by (0,0,0.3). A rotational move turns each
        /// component's global matrix about the first axis point by the delta.
        /// </summary>
        void sliderExJogJoint_ValueChanged(object sender, EventArgs e)
        {
            LinkNode link = SelectedChildLink;
            double sliderValue = sliderExJogJoint.Value;
            double delta = sliderValue - _oldSliderValue;
            _oldSliderValue = sliderValue;
            Vector3 axis;
            if (!TryGetAxisVector(out axis))
                return;

            Vector3? rotationCenter=default(Vector3?) ;
            Vector3? translation=default(Vector3?);
            if (ModelerJointType == ModelerJointType.Rotational)
                rotationCenter = this.FromRefCoord(positionControlFirstPoint.Value);
            else if (ModelerJointType == ModelerJointType.FourBar)
                return;
            else
                translation = delta * axis;

            foreach (GraphicComponent comp in link.Components)
            {
                Matrix4 m = comp.Transform.GlobalMatrix;

                if (rotationCenter.HasValue)
                    m.Rotate(rotationCenter.Value, axis, delta);
                else
                    m.Translate(translation.Value);
                comp.Transform.GlobalMatrix = m;
            }
        }

        /// <summary>
        /// Cancels the drag's undo step with the Undo type and then closes it.
        /// </summary>
        void sliderExJogJoint_EndDrag(object sender, EventArgs e)
        {
            Project.UndoContext.CancelUndoStep(CancelUndoStepType.Undo);
            Project.UndoContext.EndUndoStep();
        }

        void textBoxJointName_TextChanged(object sender, EventArgs e)
        {
            SetFinalizeMode();
        }

        /// <summary>
        /// Only the Variable type shows the points group at full height. The other types hide the
        /// group and shrink the control by its height. With no limits the limit boxes are disabled.
        /// </summary>
        void comboBoxLimitType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (SelectedLimitType)
            {
            case LimitType.Constant:
                groupBoxLimits.Enabled = true;
                groupBoxVariableLimits.Visible = false;
                this.Height = _originalHeight - groupBoxVariableLimits.Height;
                break;
            case LimitType.Variable:
                groupBoxLimits.Enabled = true;
                groupBoxVariableLimits.Visible = true;
                this.Height = _originalHeight;
                break;
            default:
                groupBoxLimits.Enabled = false;
                groupBoxVariableLimits.Visible = false;
                
                this.Height = _originalHeight - groupBoxVariableLimits.Height;
                break;
            }

            SetFinalizeMode();
        }

        /// <summary>
        /// Stores the entry's SI value; invalid entries are ignored.
        /// </summary>
        void buttonAddPoint_Click(object sender, EventArgs e)
        {
            if (numericTextBoxPoint.IsValid)
            {
                listBoxPoints.Items.Add(new QuantityDouble(numericTextBoxPoint.Value, ModelerJointType == ModelerJointType.Rotational || ModelerJointType == ModelerJointType.FourBar));
                SetFinalizeMode();
            }
        }

        void listBoxPoints_SelectedValueChanged(object sender, EventArgs e)
        {
            buttonRemovePoint.Enabled = listBoxPoints.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Copies the selection first, because removing items changes SelectedItems while it is
        /// being enumerated.
        /// </summary>
        void buttonRemovePoint_Click(object sender, EventArgs e)
        {
            listBoxPoints.BeginUpdate();
            foreach (object item in new ArrayList(listBoxPoints.SelectedItems))
                listBoxPoints.Items.Remove(item);

            listBoxPoints.EndUpdate();

            SetFinalizeMode();
        }
        #endregion event handlers

        #region QuantityDouble
        /// <summary>
        /// A list entry that stores a limit point in SI units and shows it in the active angle or
        /// length unit. Only the display depends on the unit setting.
        /// </summary>
        class QuantityDouble
        {
            #region data
            double m_value;
            bool m_rotational;
            #endregion

            #region constructor
            internal QuantityDouble(double value, bool rotational)
            {
                m_rotational = rotational;
                m_value = value;
            }
            #endregion

            #region properties
            internal double Value
            {
                get
                {
                    return m_value;
                }
            }
            #endregion

            #region methods
            public override string ToString()
            {
                MeasuringUnit mu = m_rotational ? Quantity.Angle.ActiveMeasuringUnit : Quantity.Length.ActiveMeasuringUnit;
                return String.Format("{0} {1}", mu.ConvertFromSIToDisplayString(m_value), mu.DisplayName);
            }
            #endregion
        }
        #endregion

        private void listBoxPoints_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A user edit of the direction moves the second point to first plus direction, which in
        /// turn fires JointAxisPositionControlChanged. Programmatic updates are skipped through the
        /// guard flag.
        /// </summary>
        private void jointAxisDirection_ValueChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingDirection)
                positionControlSecondPoint.Value = positionControlFirstPoint.Value + jointAxisDirection.Value;
        }

        /// <summary>
        /// Removes the temporary lines and the child highlight before the controls are disposed, so
        /// neither stays in the 3D view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveGraphicalAxisLine();
            HighLightChildLink(false);
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelJointName;
        private System.Windows.Forms.TextBox textBoxJointName;
        private System.Windows.Forms.GroupBox groupBoxJointType;
        private System.Windows.Forms.RadioButton radioButtonPrismatic;
        private System.Windows.Forms.RadioButton radioButtonRotational;
        private System.Windows.Forms.ComboBox comboBoxParentLink;
        private System.Windows.Forms.ComboBox comboBoxChildLink;
        private System.Windows.Forms.Label labelParentLink;
        private System.Windows.Forms.Label labelChildLink;
        private System.Windows.Forms.GroupBox groupBoxJointAxis;
        private System.Windows.Forms.CheckBox checkBoxActive;
        private NumericTextBox numericTextBoxLimitMin;
        private NumericTextBox numericTextBoxLimitMax;
        private SliderEx sliderExJogJoint;
        private System.Windows.Forms.GroupBox groupBoxLimits;
        private System.Windows.Forms.Label labelJogAxis;
        private System.Windows.Forms.ComboBox comboBoxLimitType;
        private NumericTextBox numericTextBoxPoint;
        private System.Windows.Forms.GroupBox groupBoxVariableLimits;
        private System.Windows.Forms.Button buttonAddPoint;
        private System.Windows.Forms.ListBox listBoxPoints;
        private System.Windows.Forms.Button buttonRemovePoint;
        private System.Windows.Forms.Label labelLimitType;
        private System.Windows.Forms.ErrorProvider errorProviderJoint;
        private PositionControl positionControlSecondPoint;
        private PositionControl positionControlFirstPoint;
        private System.Windows.Forms.Label labelPointsNote;
        private System.Windows.Forms.GroupBox _fourBarPanel;
        private PositionControl _crankChildPositionControl;
        private PositionControl _parentRockerPostionControl;
        private PositionControl _rockerChildPositionControl;
        private System.Windows.Forms.RadioButton _radioButtonFourBar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _crankLinkSelector;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _rockerLinkSelector;
        private System.Windows.Forms.Panel _bottomPanel;
        /// <summary>
        /// Holds the UCS that the two axis point controls display in, assigned in the constructor.
        /// </summary>
        private RefCoordSys refCoordSys1;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// Shows second minus first axis point, and can be edited to move the second point.
        /// </summary>
        private DirectionControl jointAxisDirection;

        /// <summary>
        /// Designer layout. The axis point controls fire JointAxisPositionControlChanged on both
        /// value and validity changes, while the pivot controls fire it on value changes only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JointEditor));
            this.labelJointName = new System.Windows.Forms.Label();
            this.textBoxJointName = new System.Windows.Forms.TextBox();
            this.groupBoxJointType = new System.Windows.Forms.GroupBox();
            this._radioButtonFourBar = new System.Windows.Forms.RadioButton();
            this.radioButtonPrismatic = new System.Windows.Forms.RadioButton();
            this.radioButtonRotational = new System.Windows.Forms.RadioButton();
            this.comboBoxParentLink = new System.Windows.Forms.ComboBox();
            this.comboBoxChildLink = new System.Windows.Forms.ComboBox();
            this.labelParentLink = new System.Windows.Forms.Label();
            this.labelChildLink = new System.Windows.Forms.Label();
            this.groupBoxJointAxis = new System.Windows.Forms.GroupBox();
            this.jointAxisDirection = new DirectionControl();
            this.positionControlSecondPoint = new PositionControl();
            this.errorProviderJoint = new System.Windows.Forms.ErrorProvider(this.components);
            this.positionControlFirstPoint = new PositionControl();
            this.checkBoxActive = new System.Windows.Forms.CheckBox();
            this.numericTextBoxLimitMin = new NumericTextBox();
            this.listBoxPoints = new System.Windows.Forms.ListBox();
            this.numericTextBoxLimitMax = new NumericTextBox();
            this.sliderExJogJoint = new SliderEx();
            this.groupBoxLimits = new System.Windows.Forms.GroupBox();
            this.labelJogAxis = new System.Windows.Forms.Label();
            this.comboBoxLimitType = new System.Windows.Forms.ComboBox();
            this.numericTextBoxPoint = new NumericTextBox();
            this.groupBoxVariableLimits = new System.Windows.Forms.GroupBox();
            this.labelPointsNote = new System.Windows.Forms.Label();
            this.buttonRemovePoint = new System.Windows.Forms.Button();
            this.buttonAddPoint = new System.Windows.Forms.Button();
            this.labelLimitType = new System.Windows.Forms.Label();
            this._fourBarPanel = new System.Windows.Forms.GroupBox();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.label2 = new System.Windows.Forms.Label();
            this._crankLinkSelector = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._rockerLinkSelector = new System.Windows.Forms.ComboBox();
            this._crankChildPositionControl = new PositionControl();
            this._parentRockerPostionControl = new PositionControl();
            this._rockerChildPositionControl = new PositionControl();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this.refCoordSys1 = new RefCoordSys();
            this.groupBoxJointType.SuspendLayout();
            this.groupBoxJointAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderJoint)).BeginInit();
            this.groupBoxLimits.SuspendLayout();
            this.groupBoxVariableLimits.SuspendLayout();
            this._fourBarPanel.SuspendLayout();
            this._bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelJointName
            // 
            resources.ApplyResources(this.labelJointName, "labelJointName");
            this.labelJointName.Name = "labelJointName";
            // 
            // textBoxJointName
            // 
            resources.ApplyResources(this.textBoxJointName, "textBoxJointName");
            this.textBoxJointName.Name = "textBoxJointName";
            this.textBoxJointName.TextChanged += new System.EventHandler(this.textBoxJointName_TextChanged);
            // 
            // groupBoxJointType
            // 
            this.groupBoxJointType.Controls.Add(this._radioButtonFourBar);
            this.groupBoxJointType.Controls.Add(this.radioButtonPrismatic);
            this.groupBoxJointType.Controls.Add(this.radioButtonRotational);
            resources.ApplyResources(this.groupBoxJointType, "groupBoxJointType");
            this.groupBoxJointType.Name = "groupBoxJointType";
            this.groupBoxJointType.TabStop = false;
            // 
            // _radioButtonFourBar
            // 
            resources.ApplyResources(this._radioButtonFourBar, "_radioButtonFourBar");
            this._radioButtonFourBar.Name = "_radioButtonFourBar";
            this._radioButtonFourBar.TabStop = true;
            this._radioButtonFourBar.UseVisualStyleBackColor = true;
            this._radioButtonFourBar.CheckedChanged += new System.EventHandler(this.JointTypeChanged);
            // 
            // radioButtonPrismatic
            // 
            resources.ApplyResources(this.radioButtonPrismatic, "radioButtonPrismatic");
            this.radioButtonPrismatic.Name = "radioButtonPrismatic";
            this.radioButtonPrismatic.UseVisualStyleBackColor = true;
            this.radioButtonPrismatic.CheckedChanged += new System.EventHandler(this.JointTypeChanged);
            // 
            // radioButtonRotational
            // 
            resources.ApplyResources(this.radioButtonRotational, "radioButtonRotational");
            this.radioButtonRotational.Checked = true;
            this.radioButtonRotational.Name = "radioButtonRotational";
            this.radioButtonRotational.TabStop = true;
            this.radioButtonRotational.UseVisualStyleBackColor = true;
            this.radioButtonRotational.CheckedChanged += new System.EventHandler(this.JointTypeChanged);
            // 
            // comboBoxParentLink
            // 
            this.comboBoxParentLink.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParentLink.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxParentLink, "comboBoxParentLink");
            this.comboBoxParentLink.Name = "comboBoxParentLink";
            this.comboBoxParentLink.SelectedValueChanged += new System.EventHandler(this.LinkComboBoxChanged);
            // 
            // comboBoxChildLink
            // 
            this.comboBoxChildLink.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChildLink.FormattingEnabled = true;
            this.errorProviderJoint.SetIconAlignment(this.comboBoxChildLink, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxChildLink.IconAlignment"))));
            resources.ApplyResources(this.comboBoxChildLink, "comboBoxChildLink");
            this.comboBoxChildLink.Name = "comboBoxChildLink";
            this.comboBoxChildLink.SelectedValueChanged += new System.EventHandler(this.comboBoxChildLink_SelectedValueChanged);
            // 
            // labelParentLink
            // 
            resources.ApplyResources(this.labelParentLink, "labelParentLink");
            this.labelParentLink.Name = "labelParentLink";
            // 
            // labelChildLink
            // 
            resources.ApplyResources(this.labelChildLink, "labelChildLink");
            this.labelChildLink.Name = "labelChildLink";
            // 
            // groupBoxJointAxis
            // 
            this.groupBoxJointAxis.Controls.Add(this.jointAxisDirection);
            this.groupBoxJointAxis.Controls.Add(this.positionControlSecondPoint);
            this.groupBoxJointAxis.Controls.Add(this.positionControlFirstPoint);
            resources.ApplyResources(this.groupBoxJointAxis, "groupBoxJointAxis");
            this.groupBoxJointAxis.Name = "groupBoxJointAxis";
            this.groupBoxJointAxis.TabStop = false;
            // 
            // jointAxisDirection
            // 
            this.jointAxisDirection.LabelText = "Axis Direction";
            resources.ApplyResources(this.jointAxisDirection, "jointAxisDirection");
            this.jointAxisDirection.Name = "jointAxisDirection";
            this.jointAxisDirection.ReadOnly = false;
            this.jointAxisDirection.ValueChanged += new System.EventHandler(this.jointAxisDirection_ValueChanged);
            // 
            // positionControlSecondPoint
            // 
            this.positionControlSecondPoint.ErrorProviderControl = this.errorProviderJoint;
            resources.ApplyResources(this.positionControlSecondPoint, "positionControlSecondPoint");
            this.positionControlSecondPoint.LabelQuantity = BuiltinQuantity.Length;
            this.positionControlSecondPoint.Name = "positionControlSecondPoint";
            this.positionControlSecondPoint.NumTextBoxes = 3;
            this.positionControlSecondPoint.ReadOnly = false;
            this.positionControlSecondPoint.RefCoordSys = null;
            this.positionControlSecondPoint.ShowLabel = true;
            this.positionControlSecondPoint.VerticalLayout = false;
            this.positionControlSecondPoint.IsValidChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            this.positionControlSecondPoint.ValueChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            // 
            // errorProviderJoint
            // 
            this.errorProviderJoint.ContainerControl = this;
            // 
            // positionControlFirstPoint
            // 
            this.positionControlFirstPoint.ErrorProviderControl = this.errorProviderJoint;
            resources.ApplyResources(this.positionControlFirstPoint, "positionControlFirstPoint");
            this.positionControlFirstPoint.LabelQuantity = BuiltinQuantity.Length;
            this.positionControlFirstPoint.Name = "positionControlFirstPoint";
            this.positionControlFirstPoint.NumTextBoxes = 3;
            this.positionControlFirstPoint.ReadOnly = false;
            this.positionControlFirstPoint.RefCoordSys = null;
            this.positionControlFirstPoint.ShowLabel = true;
            this.positionControlFirstPoint.VerticalLayout = false;
            this.positionControlFirstPoint.IsValidChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            this.positionControlFirstPoint.ValueChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            // 
            // checkBoxActive
            // 
            resources.ApplyResources(this.checkBoxActive, "checkBoxActive");
            this.checkBoxActive.Checked = true;
            this.checkBoxActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxActive.Name = "checkBoxActive";
            this.checkBoxActive.UseVisualStyleBackColor = true;
            // 
            // numericTextBoxLimitMin
            // 
            this.numericTextBoxLimitMin.ErrorProviderControl = this.errorProviderJoint;
            resources.ApplyResources(this.numericTextBoxLimitMin, "numericTextBoxLimitMin");
            this.numericTextBoxLimitMin.MaxValue = 1000000000D;
            this.numericTextBoxLimitMin.MinValue = -1000000000D;
            this.numericTextBoxLimitMin.Name = "numericTextBoxLimitMin";
            this.numericTextBoxLimitMin.Quantity = BuiltinQuantity.Angle;
            this.numericTextBoxLimitMin.ReadOnly = false;
            this.numericTextBoxLimitMin.ShowLabel = true;
            this.numericTextBoxLimitMin.StepSize = 1D;
            this.numericTextBoxLimitMin.UserEdited = false;
            this.numericTextBoxLimitMin.Value = 0D;
            this.numericTextBoxLimitMin.ValueChanged += new System.EventHandler(this.numericTextBoxLimitMin_ValueChanged);
            // 
            // listBoxPoints
            // 
            this.listBoxPoints.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxPoints, "listBoxPoints");
            this.listBoxPoints.Name = "listBoxPoints";
            this.listBoxPoints.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxPoints.SelectedIndexChanged += new System.EventHandler(this.listBoxPoints_SelectedIndexChanged);
            this.listBoxPoints.SelectedValueChanged += new System.EventHandler(this.listBoxPoints_SelectedValueChanged);
            // 
            // numericTextBoxLimitMax
            // 
            this.numericTextBoxLimitMax.ErrorProviderControl = this.errorProviderJoint;
            resources.ApplyResources(this.numericTextBoxLimitMax, "numericTextBoxLimitMax");
            this.numericTextBoxLimitMax.MaxValue = 1000000000D;
            this.numericTextBoxLimitMax.MinValue = -1000000000D;
            this.numericTextBoxLimitMax.Name = "numericTextBoxLimitMax";
            this.numericTextBoxLimitMax.Quantity = BuiltinQuantity.Angle;
            this.numericTextBoxLimitMax.ReadOnly = false;
            this.numericTextBoxLimitMax.ShowLabel = true;
            this.numericTextBoxLimitMax.StepSize = 1D;
            this.numericTextBoxLimitMax.UserEdited = false;
            this.numericTextBoxLimitMax.Value = 0D;
            this.numericTextBoxLimitMax.ValueChanged += new System.EventHandler(this.numericTextBoxLimitMax_ValueChanged);
            // 
            // sliderExJogJoint
            // 
            this.sliderExJogJoint.AllowEdit = false;
            this.sliderExJogJoint.BackColor = System.Drawing.Color.Transparent;
            this.sliderExJogJoint.FineTune = false;
            this.sliderExJogJoint.FineTuneDelta = 1D;
            resources.ApplyResources(this.sliderExJogJoint, "sliderExJogJoint");
            this.sliderExJogJoint.InnerMaxLimit = 100D;
            this.sliderExJogJoint.InnerMinLimit = -100D;
            this.sliderExJogJoint.IsExtAxis = false;
            this.sliderExJogJoint.LargeDelta = 10D;
            this.sliderExJogJoint.Name = "sliderExJogJoint";
            this.sliderExJogJoint.OuterMaxLimit = 100D;
            this.sliderExJogJoint.OuterMinLimit = -100D;
            this.sliderExJogJoint.RubberBandMode = true;
            this.sliderExJogJoint.ShowButtons = false;
            this.sliderExJogJoint.ShowLimits = true;
            this.sliderExJogJoint.ShowSliderValue = true;
            this.sliderExJogJoint.SmallDelta = 1D;
            this.sliderExJogJoint.Value = 0D;
            this.sliderExJogJoint.BeginDrag += new System.EventHandler(this.sliderExJogJoint_BeginDrag);
            this.sliderExJogJoint.EndDrag += new System.EventHandler(this.sliderExJogJoint_EndDrag);
            this.sliderExJogJoint.ValueChanged += new System.EventHandler(this.sliderExJogJoint_ValueChanged);
            // 
            // groupBoxLimits
            // 
            this.groupBoxLimits.Controls.Add(this.numericTextBoxLimitMin);
            this.groupBoxLimits.Controls.Add(this.numericTextBoxLimitMax);
            resources.ApplyResources(this.groupBoxLimits, "groupBoxLimits");
            this.groupBoxLimits.Name = "groupBoxLimits";
            this.groupBoxLimits.TabStop = false;
            // 
            // labelJogAxis
            // 
            resources.ApplyResources(this.labelJogAxis, "labelJogAxis");
            this.labelJogAxis.Name = "labelJogAxis";
            // 
            // comboBoxLimitType
            // 
            this.comboBoxLimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLimitType.FormattingEnabled = true;
            this.comboBoxLimitType.Items.AddRange(new object[] {
            resources.GetString("comboBoxLimitType.Items"),
            resources.GetString("comboBoxLimitType.Items1"),
            resources.GetString("comboBoxLimitType.Items2")});
            resources.ApplyResources(this.comboBoxLimitType, "comboBoxLimitType");
            this.comboBoxLimitType.Name = "comboBoxLimitType";
            this.comboBoxLimitType.SelectedIndexChanged += new System.EventHandler(this.comboBoxLimitType_SelectedIndexChanged);
            // 
            // numericTextBoxPoint
            // 
            this.numericTextBoxPoint.ErrorProviderControl = this.errorProviderJoint;
            resources.ApplyResources(this.numericTextBoxPoint, "numericTextBoxPoint");
            this.numericTextBoxPoint.MaxValue = 1000000000D;
            this.numericTextBoxPoint.MinValue = -1000000000D;
            this.numericTextBoxPoint.Name = "numericTextBoxPoint";
            this.numericTextBoxPoint.Quantity = BuiltinQuantity.None;
            this.numericTextBoxPoint.ReadOnly = false;
            this.numericTextBoxPoint.ShowLabel = true;
            this.numericTextBoxPoint.StepSize = 1D;
            this.numericTextBoxPoint.UserEdited = false;
            this.numericTextBoxPoint.Value = 0D;
            // 
            // groupBoxVariableLimits
            // 
            this.groupBoxVariableLimits.Controls.Add(this.labelPointsNote);
            this.groupBoxVariableLimits.Controls.Add(this.buttonRemovePoint);
            this.groupBoxVariableLimits.Controls.Add(this.listBoxPoints);
            this.groupBoxVariableLimits.Controls.Add(this.buttonAddPoint);
            this.groupBoxVariableLimits.Controls.Add(this.numericTextBoxPoint);
            resources.ApplyResources(this.groupBoxVariableLimits, "groupBoxVariableLimits");
            this.groupBoxVariableLimits.Name = "groupBoxVariableLimits";
            this.groupBoxVariableLimits.TabStop = false;
            // 
            // labelPointsNote
            // 
            resources.ApplyResources(this.labelPointsNote, "labelPointsNote");
            this.labelPointsNote.Name = "labelPointsNote";
            // 
            // buttonRemovePoint
            // 
            resources.ApplyResources(this.buttonRemovePoint, "buttonRemovePoint");
            this.buttonRemovePoint.Name = "buttonRemovePoint";
            this.buttonRemovePoint.UseVisualStyleBackColor = true;
            this.buttonRemovePoint.Click += new System.EventHandler(this.buttonRemovePoint_Click);
            // 
            // buttonAddPoint
            // 
            resources.ApplyResources(this.buttonAddPoint, "buttonAddPoint");
            this.buttonAddPoint.Name = "buttonAddPoint";
            this.buttonAddPoint.UseVisualStyleBackColor = true;
            this.buttonAddPoint.Click += new System.EventHandler(this.buttonAddPoint_Click);
            // 
            // labelLimitType
            // 
            resources.ApplyResources(this.labelLimitType, "labelLimitType");
            this.labelLimitType.Name = "labelLimitType";
            // 
            // _fourBarPanel
            // 
            this._fourBarPanel.Controls.Add(this.elementHost1);
            this._fourBarPanel.Controls.Add(this.label2);
            this._fourBarPanel.Controls.Add(this._crankLinkSelector);
            this._fourBarPanel.Controls.Add(this.label1);
            this._fourBarPanel.Controls.Add(this._rockerLinkSelector);
            this._fourBarPanel.Controls.Add(this._crankChildPositionControl);
            this._fourBarPanel.Controls.Add(this._parentRockerPostionControl);
            this._fourBarPanel.Controls.Add(this._rockerChildPositionControl);
            resources.ApplyResources(this._fourBarPanel, "_fourBarPanel");
            this._fourBarPanel.Name = "_fourBarPanel";
            this._fourBarPanel.TabStop = false;
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _crankLinkSelector
            // 
            this._crankLinkSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._crankLinkSelector.FormattingEnabled = true;
            resources.ApplyResources(this._crankLinkSelector, "_crankLinkSelector");
            this._crankLinkSelector.Name = "_crankLinkSelector";
            this._crankLinkSelector.SelectedValueChanged += new System.EventHandler(this.LinkComboBoxChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _rockerLinkSelector
            // 
            this._rockerLinkSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._rockerLinkSelector.FormattingEnabled = true;
            resources.ApplyResources(this._rockerLinkSelector, "_rockerLinkSelector");
            this._rockerLinkSelector.Name = "_rockerLinkSelector";
            this._rockerLinkSelector.SelectedValueChanged += new System.EventHandler(this.LinkComboBoxChanged);
            // 
            // _crankChildPositionControl
            // 
            this._crankChildPositionControl.ErrorProviderControl = null;
            resources.ApplyResources(this._crankChildPositionControl, "_crankChildPositionControl");
            this._crankChildPositionControl.LabelQuantity = BuiltinQuantity.Length;
            this._crankChildPositionControl.Name = "_crankChildPositionControl";
            this._crankChildPositionControl.NumTextBoxes = 3;
            this._crankChildPositionControl.ReadOnly = false;
            this._crankChildPositionControl.RefCoordSys = null;
            this._crankChildPositionControl.ShowLabel = true;
            this._crankChildPositionControl.VerticalLayout = false;
            this._crankChildPositionControl.ValueChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            // 
            // _parentRockerPostionControl
            // 
            this._parentRockerPostionControl.ErrorProviderControl = null;
            resources.ApplyResources(this._parentRockerPostionControl, "_parentRockerPostionControl");
            this._parentRockerPostionControl.LabelQuantity = BuiltinQuantity.Length;
            this._parentRockerPostionControl.Name = "_parentRockerPostionControl";
            this._parentRockerPostionControl.NumTextBoxes = 3;
            this._parentRockerPostionControl.ReadOnly = false;
            this._parentRockerPostionControl.RefCoordSys = null;
            this._parentRockerPostionControl.ShowLabel = true;
            this._parentRockerPostionControl.VerticalLayout = false;
            this._parentRockerPostionControl.ValueChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            // 
            // _rockerChildPositionControl
            // 
            this._rockerChildPositionControl.ErrorProviderControl = null;
            resources.ApplyResources(this._rockerChildPositionControl, "_rockerChildPositionControl");
            this._rockerChildPositionControl.LabelQuantity = BuiltinQuantity.Length;
            this._rockerChildPositionControl.Name = "_rockerChildPositionControl";
            this._rockerChildPositionControl.NumTextBoxes = 3;
            this._rockerChildPositionControl.ReadOnly = false;
            this._rockerChildPositionControl.RefCoordSys = null;
            this._rockerChildPositionControl.ShowLabel = true;
            this._rockerChildPositionControl.VerticalLayout = false;
            this._rockerChildPositionControl.ValueChanged += new System.EventHandler(this.JointAxisPositionControlChanged);
            // 
            // _bottomPanel
            // 
            resources.ApplyResources(this._bottomPanel, "_bottomPanel");
            this._bottomPanel.Controls.Add(this.labelJogAxis);
            this._bottomPanel.Controls.Add(this.labelLimitType);
            this._bottomPanel.Controls.Add(this.sliderExJogJoint);
            this._bottomPanel.Controls.Add(this.groupBoxVariableLimits);
            this._bottomPanel.Controls.Add(this.groupBoxLimits);
            this._bottomPanel.Controls.Add(this.comboBoxLimitType);
            this._bottomPanel.Name = "_bottomPanel";
            // 
            // refCoordSys1
            // 
            this.refCoordSys1.Current = null;
            // 
            // JointEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._fourBarPanel);
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.groupBoxJointAxis);
            this.Controls.Add(this.labelChildLink);
            this.Controls.Add(this.labelParentLink);
            this.Controls.Add(this.comboBoxChildLink);
            this.Controls.Add(this.comboBoxParentLink);
            this.Controls.Add(this.groupBoxJointType);
            this.Controls.Add(this.textBoxJointName);
            this.Controls.Add(this.labelJointName);
            this.Controls.Add(this._bottomPanel);
            this.Name = "JointEditor";
            this.groupBoxJointType.ResumeLayout(false);
            this.groupBoxJointType.PerformLayout();
            this.groupBoxJointAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderJoint)).EndInit();
            this.groupBoxLimits.ResumeLayout(false);
            this.groupBoxVariableLimits.ResumeLayout(false);
            this.groupBoxVariableLimits.PerformLayout();
            this._fourBarPanel.ResumeLayout(false);
            this._fourBarPanel.PerformLayout();
            this._bottomPanel.ResumeLayout(false);
            this._bottomPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
