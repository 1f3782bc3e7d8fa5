/*
 * A two-page wizard dialog for building a tool in the active station. The first page collects the
 * tool's name, its base part (a dummy or an existing part), mass, center of gravity and inertia;
 * the second page collects a list of named TCP frames. On Finish, all of this is copied into a
 * NewTool object, and its ConstructTool builds the tool. Next is enabled only for a non-empty name
 * with valid numeric fields, and Finish only when at least one TCP is listed and the TCP editor
 * fields are valid. TCPs are held twice, as MyTCP objects in m_tcpList and as names in
 * listBoxTCPs, and add and delete update both.
 */
namespace MechanismModeler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ABB.Robotics.Math;
    using ABB.Robotics.RobotStudio;
    using ABB.Robotics.RobotStudio.Environment;
    using ABB.Robotics.RobotStudio.Stations;
    using ABB.Robotics.RobotStudio.Stations.Forms;
    using ABBInternal.GUISupport;
    using ABBInternal.Wizards;

    public class WizardForm : Form
    {
        /// <summary>
        /// Page indexes compared with PageChangedEventArgs.TabIndex in advancedWizard1_PageChanged;
        /// they follow the order in which the pages are added to WizardPages in
        /// InitializeComponent.
        /// </summary>
        const int PAGE_TOOL = 0;
        const int PAGE_TCP = 1;

        AdvancedWizard advancedWizard1;
        WizardPage wizardPageToolInfo;
        WizardPage wizardPageTCPInfo;
        Label labelToolName;
        RadioButton radioButtonUseExisting;
        RadioButton radioButtonUseDummy;
        Label labelSelectPart;
        ComboBox comboBoxExistingParts;
        TextBox textBoxToolName;
        NewTool newTool;
        /// <summary>
        /// True until the existing-part radio button is chosen; at Finish it turns into an empty
        /// UsePart string.
        /// </summary>
        bool useDummy = true;
        /// <summary>
        /// Captured once at construction and used by Load to list parts and scope the picker;
        /// Finish reads Station.ActiveStation afresh instead of this field.
        /// </summary>
        Station activeStation;
        Label label1;
        Label label2;
        NumericTextBox numericTextBoxMass;
        PositionControl positionControlCOG;
        InertiaControl inertiaControl1;
        Button buttonDeleteTCP;
        ListBox listBoxTCPs;
        TextBox textBoxTCPName;
        OrientationControl orientationControlTCPOrientation;
        PositionControl positionControlTCPPos;
        Button buttonAddTCP;
        Button buttonEditApplyTCP;
        /// <summary>
        /// One MyTCP per distinct name. Entries are appended together with listBoxTCPs items, so
        /// both lists stay in the same order.
        /// </summary>
        List<MyTCP> m_tcpList;
        ObjectSelectionControl objectSelectionControl1;
        private HelpTool helpTool1;
        ErrorProvider errorProviderValidation;
        IContainer components;

        public WizardForm()
        {
            InitializeComponent();
            newTool = new NewTool();
            m_tcpList = new List<MyTCP>();
            activeStation = Station.ActiveStation;

            // this allows WizardControl() to receive key events and
            // find mnemonics, but is needed only to get the context-sensitive help button:
            advancedWizard1.ProcessKeys = false;
            advancedWizard1.TabStop = true;

            // Seeds the center-of-gravity fields with a small nonzero Z value instead of the
            // origin.
            this.positionControlCOG.Value = new Vector3(0, 0, 0.001);

            // A static event holds a reference to this form, so Dispose must remove the handler
            // again.
            Project.ActiveProjectChanged += new EventHandler(this.Project_ActiveProjectChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.CenterToParent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // Removing a newly created delegate works because delegate equality compares target
            // and method; without this, the closed form would stay reachable from the static
            // event.
            Project.ActiveProjectChanged -= new EventHandler(Project_ActiveProjectChanged);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Needed to allow tab controls to handle tab keys.
        /// </summary>
        /// <param name="forward"></param>
        /// <returns></returns>
        [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.LinkDemand, Window = System.Security.Permissions.UIPermissionWindow.AllWindows)]
        protected override bool ProcessTabKey(bool forward)
        {
            // Searches nested controls and only tab stops, wrapping around only when the form is
            // top-level, so Tab can move between controls inside the wizard pages.
            return this.SelectNextControl(ActiveControl, forward, true, true, this.TopLevel);
        }

        #region Windows Form designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
            this.advancedWizard1 = new ABBInternal.Wizards.AdvancedWizard();
            this.wizardPageToolInfo = new ABBInternal.Wizards.WizardPage();
            this.numericTextBoxMass = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.errorProviderValidation = new System.Windows.Forms.ErrorProvider(this.components);
            this.positionControlCOG = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this.inertiaControl1 = new ABB.Robotics.RobotStudio.Stations.Forms.InertiaControl();
            this.labelSelectPart = new System.Windows.Forms.Label();
            this.comboBoxExistingParts = new System.Windows.Forms.ComboBox();
            this.radioButtonUseExisting = new System.Windows.Forms.RadioButton();
            this.radioButtonUseDummy = new System.Windows.Forms.RadioButton();
            this.textBoxToolName = new System.Windows.Forms.TextBox();
            this.labelToolName = new System.Windows.Forms.Label();
            this.wizardPageTCPInfo = new ABBInternal.Wizards.WizardPage();
            this.objectSelectionControl1 = new ABB.Robotics.RobotStudio.Stations.Forms.ObjectSelectionControl();
            this.buttonEditApplyTCP = new System.Windows.Forms.Button();
            this.buttonAddTCP = new System.Windows.Forms.Button();
            this.buttonDeleteTCP = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.listBoxTCPs = new System.Windows.Forms.ListBox();
            this.textBoxTCPName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.orientationControlTCPOrientation = new ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl();
            this.positionControlTCPPos = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this.helpTool1 = new ABBInternal.GUISupport.HelpTool();
            this.advancedWizard1.SuspendLayout();
            this.wizardPageToolInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.wizardPageTCPInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // advancedWizard1
            // 
            resources.ApplyResources(this.advancedWizard1, "advancedWizard1");
            this.advancedWizard1.ButtonLayout = ABBInternal.Wizards.ButtonLayoutKind.RightAligned;
            this.advancedWizard1.Controls.Add(this.wizardPageToolInfo);
            this.advancedWizard1.Controls.Add(this.wizardPageTCPInfo);
            this.advancedWizard1.CurrentPageIsFinishPage = false;
            this.advancedWizard1.FinishButton = false;
            this.advancedWizard1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.advancedWizard1.HelpButton = true;
            this.advancedWizard1.Name = "advancedWizard1";
            this.advancedWizard1.ProcessKeys = true;
            this.advancedWizard1.WizardPages.Add(this.wizardPageToolInfo);
            this.advancedWizard1.WizardPages.Add(this.wizardPageTCPInfo);
            this.advancedWizard1.Cancel += new System.EventHandler(this.advancedWizard1_Cancel);
            this.advancedWizard1.Next += new System.EventHandler<ABBInternal.Wizards.WizardEventArgs>(this.advancedWizard1_Next);
            this.advancedWizard1.Finish += new System.EventHandler(this.advancedWizard1_Finish);
            this.advancedWizard1.Help += new System.EventHandler(this.advancedWizard1_Help);
            this.advancedWizard1.PageChanged += new System.EventHandler<ABBInternal.Wizards.PageChangedEventArgs>(this.advancedWizard1_PageChanged);
            // 
            // wizardPageToolInfo
            // 
            this.wizardPageToolInfo.Controls.Add(this.numericTextBoxMass);
            this.wizardPageToolInfo.Controls.Add(this.positionControlCOG);
            this.wizardPageToolInfo.Controls.Add(this.inertiaControl1);
            this.wizardPageToolInfo.Controls.Add(this.labelSelectPart);
            this.wizardPageToolInfo.Controls.Add(this.comboBoxExistingParts);
            this.wizardPageToolInfo.Controls.Add(this.radioButtonUseExisting);
            this.wizardPageToolInfo.Controls.Add(this.radioButtonUseDummy);
            this.wizardPageToolInfo.Controls.Add(this.textBoxToolName);
            this.wizardPageToolInfo.Controls.Add(this.labelToolName);
            resources.ApplyResources(this.wizardPageToolInfo, "wizardPageToolInfo");
            this.wizardPageToolInfo.Header = true;
            this.wizardPageToolInfo.HeaderBackgroundColor = System.Drawing.Color.White;
            this.wizardPageToolInfo.HeaderFont = new System.Drawing.Font("Tahoma", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.wizardPageToolInfo.HeaderImageVisible = false;
            this.wizardPageToolInfo.Name = "wizardPageToolInfo";
            this.wizardPageToolInfo.PreviousPage = 0;
            this.wizardPageToolInfo.SubTitleFont = new System.Drawing.Font("Tahoma", 8F);
            // 
            // numericTextBoxMass
            // 
            this.numericTextBoxMass.ErrorProviderControl = this.errorProviderValidation;
            resources.ApplyResources(this.numericTextBoxMass, "numericTextBoxMass");
            this.numericTextBoxMass.MaxValue = 1000000000;
            this.numericTextBoxMass.MinValue = 0.1;
            this.numericTextBoxMass.Name = "numericTextBoxMass";
            this.numericTextBoxMass.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Mass;
            this.numericTextBoxMass.ReadOnly = false;
            this.numericTextBoxMass.ShowLabel = true;
            this.numericTextBoxMass.StepSize = 1;
            this.numericTextBoxMass.UserEdited = false;
            this.numericTextBoxMass.Value = 1;
            this.numericTextBoxMass.IsValidChanged += new System.EventHandler(this.numericControlsToolInfoPage_IsValidChanged);
            // 
            // errorProviderValidation
            // 
            this.errorProviderValidation.ContainerControl = this;
            // 
            // positionControlCOG
            // 
            this.positionControlCOG.ErrorProviderControl = this.errorProviderValidation;
            resources.ApplyResources(this.positionControlCOG, "positionControlCOG");
            this.positionControlCOG.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.positionControlCOG.Name = "positionControlCOG";
            this.positionControlCOG.NumTextBoxes = 3;
            this.positionControlCOG.ReadOnly = false;
            this.positionControlCOG.RefCoordSys = null;
            this.positionControlCOG.ShowLabel = true;
            this.positionControlCOG.VerticalLayout = false;
            this.positionControlCOG.IsValidChanged += new System.EventHandler(this.numericControlsToolInfoPage_IsValidChanged);
            // 
            // inertiaControl1
            // 
            this.inertiaControl1.ErrorProviderControl = this.errorProviderValidation;
            resources.ApplyResources(this.inertiaControl1, "inertiaControl1");
            this.inertiaControl1.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.MassatLengthSquared;
            this.inertiaControl1.Name = "inertiaControl1";
            this.inertiaControl1.NumTextBoxes = 3;
            this.inertiaControl1.ReadOnly = false;
            this.inertiaControl1.ShowLabel = true;
            this.inertiaControl1.VerticalLayout = false;
            this.inertiaControl1.IsValidChanged += new System.EventHandler(this.numericControlsToolInfoPage_IsValidChanged);
            // 
            // labelSelectPart
            // 
            resources.ApplyResources(this.labelSelectPart, "labelSelectPart");
            this.labelSelectPart.Name = "labelSelectPart";
            // 
            // comboBoxExistingParts
            // 
            resources.ApplyResources(this.comboBoxExistingParts, "comboBoxExistingParts");
            this.comboBoxExistingParts.Name = "comboBoxExistingParts";
            // 
            // radioButtonUseExisting
            // 
            resources.ApplyResources(this.radioButtonUseExisting, "radioButtonUseExisting");
            this.radioButtonUseExisting.Name = "radioButtonUseExisting";
            this.radioButtonUseExisting.TabStop = true;
            this.radioButtonUseExisting.CheckedChanged += new System.EventHandler(this.radioButtonUseExisting_CheckedChanged);
            // 
            // radioButtonUseDummy
            // 
            resources.ApplyResources(this.radioButtonUseDummy, "radioButtonUseDummy");
            this.radioButtonUseDummy.Name = "radioButtonUseDummy";
            this.radioButtonUseDummy.TabStop = true;
            this.radioButtonUseDummy.CheckedChanged += new System.EventHandler(this.radioButtonUseDummy_CheckedChanged);
            // 
            // textBoxToolName
            // 
            resources.ApplyResources(this.textBoxToolName, "textBoxToolName");
            this.textBoxToolName.Name = "textBoxToolName";
            this.textBoxToolName.TextChanged += new System.EventHandler(this.textBoxToolName_TextChanged);
            // 
            // labelToolName
            // 
            resources.ApplyResources(this.labelToolName, "labelToolName");
            this.labelToolName.Name = "labelToolName";
            // 
            // wizardPageTCPInfo
            // 
            this.wizardPageTCPInfo.Controls.Add(this.objectSelectionControl1);
            this.wizardPageTCPInfo.Controls.Add(this.buttonEditApplyTCP);
            this.wizardPageTCPInfo.Controls.Add(this.buttonAddTCP);
            this.wizardPageTCPInfo.Controls.Add(this.buttonDeleteTCP);
            this.wizardPageTCPInfo.Controls.Add(this.label2);
            this.wizardPageTCPInfo.Controls.Add(this.listBoxTCPs);
            this.wizardPageTCPInfo.Controls.Add(this.textBoxTCPName);
            this.wizardPageTCPInfo.Controls.Add(this.label1);
            this.wizardPageTCPInfo.Controls.Add(this.orientationControlTCPOrientation);
            this.wizardPageTCPInfo.Controls.Add(this.positionControlTCPPos);
            resources.ApplyResources(this.wizardPageTCPInfo, "wizardPageTCPInfo");
            this.wizardPageTCPInfo.Header = true;
            this.wizardPageTCPInfo.HeaderBackgroundColor = System.Drawing.Color.White;
            this.wizardPageTCPInfo.HeaderFont = new System.Drawing.Font("Tahoma", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.wizardPageTCPInfo.HeaderImageVisible = false;
            this.wizardPageTCPInfo.Name = "wizardPageTCPInfo";
            this.wizardPageTCPInfo.PreviousPage = 0;
            this.wizardPageTCPInfo.SubTitleFont = new System.Drawing.Font("Tahoma", 8F);
            this.wizardPageTCPInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.wizardPageTCPInfo_Paint);
            // 
            // objectSelectionControl1
            // 
            this.objectSelectionControl1.AutoSelectNextControl = true;
            this.objectSelectionControl1.Filter = null;
            this.objectSelectionControl1.InitialText = "";
            resources.ApplyResources(this.objectSelectionControl1, "objectSelectionControl1");
            this.objectSelectionControl1.Name = "objectSelectionControl1";
            this.objectSelectionControl1.ReadOnly = false;
            this.objectSelectionControl1.SelectedObject = null;
            this.objectSelectionControl1.SelectedObjectChanged += new System.EventHandler(this.objectSelectionControl1_SelectedObjectChanged);
            this.objectSelectionControl1.Enter += new System.EventHandler(this.objectSelectionControl1_Enter);
            // 
            // buttonEditApplyTCP
            // 
            resources.ApplyResources(this.buttonEditApplyTCP, "buttonEditApplyTCP");
            this.buttonEditApplyTCP.Name = "buttonEditApplyTCP";
            this.buttonEditApplyTCP.Click += new System.EventHandler(this.buttonEditApplyTCP_Click);
            // 
            // buttonAddTCP
            // 
            resources.ApplyResources(this.buttonAddTCP, "buttonAddTCP");
            this.buttonAddTCP.Name = "buttonAddTCP";
            this.buttonAddTCP.Click += new System.EventHandler(this.buttonAddTCP_Click);
            // 
            // buttonDeleteTCP
            // 
            resources.ApplyResources(this.buttonDeleteTCP, "buttonDeleteTCP");
            this.buttonDeleteTCP.Name = "buttonDeleteTCP";
            this.buttonDeleteTCP.Click += new System.EventHandler(this.buttonDeleteTCP_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // listBoxTCPs
            // 
            resources.ApplyResources(this.listBoxTCPs, "listBoxTCPs");
            this.listBoxTCPs.Name = "listBoxTCPs";
            this.listBoxTCPs.SelectedIndexChanged += new System.EventHandler(this.listBoxTCPs_SelectedIndexChanged);
            // 
            // textBoxTCPName
            // 
            resources.ApplyResources(this.textBoxTCPName, "textBoxTCPName");
            this.textBoxTCPName.Name = "textBoxTCPName";
            this.textBoxTCPName.TextChanged += new System.EventHandler(this.textBoxTCPName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // orientationControlTCPOrientation
            // 
            this.orientationControlTCPOrientation.ErrorProviderControl = this.errorProviderValidation;
            resources.ApplyResources(this.orientationControlTCPOrientation, "orientationControlTCPOrientation");
            this.orientationControlTCPOrientation.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Rotation;
            this.orientationControlTCPOrientation.Name = "orientationControlTCPOrientation";
            this.orientationControlTCPOrientation.NumTextBoxes = 3;
            this.orientationControlTCPOrientation.ReadOnly = false;
            this.orientationControlTCPOrientation.ShowLabel = true;
            this.orientationControlTCPOrientation.VerticalLayout = false;
            this.orientationControlTCPOrientation.IsValidChanged += new System.EventHandler(this.numericControlsTCPPos_IsValidChanged);
            // 
            // positionControlTCPPos
            // 
            this.positionControlTCPPos.ErrorProviderControl = this.errorProviderValidation;
            resources.ApplyResources(this.positionControlTCPPos, "positionControlTCPPos");
            this.positionControlTCPPos.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.positionControlTCPPos.Name = "positionControlTCPPos";
            this.positionControlTCPPos.NumTextBoxes = 3;
            this.positionControlTCPPos.ReadOnly = false;
            this.positionControlTCPPos.RefCoordSys = null;
            this.positionControlTCPPos.ShowLabel = true;
            this.positionControlTCPPos.VerticalLayout = false;
            this.positionControlTCPPos.IsValidChanged += new System.EventHandler(this.numericControlsTCPPos_IsValidChanged);
            // 
            // helpTool1
            // 
            this.helpTool1.HelpID = "CreateTool";
            this.helpTool1.HelpParent = this;
            // 
            // WizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.advancedWizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.WizardForm_Load);
            this.advancedWizard1.ResumeLayout(false);
            this.wizardPageToolInfo.ResumeLayout(false);
            this.wizardPageToolInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.wizardPageTCPInfo.ResumeLayout(false);
            this.wizardPageTCPInfo.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void WizardForm_Load(object sender, EventArgs e)
        {
            // Try to set flat button style to system, which maps to
            // the current Windows color scheme.
            this.advancedWizard1.FlatStyle = System.Windows.Forms.FlatStyle.System;

            // Checking this raises radioButtonUseDummy_CheckedChanged; the Next state is then
            // evaluated once so it reflects the fields' initial contents.
            radioButtonUseDummy.Checked = true;
            comboBoxExistingParts.Enabled = false;
            SetNextButtonEnabledStatus();

            // Any Part already used as a child or parent of an attachment is barred from the
            // choice list; adding one twice is harmless because only Contains is queried.
            ArrayList invalidParts = new ArrayList();
            // Checking for already used Part entities and add them to a list of invalid Part choices.
            foreach (Attachment attach in activeStation.Attachments)
            {
                if (attach.AttachmentChild is Part)
                {
                    invalidParts.Add(attach.AttachmentChild);
                }
                if (attach.AttachmentParent is Part)
                {
                    invalidParts.Add(attach.AttachmentParent);
                }
            }

            // Find all non-library part in the station and fill the combobox with the existing ones
            foreach (GraphicComponent gfx in activeStation.GraphicComponents)
            {
                // Groups are offered even when attached, since the attachment check applies only
                // to Part. Items from a library are skipped, and only names are stored, so Finish
                // passes the combo text as UsePart.
                if (gfx is GraphicComponentGroup || (gfx is Part && !invalidParts.Contains(gfx)))
                {
                    if (gfx.Library == null)
                    {
                        comboBoxExistingParts.Items.Add(gfx.Name);
                    }
                }
            }

            // Pre-select first item
            if (comboBoxExistingParts.Items.Count >= 1)
                comboBoxExistingParts.SelectedIndex = 0;


            // If no existing part can be chosen, disable the button.
            if (comboBoxExistingParts.Items.Count == 0)
                radioButtonUseExisting.Enabled = false;

            //Add valid types for the ObjectSelectionControl TCP picker
            this.objectSelectionControl1.AddValidType(typeof(RsTarget));
            // Together with RsTarget above, these are exactly the types that
            // objectSelectionControl1_SelectedObjectChanged turns into a matrix; any other pick is
            // ignored there.
            this.objectSelectionControl1.AddValidType(typeof(Frame));
            this.objectSelectionControl1.AddValidType(typeof(RsWorkObject));
            this.objectSelectionControl1.AddValidType(typeof(RsToolData));
            //Add a scope to the ObjectSelectionControl TCP picker.
            this.objectSelectionControl1.AddDropDownScope(this.activeStation);

            // Starts on the tool page with the caret in the tool-name box.
            advancedWizard1.ActiveControl = wizardPageToolInfo;
            this.textBoxToolName.Focus();
        }


        /// <summary>
        /// Runs on both check and uncheck and does not read Checked, so whichever of the two radio
        /// handlers runs last decides useDummy and the combo state.
        /// </summary>
        private void radioButtonUseDummy_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxExistingParts.Enabled = false;
            useDummy = true;
        }

        private void radioButtonUseExisting_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxExistingParts.Enabled = true;
            this.useDummy = false;
        }

        private void textBoxToolName_TextChanged(object sender, EventArgs e)
        {
            SetNextButtonEnabledStatus();
        }

        /// <summary>
        /// Next requires all four conditions; for example, clearing the tool name disables Next
        /// even when mass, COG and inertia are valid. Called from Load, from name edits and from
        /// IsValidChanged of the three numeric controls.
        /// </summary>
        private void SetNextButtonEnabledStatus()
        {
            advancedWizard1.NextButtonEnabled = (!string.IsNullOrEmpty(textBoxToolName.Text)
                                                 && numericTextBoxMass.IsValid
                                                 && positionControlCOG.IsValid
                                                 && inertiaControl1.IsValid);
        }

        /// <summary>
        /// Only emptiness is checked here; whether the text is a valid RAPID name is checked when
        /// Add is clicked.
        /// </summary>
        private void textBoxTCPName_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxTCPName.Text))
            {
                buttonAddTCP.Enabled = false;
            }
            else
            {
                buttonAddTCP.Enabled = true;
            }
        }

        /// <summary>
        /// Shows an error naming the rejected string and returns false, leaving the caller to
        /// refocus the field.
        /// </summary>
        private bool ValidateRapidName(string name)
        {
            if (RsTask.IsValidRapidName(name) == false)
            {
                string s = name + " " + MechanismModelerResource.TOOL_INVALID_RAPID_NAME;
                MessageBox.Show(this, s, MechanismModelerResource.TOOL_APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void buttonAddTCP_Click(object sender, EventArgs e)
        {
            if (ValidateRapidName(this.textBoxTCPName.Text) == false)
            {
                this.textBoxTCPName.Focus();
                // Selects the whole rejected name so the user can retype it at once.
                this.textBoxTCPName.Select(0, this.textBoxTCPName.Text.Length);
                return;
            }

            // Built before the duplicate check and discarded if the name already exists.
            MyTCP tcp = new MyTCP();
            tcp.Name = textBoxTCPName.Text;
            tcp.Orientation = orientationControlTCPOrientation.Value;
            tcp.Position = positionControlTCPPos.Value;
            //Check to see if the TCP already exists and replace it on users choice.
            foreach (MyTCP myTcp in m_tcpList)
            {
                // On a duplicate name, Yes overwrites position and orientation of the stored entry
                // in place, and No changes nothing. Both paths return without touching the list
                // box, which already shows the name; adding "tcp1" twice with Yes leaves one entry
                // holding the newer values.
                if (myTcp.Name == textBoxTCPName.Text)
                {
                    if (MessageBox.Show(string.Format(MechanismModelerResource.TOOL_REPLACE_TCP, textBoxTCPName.Text), MechanismModelerResource.TOOL_MESSBOX_HEADER1, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        myTcp.Name = textBoxTCPName.Text;
                        myTcp.Orientation = this.orientationControlTCPOrientation.Value;
                        myTcp.Position = this.positionControlTCPPos.Value;
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            m_tcpList.Add(tcp);
            this.listBoxTCPs.Items.Add(tcp.Name);
            SetTCPPageButtonEnabledStatus();
        }

        private void buttonDeleteTCP_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, and then nothing is deleted.
            string text = (string)listBoxTCPs.SelectedItem;
            if (text == null)
                return;

            // Removes by index from the list box but by name from m_tcpList; names are unique, so
            // both drop the same TCP.
            listBoxTCPs.Items.RemoveAt(listBoxTCPs.SelectedIndex);

            foreach (MyTCP tcp in m_tcpList)
            {
                if (tcp.Name == text)
                {
                    m_tcpList.Remove(tcp);
                    // Leaving the loop right after Remove avoids the InvalidOperationException
                    // that List<T> enumeration throws after the list changes.
                    break;
                }
            }
            SetTCPPageButtonEnabledStatus();
        }

        private void listBoxTCPs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both buttons' handlers return when no item is selected, so enabling them here with
            // an empty selection does nothing harmful.
            this.buttonEditApplyTCP.Enabled = true;
            this.buttonDeleteTCP.Enabled = true;
        }

        /// <summary>
        /// Loads the selected TCP back into the editor fields; edits are stored only by pressing
        /// Add again with the same name and answering Yes.
        /// </summary>
        private void buttonEditApplyTCP_Click(object sender, EventArgs e)
        {
            string text = (string)listBoxTCPs.SelectedItem;
            if (text == null)
                return;

            foreach (MyTCP tcp in m_tcpList)
            {
                if (tcp.Name == text)
                {
                    textBoxTCPName.Text = tcp.Name;
                    orientationControlTCPOrientation.Value = tcp.Orientation;
                    positionControlTCPPos.Value = tcp.Position;
                    break;
                }
            }
        }

        private void wizardPageTCPInfo_Paint(object sender, PaintEventArgs e)
        {
            // Refreshes the TCP page buttons on every repaint while the current page's header
            // title starts with "TCP".
            if (advancedWizard1.CurrentPage.HeaderTitle.StartsWith("TCP"))
            {
                SetTCPPageButtonEnabledStatus();
            }
        }

        private void SetTCPPageButtonEnabledStatus()
        {
            // With no TCPs listed, Edit, Delete and Finish are all disabled.
            if (listBoxTCPs.Items.Count == 0)
            {
                buttonEditApplyTCP.Enabled = false;
                buttonDeleteTCP.Enabled = false;
                advancedWizard1.FinishButtonEnabled = false;
                return;
            }
            // Validity is checked on the editor fields, not on the stored TCPs.
            advancedWizard1.FinishButtonEnabled = this.positionControlTCPPos.IsValid && this.orientationControlTCPOrientation.IsValid;
            buttonEditApplyTCP.Enabled = true;
            buttonDeleteTCP.Enabled = true;
        }

        private void advancedWizard1_Cancel(object sender, EventArgs e)
        {
            // Key processing is turned off before closing, as Finish also does on success.
            advancedWizard1.ProcessKeys = false;
            Close();
        }

        private void advancedWizard1_Finish(object sender, EventArgs e)
        {
            newTool.ToolName = textBoxToolName.Text;
            if (useDummy == true)
                newTool.UsePart = "";
            else
                newTool.UsePart = comboBoxExistingParts.Text;
            newTool.CenterOfGravity = positionControlCOG.Value;
            newTool.Inertia = inertiaControl1.Value;
            newTool.Mass = numericTextBoxMass.Value;
            // Cleared first so that a second Finish after a failed ConstructTool does not hand
            // over the TCPs twice.
            newTool.TcpList.Clear();
            newTool.TcpList.AddRange(m_tcpList);
            // When ConstructTool returns false, the form stays open with all entries kept.
            if (newTool.ConstructTool() == true)
            {
                advancedWizard1.ProcessKeys = false;
                //Find the component created by ConstructTool and select it
                Window activeWindow = UIEnvironment.Windows["ObjectBrowser"];
                if (activeWindow != null)
                {
                    Window.ActiveWindow = activeWindow;
                    Station activeStation = Station.ActiveStation;
                    if (activeStation == null)
                    {
                        // With no active station the method returns here, before Close is reached.
                        return;
                    }
                    foreach (GraphicComponent component in activeStation.GraphicComponents)
                    {
                        // Selects the first Mechanism whose name equals the new tool's name.
                        if (component is Mechanism && component.Name == newTool.ToolName)
                        {
                            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Clear();
                            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Add(component);
                            break;
                        }
                    }
                }
                Close();
            }
        }

        private void advancedWizard1_Help(object sender, EventArgs e)
        {
            helpTool1.ShowHelp();
        }

        private void advancedWizard1_Next(object sender, WizardEventArgs e)
        {
            // Moves focus to the TCP name box when Next is pressed; PageChanged also sets this
            // focus on entering the TCP page.
            textBoxTCPName.Focus();
        }

        private void advancedWizard1_PageChanged(object sender, PageChangedEventArgs e)
        {
            int tabIndex = e.TabIndex;

            switch (tabIndex)
            {
                case PAGE_TOOL:
                    textBoxToolName.Focus();
                    break;
                case PAGE_TCP:
                    if (string.IsNullOrEmpty(textBoxTCPName.Text))
                    {
                        // Prefills the TCP name only when it is empty, so a tool named "Gripper"
                        // gives a first TCP named "Gripper". The text change also enables Add
                        // through textBoxTCPName_TextChanged.
                        textBoxTCPName.Text = textBoxToolName.Text;
                    }
                    textBoxTCPName.Focus();
                    break;
            }
        }

        private void objectSelectionControl1_Enter(object sender, EventArgs e)
        {
            GraphicControl graphicControl = GraphicControl.ActiveGraphicControl;
            // Switches the graphics picker to graphic selection when a graphic control and picker
            // exist, then clears the previous pick.
            if (graphicControl != null && graphicControl.Picker != null)
                graphicControl.Picker.SelectionMode = SelectionModes.Graphic;
            objectSelectionControl1.SelectedObject = null;
        }

        private void objectSelectionControl1_SelectedObjectChanged(object sender, EventArgs e)
        {
            // Derives a global matrix from the picked object. Targets and frames use their
            // transform, work objects their object frame, and tool data its frame. A null or other
            // pick returns with the fields left unchanged.
            ProjectObject selectedObject = objectSelectionControl1.SelectedObject;
            Matrix4 selectionMatrix;
            if (selectedObject is RsTarget)
            {
                selectionMatrix = ((RsTarget)selectedObject).Transform.GlobalMatrix;
            }
            else if (selectedObject is Frame)
            {
                selectionMatrix = ((Frame)selectedObject).Transform.GlobalMatrix;
            }
            else if (selectedObject is RsWorkObject)
            {
                selectionMatrix = ((RsWorkObject)selectedObject).ObjectFrame.GlobalMatrix;
            }
            else if (selectedObject is RsToolData)
            {
                selectionMatrix = ((RsToolData)selectedObject).Frame.GlobalMatrix;
            }
            else
            {
                return;
            }
                // Only the editor fields are filled, from the translation and the ZYX Euler
                // angles; the TCP is stored once Add is pressed.
                positionControlTCPPos.Value = selectionMatrix.Translation;
                orientationControlTCPOrientation.Value = selectionMatrix.EulerZYX;
        }

        /// <summary>
        /// When project is changed, abort this wizard entirely
        /// by closing the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Project_ActiveProjectChanged(object sender, EventArgs e)
        {
            // Close leads to Dispose, which removes this handler from the static event.
            Close();
        }

        /// <summary>
        /// If IsValid changes for weight/cog/inertia, update buttons to see if
        /// we're ready for "next".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericControlsToolInfoPage_IsValidChanged(object sender, EventArgs e)
        {
            SetNextButtonEnabledStatus();
        }

        /// <summary>
        /// If IsValid changes for the position or rotation fields,
        /// update buttons to see if the Finish button can be enabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericControlsTCPPos_IsValidChanged(object sender, EventArgs e)
        {
            // Re-runs the whole TCP page rule, including the empty-list case.
            SetTCPPageButtonEnabledStatus();
        }
    }
}
