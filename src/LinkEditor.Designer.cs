using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace MechanismModeler
{
  partial class LinkEditor
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkEditor));
      this.labelLinkName = new System.Windows.Forms.Label();
      this.textBoxLinkName = new System.Windows.Forms.TextBox();
      this.buttonAddComponent = new System.Windows.Forms.Button();
      this.buttonRemoveComponent = new System.Windows.Forms.Button();
      this.groupBoxSelectedComponent = new System.Windows.Forms.GroupBox();
      this.buttonApplyComponent = new System.Windows.Forms.Button();
      this.orientationControlComponent = new ABB.Robotics.RobotStudio.Stations.Forms.OrientationControl();
      this.errorProviderLink = new System.Windows.Forms.ErrorProvider(this.components);
      this.positionControlComponent = new ABB.Robotics.RobotStudio.Stations.Forms.PositionControl();
      this.refCoordSys1 = new ABB.Robotics.RobotStudio.Stations.Forms.RefCoordSys();
      this.ucsRefCoordSys1 = new ABB.Robotics.RobotStudio.Stations.Forms.UcsRefCoordSys("UCS");
      this.checkBoxBaseLink = new System.Windows.Forms.CheckBox();
      this.comboBoxComponents = new System.Windows.Forms.ComboBox();
      this.labelSelectedComponent = new System.Windows.Forms.Label();
      this.toolTipComboBoxComponent = new System.Windows.Forms.ToolTip(this.components);
      this.listViewComponents = new System.Windows.Forms.ListView();
      this.columnHeaderComponents = new System.Windows.Forms.ColumnHeader();
      this.groupBoxSelectedComponent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderLink)).BeginInit();
      this.SuspendLayout();
      // 
      // labelLinkName
      // 
      resources.ApplyResources(this.labelLinkName, "labelLinkName");
      this.labelLinkName.Name = "labelLinkName";
      // 
      // textBoxLinkName
      // 
      resources.ApplyResources(this.textBoxLinkName, "textBoxLinkName");
      this.textBoxLinkName.Name = "textBoxLinkName";
      this.textBoxLinkName.TextChanged += new System.EventHandler(this.textBoxLinkName_TextChanged);
      // 
      // buttonAddComponent
      // 
      resources.ApplyResources(this.buttonAddComponent, "buttonAddComponent");
      this.buttonAddComponent.Name = "buttonAddComponent";
      this.buttonAddComponent.UseVisualStyleBackColor = true;
      this.buttonAddComponent.Click += new System.EventHandler(this.buttonAddComponent_Click);
      // 
      // buttonRemoveComponent
      // 
      resources.ApplyResources(this.buttonRemoveComponent, "buttonRemoveComponent");
      this.buttonRemoveComponent.Name = "buttonRemoveComponent";
      this.buttonRemoveComponent.UseVisualStyleBackColor = true;
      this.buttonRemoveComponent.Click += new System.EventHandler(this.buttonRemoveComponent_Click);
      // 
      // groupBoxSelectedComponent
      // 
      this.groupBoxSelectedComponent.Controls.Add(this.buttonApplyComponent);
      this.groupBoxSelectedComponent.Controls.Add(this.orientationControlComponent);
      this.groupBoxSelectedComponent.Controls.Add(this.positionControlComponent);
      resources.ApplyResources(this.groupBoxSelectedComponent, "groupBoxSelectedComponent");
      this.groupBoxSelectedComponent.Name = "groupBoxSelectedComponent";
      this.groupBoxSelectedComponent.TabStop = false;
      this.groupBoxSelectedComponent.Leave += new System.EventHandler(this.control_Leave);
      // 
      // buttonApplyComponent
      // 
      resources.ApplyResources(this.buttonApplyComponent, "buttonApplyComponent");
      this.buttonApplyComponent.Name = "buttonApplyComponent";
      this.buttonApplyComponent.UseVisualStyleBackColor = true;
      this.buttonApplyComponent.Click += new System.EventHandler(this.buttonApplyComponent_Click);
      // 
      // orientationControlComponent
      // 
      this.orientationControlComponent.EnableModeChange = true;
      this.orientationControlComponent.ErrorProviderControl = this.errorProviderLink;
      resources.ApplyResources(this.orientationControlComponent, "orientationControlComponent");
      this.orientationControlComponent.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Angle;
      this.orientationControlComponent.Name = "orientationControlComponent";
      this.orientationControlComponent.NumTextBoxes = 3;
      this.orientationControlComponent.QuaternionMode = false;
      this.orientationControlComponent.ReadOnly = false;
      this.orientationControlComponent.ShowLabel = true;
      this.orientationControlComponent.VerticalLayout = false;
      this.orientationControlComponent.IsValidChanged += new System.EventHandler(this.positionOrientationComponent_IsValidChanged);
      // 
      // errorProviderLink
      // 
      this.errorProviderLink.ContainerControl = this;
      // 
      // positionControlComponent
      // 
      this.positionControlComponent.ErrorProviderControl = this.errorProviderLink;
      resources.ApplyResources(this.positionControlComponent, "positionControlComponent");
      this.positionControlComponent.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Length;
      this.positionControlComponent.Name = "positionControlComponent";
      this.positionControlComponent.NumTextBoxes = 3;
      this.positionControlComponent.ReadOnly = false;
      this.positionControlComponent.RefCoordSys = this.refCoordSys1;
      this.positionControlComponent.ShowLabel = true;
      this.positionControlComponent.VerticalLayout = false;
      this.positionControlComponent.IsValidChanged += new System.EventHandler(this.positionOrientationComponent_IsValidChanged);
      // 
      // refCoordSys1
      // 
      this.refCoordSys1.Current = this.ucsRefCoordSys1;
      this.refCoordSys1.Items.Add(this.ucsRefCoordSys1);
      resources.ApplyResources(this.ucsRefCoordSys1, "ucsRefCoordSys1");
      // 
      // checkBoxBaseLink
      // 
      resources.ApplyResources(this.checkBoxBaseLink, "checkBoxBaseLink");
      this.checkBoxBaseLink.Name = "checkBoxBaseLink";
      this.checkBoxBaseLink.UseVisualStyleBackColor = true;
      // 
      // comboBoxComponents
      // 
      this.comboBoxComponents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxComponents.FormattingEnabled = true;
      this.comboBoxComponents.Items.AddRange(new object[] {
            resources.GetString("comboBoxComponents.Items")});
      resources.ApplyResources(this.comboBoxComponents, "comboBoxComponents");
      this.comboBoxComponents.Name = "comboBoxComponents";
      this.comboBoxComponents.DropDown += new System.EventHandler(this.comboBoxComponents_DropDown);
      this.comboBoxComponents.SelectedValueChanged += new System.EventHandler(this.comboBoxComponents_SelectedValueChanged);
      // 
      // labelSelectedComponent
      // 
      resources.ApplyResources(this.labelSelectedComponent, "labelSelectedComponent");
      this.labelSelectedComponent.Name = "labelSelectedComponent";
      // 
      // listViewComponents
      // 
      resources.ApplyResources(this.listViewComponents, "listViewComponents");
      this.listViewComponents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderComponents});
      this.listViewComponents.FullRowSelect = true;
      this.listViewComponents.GridLines = true;
      this.listViewComponents.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.listViewComponents.MultiSelect = false;
      this.listViewComponents.Name = "listViewComponents";
      this.listViewComponents.ShowItemToolTips = true;
      this.listViewComponents.UseCompatibleStateImageBehavior = false;
      this.listViewComponents.View = System.Windows.Forms.View.Details;
      this.listViewComponents.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewComponents_ItemSelectionChanged);
      this.listViewComponents.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewComponents_KeyDown);
      this.listViewComponents.Leave += new System.EventHandler(this.control_Leave);
      // 
      // columnHeaderComponents
      // 
      resources.ApplyResources(this.columnHeaderComponents, "columnHeaderComponents");
      // 
      // LinkEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listViewComponents);
      this.Controls.Add(this.labelSelectedComponent);
      this.Controls.Add(this.comboBoxComponents);
      this.Controls.Add(this.checkBoxBaseLink);
      this.Controls.Add(this.groupBoxSelectedComponent);
      this.Controls.Add(this.buttonRemoveComponent);
      this.Controls.Add(this.buttonAddComponent);
      this.Controls.Add(this.textBoxLinkName);
      this.Controls.Add(this.labelLinkName);
      this.Name = "LinkEditor";
      this.groupBoxSelectedComponent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderLink)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    private System.Windows.Forms.Label labelLinkName;
    private System.Windows.Forms.TextBox textBoxLinkName;
    private System.Windows.Forms.Button buttonAddComponent;
    private System.Windows.Forms.Button buttonRemoveComponent;
    private System.Windows.Forms.GroupBox groupBoxSelectedComponent;
    private System.Windows.Forms.Button buttonApplyComponent;
    private OrientationControl orientationControlComponent;
    private PositionControl positionControlComponent;
    private System.Windows.Forms.CheckBox checkBoxBaseLink;
    private System.Windows.Forms.ErrorProvider errorProviderLink;
    private System.Windows.Forms.Label labelSelectedComponent;
    private System.Windows.Forms.ComboBox comboBoxComponents;
    private System.Windows.Forms.ToolTip toolTipComboBoxComponent;
    private System.Windows.Forms.ListView listViewComponents;
    private System.Windows.Forms.ColumnHeader columnHeaderComponents;
    private RefCoordSys refCoordSys1;
    private UcsRefCoordSys ucsRefCoordSys1;

  }
}
