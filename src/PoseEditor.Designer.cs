namespace MechanismModeler
{
  partial class PoseEditor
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
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PoseEditor));
      this.textBoxPoseName = new System.Windows.Forms.TextBox();
      this.labelPoseName = new System.Windows.Forms.Label();
      this.errorProviderPose = new System.Windows.Forms.ErrorProvider(this.components);
      this.checkBoxHomePosition = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.buttonResetJoints = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderPose)).BeginInit();
      this.SuspendLayout();
      // 
      // textBoxPoseName
      // 
      resources.ApplyResources(this.textBoxPoseName, "textBoxPoseName");
      this.textBoxPoseName.Name = "textBoxPoseName";
      this.textBoxPoseName.TextChanged += new System.EventHandler(this.textBoxPoseName_TextChanged);
      // 
      // labelPoseName
      // 
      resources.ApplyResources(this.labelPoseName, "labelPoseName");
      this.labelPoseName.Name = "labelPoseName";
      // 
      // errorProviderPose
      // 
      this.errorProviderPose.ContainerControl = this;
      // 
      // checkBoxHomePosition
      // 
      resources.ApplyResources(this.checkBoxHomePosition, "checkBoxHomePosition");
      this.checkBoxHomePosition.Name = "checkBoxHomePosition";
      this.checkBoxHomePosition.UseVisualStyleBackColor = true;
      this.checkBoxHomePosition.CheckedChanged += new System.EventHandler(this.checkBoxHomePosition_CheckedChanged);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // buttonResetJoints
      // 
      resources.ApplyResources(this.buttonResetJoints, "buttonResetJoints");
      this.buttonResetJoints.Name = "buttonResetJoints";
      this.buttonResetJoints.UseVisualStyleBackColor = true;
      this.buttonResetJoints.Click += new System.EventHandler(this.buttonResetJoints_Click);
      // 
      // PoseEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonResetJoints);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.checkBoxHomePosition);
      this.Controls.Add(this.labelPoseName);
      this.Controls.Add(this.textBoxPoseName);
      this.Name = "PoseEditor";
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderPose)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox textBoxPoseName;
    private System.Windows.Forms.Label labelPoseName;
    private System.Windows.Forms.CheckBox checkBoxHomePosition;
    private System.Windows.Forms.ErrorProvider errorProviderPose;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button buttonResetJoints;
  }
}
