/*
 * A dialog that hosts one mechanism editor control and enables its OK and Apply buttons from the
 * editor's CanBeFinalized state. Assigning ContainedControl docks the editor, takes its title, and
 * subscribes to FinalizeChanged so the buttons follow later edits. Every button just closes the
 * form; the result is the button's DialogResult (OK, Yes for Apply, Cancel).
 */
using System;
using System.Windows.Forms;

namespace MechanismModeler
{
    internal partial class HolderForm : Form
    {
        #region Constructors
        /// <summary>
        /// Without Apply, OK and Cancel shift right into the freed slots and the form narrows to
        /// where Apply began.
        /// </summary>
        internal HolderForm(bool showApplyButton)
        {
            InitializeComponent();
            if (showApplyButton)
            {
                this.AcceptButton = this.buttonApply;
            }
            else
            {
                this.buttonApply.Visible = false;
                this.buttonOK.Left = this.buttonCancel.Left;
                this.buttonCancel.Left = this.buttonApply.Left;
                this.Width = this.buttonApply.Left;
            }
        }
        #endregion

        #region Methods

        internal Control ContainedControl
        {
            get
            {
                // Valid only after a control has been assigned; an empty panel throws here.
                return this.panelControlContainer.Controls[0];
            }
            set
            {
                //Prevent Resizing Window on Join/Split forms
                this.MinimumSize = Size;
                //Containment
                this.panelControlContainer.Controls.Add(value);
                value.Dock = DockStyle.Fill;
                //Enable/Disable using finalize state of value
                //Finalize state changes & update OK button
                IMechanismModelerForm form = (IMechanismModelerForm)value;
                this.Text = form.TitleText;
                form.FinalizeChanged += new EventHandler(mechModelerForm_FinalizeChanged);
                // Sets the initial button state; later changes arrive through
                // mechModelerForm_FinalizeChanged.
                this.buttonOK.Enabled = form.CanBeFinalized;
                this.buttonApply.Enabled = this.buttonOK.Enabled;
                //Allow autosizing form to use joint editor
                if (value is JointEditor)
                {
                    // Only the joint editor lets the form grow and shrink with its content.
                    this.panelControlContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                }
            }
        }

        private void mechModelerForm_FinalizeChanged(object sender, EventArgs e)
        {
            // The sender is the contained editor, whose current state drives both buttons.
            IMechanismModelerForm form = (IMechanismModelerForm)sender;
            this.buttonOK.Enabled = form.CanBeFinalized;
            this.buttonApply.Enabled = this.buttonOK.Enabled;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Closing returns DialogResult.Yes, the value the designer assigned to the Apply
            // button.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion Methods
    }
}
