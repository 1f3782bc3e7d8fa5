/*
 * Builds a form for creating or modifying a joint calibration. A combo box picks the joint, and
 * the position and orientation controls give the transform. Reading Calibration builds or updates
 * a CalibrationNode from the controls, and setting it loads a node into them. The joint check and
 * both controls' validity feed CanBeFinalized, and each change raises FinalizeChanged so the host
 * can check it again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
	internal class CalibrationEditor : UserControl, IMechanismModelerForm
	{
		internal CalibrationEditor(JointNode[] joints)
		{
			InitializeComponent();
            comboBoxJoints.Items.AddRange(joints);
			// Index 0 is the designer's initial string item, which sits before the appended
			// joints, so SelectedJoint starts as null and CanBeFinalized stays false until a real
			// joint is picked.
			comboBoxJoints.SelectedIndex = 0;
		}

		internal CalibrationNode Calibration
		{
			get
			{
				JointNode joint = SelectedJoint;
				// The first read creates the node and later reads reuse that instance, so every
				// read returns the same node with its joint and transform refreshed from the
				// controls.
				if (m_calibrationNode == null)
				{
					m_calibrationNode = new CalibrationNode(joint);
				}
				else
				{
					m_calibrationNode.Joint = joint;
				}
				m_calibrationNode.Transform = new Matrix4(positionControlPosition.Value, orientationControlOrientation.Value);
				return m_calibrationNode;
			}
			set
			{
				m_calibrationNode = value;
				SelectedJoint = m_calibrationNode.Joint;
				positionControlPosition.Value = m_calibrationNode.Transform.Translation;
				orientationControlOrientation.Value = m_calibrationNode.Transform.EulerZYX;
			}
        }

        private JointNode SelectedJoint
        {
            get
            {
                return comboBoxJoints.SelectedItem as JointNode;
            }
            set
            {
                comboBoxJoints.SelectedItem = value;
            }
        }

		private void comboBoxJoints_SelectedValueChanged(object sender, EventArgs e)
		{
			errorProviderCalibration.SetError(comboBoxJoints, string.Empty);
            m_jointValid = true;
            JointNode joint = SelectedJoint;
            if (joint != null)
            {
                // Keeping the joint that the edited node already has is not a conflict. Any other
                // joint name that already has a CalibrationNode is flagged and blocks finalizing
                // through m_jointValid.
                if (!(m_calibrationNode != null && m_calibrationNode.Joint == joint))
                {
					if(MechanismModelerControl.NameExists(joint.Name, typeof(CalibrationNode)))
                    {
                        errorProviderCalibration.SetError(comboBoxJoints, MechanismModelerResource.CALIBRATION_JOINT_TAKEN_ERROR);
                        m_jointValid = false;
                    }
                }
                // After a real joint is chosen, the leading string item is removed so it can't be
                // selected again.
                if (comboBoxJoints.Items[0] is string)
                {
                    comboBoxJoints.Items.RemoveAt(0);
                }
            }

            if (FinalizeChanged != null)
            {
                FinalizeChanged(this, EventArgs.Empty);
            }
        }

		#region IMechanismModelerForm Members

		public string TitleText
		{
			get
			{
				// m_calibrationNode stays null only until Calibration is set or first read, so the
				// title shows the create text until then.
				return string.Format(MechanismModelerResource.TITLE_CALIBRATION, m_calibrationNode == null ? MechanismModelerResource.CREATE : MechanismModelerResource.MODIFY);
			}
		}

		public event EventHandler FinalizeChanged;

		public bool CanBeFinalized
		{
			get
            {
                return SelectedJoint != null && m_jointValid && positionControlPosition.IsValid && orientationControlOrientation.IsValid;
            }
		}

		#endregion

		private void positionOrientation_IsValidChanged(object sender, EventArgs e)
		{
            if (FinalizeChanged != null)
            {
                FinalizeChanged(this, EventArgs.Empty);
            }
		}
		
        private CalibrationNode m_calibrationNode;
		private bool m_jointValid;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationEditor));
			this.comboBoxJoints = new System.Windows.Forms.ComboBox();
			this.labelJoint = new System.Windows.Forms.Label();
			this.orientationControlOrientation = new ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl();
			this.errorProviderCalibration = new System.Windows.Forms.ErrorProvider(this.components);
			this.positionControlPosition = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderCalibration)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxJoints
			// 
			this.comboBoxJoints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxJoints.FormattingEnabled = true;
			this.comboBoxJoints.Items.AddRange(new object[] {
            resources.GetString("comboBoxJoints.Items")});
			resources.ApplyResources(this.comboBoxJoints, "comboBoxJoints");
			this.comboBoxJoints.Name = "comboBoxJoints";
			this.comboBoxJoints.SelectedValueChanged += new System.EventHandler(this.comboBoxJoints_SelectedValueChanged);
			// 
			// labelJoint
			// 
			resources.ApplyResources(this.labelJoint, "labelJoint");
			this.labelJoint.Name = "labelJoint";
			// 
			// orientationControlOrientation
			// 
			this.orientationControlOrientation.ErrorProviderControl = this.errorProviderCalibration;
			resources.ApplyResources(this.orientationControlOrientation, "orientationControlOrientation");
			this.orientationControlOrientation.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.EulerRotationDegreesZYX;
			this.orientationControlOrientation.Name = "orientationControlOrientation";
			this.orientationControlOrientation.NumTextBoxes = 3;
			this.orientationControlOrientation.ReadOnly = false;
			this.orientationControlOrientation.ShowLabel = true;
			this.orientationControlOrientation.VerticalLayout = false;
			this.orientationControlOrientation.IsValidChanged += new System.EventHandler(this.positionOrientation_IsValidChanged);
			// 
			// errorProviderCalibration
			// 
			this.errorProviderCalibration.ContainerControl = this;
			// 
			// positionControlPosition
			// 
			this.positionControlPosition.ErrorProviderControl = this.errorProviderCalibration;
			resources.ApplyResources(this.positionControlPosition, "positionControlPosition");
			this.positionControlPosition.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
			this.positionControlPosition.Name = "positionControlPosition";
			this.positionControlPosition.NumTextBoxes = 3;
			this.positionControlPosition.ReadOnly = false;
			this.positionControlPosition.RefCoordSys = null;
			this.positionControlPosition.ShowLabel = true;
			this.positionControlPosition.VerticalLayout = false;
			this.positionControlPosition.IsValidChanged += new System.EventHandler(this.positionOrientation_IsValidChanged);
			// 
			// CalibrationEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.orientationControlOrientation);
			this.Controls.Add(this.positionControlPosition);
			this.Controls.Add(this.labelJoint);
			this.Controls.Add(this.comboBoxJoints);
			this.Name = "CalibrationEditor";
			((System.ComponentModel.ISupportInitialize)(this.errorProviderCalibration)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private System.ComponentModel.IContainer components;
		private ComboBox comboBoxJoints;
		private Label labelJoint;
		private OrientationControl orientationControlOrientation;
		private PositionControl positionControlPosition;
		private ErrorProvider errorProviderCalibration;
	}
}
