/*
 * Checks pose editing, transition times and joint mapping on a mechanism built by Compiled.Robot,
 * reaching the modeler's private controls and handlers through Host. Each pose test builds a
 * PoseEditor the way the control opens one, fills its name box and sliders, then passes it to
 * poseHolderForm_FormClosed so the control writes the pose into the list and the mechanism. Row 0
 * of the pose list is the sync pose throughout, and every test closes the modeler window before it
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABBInternal.GUISupport;
using Xunit;
using R = MechanismModeler.MechanismModelerResource;

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Jobs 12 (poses), 13 (transition times) and 14 (joint mapping) on a compiled mechanism. The
    /// editors are driven directly and handed over as the FormClosed handlers take them.
    /// </summary>
    public class PoseTests
    {
        static ListView Poses(MechanismModelerControl c)
        {
            return Host.Get<ListView>(c, "listViewPoses");
        }

        /// <summary>Selects the rows as a click does (Mono's ListView selects only once it has a handle).</summary>
        static void Select(MechanismModelerControl c, params int[] rows)
        {
            // Reading Handle creates the list's handle if it has none, so this assertion both
            // forces and checks it before any row is selected.
            Assert.NotEqual(IntPtr.Zero, Poses(c).Handle);
            foreach (ListViewItem item in Poses(c).Items)
                item.Selected = rows.Contains(item.Index);
        }

        static SliderEx[] Sliders(PoseEditor editor)
        {
            // Every control in the group box is cast to SliderEx in the collection's order, which
            // the tests take as joint order; any other control there would make Cast throw.
            return Host.Get<GroupBox>(editor, "groupBox1").Controls.Cast<SliderEx>().ToArray();
        }

        /// <summary>The PoseEditor as AddPose (no pose) or EditPose (a selected pose) opens it.</summary>
        static PoseEditor Editor(MechanismModelerControl c, Mechanism m, Pose pose = null)
        {
            Pose home = Host.Get<Pose>(c, "_homePose");
            // True when the edited pose is the home pose, false when there is no home pose yet,
            // null otherwise; a new pose while a home pose exists gets null.
            bool? homeStatus = pose != null && home == pose ? true : home == null ? false : (bool?)null;
            PoseEditor editor = new PoseEditor(m, (string[])Host.Call(c, "ActiveJointNames"), homeStatus);
            if (pose == null)
                editor.SuggestedPoseName = MechanismModelerHelper.CreateSuggestedName(typeof(Pose));
            else
                editor.Pose = pose;
            // The Tag is set on every call, so a new-pose editor clears a pose left there by an
            // earlier edit.
            Poses(c).Tag = pose;
            return editor;
        }

        static void Save(MechanismModelerControl c, PoseEditor editor, string name, params double[] values)
        {
            // A null name keeps what the editor already shows, such as the suggested name or the
            // home pose's name.
            if (name != null)
                Host.Get<TextBox>(editor, "textBoxPoseName").Text = name;
            // Values go to the sliders in order; sliders past the end of values keep their
            // positions.
            for (int i = 0; i < values.Length; i++)
                Sliders(editor)[i].Value = values[i];
            Host.Hand(c, "poseHolderForm_FormClosed", editor);
        }

        static string Row(params double[] degrees)
        {
            // Each value gets two decimals, so with a dot separator Row(0.5 * 180 / Math.PI, 100)
            // gives "[ 28.65; 100.00 ]".
            return "[ " + string.Join("; ", degrees.Select(d => d.ToString("F2"))) + " ]";
        }

        [Fact]
        public void Pose_SlidersMoveTheMechanism_ResetReturns_AndTheNewPoseIsWritten()
        {
            Mechanism m;
            MechanismModelerControl c = Compiled.Robot(out m, ModelerJointType.Rotational, ModelerJointType.Prismatic);
            // The home position is set away from zero so the checks below show that reset and save
            // go to zeros, not to this value.
            m.SetHomePosition(new[] { 0.3, 0.05 });
            PoseEditor editor = Editor(c, m);
            SliderEx[] sliders = Sliders(editor);
            Assert.Equal(new[] { "J1", "J2" }, sliders.Select(s => s.Text));
            sliders[0].Value = 5;
            // A value past the slider's range is clamped: 5 reads back as 1.
            Assert.Equal(1, sliders[0].Value);
            sliders[0].Value = 0.5;
            sliders[1].Value = 0.1;
            Assert.Equal(new[] { 0.5, 0.1 }, m.GetJointValues());
            // Reset puts both the mechanism's joints and the sliders back to zero.
            Host.Get<Button>(editor, "buttonResetJoints").PerformClick();
            Assert.Equal(new double[2], m.GetJointValues());
            Assert.Equal(new double[2], sliders.Select(s => s.Value));

            // Reset zeroed the joints, so the values are set again before saving; the null name
            // keeps the suggested Pose1.
            Save(c, editor, null, 0.5, 0.1);
            ListViewItem row = Poses(c).Items["Pose1"];
            // The rotational 0.5 is shown in degrees (28.65) and the prismatic 0.1 as 100.
            string values = Row(0.5 * 180 / Math.PI, 100);
            Assert.Equal(values, row.SubItems[1].Text);
            Assert.Equal(string.Format(R.POSE_TOOLTIP, "Pose1", values), row.ToolTipText);
            Assert.Equal(new[] { 0.5, 0.1 }, m.GetUserDefinedJointPositions()["Pose1"]);
            // No pose is home, so the home position is the sync pose's.
            Assert.Equal(new double[2], m.GetHomePosition());

            // Selecting the sync row moves the mechanism to its zero joints; selecting Pose1's row
            // moves it back to 0.5 and 0.1.
            Select(c, 0);
            Assert.Equal(new double[2], m.GetJointValues());
            Select(c, row.Index);
            Assert.Equal(new[] { 0.5, 0.1 }, m.GetJointValues());
            UIEnvironment.Windows["MechanismModeler"].Close();
        }

        [Fact]
        public void PoseEditor_NameAndHomePoseRules_AndSyncAndHomeAreWritten()
        {
            Mechanism m;
            MechanismModelerControl c = Compiled.Robot(out m, ModelerJointType.Rotational);
            PoseEditor editor = Editor(c, m);
            TextBox name = Host.Get<TextBox>(editor, "textBoxPoseName");
            CheckBox home = Host.Get<CheckBox>(editor, "checkBoxHomePosition");
            ErrorProvider error = Host.Get<ErrorProvider>(editor, "errorProviderPose");
            // A name equal to the sync pose's is refused as taken, and the editor cannot be
            // finalized while an error stands.
            name.Text = R.SYNCPOSE;
            Assert.Equal(R.POSE_NAME_TAKEN_ERROR, error.GetError(name));
            Assert.False(editor.CanBeFinalized);
            // This name draws a different, conflict error and also blocks finalizing.
            name.Text = "homePosition";
            Assert.Equal(R.POSE_NAME_CONFLICT, error.GetError(name));
            Assert.False(editor.CanBeFinalized);
            name.Text = "Pick";
            Assert.True(editor.CanBeFinalized);
            Assert.True(home.Enabled);
            // Checking the home box replaces the name with the home pose name and locks the name
            // box; unchecking restores the name typed before.
            home.Checked = true;
            Assert.Equal(R.HOMEPOSE, name.Text);
            Assert.False(name.Enabled);
            home.Checked = false;
            Assert.Equal("Pick", name.Text);
            home.Checked = true;
            // Saved with home still checked, the pose is stored as the home pose and its 0.5
            // becomes the mechanism's home position.
            Save(c, editor, null, 0.5);
            Assert.True(((Pose)Poses(c).Items[R.HOMEPOSE].Tag).HomePose);
            Assert.Equal(new[] { 0.5 }, m.GetHomePosition());
            // There is a home pose now: a new pose cannot be one.
            Assert.False(Host.Get<CheckBox>(Editor(c, m), "checkBoxHomePosition").Enabled);

            // The sync pose keeps its name and flag; editing it writes the sync position only.
            PoseEditor sync = Editor(c, m, (Pose)Poses(c).Items[0].Tag);
            Assert.False(Host.Get<TextBox>(sync, "textBoxPoseName").Enabled);
            Assert.False(Host.Get<CheckBox>(sync, "checkBoxHomePosition").Enabled);
            // Only the sync position changes to 0.2; the home position stays 0.5 and row 0 shows
            // 0.2 rad in degrees.
            Save(c, sync, null, 0.2);
            Assert.Equal(new[] { 0.2 }, m.GetSyncPosition());
            Assert.Equal(new[] { 0.5 }, m.GetHomePosition());
            Assert.Equal(Row(0.2 * 180 / Math.PI), Poses(c).Items[0].SubItems[1].Text);
            UIEnvironment.Windows["MechanismModeler"].Close();
        }

        static string[] Times(Mechanism m)
        {
            // Zero times are dropped and the rest sorted as "from>to seconds" strings, so the
            // assertions do not depend on dictionary order.
            return m.GetTransitionTimes().Where(t => t.Value != 0).Select(t => t.Key[0] + ">" + t.Key[1] + " " + t.Value).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void TransitionTimes_AreWrittenInSeconds_FollowARenamedPose_AndGoWithARemovedOne()
        {
            Mechanism m;
            MechanismModelerControl c = Compiled.Robot(out m, ModelerJointType.Rotational);
            Save(c, Editor(c, m), "Pick", 0.5);
            // A second new pose with the home box checked takes the home pose name; with no values
            // passed, its sliders keep their positions.
            PoseEditor homeEditor = Editor(c, m);
            Host.Get<CheckBox>(homeEditor, "checkBoxHomePosition").Checked = true;
            Save(c, homeEditor, null);
            // Poses in list order, sync, Pick, home, which also sets the grid's column and row
            // order.
            Pose[] poses = Poses(c).Items.Cast<ListViewItem>().Select(i => (Pose)i.Tag).ToArray();
            TransitionTimeEditor editor = new TransitionTimeEditor(poses);
            editor.TransitionTimes = m.GetTransitionTimes();
            DataGridView grid = Host.Get<DataGridView>(editor, "dataGridViewTransitionTime");
            string[] names = { R.SYNCPOSE, "Pick", R.HOMEPOSE };
            Assert.Equal(names, grid.Columns.Cast<DataGridViewColumn>().Select(col => col.HeaderText));
            Assert.Equal(names, grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.HeaderCell.Value));
            // Diagonal cells, a pose to itself, are read-only.
            Assert.True(grid[1, 1].ReadOnly);
            Assert.False(grid[0, 1].ReadOnly);
            Assert.IsType<DataGridViewNumericUpDownCell>(grid[0, 1]);
            // The grid indexer is [column, row], so this cell goes from the sync column to the
            // Pick row and is stored as sync>Pick, as Times shows.
            grid[0, 1].Value = 2.5;
            grid[2, 1].Value = 1.5;
            Host.Hand(c, "transitionTimeHolderForm_FormClosed", editor);
            // Three poses give 3 × 2 = 6 ordered pairs; the four left unset hold zero, which Times
            // filters out.
            Assert.Equal(6, m.GetTransitionTimes().Count);
            Assert.Equal(new[] { "HomePosition>Pick 1.5", "SyncPosition>Pick 2.5" }, Times(m));

            // Renaming Pick to Place through its editor moves both times to the new name, and the
            // home pose is not among the user-defined positions.
            Save(c, Editor(c, m, (Pose)Poses(c).Items["Pick"].Tag), "Place");
            Assert.Equal(new[] { "HomePosition>Place 1.5", "SyncPosition>Place 2.5" }, Times(m));
            Assert.Equal(new[] { "Place" }, m.GetUserDefinedJointPositions().Keys);

            Select(c, 0, 1, 2);
            // Every dialog is answered Yes and the texts shown are returned; the sync pose cannot
            // be removed, so its refusal follows the removal question.
            List<string> shown = Host.Answered(t => DialogResult.Yes, () => Host.Call(c, "buttonRemovePose_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { string.Format(R.REMOVE_NODE_QUESTION, R.POSE_NAME), R.NO_REMOVE_SYNCPOSE }, shown);
            // The other two poses and every transition time naming Place are gone.
            Assert.Equal(new[] { R.SYNCPOSE }, Poses(c).Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.DoesNotContain(m.GetTransitionTimes().Keys, k => k.Contains("Place"));
            Assert.Empty(m.GetUserDefinedJointPositions());
            UIEnvironment.Windows["MechanismModeler"].Close();
        }

        [Fact]
        public void JointMapping_MustRiseFromOne_SetWritesIt_AndMoreThanSixJointsAreLeftAlone()
        {
            Mechanism m;
            MechanismModelerControl c = Compiled.Robot(out m, ModelerJointType.Rotational, ModelerJointType.Rotational);
            NumericUpDown[] boxes = Enumerable.Range(1, 6).Select(i => Host.Get<NumericUpDown>(c, "numericUpDownJoint" + i)).ToArray();
            Button set = Host.Get<Button>(c, "buttonSetJointMask");
            ErrorProvider error = Host.Get<ErrorProvider>(c, "errorProviderJointMapping");
            Assert.Equal(new[] { 1m, 2m }, boxes.Take(2).Select(b => b.Value));
            // Boxes past the mechanism's joint count are disabled.
            Assert.Equal(new[] { true, true, false, false, false, false }, boxes.Select(b => b.Enabled));
            // A repeated joint number disables Set and puts the mapping error on it; changing it
            // to 3 clears both, since 1, 3 rises from one.
            boxes[1].Value = 1;
            Assert.False(set.Enabled);
            Assert.Equal(R.JOINT_MAPPING_ERROR, error.GetError(set));
            boxes[1].Value = 3;
            Assert.True(set.Enabled);
            Assert.Equal(string.Empty, error.GetError(set));
            Host.Call(c, "buttonSetJointMask_Click", set, EventArgs.Empty);
            // Set stores the boxes' values as the active joints.
            Assert.Equal(new[] { 1, 3 }, m.GetActiveJoints());

            // With seven joints the sixth box is enabled, and Set leaves all seven joints active.
            c = Compiled.Robot(out m, Enumerable.Repeat(ModelerJointType.Rotational, 7).ToArray());
            Assert.True(Host.Get<NumericUpDown>(c, "numericUpDownJoint6").Enabled);
            Host.Call(c, "buttonSetJointMask_Click", set, EventArgs.Empty);
            Assert.Equal(Enumerable.Range(1, 7), m.GetActiveJoints());
            UIEnvironment.Windows["MechanismModeler"].Close();
        }
    }
}
