namespace MechanismModeler
{
  partial class TransitionTimeEditor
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransitionTimeEditor));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dataGridViewTransitionTime = new System.Windows.Forms.DataGridView();
      this.ColumnBase = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnDiagonal = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.labelFromPose = new System.Windows.Forms.Label();
      this.labelToPose = new System.Windows.Forms.Label();
      this.unitLabelTTimes = new ABB.Robotics.RobotStudio.Stations.Forms.UnitLabel();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTransitionTime)).BeginInit();
      this.SuspendLayout();
      // 
      // dataGridViewTransitionTime
      // 
      this.dataGridViewTransitionTime.AllowUserToAddRows = false;
      this.dataGridViewTransitionTime.AllowUserToDeleteRows = false;
      this.dataGridViewTransitionTime.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dataGridViewTransitionTime, "dataGridViewTransitionTime");
      this.dataGridViewTransitionTime.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridViewTransitionTime.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnBase,
            this.ColumnDiagonal});
      this.dataGridViewTransitionTime.MinimumSize = new System.Drawing.Size(285, 69);
      this.dataGridViewTransitionTime.MultiSelect = false;
      this.dataGridViewTransitionTime.Name = "dataGridViewTransitionTime";
      this.dataGridViewTransitionTime.RowTemplate.DefaultCellStyle.NullValue = "0";
      this.dataGridViewTransitionTime.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.dataGridViewTransitionTime.ShowCellErrors = false;
      this.dataGridViewTransitionTime.ShowCellToolTips = false;
      this.dataGridViewTransitionTime.ShowEditingIcon = false;
      this.dataGridViewTransitionTime.ShowRowErrors = false;
      // 
      // ColumnBase
      // 
      dataGridViewCellStyle1.NullValue = "0";
      this.ColumnBase.DefaultCellStyle = dataGridViewCellStyle1;
      resources.ApplyResources(this.ColumnBase, "ColumnBase");
      this.ColumnBase.Name = "ColumnBase";
      this.ColumnBase.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ColumnDiagonal
      // 
      dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Black;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
      this.ColumnDiagonal.DefaultCellStyle = dataGridViewCellStyle2;
      resources.ApplyResources(this.ColumnDiagonal, "ColumnDiagonal");
      this.ColumnDiagonal.Name = "ColumnDiagonal";
      // 
      // labelFromPose
      // 
      resources.ApplyResources(this.labelFromPose, "labelFromPose");
      this.labelFromPose.Name = "labelFromPose";
      // 
      // labelToPose
      // 
      resources.ApplyResources(this.labelToPose, "labelToPose");
      this.labelToPose.Name = "labelToPose";
      // 
      // unitLabelTTimes
      // 
      resources.ApplyResources(this.unitLabelTTimes, "unitLabelTTimes");
      this.unitLabelTTimes.Name = "unitLabelTTimes";
      this.unitLabelTTimes.Quantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Time;
      // 
      // TransitionTimeEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.unitLabelTTimes);
      this.Controls.Add(this.labelToPose);
      this.Controls.Add(this.labelFromPose);
      this.Controls.Add(this.dataGridViewTransitionTime);
      this.DoubleBuffered = true;
      this.MaximumSize = new System.Drawing.Size(800, 600);
      this.MinimumSize = new System.Drawing.Size(367, 100);
      this.Name = "TransitionTimeEditor";
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTransitionTime)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.DataGridView dataGridViewTransitionTime;
    private System.Windows.Forms.Label labelFromPose;
    private System.Windows.Forms.Label labelToPose;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBase;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDiagonal;
    private ABB.Robotics.RobotStudio.Stations.Forms.UnitLabel unitLabelTTimes;
  }
}
