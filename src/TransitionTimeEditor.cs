using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ABB.Robotics.RobotStudio;

namespace MechanismModeler
{
  /// <summary>
  /// Represents a dialog box triggered by <see cref="TransitionTimeEditButton"/>
  /// and <see cref="PoseListBox"/> components.
  /// Allows a user to enter time-to-transition between any two user-defined poses.
  /// </summary>
  internal partial class TransitionTimeEditor : UserControl, IMechanismModelerForm
  {
    /// <summary>
    /// Constructs a new instance of TransitionTimeEditor class.
    /// </summary>
    /// <param name="poses"></param>
    internal TransitionTimeEditor(Pose[] poses)
    {
      InitializeComponent();

      int columnCount = poses.Length;

      // Cosmetics: expand the form and the grid to fit many columns
      if (columnCount > 2)
      {
        int columnWidth = this.ColumnBase.MinimumWidth;
        this.Width += columnWidth * (columnCount - 1);
        this.Height += this.ColumnBase.HeaderCell.Size.Height * (columnCount - 2);
      }

      // The designer columns are removed from the grid but kept as style sources for the new
      // columns and the diagonal cells.
      dataGridViewTransitionTime.Columns.Clear();

      DataGridViewNumericUpDownCell cellTemplate = new DataGridViewNumericUpDownCell();
      cellTemplate.DecimalPlaces = 3;
      cellTemplate.Increment = 1;  // 1 sec step
      cellTemplate.Minimum = 0;    // No negative value
      // Cell values are in the active time unit and converted to SI only when read.
      cellTemplate.Maximum = 1E9m; // 0 to 1E9 sec

      // Fill the grid with column headers and the default value
      foreach (Pose pose in poses)
      {
        DataGridViewNumericUpDownColumn column = new DataGridViewNumericUpDownColumn();
        column.SortMode = DataGridViewColumnSortMode.NotSortable;
        column.ValueType = typeof(double);
        column.CellTemplate = cellTemplate;
        column.DefaultCellStyle = this.ColumnBase.DefaultCellStyle;
        column.MinimumWidth = this.ColumnBase.MinimumWidth;
        column.HeaderText = pose.Name;

        // The column and row for a pose are added together, so row i and column i are the same
        // pose. IsCellOnDiagonal depends on this.
        dataGridViewTransitionTime.Columns.Add(column);

        // Fill the grid with row headers
        DataGridViewRowHeaderCell rowHeaderCell = new DataGridViewRowHeaderCell();
        rowHeaderCell.Value = pose.Name;
        DataGridViewRow row = new DataGridViewRow();
        row.HeaderCell = rowHeaderCell;

        dataGridViewTransitionTime.Rows.Add(row);

        // We want to keep track of the names HomePosition and SyncPosition since they
        // are not really poses.  They route in the name of the actual pose for these items.
        // This allows us to keep track of the translation even as the user switches things
        // in the dialog and then comes back to it.
        if (pose.SyncPose)
        {
          // Dictionary.Add throws if two poses share a name.
          m_syncHomePoseNames.Add(pose.Name, "SyncPosition");
        }
        else if (pose.HomePose)
        {
          m_syncHomePoseNames.Add(pose.Name, "HomePosition");
        }
      }
    }

    // Return the real name of the poseName to the one shown.  Its pretty much only
    // got use while the dialog is up.
    private String RealPoseName(string displayName)
    {
      string poseName;
      // Names without an entry are returned unchanged.
      return m_syncHomePoseNames.TryGetValue(displayName, out poseName) ? poseName : displayName;
    }

    private Dictionary<String, String> m_syncHomePoseNames = new Dictionary<string, String>(2);

    /// <summary>
    /// Gets or sets transition times between user-defined poses
    /// </summary>
    internal Dictionary<string[], double> TransitionTimes
    {
      get
      {
        int columnCount = dataGridViewTransitionTime.Columns.Count;

        Dictionary<string[], double> dataItems =
                    new Dictionary<string[], double>(columnCount * columnCount);

        // Each key is { from, to }, where "from" is the column pose and "to" is the row pose. n
        // poses give n*(n-1) entries. Array keys compare by reference, so a lookup needs the same
        // array instance.
        foreach (DataGridViewRow row in dataGridViewTransitionTime.Rows)
        {
          string toPose = RealPoseName((string) row.HeaderCell.Value);
          foreach (DataGridViewCell cell in row.Cells)
          {
            if (IsCellOnDiagonal(cell))
            {
              continue;
            }

            string fromPose = RealPoseName(cell.OwningColumn.HeaderText);
            string[] key = new string[] { fromPose, toPose };
            // A cell whose value is not a boxed double makes this cast throw.
            double value = Quantity.Time.ActiveMeasuringUnit.ConvertToSI((double) cell.Value);

            dataItems.Add(key, value);
          }
        }
        return dataItems;
      }

      set
      {
        int columnCount = dataGridViewTransitionTime.Columns.Count;
        Dictionary<string, Dictionary<string, double>> dictionary =
                    new Dictionary<string, Dictionary<string, double>>(columnCount);
        // The flat pairs are regrouped as from, then to, then time. A repeated from/to pair makes
        // Add throw.
        foreach (KeyValuePair<string[], double> pair in value)
        {
          string fromPose = pair.Key[0];
          string toPose = pair.Key[1];

          Dictionary<string, double> d;
          if (!dictionary.TryGetValue(fromPose, out d))
          {
            d = new Dictionary<string, double>(columnCount);
            dictionary.Add(fromPose, d);
          }
          d.Add(toPose, pair.Value);
        }

        // Fill NumericUpDown cells with appropiate data
        foreach (DataGridViewRow row in dataGridViewTransitionTime.Rows)
        {
          string toPose = RealPoseName((string) row.HeaderCell.Value);
          foreach (DataGridViewCell cell in row.Cells)
          {
            if (IsCellOnDiagonal(cell))
            {
              // Diagonal cells remains blank
              cell.Style = ColumnDiagonal.DefaultCellStyle;
              cell.ReadOnly = true;
              continue;
            }

            string fromPose = RealPoseName(cell.OwningColumn.HeaderText);
            Dictionary<string, double> d;
            double transitionTime;
            if (dictionary.TryGetValue(fromPose, out d) &&
                        d.TryGetValue(toPose, out transitionTime))
            {
              cell.Value = Quantity.Time.ActiveMeasuringUnit.ConvertFromSI(transitionTime);
            }
            else
            {
              // A pair missing from the input is shown as zero.
              cell.Value = 0d;
            }
          }
        }
      }
    }

    /// <summary>
    /// Checks if a given cell belongs to the diagonal of matrix of cells
    /// </summary>
    /// <param name="cell">A cell to be inspected.</param>
    /// <returns></returns>
    private static bool IsCellOnDiagonal(DataGridViewCell cell)
    {
      return cell.RowIndex == cell.ColumnIndex;
    }

    #region IMechanismModelerForm Members

    /// <summary>
    /// Gets a string holding a form title.
    /// </summary>
    public string TitleText
    {
      get
      {
        return MechanismModelerResource.TITLE_TRANSITION;
      }
    }

    public event EventHandler FinalizeChanged;

    /// <summary>
    /// Determines if input data is valid.
    /// </summary>
    public bool CanBeFinalized
    {
      get
      {
        //Since this editor cannot be displayed with less than 2 poses there should always be a valid
        //transition time.
        return true;
      }
    }

    #endregion
  }
}
