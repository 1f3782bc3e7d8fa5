/*
 * Lets a DataGridView column edit numbers with a spin box. The column supplies the template cell,
 * and each cell carries its range, step and decimal places. When editing starts, the grid creates
 * the control named by EditType, and the cell configures that control and seeds it from the cell's
 * value. The control marks the grid's current cell dirty on every change and returns its value as
 * text with the set number of decimals.
 */
using System;
using System.Windows.Forms;

namespace MechanismModeler
{
  /// <summary>
  /// A grid cell that edits a number with a NumericUpDown, within Minimum..Maximum.
  /// </summary>
  internal class DataGridViewNumericUpDownCell : DataGridViewTextBoxCell
  {
    public int DecimalPlaces { get; set; }

    public decimal Increment { get; set; } = 1;

    public decimal Minimum { get; set; }

    public decimal Maximum { get; set; } = 100;

    public override Type EditType
    {
      get { return typeof(DataGridViewNumericUpDownEditingControl); }
    }

    public override object Clone()
    {
      // The grid clones the template cell for new cells. Every custom property must therefore be
      // copied here, or new cells would fall back to the defaults (Increment 1, range 0..100).
      DataGridViewNumericUpDownCell cell = (DataGridViewNumericUpDownCell)base.Clone();
      cell.DecimalPlaces = DecimalPlaces;
      cell.Increment = Increment;
      cell.Minimum = Minimum;
      cell.Maximum = Maximum;
      return cell;
    }

    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
      // The base call has already set up the grid's editing control, whose type comes from
      // EditType, so this cast holds.
      NumericUpDown upDown = (NumericUpDown)DataGridView.EditingControl;
      upDown.DecimalPlaces = DecimalPlaces;
      upDown.Increment = Increment;
      upDown.Minimum = Minimum;
      upDown.Maximum = Maximum;
      object value = GetValue(rowIndex);
      // The range is set before Value because NumericUpDown throws when Value lies outside
      // Minimum..Maximum. The stored value is clamped, so 150 with Maximum 100 gives 100, and a
      // null cell starts at Minimum.
      upDown.Value = Math.Max(Minimum, Math.Min(Maximum, value == null ? Minimum : Convert.ToDecimal(value)));
    }
  }

  /// <summary>
  /// A grid column of <see cref="DataGridViewNumericUpDownCell"/>.
  /// </summary>
  internal class DataGridViewNumericUpDownColumn : DataGridViewColumn
  {
    public DataGridViewNumericUpDownColumn()
      : base(new DataGridViewNumericUpDownCell())
    {
    }
  }

  /// <summary>
  /// The NumericUpDown that edits a <see cref="DataGridViewNumericUpDownCell"/>.
  /// </summary>
  internal class DataGridViewNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
  {
    public DataGridView EditingControlDataGridView { get; set; }

    public int EditingControlRowIndex { get; set; }

    public bool EditingControlValueChanged { get; set; }

    public object EditingControlFormattedValue
    {
      get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
      set { Text = (string)value; }
    }

    public Cursor EditingPanelCursor
    {
      get { return Cursors.Default; }
    }

    public bool RepositionEditingControlOnValueChange
    {
      get { return false; }
    }

    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
      // Only the font is taken from the cell style; colors and alignment stay the spin box's own.
      Font = dataGridViewCellStyle.Font;
    }

    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
      // Modifier bits are masked off first. Arrows, Home and End are always kept by the spin box
      // so the grid does not move to another cell, and other keys go to the control only when the
      // grid does not want them.
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Up:
        case Keys.Down:
        case Keys.Left:
        case Keys.Right:
        case Keys.Home:
        case Keys.End:
          return true;
        default:
          return !dataGridViewWantsInputKey;
      }
    }

    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
      // Uses the current culture and this control's DecimalPlaces, which InitializeEditingControl
      // copied from the cell, so 2.5 with 2 places gives "2.50".
      return Value.ToString("F" + DecimalPlaces);
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
      if (selectAll)
      {
        Select(0, Text.Length);
      }
    }

    protected override void OnValueChanged(EventArgs e)
    {
      base.OnValueChanged(e);
      // The flag and the dirty notice make the grid commit the new value when editing ends. No
      // notice is sent while no grid is set on the control.
      EditingControlValueChanged = true;
      if (EditingControlDataGridView != null)
      {
        EditingControlDataGridView.NotifyCurrentCellDirty(true);
      }
    }
  }
}
