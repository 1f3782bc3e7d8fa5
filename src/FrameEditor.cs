/*
 * A user control for creating or editing one frame of a mechanism, optionally with tool data
 * (mass, center of gravity, inertia). The constructor fills the link list, applies the tool mode
 * and draws a temporary frame graphic at the pose shown in the position and orientation controls.
 * Every edit handler redraws the graphic where the pose can change and raises FinalizeChanged, so
 * the host re-reads CanBeFinalized to enable its buttons. The Frame setter loads an existing node
 * into the controls, and the Frame getter writes the controls back into that same node, or into a
 * new one when none was loaded. Dispose deletes the temporary graphic and removes any link
 * highlight.
 */
using System;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABBInternal.StationLogic.Forms;

namespace MechanismModeler
{
    internal partial class FrameEditor : UserControl, IMechanismModelerForm
    {
        #region Class members
    
        /// <summary>
        /// Temporary graphic for the frame at the current transform; DrawFrame replaces it, and it
        /// is null whenever the transform is invalid.
        /// </summary>
        private TemporaryGraphic m_graphicalFrame;
        /// <summary>
        /// Components of the currently highlighted link, kept so HighLightLink(false) can undo the
        /// highlight; null when nothing is highlighted.
        /// </summary>
        private GraphicComponent[] m_highLightedLinkComponents;
        /// <summary>
        /// Node being edited; null means a new frame is being created, which TitleText and the
        /// name-uniqueness check rely on.
        /// </summary>
        private FrameNode m_frameNode;
        bool m_toolMode;
        #endregion Class members
        #region Constructors

        /// <summary>
        /// availableLinks must contain at least one link, because the last element is selected by
        /// default; an empty array throws on index -1.
        /// </summary>
        internal FrameEditor(LinkNode[] availableLinks, bool isTool)
        {
            InitializeComponent();
            
            // Only targets and frames can be picked as the source of a copied transform.
            objectSelectionControlFrame.AddValidType(typeof(RsTarget));
            objectSelectionControlFrame.AddValidType(typeof(Frame));
            
            objectSelectionControlFrame.InitialText = objectSelectionControlFrame.Text;

            comboBoxLinks.Items.AddRange(availableLinks);
            comboBoxLinks.SelectedItem = availableLinks[availableLinks.Length - 1];

            // Must run after InitializeComponent, because non-tool mode resizes the control and
            // hides the tool data group box.
            this.ToolMode = isTool;
            // Draws the initial frame at the starting values of the position and orientation
            // controls.
            this.DrawFrame();
        }
        #endregion Constructors
        #region Properties

        /// <summary>
        /// Adds or replaces the current frame in mechanism model controls set with the
        /// values derived from the controls.
        /// </summary>
        internal FrameNode Frame
        {
            get
            {
                // Trimmed the same way as in IsFrameNameValid, so the validated name and the
                // stored name match.
                string frameName = textBoxFrameName.Text.Trim();
                // An existing node is updated in place, so the caller's reference sees the edits;
                // a new node is created only when creating a frame.
                if (m_frameNode == null)
                {
                    m_frameNode = new FrameNode(frameName);
                }
                else
                {
                    m_frameNode.Text = frameName;
                    m_frameNode.Name = frameName;
                }

                m_frameNode.IsKinematicBaseFrame = checkBoxKinematicBaseFrame.Checked;
                // A kinematic base frame keeps whatever link it already had; only other frames
                // take the selected link.
                if (!m_frameNode.IsKinematicBaseFrame)
                {
                    m_frameNode.Link = this.SelectedLink;
                }

                // An invalid pose leaves the node's previous transform unchanged instead of
                // clearing it.
                if (this.Transform.HasValue)
                {
                    m_frameNode.Transform = this.Transform.Value;
                }

                if (this.ToolMode)
                {
                    m_frameNode.Mass = this.numericTextBoxMass.Value;
                    m_frameNode.CenterOfGravity = this.positionControlCenterOfGravity.Value;
                    m_frameNode.Inertia = this.inertiaControlMomentOfInertia.Value;
                }
                else
                {
                    // Non-tool mode forces IsTool off; the tool branch copies the tool values but
                    // does not change IsTool.
                    m_frameNode.IsTool = false;
                }

                return m_frameNode;
            }
            set
            {
                // value must not be null, since it is dereferenced right away.
                m_frameNode = value;
                textBoxFrameName.Text = m_frameNode.Name;
                // The base-frame check box is shown only when a base frame is loaded outside tool
                // mode, so it can be unchecked there and cannot be checked for any other frame.
                checkBoxKinematicBaseFrame.Visible = m_frameNode.IsKinematicBaseFrame && !this.ToolMode;
                if (!m_frameNode.IsKinematicBaseFrame)
                {
                    comboBoxLinks.SelectedItem = m_frameNode.Link;
                    checkBoxKinematicBaseFrame.Checked = false;
                }
                else
                {
                    // A base frame's name and link are locked.
                    textBoxFrameName.Enabled =
                        comboBoxLinks.Enabled = false;
                    checkBoxKinematicBaseFrame.Checked = true;
                }
                this.Transform = m_frameNode.Transform;

                if (this.ToolMode)
                {
                    this.numericTextBoxMass.Value = m_frameNode.Mass;
                    this.positionControlCenterOfGravity.Value = m_frameNode.CenterOfGravity;
                    this.inertiaControlMomentOfInertia.Value = m_frameNode.Inertia;
                }
            }
        }

        /// <summary>
        /// The setter changes layout: false subtracts the tool data group height from the control,
        /// so it is set once, from the constructor.
        /// </summary>
        bool ToolMode 
        {
            get
            {
                return m_toolMode;
            }
            set
            {
                m_toolMode = value;

                if (m_toolMode)
                {
                    labelFrameName.Text = MechanismModelerResource.TOOL_DATA_LABEL_TEXT;
                }
                else
                {
                    this.Height -= this.groupBoxToolData.Height;
                    this.groupBoxToolData.Visible = false;
                }
            }
            
        }
        
        /// <summary>
        /// Suggests a default name for the frame.
        /// </summary>
        internal string SuggestedFrameName
        {
            set
            {
                textBoxFrameName.Text = value;
                // Selecting the suggested name lets the user replace it by typing.
                textBoxFrameName.SelectAll();
                textBoxFrameName.Focus();
            }
        }

        /// <summary>
        /// Returns the current local to work object transformation,
        /// or null if the transformation values are invalid.
        /// </summary>
        Matrix4? Transform
        {
            get
            {
                // Invalid manual values yield null even when the target check box is on.
                if (!this.positionControlPosition.IsValid||
                    !this.orientationControlOrientation.IsValid)
                    return null;
				//Check for target auto selection
                if (this.checkBoxTargetValues.Checked)
                {
                	// Target mode copies the global pose of the picked object; it yields null when
                	// nothing is picked or the object has no transform.
                	IHasTransform target = objectSelectionControlFrame.SelectedObject as IHasTransform;
                	if(target == null)
                		return null;
                	else
                		return target.Transform.GlobalMatrix;
                }

                // Otherwise the pose is built from translation plus Euler ZYX angles; the setter
                // splits a matrix back into those same two parts.
                return new Matrix4(
                    this.positionControlPosition.Value,
                    this.orientationControlOrientation.Value);
            }
            set
            {
                // The value must be present; a null value throws here.
                Matrix4 matrix = value.Value;
                this.positionControlPosition.Value = matrix.Translation;
                this.orientationControlOrientation.Value = matrix.EulerZYX;
            }
        }

        /// <summary>
        /// Returns the selected link node from combo box, or null if none is selected.
        /// </summary>
        LinkNode SelectedLink
        {
            get
            {
                return comboBoxLinks.SelectedItem as LinkNode;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Updates the graphical frame.
        /// </summary>
        void DrawFrame()
        {
            // The old graphic is removed first, so at most one is shown and none remains when the
            // transform is invalid.
            this.RemoveGraphicalFrame();

            Matrix4? transform = this.Transform;
            if (!transform.HasValue)
                return;

            m_graphicalFrame = MechanismModelerHelper.CreateGraphicalFrame(
                transform.Value);
        }
        
        /// <summary>
        /// Deletes the graphical frame.
        /// </summary>
        void RemoveGraphicalFrame()
        {
            if (m_graphicalFrame != null)
            {
                m_graphicalFrame.Delete();
                m_graphicalFrame = null;
            }
        }
        
        void objectSelectionControlFrame_SelectedObjectChanged(object sender, EventArgs e)
        {
            this.DrawFrame();
            this.SetFinalizeChanged();
        }

        private void positionOrientation_Changed(object sender, EventArgs e)
        {
            this.DrawFrame();
            this.SetFinalizeChanged();
        }

        private void textBoxFrameName_TextChanged(object sender, EventArgs e)
        {
            this.SetFinalizeChanged();
        }

        /// <summary>
        /// Gets whether the frame name is valid.
        /// </summary>
        bool IsFrameNameValid
        {
            get
            {
                string frameName = textBoxFrameName.Text.Trim();

                if (!MechanismModelerHelper.MechanismItemNameValid(frameName))
                {
                    errorProviderFrame.SetError(textBoxFrameName,
                        MechanismModelerResource.INVALID_NAME);
                    return false;
                }

                // An unchanged name skips the uniqueness check, so an edited frame that keeps its
                // name "Frame1" doesn't collide with itself.
                if ((m_frameNode == null || m_frameNode.Name != frameName) && // Skip check if we aren't changing the name.
                    MechanismModelerControl.NameExists(frameName, typeof(FrameNode)))
                {
                    errorProviderFrame.SetError(textBoxFrameName,
                        MechanismModelerResource.FRAME_NAME_TAKEN_ERROR);
                    return false;
                }
                
                // Tool data names must also be valid RAPID identifiers.
                if(ToolMode && !RsTask.IsValidRapidName(frameName))
                {
                    errorProviderFrame.SetError(textBoxFrameName,
                                                MechanismModelerResource.TOOL_DATA_RAPID_ERROR);
                    return false;
                }

                // An empty string clears any earlier error icon.
                errorProviderFrame.SetError(textBoxFrameName, string.Empty);
                return true;
            }
        }

        void comboBoxLinks_SelectedValueChanged(object sender, EventArgs e)
        {
            // The previous link is unhighlighted before the new one, so only one link is
            // highlighted at a time.
            this.HighLightLink(false);

            LinkNode link = this.SelectedLink;
            if (link != null)
            {
                m_highLightedLinkComponents = link.Components;
                this.HighLightLink(true);
            }

            this.SetFinalizeChanged();
        }

        #endregion Methods
        #region Interface implementation

        #region IMechanismModelerForm

        public string TitleText
        {
            get
            {
                // The resource format receives the create text when no node is loaded, and the
                // modify text otherwise.
                return String.Format(
                    ToolMode?MechanismModelerResource.TITLE_TOOL_DATA:MechanismModelerResource.TITLE_FRAME, 
                    (m_frameNode == null) ?
                    MechanismModelerResource.CREATE :
                    MechanismModelerResource.MODIFY);
            }
        }

        public event EventHandler FinalizeChanged;

        public bool CanBeFinalized
        {
            get
            {
                // IsFrameNameValid is always evaluated first, so its error icon updates on every
                // check; the other checks run only while earlier ones pass.
                return this.IsFrameNameValid &&
                    this.ValidateLink()&&
                    this.Transform.HasValue &&
                    this.ValidateToolData();
            }
        }

        bool ValidateToolData()
        {
            if(!ToolMode)
                return true;

            if ( ! this.numericTextBoxMass.IsValid ||
                 ! this.positionControlCenterOfGravity.IsValid ||
                 ! this.inertiaControlMomentOfInertia.IsValid)
                return false;
            
            // Example: mass 1 with center of gravity (0,0,0) fails, and so does mass 0; mass 1
            // with (0,0,0.1) passes.
            if(this.numericTextBoxMass.Value>0)
            {
                return !this.positionControlCenterOfGravity.Value.AlmostEquals(new Vector3());
            }
            return false;
        }

        bool ValidateLink()
        {
            if (this.checkBoxKinematicBaseFrame.Checked)
            {
                return true;
            }

            // Without the base-frame option, a link must be selected.
            if (!this.checkBoxKinematicBaseFrame.Checked && this.SelectedLink != null)
            {
                return true;
            }

            return false;
        }

        private void numericTextBoxMass_ValueChanged(object sender, EventArgs e)
        {
            this.SetFinalizeChanged();
        }

        private void positionControlCenterOfGravity_ValueChanged(object sender, EventArgs e)
        {
            this.SetFinalizeChanged();
        }
        
        /// <summary>
        /// Called by every edit handler, so the host re-evaluates CanBeFinalized after each change.
        /// </summary>
        private void SetFinalizeChanged()
        {
            if (this.FinalizeChanged != null)
            {
                this.FinalizeChanged.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Target mode disables manual entry, enables the object picker, and switches graphics
        /// selection to items so an object can be picked; turning it off sets selection back to
        /// none.
        /// </summary>
        private void checkBoxTargetValues_CheckedChanged(object sender, EventArgs e)
        {
            bool targetChecked = checkBoxTargetValues.Checked;

            this.positionControlPosition.Enabled = !targetChecked;
            this.orientationControlOrientation.Enabled = !targetChecked;
            this.objectSelectionControlFrame.Enabled = targetChecked;

            ABBInternal.StationLogic.SelectionModeHelper.SetSelectionMode(targetChecked ?
                SelectionModes.Item : SelectionModes.None);

            this.DrawFrame();
            this.SetFinalizeChanged();
        }

        /// <summary>
        /// Passing true keeps the array so a later false can undo it; passing false clears it, so
        /// repeated calls do nothing.
        /// </summary>
        private void HighLightLink(bool enable)
        {
            if (m_highLightedLinkComponents == null)
                return;

            foreach (GraphicComponent component in m_highLightedLinkComponents)
            {
                component.Highlight(enable);
            }

            if (enable)
                return;

            m_highLightedLinkComponents = null;
        }

        private void checkBoxKinematicBaseFrame_CheckedChanged(object sender, EventArgs e)
        {
            textBoxFrameName.Enabled =
                comboBoxLinks.Enabled = !checkBoxKinematicBaseFrame.Checked;

            // Both branches clear the link selection; checking sets a fixed name, and unchecking
            // generates a suggested frame name.
            if (checkBoxKinematicBaseFrame.Checked)
            {
                textBoxFrameName.Text = "KinematicBaseFrame";
                comboBoxLinks.SelectedIndex = -1;
            }
            else
            {
                textBoxFrameName.Text = MechanismModelerHelper.CreateSuggestedName(typeof(FrameNode));
               
                comboBoxLinks.SelectedIndex = -1;
            }
        }
    }
}
