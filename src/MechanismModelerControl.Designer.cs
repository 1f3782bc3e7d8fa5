using System;
using System.ComponentModel;
using System.Windows.Forms;
using RobotStudio.API.Internal;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace MechanismModeler
{
    partial class MechanismModelerControl : System.Windows.Forms.UserControl
    {
        #region Variables
        private System.Windows.Forms.Label labelMechanismType;
        private System.Windows.Forms.TextBox textBoxMechanismName;
        private System.Windows.Forms.Label labelMechanismName;
        private TreeView treeViewMechModel;
        private ComboBox comboBoxMechanismType;
        private ContextMenuStrip contextMenuStripAdd;
        private ToolStripMenuItem addToolStripMenuItem;
        private ContextMenuStrip contextMenuStripEditRemove;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.Button btnCompile;
        private NumericUpDown numericUpDownJoint1;
        private NumericUpDown numericUpDownJoint2;
        private NumericUpDown numericUpDownJoint3;
        private NumericUpDown numericUpDownJoint4;
        private NumericUpDown numericUpDownJoint5;
        private NumericUpDown numericUpDownJoint6;
        private System.Windows.Forms.GroupBox groupBoxJointMask;
        private Button buttonSetJointMask;
        private ErrorProvider errorProviderJointMapping;
        private Button buttonEditTransitionTimes;
        private Button buttonClose;
        private ToolStripMenuItem setAsBaseLinkToolStripMenuItem;
        private GroupBox groupBoxPoses;
        private ListView listViewPoses;
        private Button buttonRemovePose;
        private Button buttonEditPose;
        private Button buttonAddPose;
        private ColumnHeader columnHeaderPoseName;
        private ColumnHeader columnHeaderPoseValues;
        private Panel panelCreateMechanism;
        private Panel panelExistingMechanism;
        private Timer timerSetModelNameTextFocus;
        private ImageList imageListTreeView;
        private SplitContainer splitContainerMech;
        private Panel panelSplitterContainer;
        #endregion

        #region Windows Forms Designer Fields
        private IContainer components;

        private Panel panelCreateConveyor;
        private Label labelCnvSelectedPart;
        private ComboBox comboBoxCnvParts;
        private GroupBox groupBoxCnvCalibrationFrame;
        private OrientationControl orientationControlCnvOrientation;
        private PositionControl positionControlCnvPosition;
        private GroupBox groupBoxCnvAttachmentPoints;
        private ListView listViewAttachmentPoints;
        private ColumnHeader columnHeaderCnvOffset;
        private ColumnHeader columnHeaderCnvInterval;
        private GroupBox groupBoxCnvLength;
        private NumericTextBox numericTextBoxCnvEndPos;
        private NumericTextBox numericTextBoxCnvStartPos;
        #endregion


        #region Windows Forms Designer generated code *******************************************
        private NumericTextBox numericTextBoxCnvObjCount;
        private NumericTextBox numericTextBoxCnvPitch;
        private Button buttonCnvRemovePoints;
        private Button buttonCnvAddPoints;
        private ColumnHeader columnHeaderFrameNumber;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MechanismModelerControl));
            this.splitContainerMech = new System.Windows.Forms.SplitContainer();
            this.panelCreateMechanism = new System.Windows.Forms.Panel();
            this.treeViewMechModel = new System.Windows.Forms.TreeView();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.panelExistingMechanism = new System.Windows.Forms.Panel();
            this.groupBoxJointMask = new System.Windows.Forms.GroupBox();
            this.numericUpDownJoint1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownJoint2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownJoint3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownJoint4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownJoint5 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownJoint6 = new System.Windows.Forms.NumericUpDown();
            this.buttonSetJointMask = new System.Windows.Forms.Button();
            this.groupBoxPoses = new System.Windows.Forms.GroupBox();
            this.buttonRemovePose = new System.Windows.Forms.Button();
            this.buttonEditPose = new System.Windows.Forms.Button();
            this.buttonAddPose = new System.Windows.Forms.Button();
            this.listViewPoses = new System.Windows.Forms.ListView();
            this.columnHeaderPoseName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPoseValues = new System.Windows.Forms.ColumnHeader();
            this.buttonEditTransitionTimes = new System.Windows.Forms.Button();
            this.labelMechanismType = new System.Windows.Forms.Label();
            this.textBoxMechanismName = new System.Windows.Forms.TextBox();
            this.labelMechanismName = new System.Windows.Forms.Label();
            this.comboBoxMechanismType = new System.Windows.Forms.ComboBox();
            this.contextMenuStripAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripEditRemove = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsBaseLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorProviderJointMapping = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.timerSetModelNameTextFocus = new System.Windows.Forms.Timer(this.components);
            this.panelSplitterContainer = new System.Windows.Forms.Panel();
            this.panelCreateConveyor = new System.Windows.Forms.Panel();
            this.groupBoxCnvAttachmentPoints = new System.Windows.Forms.GroupBox();
            this.numericTextBoxCnvObjCount = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.numericTextBoxCnvPitch = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.buttonCnvRemovePoints = new System.Windows.Forms.Button();
            this.buttonCnvAddPoints = new System.Windows.Forms.Button();
            this.listViewAttachmentPoints = new System.Windows.Forms.ListView();
            this.columnHeaderFrameNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCnvOffset = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCnvInterval = new System.Windows.Forms.ColumnHeader();
            this.groupBoxCnvCalibrationFrame = new System.Windows.Forms.GroupBox();
            this.orientationControlCnvOrientation = new ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl();
            this.positionControlCnvPosition = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this.labelCnvSelectedPart = new System.Windows.Forms.Label();
            this.comboBoxCnvParts = new System.Windows.Forms.ComboBox();
            this.btnCompile = new System.Windows.Forms.Button();
            this.numericTextBoxCnvStartPos = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.numericTextBoxCnvEndPos = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBox();
            this.groupBoxCnvLength = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMech)).BeginInit();
            this.splitContainerMech.Panel1.SuspendLayout();
            this.splitContainerMech.Panel2.SuspendLayout();
            this.splitContainerMech.SuspendLayout();
            this.panelCreateMechanism.SuspendLayout();
            this.panelExistingMechanism.SuspendLayout();
            this.groupBoxJointMask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint6)).BeginInit();
            this.groupBoxPoses.SuspendLayout();
            this.contextMenuStripAdd.SuspendLayout();
            this.contextMenuStripEditRemove.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderJointMapping)).BeginInit();
            this.panelSplitterContainer.SuspendLayout();
            this.panelCreateConveyor.SuspendLayout();
            this.groupBoxCnvAttachmentPoints.SuspendLayout();
            this.groupBoxCnvCalibrationFrame.SuspendLayout();
            this.groupBoxCnvLength.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMech
            // 
            this.splitContainerMech.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainerMech, "splitContainerMech");
            this.splitContainerMech.Name = "splitContainerMech";
            // 
            // splitContainerMech.Panel1
            // 
            resources.ApplyResources(this.splitContainerMech.Panel1, "splitContainerMech.Panel1");
            this.splitContainerMech.Panel1.Controls.Add(this.panelCreateMechanism);
            // 
            // splitContainerMech.Panel2
            // 
            resources.ApplyResources(this.splitContainerMech.Panel2, "splitContainerMech.Panel2");
            this.splitContainerMech.Panel2.Controls.Add(this.panelExistingMechanism);
            // 
            // panelCreateMechanism
            // 
            resources.ApplyResources(this.panelCreateMechanism, "panelCreateMechanism");
            this.panelCreateMechanism.Controls.Add(this.treeViewMechModel);
            this.panelCreateMechanism.Name = "panelCreateMechanism";
            // 
            // treeViewMechModel
            // 
            resources.ApplyResources(this.treeViewMechModel, "treeViewMechModel");
            this.treeViewMechModel.HideSelection = false;
            this.treeViewMechModel.ImageList = this.imageListTreeView;
            this.treeViewMechModel.ItemHeight = 18;
            this.treeViewMechModel.Name = "treeViewMechModel";
            this.treeViewMechModel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewMechModel.Nodes")))});
            this.treeViewMechModel.ShowNodeToolTips = true;
            this.treeViewMechModel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMechModel_AfterSelect);
            this.treeViewMechModel.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewMechModel_NodeMouseClick);
            this.treeViewMechModel.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewMechModel_NodeMouseDoubleClick);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListTreeView, "imageListTreeView");
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelExistingMechanism
            // 
            resources.ApplyResources(this.panelExistingMechanism, "panelExistingMechanism");
            this.panelExistingMechanism.Controls.Add(this.groupBoxJointMask);
            this.panelExistingMechanism.Controls.Add(this.groupBoxPoses);
            this.panelExistingMechanism.Name = "panelExistingMechanism";
            // 
            // groupBoxJointMask
            // 
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint1);
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint2);
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint3);
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint4);
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint5);
            this.groupBoxJointMask.Controls.Add(this.numericUpDownJoint6);
            this.groupBoxJointMask.Controls.Add(this.buttonSetJointMask);
            resources.ApplyResources(this.groupBoxJointMask, "groupBoxJointMask");
            this.groupBoxJointMask.Name = "groupBoxJointMask";
            this.groupBoxJointMask.TabStop = false;
            // 
            // numericUpDownJoint1
            // 
            resources.ApplyResources(this.numericUpDownJoint1, "numericUpDownJoint1");
            this.numericUpDownJoint1.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint1.Name = "numericUpDownJoint1";
            this.numericUpDownJoint1.ReadOnly = true;
            this.numericUpDownJoint1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint1.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // numericUpDownJoint2
            // 
            resources.ApplyResources(this.numericUpDownJoint2, "numericUpDownJoint2");
            this.numericUpDownJoint2.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint2.Name = "numericUpDownJoint2";
            this.numericUpDownJoint2.ReadOnly = true;
            this.numericUpDownJoint2.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownJoint2.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // numericUpDownJoint3
            // 
            resources.ApplyResources(this.numericUpDownJoint3, "numericUpDownJoint3");
            this.numericUpDownJoint3.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint3.Name = "numericUpDownJoint3";
            this.numericUpDownJoint3.ReadOnly = true;
            this.numericUpDownJoint3.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownJoint3.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // numericUpDownJoint4
            // 
            resources.ApplyResources(this.numericUpDownJoint4, "numericUpDownJoint4");
            this.numericUpDownJoint4.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint4.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint4.Name = "numericUpDownJoint4";
            this.numericUpDownJoint4.ReadOnly = true;
            this.numericUpDownJoint4.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDownJoint4.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // numericUpDownJoint5
            // 
            resources.ApplyResources(this.numericUpDownJoint5, "numericUpDownJoint5");
            this.numericUpDownJoint5.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint5.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint5.Name = "numericUpDownJoint5";
            this.numericUpDownJoint5.ReadOnly = true;
            this.numericUpDownJoint5.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownJoint5.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // numericUpDownJoint6
            // 
            resources.ApplyResources(this.numericUpDownJoint6, "numericUpDownJoint6");
            this.numericUpDownJoint6.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint6.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJoint6.Name = "numericUpDownJoint6";
            this.numericUpDownJoint6.ReadOnly = true;
            this.numericUpDownJoint6.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownJoint6.ValueChanged += new System.EventHandler(this.JointMappingValue_Changed);
            // 
            // buttonSetJointMask
            // 
            this.errorProviderJointMapping.SetIconAlignment(this.buttonSetJointMask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonSetJointMask.IconAlignment"))));
            resources.ApplyResources(this.buttonSetJointMask, "buttonSetJointMask");
            this.buttonSetJointMask.Name = "buttonSetJointMask";
            this.buttonSetJointMask.UseVisualStyleBackColor = true;
            this.buttonSetJointMask.Click += new System.EventHandler(this.buttonSetJointMask_Click);
            // 
            // groupBoxPoses
            // 
            resources.ApplyResources(this.groupBoxPoses, "groupBoxPoses");
            this.groupBoxPoses.Controls.Add(this.buttonRemovePose);
            this.groupBoxPoses.Controls.Add(this.buttonEditPose);
            this.groupBoxPoses.Controls.Add(this.buttonAddPose);
            this.groupBoxPoses.Controls.Add(this.listViewPoses);
            this.groupBoxPoses.Controls.Add(this.buttonEditTransitionTimes);
            this.groupBoxPoses.Name = "groupBoxPoses";
            this.groupBoxPoses.TabStop = false;
            // 
            // buttonRemovePose
            // 
            resources.ApplyResources(this.buttonRemovePose, "buttonRemovePose");
            this.buttonRemovePose.Name = "buttonRemovePose";
            this.buttonRemovePose.UseVisualStyleBackColor = true;
            this.buttonRemovePose.Click += new System.EventHandler(this.buttonRemovePose_Click);
            // 
            // buttonEditPose
            // 
            resources.ApplyResources(this.buttonEditPose, "buttonEditPose");
            this.buttonEditPose.Name = "buttonEditPose";
            this.buttonEditPose.UseVisualStyleBackColor = true;
            this.buttonEditPose.Click += new System.EventHandler(this.buttonEditPose_Click);
            // 
            // buttonAddPose
            // 
            resources.ApplyResources(this.buttonAddPose, "buttonAddPose");
            this.buttonAddPose.Name = "buttonAddPose";
            this.buttonAddPose.UseVisualStyleBackColor = true;
            this.buttonAddPose.Click += new System.EventHandler(this.buttonAddPose_Click);
            // 
            // listViewPoses
            // 
            resources.ApplyResources(this.listViewPoses, "listViewPoses");
            this.listViewPoses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderPoseName,
            this.columnHeaderPoseValues});
            this.listViewPoses.FullRowSelect = true;
            this.listViewPoses.GridLines = true;
            this.listViewPoses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewPoses.HideSelection = false;
            this.listViewPoses.Name = "listViewPoses";
            this.listViewPoses.ShowItemToolTips = true;
            this.listViewPoses.UseCompatibleStateImageBehavior = false;
            this.listViewPoses.View = System.Windows.Forms.View.Details;
            this.listViewPoses.ItemActivate += new System.EventHandler(this.listViewPoses_ItemActivate);
            this.listViewPoses.SelectedIndexChanged += new System.EventHandler(this.listViewPoses_SelectedIndexChanged);
            this.listViewPoses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewPoses_KeyDown);
            // 
            // columnHeaderPoseName
            // 
            resources.ApplyResources(this.columnHeaderPoseName, "columnHeaderPoseName");
            // 
            // columnHeaderPoseValues
            // 
            resources.ApplyResources(this.columnHeaderPoseValues, "columnHeaderPoseValues");
            // 
            // buttonEditTransitionTimes
            // 
            resources.ApplyResources(this.buttonEditTransitionTimes, "buttonEditTransitionTimes");
            this.buttonEditTransitionTimes.Name = "buttonEditTransitionTimes";
            this.buttonEditTransitionTimes.UseVisualStyleBackColor = true;
            this.buttonEditTransitionTimes.Click += new System.EventHandler(this.buttonEditTransitionTimes_Click);
            // 
            // labelMechanismType
            // 
            resources.ApplyResources(this.labelMechanismType, "labelMechanismType");
            this.labelMechanismType.Name = "labelMechanismType";
            // 
            // textBoxMechanismName
            // 
            resources.ApplyResources(this.textBoxMechanismName, "textBoxMechanismName");
            this.textBoxMechanismName.Name = "textBoxMechanismName";
            this.textBoxMechanismName.TextChanged += new System.EventHandler(this.textBoxMechanismName_TextChanged);
            // 
            // labelMechanismName
            // 
            resources.ApplyResources(this.labelMechanismName, "labelMechanismName");
            this.labelMechanismName.Name = "labelMechanismName";
            // 
            // comboBoxMechanismType
            // 
            this.comboBoxMechanismType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMechanismType.FormattingEnabled = true;
            this.comboBoxMechanismType.Items.AddRange(new object[] {
            resources.GetString("comboBoxMechanismType.Items"),
            resources.GetString("comboBoxMechanismType.Items1"),
            resources.GetString("comboBoxMechanismType.Items2"),
            resources.GetString("comboBoxMechanismType.Items3")});
            resources.ApplyResources(this.comboBoxMechanismType, "comboBoxMechanismType");
            this.comboBoxMechanismType.Name = "comboBoxMechanismType";
            this.comboBoxMechanismType.SelectedValueChanged += new System.EventHandler(this.comboBoxMechanismType_SelectedValueChanged);
            // 
            // contextMenuStripAdd
            // 
            this.contextMenuStripAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem});
            this.contextMenuStripAdd.Name = "contextMenuStripAdd";
            resources.ApplyResources(this.contextMenuStripAdd, "contextMenuStripAdd");
            this.contextMenuStripAdd.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAdd_Opening);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // contextMenuStripEditRemove
            // 
            this.contextMenuStripEditRemove.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.setAsBaseLinkToolStripMenuItem});
            this.contextMenuStripEditRemove.Name = "contextMenuStripEditRemove";
            resources.ApplyResources(this.contextMenuStripEditRemove, "contextMenuStripEditRemove");
            this.contextMenuStripEditRemove.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripEditRemove_Opening);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // setAsBaseLinkToolStripMenuItem
            // 
            this.setAsBaseLinkToolStripMenuItem.Name = "setAsBaseLinkToolStripMenuItem";
            resources.ApplyResources(this.setAsBaseLinkToolStripMenuItem, "setAsBaseLinkToolStripMenuItem");
            this.setAsBaseLinkToolStripMenuItem.Click += new System.EventHandler(this.setAsBaseLinkToolStripMenuItem_Click);
            // 
            // errorProviderJointMapping
            // 
            this.errorProviderJointMapping.ContainerControl = this;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // timerSetModelNameTextFocus
            // 
            this.timerSetModelNameTextFocus.Tick += new System.EventHandler(this.timerSetModelNameTextFocus_Tick);
            // 
            // panelSplitterContainer
            // 
            resources.ApplyResources(this.panelSplitterContainer, "panelSplitterContainer");
            this.panelSplitterContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSplitterContainer.Controls.Add(this.splitContainerMech);
            this.panelSplitterContainer.Name = "panelSplitterContainer";
            this.panelSplitterContainer.Resize += new System.EventHandler(this.panelSplitterContainer_Resize);
            // 
            // panelCreateConveyor
            // 
            resources.ApplyResources(this.panelCreateConveyor, "panelCreateConveyor");
            this.panelCreateConveyor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCreateConveyor.Controls.Add(this.groupBoxCnvAttachmentPoints);
            this.panelCreateConveyor.Controls.Add(this.groupBoxCnvLength);
            this.panelCreateConveyor.Controls.Add(this.groupBoxCnvCalibrationFrame);
            this.panelCreateConveyor.Controls.Add(this.labelCnvSelectedPart);
            this.panelCreateConveyor.Controls.Add(this.comboBoxCnvParts);
            this.panelCreateConveyor.Name = "panelCreateConveyor";
            // 
            // groupBoxCnvAttachmentPoints
            // 
            resources.ApplyResources(this.groupBoxCnvAttachmentPoints, "groupBoxCnvAttachmentPoints");
            this.groupBoxCnvAttachmentPoints.Controls.Add(this.numericTextBoxCnvObjCount);
            this.groupBoxCnvAttachmentPoints.Controls.Add(this.numericTextBoxCnvPitch);
            this.groupBoxCnvAttachmentPoints.Controls.Add(this.buttonCnvRemovePoints);
            this.groupBoxCnvAttachmentPoints.Controls.Add(this.buttonCnvAddPoints);
            this.groupBoxCnvAttachmentPoints.Controls.Add(this.listViewAttachmentPoints);
            this.groupBoxCnvAttachmentPoints.Name = "groupBoxCnvAttachmentPoints";
            this.groupBoxCnvAttachmentPoints.TabStop = false;
            // 
            // numericTextBoxCnvObjCount
            // 
            resources.ApplyResources(this.numericTextBoxCnvObjCount, "numericTextBoxCnvObjCount");
            this.numericTextBoxCnvObjCount.ErrorProviderControl = this.errorProviderJointMapping;
            this.numericTextBoxCnvObjCount.MaxValue = 1000000000D;
            this.numericTextBoxCnvObjCount.MinValue = 1D;
            this.numericTextBoxCnvObjCount.Name = "numericTextBoxCnvObjCount";
            this.numericTextBoxCnvObjCount.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Dimensionless;
            this.numericTextBoxCnvObjCount.ReadOnly = false;
            this.numericTextBoxCnvObjCount.ShowLabel = true;
            this.numericTextBoxCnvObjCount.StepSize = 1D;
            this.numericTextBoxCnvObjCount.UserEdited = false;
            this.numericTextBoxCnvObjCount.Value = 1D;
            // 
            // numericTextBoxCnvPitch
            // 
            resources.ApplyResources(this.numericTextBoxCnvPitch, "numericTextBoxCnvPitch");
            this.numericTextBoxCnvPitch.ErrorProviderControl = this.errorProviderJointMapping;
            this.numericTextBoxCnvPitch.MaxValue = 1000000000D;
            this.numericTextBoxCnvPitch.MinValue = 0D;
            this.numericTextBoxCnvPitch.Name = "numericTextBoxCnvPitch";
            this.numericTextBoxCnvPitch.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.numericTextBoxCnvPitch.ReadOnly = false;
            this.numericTextBoxCnvPitch.ShowLabel = true;
            this.numericTextBoxCnvPitch.StepSize = 1D;
            this.numericTextBoxCnvPitch.UserEdited = false;
            this.numericTextBoxCnvPitch.Value = 0D;
            // 
            // buttonCnvRemovePoints
            // 
            resources.ApplyResources(this.buttonCnvRemovePoints, "buttonCnvRemovePoints");
            this.buttonCnvRemovePoints.Name = "buttonCnvRemovePoints";
            this.buttonCnvRemovePoints.UseVisualStyleBackColor = true;
            // 
            // buttonCnvAddPoints
            // 
            resources.ApplyResources(this.buttonCnvAddPoints, "buttonCnvAddPoints");
            this.buttonCnvAddPoints.Name = "buttonCnvAddPoints";
            this.buttonCnvAddPoints.UseVisualStyleBackColor = true;
            // 
            // listViewAttachmentPoints
            // 
            resources.ApplyResources(this.listViewAttachmentPoints, "listViewAttachmentPoints");
            this.listViewAttachmentPoints.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFrameNumber,
            this.columnHeaderCnvOffset,
            this.columnHeaderCnvInterval});
            this.listViewAttachmentPoints.FullRowSelect = true;
            this.listViewAttachmentPoints.GridLines = true;
            this.listViewAttachmentPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAttachmentPoints.HideSelection = false;
            this.listViewAttachmentPoints.Name = "listViewAttachmentPoints";
            this.listViewAttachmentPoints.UseCompatibleStateImageBehavior = false;
            this.listViewAttachmentPoints.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderFrameNumber
            // 
            resources.ApplyResources(this.columnHeaderFrameNumber, "columnHeaderFrameNumber");
            // 
            // columnHeaderCnvOffset
            // 
            resources.ApplyResources(this.columnHeaderCnvOffset, "columnHeaderCnvOffset");
            // 
            // columnHeaderCnvInterval
            // 
            resources.ApplyResources(this.columnHeaderCnvInterval, "columnHeaderCnvInterval");
            // 
            // groupBoxCnvCalibrationFrame
            // 
            resources.ApplyResources(this.groupBoxCnvCalibrationFrame, "groupBoxCnvCalibrationFrame");
            this.groupBoxCnvCalibrationFrame.Controls.Add(this.orientationControlCnvOrientation);
            this.groupBoxCnvCalibrationFrame.Controls.Add(this.positionControlCnvPosition);
            this.groupBoxCnvCalibrationFrame.Name = "groupBoxCnvCalibrationFrame";
            this.groupBoxCnvCalibrationFrame.TabStop = false;
            // 
            // orientationControlCnvOrientation
            // 
            resources.ApplyResources(this.orientationControlCnvOrientation, "orientationControlCnvOrientation");
            this.orientationControlCnvOrientation.EnableModeChange = true;
            this.orientationControlCnvOrientation.ErrorProviderControl = this.errorProviderJointMapping;
            this.orientationControlCnvOrientation.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Angle;
            this.orientationControlCnvOrientation.Name = "orientationControlCnvOrientation";
            this.orientationControlCnvOrientation.NumTextBoxes = 3;
            this.orientationControlCnvOrientation.QuaternionMode = false;
            this.orientationControlCnvOrientation.ReadOnly = false;
            this.orientationControlCnvOrientation.ShowLabel = true;
            this.orientationControlCnvOrientation.VerticalLayout = false;
            // 
            // positionControlCnvPosition
            // 
            resources.ApplyResources(this.positionControlCnvPosition, "positionControlCnvPosition");
            this.positionControlCnvPosition.ErrorProviderControl = this.errorProviderJointMapping;
            this.positionControlCnvPosition.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.positionControlCnvPosition.Name = "positionControlCnvPosition";
            this.positionControlCnvPosition.NumTextBoxes = 3;
            this.positionControlCnvPosition.ReadOnly = false;
            this.positionControlCnvPosition.RefCoordSys = null;
            this.positionControlCnvPosition.ShowLabel = true;
            this.positionControlCnvPosition.VerticalLayout = false;
            // 
            // labelCnvSelectedPart
            // 
            resources.ApplyResources(this.labelCnvSelectedPart, "labelCnvSelectedPart");
            this.labelCnvSelectedPart.Name = "labelCnvSelectedPart";
            // 
            // comboBoxCnvParts
            // 
            resources.ApplyResources(this.comboBoxCnvParts, "comboBoxCnvParts");
            this.comboBoxCnvParts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCnvParts.FormattingEnabled = true;
            this.comboBoxCnvParts.Items.AddRange(new object[] {
            resources.GetString("comboBoxCnvParts.Items")});
            this.comboBoxCnvParts.Name = "comboBoxCnvParts";
            // 
            // btnCompile
            // 
            resources.ApplyResources(this.btnCompile, "btnCompile");
            this.btnCompile.Name = "btnCompile";
            this.btnCompile.UseVisualStyleBackColor = true;
            this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
            // 
            // numericTextBoxCnvStartPos
            // 
            resources.ApplyResources(this.numericTextBoxCnvStartPos, "numericTextBoxCnvStartPos");
            this.numericTextBoxCnvStartPos.ErrorProviderControl = this.errorProviderJointMapping;
            this.numericTextBoxCnvStartPos.MaxValue = 0D;
            this.numericTextBoxCnvStartPos.MinValue = -1000000000D;
            this.numericTextBoxCnvStartPos.Name = "numericTextBoxCnvStartPos";
            this.numericTextBoxCnvStartPos.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.numericTextBoxCnvStartPos.ReadOnly = false;
            this.numericTextBoxCnvStartPos.ShowLabel = true;
            this.numericTextBoxCnvStartPos.StepSize = 1D;
            this.numericTextBoxCnvStartPos.Tag = "";
            this.numericTextBoxCnvStartPos.UserEdited = false;
            this.numericTextBoxCnvStartPos.Value = 0D;
            // 
            // numericTextBoxCnvEndPos
            // 
            resources.ApplyResources(this.numericTextBoxCnvEndPos, "numericTextBoxCnvEndPos");
            this.numericTextBoxCnvEndPos.ErrorProviderControl = this.errorProviderJointMapping;
            this.numericTextBoxCnvEndPos.MaxValue = 1000000000D;
            this.numericTextBoxCnvEndPos.MinValue = 0D;
            this.numericTextBoxCnvEndPos.Name = "numericTextBoxCnvEndPos";
            this.numericTextBoxCnvEndPos.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
            this.numericTextBoxCnvEndPos.ReadOnly = false;
            this.numericTextBoxCnvEndPos.ShowLabel = true;
            this.numericTextBoxCnvEndPos.StepSize = 1D;
            this.numericTextBoxCnvEndPos.Tag = "";
            this.numericTextBoxCnvEndPos.UserEdited = false;
            this.numericTextBoxCnvEndPos.Value = 0D;
            // 
            // groupBoxCnvLength
            // 
            resources.ApplyResources(this.groupBoxCnvLength, "groupBoxCnvLength");
            this.groupBoxCnvLength.Controls.Add(this.numericTextBoxCnvEndPos);
            this.groupBoxCnvLength.Controls.Add(this.numericTextBoxCnvStartPos);
            this.groupBoxCnvLength.Name = "groupBoxCnvLength";
            this.groupBoxCnvLength.TabStop = false;
            // 
            // MechanismModelerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCompile);
            this.Controls.Add(this.panelCreateConveyor);
            this.Controls.Add(this.panelSplitterContainer);
            this.Controls.Add(this.labelMechanismType);
            this.Controls.Add(this.textBoxMechanismName);
            this.Controls.Add(this.labelMechanismName);
            this.Controls.Add(this.comboBoxMechanismType);
            this.Controls.Add(this.buttonClose);
            this.Name = "MechanismModelerControl";
            this.Load += new System.EventHandler(this.MechanismModelerControl_Load);
            this.Resize += new System.EventHandler(this.MechanismModelerControl_Resize);
            this.splitContainerMech.Panel1.ResumeLayout(false);
            this.splitContainerMech.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMech)).EndInit();
            this.splitContainerMech.ResumeLayout(false);
            this.panelCreateMechanism.ResumeLayout(false);
            this.panelExistingMechanism.ResumeLayout(false);
            this.groupBoxJointMask.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJoint6)).EndInit();
            this.groupBoxPoses.ResumeLayout(false);
            this.groupBoxPoses.PerformLayout();
            this.contextMenuStripAdd.ResumeLayout(false);
            this.contextMenuStripEditRemove.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderJointMapping)).EndInit();
            this.panelSplitterContainer.ResumeLayout(false);
            this.panelCreateConveyor.ResumeLayout(false);
            this.groupBoxCnvAttachmentPoints.ResumeLayout(false);
            this.groupBoxCnvCalibrationFrame.ResumeLayout(false);
            this.groupBoxCnvLength.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
