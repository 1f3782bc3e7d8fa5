namespace MechanismModeler
{
    partial class FrameEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            this.RemoveGraphicalFrame();
            this.HighLightLink(false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameEditor));
            this.textBoxFrameName = new System.Windows.Forms.TextBox();
            this.labelFrameName = new System.Windows.Forms.Label();
            this.labelLink = new System.Windows.Forms.Label();
            this.comboBoxLinks = new System.Windows.Forms.ComboBox();
            this.errorProviderFrame = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxToolData = new System.Windows.Forms.GroupBox();
            this.numericTextBoxMass = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.positionControlCenterOfGravity = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this.inertiaControlMomentOfInertia = new ABB.Robotics.RobotStudio.Stations.Forms.InertiaControl();
            this.checkBoxTargetValues = new System.Windows.Forms.CheckBox();
            this.checkBoxKinematicBaseFrame = new System.Windows.Forms.CheckBox();
            this.objectSelectionControlFrame = new ABB.Robotics.RobotStudio.Stations.Forms.ObjectSelectionControl();
            this.orientationControlOrientation = new ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl();
            this.positionControlPosition = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFrame)).BeginInit();
            this.groupBoxToolData.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxFrameName
            // 
            resources.ApplyResources(this.textBoxFrameName, "textBoxFrameName");
            this.textBoxFrameName.Name = "textBoxFrameName";
            this.textBoxFrameName.TextChanged += new System.EventHandler(this.textBoxFrameName_TextChanged);
            // 
            // labelFrameName
            // 
            resources.ApplyResources(this.labelFrameName, "labelFrameName");
            this.labelFrameName.Name = "labelFrameName";
            // 
            // labelLink
            // 
            resources.ApplyResources(this.labelLink, "labelLink");
            this.labelLink.Name = "labelLink";
            // 
            // comboBoxLinks
            // 
            this.comboBoxLinks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLinks.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLinks, "comboBoxLinks");
            this.comboBoxLinks.Name = "comboBoxLinks";
            this.comboBoxLinks.SelectedValueChanged += new System.EventHandler(this.comboBoxLinks_SelectedValueChanged);
            // 
            // errorProviderFrame
            // 
            this.errorProviderFrame.ContainerControl = this;
            // 
            // groupBoxToolData
            // 
            this.groupBoxToolData.Controls.Add(this.numericTextBoxMass);
            this.groupBoxToolData.Controls.Add(this.positionControlCenterOfGravity);
            this.groupBoxToolData.Controls.Add(this.inertiaControlMomentOfInertia);
            resources.ApplyResources(this.groupBoxToolData, "groupBoxToolData");
            this.groupBoxToolData.Name = "groupBoxToolData";
            this.groupBoxToolData.TabStop = false;
            // 
            // numericTextBoxMass
            // 
            this.numericTextBoxMass.ErrorProviderControl = this.errorProviderFrame;
            resources.ApplyResources(this.numericTextBoxMass, "numericTextBoxMass");
            this.numericTextBoxMass.MaxValue = 1000000000D;
            this.numericTextBoxMass.MinValue = 0.1D;
            this.numericTextBoxMass.Name = "numericTextBoxMass";
            this.numericTextBoxMass.Quantity = ((ABB.Robotics.RobotStudio.BuiltinQuantity)(0));
            this.numericTextBoxMass.ReadOnly = false;
            this.numericTextBoxMass.ShowLabel = true;
            this.numericTextBoxMass.StepSize = 1D;
            this.numericTextBoxMass.UserEdited = false;
            this.numericTextBoxMass.Value = 1D;
            this.numericTextBoxMass.ValueChanged += new System.EventHandler(this.numericTextBoxMass_ValueChanged);
            this.numericTextBoxMass.IsValidChanged += new System.EventHandler(this.numericTextBoxMass_ValueChanged);
            // 
            // positionControlCenterOfGravity
            // 
            this.positionControlCenterOfGravity.ErrorProviderControl = this.errorProviderFrame;
            resources.ApplyResources(this.positionControlCenterOfGravity, "positionControlCenterOfGravity");
            this.positionControlCenterOfGravity.LabelQuantity = ((ABB.Robotics.RobotStudio.BuiltinQuantity)(2));
            this.positionControlCenterOfGravity.Name = "positionControlCenterOfGravity";
            this.positionControlCenterOfGravity.NumTextBoxes = 3;
            this.positionControlCenterOfGravity.ReadOnly = false;
            this.positionControlCenterOfGravity.RefCoordSys = null;
            this.positionControlCenterOfGravity.ShowLabel = true;
            this.positionControlCenterOfGravity.VerticalLayout = false;
            this.positionControlCenterOfGravity.ValueChanged += new System.EventHandler(this.positionControlCenterOfGravity_ValueChanged);
            this.positionControlCenterOfGravity.IsValidChanged += new System.EventHandler(this.positionControlCenterOfGravity_ValueChanged);
            // 
            // inertiaControlMomentOfInertia
            // 
            this.inertiaControlMomentOfInertia.ErrorProviderControl = this.errorProviderFrame;
            resources.ApplyResources(this.inertiaControlMomentOfInertia, "inertiaControlMomentOfInertia");
            this.inertiaControlMomentOfInertia.LabelQuantity = ((ABB.Robotics.RobotStudio.BuiltinQuantity)(9));
            this.inertiaControlMomentOfInertia.Name = "inertiaControlMomentOfInertia";
            this.inertiaControlMomentOfInertia.NumTextBoxes = 3;
            this.inertiaControlMomentOfInertia.ReadOnly = false;
            this.inertiaControlMomentOfInertia.ShowLabel = true;
            this.inertiaControlMomentOfInertia.VerticalLayout = false;
            this.inertiaControlMomentOfInertia.IsValidChanged += new System.EventHandler(this.numericTextBoxMass_ValueChanged);
            // 
            // checkBoxTargetValues
            // 
            resources.ApplyResources(this.checkBoxTargetValues, "checkBoxTargetValues");
            this.checkBoxTargetValues.Name = "checkBoxTargetValues";
            this.checkBoxTargetValues.UseVisualStyleBackColor = true;
            this.checkBoxTargetValues.CheckedChanged += new System.EventHandler(this.checkBoxTargetValues_CheckedChanged);
            // 
            // checkBoxKinematicBaseFrame
            // 
            resources.ApplyResources(this.checkBoxKinematicBaseFrame, "checkBoxKinematicBaseFrame");
            this.checkBoxKinematicBaseFrame.Name = "checkBoxKinematicBaseFrame";
            this.checkBoxKinematicBaseFrame.UseVisualStyleBackColor = true;
            this.checkBoxKinematicBaseFrame.CheckedChanged += new System.EventHandler(this.checkBoxKinematicBaseFrame_CheckedChanged);
            this.checkBoxKinematicBaseFrame.Visible = false;
            // 
            // objectSelectionControlFrame
            // 
            this.objectSelectionControlFrame.AutoSelectNextControl = true;
            resources.ApplyResources(this.objectSelectionControlFrame, "objectSelectionControlFrame");
            this.objectSelectionControlFrame.Filter = null;
            this.objectSelectionControlFrame.InitialText = "";
            this.objectSelectionControlFrame.LabelText = null;
            this.objectSelectionControlFrame.Name = "objectSelectionControlFrame";
            this.objectSelectionControlFrame.ReadOnly = false;
            this.objectSelectionControlFrame.SelectedObject = null;
            this.objectSelectionControlFrame.SelectedObjectChanged += new System.EventHandler(this.objectSelectionControlFrame_SelectedObjectChanged);
            // 
            // orientationControlOrientation
            // 
            this.orientationControlOrientation.ErrorProviderControl = this.errorProviderFrame;
            resources.ApplyResources(this.orientationControlOrientation, "orientationControlOrientation");
            this.orientationControlOrientation.LabelQuantity = ((ABB.Robotics.RobotStudio.BuiltinQuantity)(3));
            this.orientationControlOrientation.Name = "orientationControlOrientation";
            this.orientationControlOrientation.NumTextBoxes = 3;
            this.orientationControlOrientation.ReadOnly = false;
            this.orientationControlOrientation.ShowLabel = true;
            this.orientationControlOrientation.VerticalLayout = false;
            this.orientationControlOrientation.ValueChanged += new System.EventHandler(this.positionOrientation_Changed);
            this.orientationControlOrientation.IsValidChanged += new System.EventHandler(this.positionOrientation_Changed);
            // 
            // positionControlPosition
            // 
            this.positionControlPosition.ErrorProviderControl = this.errorProviderFrame;
            resources.ApplyResources(this.positionControlPosition, "positionControlPosition");
            this.positionControlPosition.LabelQuantity = ((ABB.Robotics.RobotStudio.BuiltinQuantity)(2));
            this.positionControlPosition.Name = "positionControlPosition";
            this.positionControlPosition.NumTextBoxes = 3;
            this.positionControlPosition.ReadOnly = false;
            this.positionControlPosition.RefCoordSys = null;
            this.positionControlPosition.ShowLabel = true;
            this.positionControlPosition.VerticalLayout = false;
            this.positionControlPosition.ValueChanged += new System.EventHandler(this.positionOrientation_Changed);
            this.positionControlPosition.IsValidChanged += new System.EventHandler(this.positionOrientation_Changed);
            // 
            // FrameEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxKinematicBaseFrame);
            this.Controls.Add(this.checkBoxTargetValues);
            this.Controls.Add(this.groupBoxToolData);
            this.Controls.Add(this.comboBoxLinks);
            this.Controls.Add(this.labelLink);
            this.Controls.Add(this.objectSelectionControlFrame);
            this.Controls.Add(this.textBoxFrameName);
            this.Controls.Add(this.labelFrameName);
            this.Controls.Add(this.orientationControlOrientation);
            this.Controls.Add(this.positionControlPosition);
            this.Name = "FrameEditor";
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFrame)).EndInit();
            this.groupBoxToolData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ABB.Robotics.RobotStudio.Stations.Forms.ObjectSelectionControl objectSelectionControlFrame;
        private System.Windows.Forms.TextBox textBoxFrameName;
        private System.Windows.Forms.Label labelFrameName;
        private ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl orientationControlOrientation;
        private ABB.Robotics.RobotStudio.Stations.Forms.PositionControl positionControlPosition;
        private System.Windows.Forms.Label labelLink;
        private System.Windows.Forms.ComboBox comboBoxLinks;
        private System.Windows.Forms.ErrorProvider errorProviderFrame;
        private System.Windows.Forms.GroupBox groupBoxToolData;
        private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox numericTextBoxMass;
        private ABB.Robotics.RobotStudio.Stations.Forms.PositionControl positionControlCenterOfGravity;
        private ABB.Robotics.RobotStudio.Stations.Forms.InertiaControl inertiaControlMomentOfInertia;
        private System.Windows.Forms.CheckBox checkBoxTargetValues;
        private System.Windows.Forms.CheckBox checkBoxKinematicBaseFrame;
    }
}
