/*
 * Tests the mechanism modeler tree. Each test opens a station with named parts and drives an
 * editor through its own controls. It then passes the editor to the modeler's matching FormClosed
 * handler through Host.Hand and checks what lands in the Links, Joints, Frames, Calibrations and
 * Dependencies groups. Build order matters: editors read AvailableLinks or AvailableJoints when
 * they are constructed, so links come before joints, and joints before calibrations and
 * dependencies. Joints skip their editor and are inserted straight into the tree, followed by a
 * verifier refresh. Checks cover ErrorProvider texts, dialogs caught by Host.Answered, group
 * icons, highlighting, temporary graphics, removal rules and the compile button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABBInternal.GUISupport;
using Xunit;
using R = MechanismModeler.MechanismModelerResource;

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Jobs 4 and 6-10: the modeler tree. HolderForm cannot take an editor under Mono, so each
    /// editor is driven as a user would and its result handed to the modeler as the matching
    /// FormClosed handler does.
    /// </summary>
    public class ModelerTreeTests
    {
        /// <summary>
        /// Indices passed to Host.Group. Tests loop over them as ranges (Frames through
        /// Dependencies, and 0 through 4), so the values must stay contiguous and in this order.
        /// </summary>
        const int Links = 0, Joints = 1, Frames = 2, Calibrations = 3, Dependencies = 4;

        /// <summary>
        /// Opens a fresh station holding parts with the given names, builds a modeler with a null
        /// argument, and types the mechanism name into its text box. The validation test passes an
        /// empty name so that compile stays off until a name is typed.
        /// </summary>
        static MechanismModelerControl Modeler(string name, params string[] parts)
        {
            Host.OpenStation(parts);
            MechanismModelerControl c = new MechanismModelerControl(null);
            Host.Get<TextBox>(c, "textBoxMechanismName").Text = name;
            return c;
        }

        /// <summary>
        /// Picks an item in an editor's combo box. The editors drop their placeholder text (item 0)
        /// on the first real pick, but Mono's ComboBox moves the selection back onto the
        /// placeholder while removing it, re-entering the editor's handler with nothing picked.
        /// So the placeholder is dropped first, as the editor would have left the box.
        /// </summary>
        static void Pick(ComboBox box, object item)
        {
            // Only a string at item 0 is treated as the placeholder. Once it is gone, item 0 is a
            // real part or joint, so a second Pick on the same box removes nothing: the dependency
            // test picks the lead joint twice this way.
            if (box.Items[0] is string)
                box.Items.RemoveAt(0);
            box.SelectedItem = item;
        }

        /// <summary>
        /// Passing null to GetBaseLinkStatus asks about a brand-new link. The result decides
        /// whether the base-link check box is enabled, as the first link test and the delete test
        /// check.
        /// </summary>
        static LinkEditor NewLinkEditor(MechanismModelerControl c) => new LinkEditor((bool?)Host.Call(c, "GetBaseLinkStatus", (object)null));

        /// <summary>
        /// Adds parts in the order given, one pick and one Add click each, then lets the close
        /// handler insert the link. The new node is looked up by the name supplied, not by the
        /// editor's suggestion.
        /// </summary>
        static LinkNode AddLink(MechanismModelerControl c, string name, bool baseLink, params string[] parts)
        {
            LinkEditor editor = NewLinkEditor(c);
            editor.SuggestedLinkName = name;
            Host.Get<CheckBox>(editor, "checkBoxBaseLink").Checked = baseLink;
            foreach (string part in parts)
            {
                Pick(Host.Get<ComboBox>(editor, "comboBoxComponents"), Host.Part(part));
                Host.Get<Button>(editor, "buttonAddComponent").PerformClick();
            }
            // With no node argument the handler treats the editor as a new link. Edits pass the
            // existing node as a fourth argument, as the rename below does.
            Host.Hand(c, "linkHolderForm_FormClosed", editor);
            return (LinkNode)Host.Group(c, Links).Nodes[name];
        }

        /// <summary>What jointHolderForm_FormClosed does with a new joint (JointEditor cannot load here).</summary>
        static JointNode AddJoint(MechanismModelerControl c, string name, LinkNode parent, LinkNode child)
        {
            // The two vectors place the joint on the z axis between z 0.2 and z 0.4, and the
            // limits are a constant built from -1 and 1. The frame test relies on the z axis when
            // it checks the drawn line, and the validation test swaps these limits for variable
            // ones.
            JointNode joint = Host.Joint(name, parent, child, new Vector3(0, 0, 0.2), new Vector3(0, 0, 0.4), Host.Constant(-1, 1));
            // Gives the joint the same Edit/Remove context menu as the nodes the handlers create.
            joint.ContextMenuStrip = Host.Get<ContextMenuStrip>(c, "contextMenuStripEditRemove");
            Host.Group(c, Joints).Nodes.Add(joint);
            // Re-runs validation by hand because the joint bypasses its handler. The validation
            // test depends on this call: adding J3 disables compile only because of it.
            Host.Call(c, "UpdateParentChildLinkVerifier");
            return joint;
        }

        static FrameEditor NewFrameEditor(MechanismModelerControl c, string name, bool tool)
        {
            // Offers the links available at construction. The tool flag opens the editor in tool
            // mode, with mass, centre of gravity and inertia controls.
            FrameEditor editor = new FrameEditor((LinkNode[])Host.Call(c, "AvailableLinks"), tool);
            editor.SuggestedFrameName = name;
            return editor;
        }

        static FrameNode AddFrame(MechanismModelerControl c, string name, LinkNode link, Vector3 position)
        {
            FrameEditor editor = NewFrameEditor(c, name, false);
            Host.Get<ComboBox>(editor, "comboBoxLinks").SelectedItem = link;
            Host.Get<PositionControl>(editor, "positionControlPosition").Value = position;
            // The frame node is later found under the name given, so that name must not clash with
            // other frames.
            Host.Hand(c, "frameHolderForm_FormClosed", editor);
            return (FrameNode)Host.Group(c, Frames).Nodes[name];
        }

        static CalibrationNode AddCalibration(MechanismModelerControl c, JointNode joint, Vector3 position)
        {
            // The calibration node is named after its joint, which is why the lookup below uses
            // joint.Name. The calibration test shows that this allows one calibration per joint.
            CalibrationEditor editor = new CalibrationEditor((JointNode[])Host.Call(c, "AvailableJoints"));
            Pick(Host.Get<ComboBox>(editor, "comboBoxJoints"), joint);
            Host.Get<PositionControl>(editor, "positionControlPosition").Value = position;
            Host.Hand(c, "calibrationHolderForm_FormClosed", editor);
            return (CalibrationNode)Host.Group(c, Calibrations).Nodes[joint.Name];
        }

        static DependencyEditor NewDependencyEditor(MechanismModelerControl c, JointNode joint)
        {
            DependencyEditor editor = new DependencyEditor((JointNode[])Host.Call(c, "AvailableJoints"));
            // Selects the dependent joint. The lead joint or a formula is set afterwards by the
            // caller.
            Pick(Host.Get<ComboBox>(editor, "comboBoxJoint"), joint);
            return editor;
        }

        /// <summary>
        /// Switches the editor to formula mode before setting the text. The dependency test shows
        /// that this changes the stored type to Variable and clears the lead joint.
        /// </summary>
        static void Formula(DependencyEditor editor, string formula)
        {
            Host.Get<RadioButton>(editor, "radioButtonFormula").Checked = true;
            Host.Get<TextBox>(editor, "textBoxFormula").Text = formula;
        }

        /// <summary>
        /// A valid group shows the "OK" image and a tooltip formatted from R.NODE_OK and the
        /// group's text. An invalid group shows "NOK" and R.NODE_NOT_OK.
        /// </summary>
        static void AssertIcon(TreeNode group, bool ok)
        {
            Assert.Equal(ok ? "OK" : "NOK", group.ImageKey);
            Assert.Equal(string.Format(ok ? R.NODE_OK : R.NODE_NOT_OK, group.Text), group.ToolTipText);
        }

        [Fact]
        public void Link_EditorResultJoinsTheTree_AndSelectingItHighlightsItsParts()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm"))
            {
                // The group is added after the modeler exists but before the editor is built. The
                // subset check below still expects it among the offered parts, next to Base and
                // Arm; extra items in the box are allowed.
                GraphicComponentGroup group = new GraphicComponentGroup { Name = "Group" };
                Station.ActiveStation.GraphicComponents.Add(group);
                LinkEditor editor = NewLinkEditor(c);
                // In this fresh tree the suggestion is Link1, which is the key looked up after the
                // handler runs.
                editor.SuggestedLinkName = MechanismModelerHelper.CreateSuggestedName(typeof(LinkNode));
                ComboBox parts = Host.Get<ComboBox>(editor, "comboBoxComponents");
                Assert.Subset(new HashSet<object>(parts.Items.Cast<object>()), new HashSet<object> { Host.Part("Base"), Host.Part("Arm"), group });
                CheckBox baseLink = Host.Get<CheckBox>(editor, "checkBoxBaseLink");
                Assert.True(baseLink.Enabled);
                baseLink.Checked = true;
                Pick(parts, Host.Part("Base"));
                Host.Get<Button>(editor, "buttonAddComponent").PerformClick();
                // A name, the base flag and one added part are enough to finalize.
                Assert.True(editor.CanBeFinalized);
                Host.Hand(c, "linkHolderForm_FormClosed", editor);

                LinkNode link = (LinkNode)Host.Group(c, Links).Nodes["Link1"];
                Assert.True(link.BaseLink);
                Assert.Equal(new GraphicComponent[] { Host.Part("Base") }, link.Components);
                // The suggestion moves on to Link2 once Link1 is in the tree.
                Assert.Equal("Link2", MechanismModelerHelper.CreateSuggestedName(typeof(LinkNode)));
                // A base link now exists, so the next link cannot be one.
                using (LinkEditor next = NewLinkEditor(c))
                    Assert.False(Host.Get<CheckBox>(next, "checkBoxBaseLink").Enabled);

                // Highlighting follows tree selection. Selecting the link lights its part, and
                // moving to the Joints group turns it off again.
                Assert.False(Host.Part("Base").IsHighlighted);
                Host.Tree(c).SelectedNode = link;
                Assert.True(Host.Part("Base").IsHighlighted);
                Host.Tree(c).SelectedNode = Host.Group(c, Joints);
                Assert.False(Host.Part("Base").IsHighlighted);
            }
        }

        [Fact]
        public void LinkEditor_RefusesBadAndTakenNamesAndPartsOfOtherLinks_AndMovesAChosenPart()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm"))
            {
                // L1 already owns Base, so the new editor must refuse it.
                AddLink(c, "L1", true, "Base");
                LinkEditor editor = NewLinkEditor(c);
                ComboBox parts = Host.Get<ComboBox>(editor, "comboBoxComponents");
                Button add = Host.Get<Button>(editor, "buttonAddComponent");
                Pick(parts, Host.Part("Base"));
                // Host.Answered records each dialog text and answers OK. Exactly one
                // LINKS_COMPONENT_TAKEN message appears, and the component list stays empty.
                Assert.Equal(new[] { R.LINKS_COMPONENT_TAKEN }, Host.Answered(t => DialogResult.OK, add.PerformClick));
                Assert.Empty(Host.Get<ListView>(editor, "listViewComponents").Items);
                Pick(parts, Host.Part("Arm"));
                add.PerformClick();

                TextBox name = Host.Get<TextBox>(editor, "textBoxLinkName");
                ErrorProvider errors = Host.Get<ErrorProvider>(editor, "errorProviderLink");
                // Both the empty name and a name starting with a digit give the same INVALID_NAME
                // error and block finalizing.
                foreach (string bad in new[] { "", "2Arm" })
                {
                    name.Text = bad;
                    Assert.False(editor.CanBeFinalized);
                    Assert.Equal(R.INVALID_NAME, errors.GetError(name));
                }
                // A name held by another link gives a separate error, LINK_NAME_TAKEN_ERROR. A
                // free name clears it.
                name.Text = "L1";
                Assert.False(editor.CanBeFinalized);
                Assert.Equal(R.LINK_NAME_TAKEN_ERROR, errors.GetError(name));
                name.Text = "L2";
                Assert.True(editor.CanBeFinalized);

                // The chosen part is placed relative to the UCS.
                Host.Get<ListView>(editor, "listViewComponents").Items[0].Selected = true;
                PositionControl position = Host.Get<PositionControl>(editor, "positionControlComponent");
                // Selecting a listed part loads its current global translation into the position
                // control. Apply then moves the part to the new value, here (0.5, 0, 0.3).
                Assert.True(position.Value.AlmostEquals(Host.Part("Arm").Transform.GlobalMatrix.Translation));
                position.Value = new Vector3(0.5, 0, 0.3);
                Host.Get<Button>(editor, "buttonApplyComponent").PerformClick();
                Assert.True(Host.Part("Arm").Transform.GlobalMatrix.Translation.AlmostEquals(new Vector3(0.5, 0, 0.3)));
                Host.Hand(c, "linkHolderForm_FormClosed", editor);

                // An edit renames the link where its joints show it.
                LinkNode arm = (LinkNode)Host.Group(c, Links).Nodes["L2"];
                JointNode joint = AddJoint(c, "J1", (LinkNode)Host.Group(c, Links).Nodes["L1"], arm);
                // GetBaseLinkStatus is asked about the link being edited, not about a new one.
                LinkEditor edit = new LinkEditor((bool?)Host.Call(c, "GetBaseLinkStatus", arm));
                edit.Link = arm;
                Host.Get<TextBox>(edit, "textBoxLinkName").Text = "Arm2";
                Assert.True(edit.CanBeFinalized);
                // Passing arm as the edited node updates it in place. The link count stays at 2,
                // and the same object is found under its new key.
                Host.Hand(c, "linkHolderForm_FormClosed", edit, arm);
                Assert.Equal(2, Host.Group(c, Links).Nodes.Count);
                Assert.Same(arm, Host.Group(c, Links).Nodes["Arm2"]);
                // The joint shows its child link as its second child node, and that node now
                // carries the new name.
                Assert.Equal("Arm2", joint.Nodes[1].Name);
            }
        }

        [Fact]
        public void SetAsBaseLinkMenu_IsOfferedWithoutABaseLink_AndMakesTheLinkBase()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm"))
            {
                // Two links with neither marked base leave the Links group not OK.
                LinkNode first = AddLink(c, "L1", false, "Base");
                AddLink(c, "L2", false, "Arm");
                AssertIcon(Host.Group(c, Links), false);
                ContextMenuStrip menu = Host.Get<ContextMenuStrip>(c, "contextMenuStripEditRemove");
                ToolStripMenuItem setAsBase = Host.Get<ToolStripMenuItem>(c, "setAsBaseLinkToolStripMenuItem");
                Host.Tree(c).SelectedNode = first;
                // The Opening handler is called directly to decide the item's visibility.
                // Set-as-base is offered while a link is selected and no base link exists.
                Host.Call(c, "contextMenuStripEditRemove_Opening", menu, new CancelEventArgs());
                Assert.True(setAsBase.Available);
                setAsBase.PerformClick();
                Assert.True(first.BaseLink);
                AssertIcon(Host.Group(c, Links), true);
                // Once L1 is the base link, reopening the menu hides the item.
                Host.Call(c, "contextMenuStripEditRemove_Opening", menu, new CancelEventArgs());
                Assert.False(setAsBase.Available);
            }
        }

        [Fact]
        public void AddMenu_OnEachGroup_RefusesWhatTheModelCannotTakeYet()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base"))
            {
                // (Joints are left out: AddJoint cannot even compile under Mono, as it makes a JointEditor.)
                string[] refused = { string.Format(R.ADD_FRAME_ERROR, R.FRAME_NAME), R.ERROR_NO_JOINT, R.TWO_JOINTS_FOR_DEPENDENCY };
                for (int group = Frames; group <= Dependencies; group++)
                {
                    Host.Tree(c).SelectedNode = Host.Group(c, group);
                    Assert.Equal(new[] { refused[group - Frames] },
                        Host.Answered(t => DialogResult.OK, Host.Get<ToolStripMenuItem>(c, "addToolStripMenuItem").PerformClick));
                }
            }
        }

        [Fact]
        public void Frame_EditorResultJoinsTheTree_AndSelectingDrawsItsFrame_OrAJointsAxis()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm"))
            {
                LinkNode baseLink = AddLink(c, "L1", true, "Base");
                LinkNode arm = AddLink(c, "L2", false, "Arm");
                JointNode joint = AddJoint(c, "J1", baseLink, arm);
                // Here the suggested frame name comes out as Mech_1, which is the key used below.
                FrameEditor editor = NewFrameEditor(c, MechanismModelerHelper.CreateSuggestedName(typeof(FrameNode)), false);
                Host.Get<PositionControl>(editor, "positionControlPosition").Value = new Vector3(0.3, 0, 0.4);
                // The orientation is entered as Euler ZYX angles and is read back from EulerZYX
                // below.
                Host.Get<OrientationControl>(editor, "orientationControlOrientation").Value = new Vector3(0, 0.5, 0);
                Assert.True(editor.CanBeFinalized);
                Host.Hand(c, "frameHolderForm_FormClosed", editor);

                FrameNode frame = (FrameNode)Host.Group(c, Frames).Nodes["Mech_1"];
                // No link was picked in the editor, yet the frame ends up on L2, the link added
                // last.
                Assert.Same(arm, frame.Link);
                Assert.False(frame.IsTool);
                Assert.True(frame.Transform.Translation.AlmostEquals(new Vector3(0.3, 0, 0.4)));
                Assert.True(frame.Transform.EulerZYX.AlmostEquals(new Vector3(0, 0.5, 0)));

                IList<TemporaryGraphic> drawn = GraphicControl.ActiveGraphicControl.TemporaryGraphics.Items;
                // The count is taken before selecting, so the checks below measure only what the
                // modeler draws.
                int count = drawn.Count;
                // Selecting the frame adds exactly one Frame graphic at the frame's position.
                Host.Tree(c).SelectedNode = frame;
                Assert.Equal(count + 1, drawn.Count);
                Assert.Equal(TemporaryGraphicKind.Frame, drawn.Last().Kind);
                Assert.True(drawn.Last().Frame.Translation.AlmostEquals(new Vector3(0.3, 0, 0.4)));
                // Selecting the joint keeps the count at one extra: the frame graphic is replaced
                // by a line. The line starts at x 0 and its end reaches above z 0.4, the joint's
                // second point.
                Host.Tree(c).SelectedNode = joint;
                Assert.Equal(count + 1, drawn.Count);
                Assert.Equal(TemporaryGraphicKind.Line, drawn.Last().Kind);
                Assert.Equal(0, drawn.Last().From.x, 6);
                Assert.True(drawn.Last().To.z > 0.4);
                // Selecting a group node draws nothing and removes the previous graphic.
                Host.Tree(c).SelectedNode = Host.Group(c, Frames);
                Assert.Equal(count, drawn.Count);
            }
        }

        [Fact]
        public void FrameEditor_TakesAPickedTarget_KeepsAKinematicBaseFrameWithoutLink_AndChecksToolData()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base"))
            {
                AddLink(c, "L1", true, "Base");
                // The target sits at (1, 2, 3) with a rotation, and it is added to the station
                // before the editor is built.
                RsTarget target = new RsTarget("Target1", new Matrix4(new Vector3(1, 2, 3), new Vector3(0, 0, 0.3)));
                Station.ActiveStation.Targets.Add(target);
                using (FrameEditor editor = NewFrameEditor(c, "F1", false))
                {
                    // Taking target values makes the editor wait for a picked object. Once the
                    // target is picked, the frame copies its translation.
                    Host.Get<CheckBox>(editor, "checkBoxTargetValues").Checked = true;
                    Assert.False(editor.CanBeFinalized);
                    Host.Get<ObjectSelectionControl>(editor, "objectSelectionControlFrame").SelectedObject = target;
                    Assert.True(editor.CanBeFinalized);
                    Assert.True(editor.Frame.Transform.Translation.AlmostEquals(new Vector3(1, 2, 3)));
                }
                using (FrameEditor editor = NewFrameEditor(c, "F2", false))
                {
                    // A kinematic base frame disables the link choice and finalizes with a null
                    // link.
                    editor.Frame = new FrameNode("KinematicBaseFrame") { IsKinematicBaseFrame = true };
                    Assert.False(Host.Get<ComboBox>(editor, "comboBoxLinks").Enabled);
                    Assert.True(editor.CanBeFinalized);
                    Assert.Null(editor.Frame.Link);
                }

                // Type index 1 is selected before the tool editor is built.
                Host.Get<ComboBox>(c, "comboBoxMechanismType").SelectedIndex = 1;
                // The 33-character name draws TOOL_DATA_RAPID_ERROR, which Tool1 clears.
                FrameEditor tool = NewFrameEditor(c, new string('T', 33), true);
                TextBox name = Host.Get<TextBox>(tool, "textBoxFrameName");
                NumericTextBox mass = Host.Get<NumericTextBox>(tool, "numericTextBoxMass");
                PositionControl centre = Host.Get<PositionControl>(tool, "positionControlCenterOfGravity");
                Assert.False(tool.CanBeFinalized);
                Assert.Equal(R.TOOL_DATA_RAPID_ERROR, Host.Get<ErrorProvider>(tool, "errorProviderFrame").GetError(name));
                name.Text = "Tool1";
                // A mass alone is not enough: finalizing also waits for a centre of gravity. A
                // mass of 0 is refused even once the centre is set.
                mass.Value = 2;
                Assert.False(tool.CanBeFinalized);
                centre.Value = new Vector3(0, 0, 0.05);
                Assert.True(tool.CanBeFinalized);
                mass.Value = 0;
                Assert.False(tool.CanBeFinalized);
                mass.Value = 2;
                Host.Get<InertiaControl>(tool, "inertiaControlMomentOfInertia").Value = new Vector3(0.1, 0.2, 0.3);
                Host.Hand(c, "frameHolderForm_FormClosed", tool);

                FrameNode frame = (FrameNode)Host.Group(c, Frames).Nodes["Tool1"];
                Assert.True(frame.IsTool);
                Assert.Equal(2, frame.Mass);
                Assert.True(frame.CenterOfGravity.AlmostEquals(new Vector3(0, 0, 0.05)));
                Assert.True(frame.Inertia.AlmostEquals(new Vector3(0.1, 0.2, 0.3)));
                // With the tool frame in place, Frames is OK under type 1.
                AssertIcon(Host.Group(c, Frames), true);
            }
        }

        [Fact]
        public void Calibration_EditorResultJoinsTheTree_OnePerJoint_AndAnEditUpdatesIt()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm"))
            {
                JointNode joint = AddJoint(c, "J1", AddLink(c, "L1", true, "Base"), AddLink(c, "L2", false, "Arm"));
                CalibrationEditor editor = new CalibrationEditor((JointNode[])Host.Call(c, "AvailableJoints"));
                // A fresh calibration editor cannot finalize until a joint is picked.
                Assert.False(editor.CanBeFinalized);
                Pick(Host.Get<ComboBox>(editor, "comboBoxJoints"), joint);
                Host.Get<PositionControl>(editor, "positionControlPosition").Value = new Vector3(0, 0, 0.2);
                Assert.True(editor.CanBeFinalized);
                Host.Hand(c, "calibrationHolderForm_FormClosed", editor);

                CalibrationNode calibration = (CalibrationNode)Host.Group(c, Calibrations).Nodes["J1"];
                Assert.Same(joint, calibration.Joint);
                Assert.True(calibration.Transform.Translation.AlmostEquals(new Vector3(0, 0, 0.2)));

                using (CalibrationEditor again = new CalibrationEditor((JointNode[])Host.Call(c, "AvailableJoints")))
                {
                    ComboBox joints = Host.Get<ComboBox>(again, "comboBoxJoints");
                    Pick(joints, joint);
                    // J1 already has a calibration, so picking it again is refused with
                    // CALIBRATION_JOINT_TAKEN_ERROR.
                    Assert.False(again.CanBeFinalized);
                    Assert.Equal(R.CALIBRATION_JOINT_TAKEN_ERROR, Host.Get<ErrorProvider>(again, "errorProviderCalibration").GetError(joints));
                }
                CalibrationEditor edit = new CalibrationEditor((JointNode[])Host.Call(c, "AvailableJoints"));
                edit.Calibration = calibration;
                // Loading the existing calibration makes its own joint acceptable, so the edit can
                // finalize.
                Assert.True(edit.CanBeFinalized);
                Host.Get<PositionControl>(edit, "positionControlPosition").Value = new Vector3(0, 0, 0.3);
                // Passing the node updates it in place: still a single node, now at z 0.3.
                Host.Hand(c, "calibrationHolderForm_FormClosed", edit, calibration);
                Assert.Single(Host.Group(c, Calibrations).Nodes);
                Assert.True(calibration.Transform.Translation.AlmostEquals(new Vector3(0, 0, 0.3)));
            }
        }

        [Fact]
        public void Dependency_FactorOnALeadJointJoinsTheTree_AndAnEditMakesItAFormula()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm", "Gripper"))
            {
                LinkNode arm = AddLink(c, "L2", false, "Arm");
                JointNode first = AddJoint(c, "J1", AddLink(c, "L1", true, "Base"), arm);
                JointNode second = AddJoint(c, "J2", arm, AddLink(c, "L3", false, "Gripper"));
                DependencyEditor editor = NewDependencyEditor(c, second);
                ComboBox lead = Host.Get<ComboBox>(editor, "comboBoxLeadJoint");
                // The lead equal to the dependent joint gives DEPENDENCY_SAME_JOINTS_ERROR. The
                // second Pick below finds no placeholder left and only changes the selection.
                Pick(lead, second);
                Assert.False(editor.CanBeFinalized);
                Assert.Equal(R.DEPENDENCY_SAME_JOINTS_ERROR, Host.Get<ErrorProvider>(editor, "errorProviderDependency").GetError(lead));
                Pick(lead, first);
                // A valid lead is not enough while the factor keeps its starting value. A factor
                // of 0.5 is accepted.
                Assert.False(editor.CanBeFinalized);
                Host.Get<NumericUpDown>(editor, "numericUpDownFactor").Value = 0.5m;
                Assert.True(editor.CanBeFinalized);
                Host.Hand(c, "dependencyHolderForm_FormClosed", editor);

                // The dependency node is keyed by the dependent joint, J2, and stored as a
                // Constant type with factor 0.5.
                DependencyNode dependency = (DependencyNode)Host.Group(c, Dependencies).Nodes["J2"];
                Assert.Same(second, dependency.Joint);
                Assert.Same(first, dependency.LeadJoint);
                Assert.Equal(0.5, dependency.Factor);
                Assert.Equal(LimitType.Constant, dependency.DependencyType);

                DependencyEditor edit = new DependencyEditor((JointNode[])Host.Call(c, "AvailableJoints"));
                edit.Dependency = dependency;
                Formula(edit, "2*J1+sin(J1)");
                Assert.True(edit.CanBeFinalized);
                // The edit keeps a single node but makes it Variable with the formula stored and
                // the lead joint cleared.
                Host.Hand(c, "dependencyHolderForm_FormClosed", edit, dependency);
                Assert.Single(Host.Group(c, Dependencies).Nodes);
                Assert.Equal(LimitType.Variable, dependency.DependencyType);
                Assert.Equal("2*J1+sin(J1)", dependency.Function);
                Assert.Null(dependency.LeadJoint);
                AssertIcon(Host.Group(c, Dependencies), true);
            }
        }

        [Fact]
        public void Dependency_WithAnInvalidFormula_IsNotAdded_AndReopensWithTheError()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm", "Gripper"))
            {
                LinkNode arm = AddLink(c, "L2", false, "Arm");
                AddJoint(c, "J1", AddLink(c, "L1", true, "Base"), arm);
                JointNode second = AddJoint(c, "J2", arm, AddLink(c, "L3", false, "Gripper"));
                DependencyEditor editor = NewDependencyEditor(c, second);
                // The formula names J3, which does not exist, and ends in an open bracket. The
                // editor still accepts it, and only the close handler checks it.
                Formula(editor, "2*J3+(");
                Assert.True(editor.CanBeFinalized);
                HolderForm before = Host.Get<HolderForm>(c, "_holderForm");
                Exception reopening = null;
                // The handler shows one DEPENDENCY_ERROR_FORMULA message built from the formula
                // text. Record.Exception keeps the test going if reopening throws.
                Assert.Equal(new[] { string.Format(R.DEPENDENCY_ERROR_FORMULA, "2*J3+(") }, Host.Answered(t => DialogResult.OK, () =>
                    reopening = Record.Exception(() => Host.Hand(c, "dependencyHolderForm_FormClosed", editor))));
                Assert.Empty(Host.Group(c, Dependencies).Nodes);
                // The editor reopens in a new HolderForm, whose setter stops at JointEditor under Mono.
                Assert.True(reopening == null || reopening is TypeLoadException, reopening?.ToString());
                // A new holder form replaces the old one, and the test disposes it itself.
                Assert.NotSame(before, Host.Get<HolderForm>(c, "_holderForm"));
                Host.Get<HolderForm>(c, "_holderForm").Dispose();
            }
        }

        [Fact]
        public void EditDelete_WhileTheModelerIsOpen_RemovesTheSelectedNodeAfterAsking()
        {
            // Unlike the other tests, this one starts the host and opens the modeler through its
            // command, so that EditDelete is routed to the modeler window.
            Host.Start();
            Host.OpenStation("Base");
            CommandBarButton.FromID("MechanismModeler").Execute();
            MechanismModelerWindow window = (MechanismModelerWindow)UIEnvironment.Windows["MechanismModeler"];
            try
            {
                MechanismModelerControl c = (MechanismModelerControl)window.Control;
                LinkNode link = AddLink(c, "L1", true, "Base");
                CommandBarButton delete = CommandBarButton.FromID("EditDelete");
                Host.Tree(c).SelectedNode = Host.Group(c, Links);
                // UpdateUI recomputes the command state. Delete is disabled on a group node and
                // enabled on a link node.
                delete.UpdateUI();
                Assert.False(delete.Enabled);
                Host.Tree(c).SelectedNode = link;
                delete.UpdateUI();
                Assert.True(delete.Enabled);
                // Answering No to REMOVE_NODE_QUESTION keeps the link. Answering Yes removes it.
                Assert.Equal(new[] { R.REMOVE_NODE_QUESTION }, Host.Answered(t => DialogResult.No, delete.Execute));
                Assert.Same(link, Host.Group(c, Links).FirstNode);
                Host.Answered(t => DialogResult.Yes, delete.Execute);
                Assert.Empty(Host.Group(c, Links).Nodes);
                // The base link went with it, so the next link may be the base link.
                using (LinkEditor next = NewLinkEditor(c))
                    Assert.True(Host.Get<CheckBox>(next, "checkBoxBaseLink").Enabled);
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving the window open for
                // later tests.
                window.Close();
            }
        }

        [Fact]
        public void RemoveNode_RefusesUsedLinks_KeepsTheFirstJoint_AndTakesFramesDependenciesAndCalibrations()
        {
            using (MechanismModelerControl c = Modeler("Mech", "Base", "Arm", "Gripper"))
            {
                LinkNode arm = AddLink(c, "L2", false, "Arm");
                LinkNode gripper = AddLink(c, "L3", false, "Gripper");
                JointNode first = AddJoint(c, "J1", AddLink(c, "L1", true, "Base"), arm);
                JointNode second = AddJoint(c, "J2", arm, gripper);
                FrameNode frame = AddFrame(c, "F1", gripper, new Vector3(0, 0, 0.5));
                CalibrationNode calibration = AddCalibration(c, second, new Vector3());
                DependencyEditor editor = NewDependencyEditor(c, second);
                Formula(editor, "J1");
                Host.Hand(c, "dependencyHolderForm_FormClosed", editor);
                DependencyNode dependency = (DependencyNode)Host.Group(c, Dependencies).FirstNode;
                Func<string, DialogResult> yes = t => DialogResult.Yes;
                // Selects the node, then runs RemoveNode and returns every dialog text in the
                // order shown. The answer function decides each reply.
                Func<TreeNode, Func<string, DialogResult>, List<string>> remove = (node, answer) =>
                {
                    Host.Tree(c).SelectedNode = node;
                    return Host.Answered(answer, c.RemoveNode);
                };

                // L2 is used by both joints, so after the confirming question the removal is
                // refused with LINK_REMOVE_ERROR_JOINT.
                Assert.Equal(new[] { R.REMOVE_NODE_QUESTION, R.LINK_REMOVE_ERROR_JOINT }, remove(arm, yes));
                Assert.Same(arm, Host.Group(c, Links).FirstNode);
                // J1 sits on the base link and cannot be removed while J2 exists. The last step
                // shows the same removal succeeding once J2 is gone.
                Assert.Equal(new[] { R.REMOVE_NODE_QUESTION, R.NO_REMOVE_JOINT_BASELINK }, remove(first, yes));
                // J2 has a dependency. Declining the follow-up question keeps both the joint and
                // its dependency.
                Assert.Equal(new[] { R.REMOVE_NODE_QUESTION, R.JOINT_REMOVE_DEPENDENCY_QUESTION },
                    remove(second, t => t == R.JOINT_REMOVE_DEPENDENCY_QUESTION ? DialogResult.No : DialogResult.Yes));
                Assert.Equal(new TreeNode[] { first, second }, Host.Group(c, Joints).Nodes.Cast<TreeNode>());
                Assert.Same(dependency, Host.Group(c, Dependencies).FirstNode);
                // Confirming removes J2 together with its dependency and its calibration.
                remove(second, yes);
                Assert.Equal(new TreeNode[] { first }, Host.Group(c, Joints).Nodes.Cast<TreeNode>());
                Assert.Empty(Host.Group(c, Dependencies).Nodes);
                Assert.Empty(Host.Group(c, Calibrations).Nodes);

                // L3 is no longer used by a joint, but it carries F1. Declining the frame question
                // keeps both.
                Assert.Equal(new[] { R.REMOVE_NODE_QUESTION, R.LINK_REMOVE_FRAME_QUESTION },
                    remove(gripper, t => t == R.LINK_REMOVE_FRAME_QUESTION ? DialogResult.No : DialogResult.Yes));
                Assert.Same(frame, Host.Group(c, Frames).FirstNode);
                // Confirming removes the link and its frame.
                remove(gripper, yes);
                Assert.Null(Host.Group(c, Links).Nodes["L3"]);
                Assert.Empty(Host.Group(c, Frames).Nodes);
                remove(first, yes);
                Assert.Empty(Host.Group(c, Joints).Nodes);
            }
        }

        [Fact]
        public void Validation_GroupIconsAndCompileFollowTheModelItsTypeAndName()
        {
            using (MechanismModelerControl c = Modeler("", "Base", "Arm", "Gripper"))
            {
                Button compile = Host.Get<Button>(c, "btnCompile");
                ComboBox type = Host.Get<ComboBox>(c, "comboBoxMechanismType");
                // With the name empty and the tree empty, the first four groups are not OK.
                // Dependencies is OK while empty.
                for (int i = 0; i < 4; i++)
                    AssertIcon(Host.Group(c, i), false);
                AssertIcon(Host.Group(c, Dependencies), true);

                LinkNode baseLink = AddLink(c, "L1", true, "Base");
                LinkNode arm = AddLink(c, "L2", false, "Arm");
                JointNode first = AddJoint(c, "J1", baseLink, arm);
                AddFrame(c, "F1", arm, new Vector3(0, 0, 0.5));
                AddCalibration(c, first, new Vector3());
                // Two links, a joint, a frame and a calibration make all five groups OK, yet
                // compile still waits for a name.
                for (int i = 0; i < 5; i++)
                    AssertIcon(Host.Group(c, i), true);
                Assert.False(compile.Enabled);
                Host.Get<TextBox>(c, "textBoxMechanismName").Text = "Mech";
                Assert.True(compile.Enabled);

                // Adding J2 without a calibration keeps compile enabled under the type selected at
                // this point.
                JointNode second = AddJoint(c, "J2", arm, AddLink(c, "L3", false, "Gripper"));
                Assert.True(compile.Enabled);
                // Type 2 disables compile and marks Calibrations not OK until J2 also has a
                // calibration.
                type.SelectedIndex = 2;
                Assert.False(compile.Enabled);
                AssertIcon(Host.Group(c, Calibrations), false);
                AddCalibration(c, second, new Vector3());
                Assert.True(compile.Enabled);
                // Type 0 disables compile and type 3 enables it. Type 1 disables it and marks
                // Frames not OK; the tool frame test shows a tool frame making Frames OK under
                // that type.
                type.SelectedIndex = 0;
                Assert.False(compile.Enabled);
                type.SelectedIndex = 3;
                Assert.True(compile.Enabled);
                type.SelectedIndex = 1;
                Assert.False(compile.Enabled);
                AssertIcon(Host.Group(c, Frames), false);
                type.SelectedIndex = 3;

                // With J2 variable and J1 constant, Joints is not OK. Making J1 variable as well
                // restores compile.
                second.Limits = new Limits { LimitType = LimitType.Variable };
                Host.Call(c, "UpdateParentChildLinkVerifier");
                Assert.False(compile.Enabled);
                AssertIcon(Host.Group(c, Joints), false);
                first.Limits = new Limits { LimitType = LimitType.Variable };
                Host.Call(c, "UpdateParentChildLinkVerifier");
                Assert.True(compile.Enabled);

                // J3 runs from L3 back to the base link L1. This makes Joints not OK and disables
                // compile.
                AddJoint(c, "J3", Host.Group(c, Links).Nodes["L3"] as LinkNode, baseLink);
                Assert.False(compile.Enabled);
                AssertIcon(Host.Group(c, Joints), false);
            }
        }
    }
}
