/*
 * Drives the mechanism modeler as a user would and checks what compiling and modifying produce.
 * Compiled opens a new station with named parts, runs the Create Mechanism command, adds nodes to
 * the modeler tree's groups, calls the control's own checks and presses Compile with every
 * question answered Yes. CompileTests builds on those helpers, except one fact that hands group
 * nodes straight to MechanismCompiler to see what the builder receives for each mechanism type.
 * Controls and private handlers are named by string through Host, so renaming them in
 * MechanismModelerControl is not caught at build time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABBInternal.GUISupport;
using Xunit;
using R = MechanismModeler.MechanismModelerResource;

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Builds and compiles mechanisms as a user does. Private members are reached only where the
    /// program's path cannot run here (editor dialogs; buttons of a window the host never shows).
    /// </summary>
    internal static class Compiled
    {
        /// <summary>
        /// Positions of the five groups under the tree's root, in the order Host.Group takes them;
        /// a wrong value files a node under another group.
        /// </summary>
        internal const int Links = 0, Joints = 1, Frames = 2, Calibrations = 3, Dependencies = 4;

        /// <summary>
        /// Gives null when no window is registered under that id or it is not a ToolWindow; the
        /// cast throws if the window holds some other control.
        /// </summary>
        internal static MechanismModelerControl Window()
        {
            ToolWindow window = UIEnvironment.Windows["MechanismModeler"] as ToolWindow;
            return window == null ? null : (MechanismModelerControl)window.Control;
        }

        /// <summary>A new station with the parts, and the modeler opened by the Create Mechanism command.</summary>
        internal static MechanismModelerControl Open(string name, MechanismType type, params string[] parts)
        {
            Host.Start();
            Host.OpenStation(parts);
            // Window() right below relies on this command having opened and registered the modeler
            // window.
            CommandBarButton.FromID("MechanismModeler").Execute();
            MechanismModelerControl c = Window();
            Host.Get<TextBox>(c, "textBoxMechanismName").Text = name;
            // Casting the enum relies on the combo listing the types in MechanismType's order:
            // Robot 0, Tool 1, ExternalAxis 2, Device 3.
            Host.Get<ComboBox>(c, "comboBoxMechanismType").SelectedIndex = (int)type;
            return c;
        }

        /// <summary>A new link from a LinkEditor, handed to linkHolderForm_FormClosed.</summary>
        internal static LinkNode Link(MechanismModelerControl c, string name, bool baseLink, params string[] parts)
        {
            LinkNode link = Host.Link(name, baseLink, parts);
            // The editor is never shown; only its Link property is read by the handler.
            LinkEditor editor = new LinkEditor(false);
            editor.Link = link;
            // Calling the FormClosed handler with the editor lets the control take editor.Link
            // into its tree exactly as after a real edit, without a dialog.
            Host.Hand(c, "linkHolderForm_FormClosed", editor);
            return link;
        }

        /// <summary>What the FormClosed handlers do with a new node (JointEditor cannot load here).</summary>
        internal static T Add<T>(MechanismModelerControl c, int group, T node) where T : TreeNode
        {
            // The node goes into the group first so that the check called next already sees it.
            Host.Group(c, group).Nodes.Add(node);
            // Joint nodes need the parent/child link check; every other kind goes through the
            // general tree validation.
            Host.Call(c, node is JointNode ? "UpdateParentChildLinkVerifier" : "ValidateTreeData");
            return node;
        }

        /// <summary>Presses Compile, answering its question; returns the station's mechanism.</summary>
        internal static Mechanism Compile(MechanismModelerControl c)
        {
            // Fails here if the tree left Compile disabled, instead of clicking a button that
            // would do nothing.
            Assert.True(Host.Get<Button>(c, "btnCompile").Enabled);
            // The answer ignores the question text, so any question the click asks, such as the
            // recompile question, gets Yes.
            Host.Answered(t => DialogResult.Yes, () => Host.Call(c, "btnCompile_Click", null, EventArgs.Empty));
            // Null when the compile placed no mechanism in the station, which the failure fact
            // relies on; it throws if two remain, so a recompile also proves the old one was taken
            // out.
            return Station.ActiveStation.GraphicComponents.OfType<Mechanism>().SingleOrDefault();
        }

        /// <summary>A compiled robot: links L0 (base) .. Ln on parts P0 .. Pn, joints J1 .. Jn (limits
        /// -1..1), a frame on Ln and a calibration of J1.</summary>
        internal static MechanismModelerControl Robot(out Mechanism mechanism, params ModelerJointType[] joints)
        {
            // With n joints this opens parts P0 .. Pn; one rotational joint gives P0 and P1.
            MechanismModelerControl c = Open("Mech", MechanismType.Robot,
                Enumerable.Range(0, joints.Length + 1).Select(i => "P" + i).ToArray());
            LinkNode parent = Link(c, "L0", true, "P0");
            for (int i = 1; i <= joints.Length; i++)
            {
                LinkNode child = Link(c, "L" + i, false, "P" + i);
                // Each joint runs along +Z with length 1: J1 from (0,0,1) to (0,0,2), J2 from
                // (0,0,2) to (0,0,3).
                JointNode joint = Host.Joint("J" + i, parent, child, new Vector3(0, 0, i), new Vector3(0, 0, i + 1), Host.Constant(-1, 1));
                joint.ModelerJointType = joints[i - 1];
                Add(c, Joints, joint);
                // The child becomes the next joint's parent, so after the loop parent is the last
                // link, which gets the frame.
                parent = child;
            }
            Add(c, Frames, new FrameNode("Tool1") { Link = parent, Transform = new Matrix4(new Vector3(0.3, 0, 0.4)) });
            // FirstNode of the joint group is J1, so this needs at least one joint; with none the
            // calibration gets a null joint.
            Add(c, Calibrations, new CalibrationNode((JointNode)Host.Group(c, Joints).FirstNode) { Transform = new Matrix4(new Vector3(0, 0, 0.2)) });
            mechanism = Compile(c);
            return c;
        }
    }

    /// <summary>Jobs 11 (compile) and 3 (modify).</summary>
    public class CompileTests
    {
        /// <summary>
        /// Invariant culture and four decimals make the text the same on any locale and hide
        /// rounding noise: (0, 0, 0.2) gives "(0.0000 0.0000 0.2000)".
        /// </summary>
        static string V(Vector3 v)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F4} {1:F4} {2:F4})", v.x, v.y, v.z);
        }

        /// <summary>
        /// Translation followed by ZYX Euler angles, so two matrices that differ only past the
        /// fourth decimal give the same text.
        /// </summary>
        static string M(Matrix4 m)
        {
            return V(m.Translation) + V(m.EulerZYX);
        }

        /// <summary>The tree with everything the modeler keeps on its nodes.</summary>
        static string Dump(TreeNode n)
        {
            // Each cast gives null for the other node kinds, so a node adds only its own kind's
            // fields; a joint whose Limits is null adds none of its joint fields.
            JointNode j = n as JointNode;
            FrameNode f = n as FrameNode;
            CalibrationNode k = n as CalibrationNode;
            DependencyNode d = n as DependencyNode;
            ComponentNode p = n as ComponentNode;
            // The recursion joins the children in tree order, so any change in a name, text, kept
            // field or child order changes the string compared in the modify fact.
            return n.Name + "/" + n.Text
                + (j == null || j.Limits == null ? "" : j.ModelerJointType + " " + j.IsActive + V(j.StartVector) + V(j.EndVector)
                    + V(j.CrankChildPosition) + V(j.ParentRockerPosition) + V(j.RockerChildPosition) + j.Limits.LimitType + j.Limits.Min + ".." + j.Limits.Max)
                + (f == null ? "" : M(f.Transform) + f.IsKinematicBaseFrame + f.IsTool)
                + (k == null ? "" : M(k.Transform))
                + (d == null ? "" : d.DependencyType + " " + d.Factor + d.Function)
                + (p == null ? "" : M(p.Component.Transform.Matrix))
                + "(" + string.Join(" ", n.Nodes.Cast<TreeNode>().Select(Dump)) + ")";
        }

        /// <summary>Makes the joint a four-bar joint as JointEditor's Joint getter does.</summary>
        static void FourBar(JointNode joint, LinkNode crank, LinkNode rocker)
        {
            // The three positions are fixed, so a compiled and a rebuilt four-bar joint can be
            // compared by value.
            joint.ModelerJointType = ModelerJointType.FourBar;
            joint.CrankLink = crank;
            joint.RockerLink = rocker;
            joint.CrankChildPosition = new Vector3(0.2, 0, 0.1);
            joint.ParentRockerPosition = new Vector3(0, 0.1, 0.1);
            joint.RockerChildPosition = new Vector3(0.2, 0.1, 0.1);
        }

        static void AssertLinksHoldStationCopies(MechanismModelerControl c, Mechanism mechanism)
        {
            // Parts listed on the links must still be children of the station and absent from the
            // mechanism: the links keep the station's parts and the mechanism holds its own
            // copies.
            foreach (LinkNode link in Host.Group(c, Compiled.Links).Nodes)
                foreach (GraphicComponent part in link.Components)
                {
                    Assert.Same(Station.ActiveStation, part.Parent);
                    Assert.DoesNotContain(part, mechanism.GraphicComponents);
                }
        }

        [Fact]
        public void Compile_PutsTheModelledMechanismIntoTheStation_AndRecompilesUnderItsOldName()
        {
            Mechanism mechanism;
            MechanismModelerControl c = Compiled.Robot(out mechanism, ModelerJointType.Rotational);
            Assert.NotNull(mechanism);
            Assert.Equal("Mech", mechanism.Name);
            // The copies keep their parts' names, one per link, in link order.
            Assert.Equal(new[] { "P0", "P1" }, mechanism.GraphicComponents.Select(p => p.Name));
            // The model stored on the mechanism as an attribute string must read back with the
            // same links.
            MechanismModel model = MechanismModelerHelper.DeserializeMechanismModel(
                (string)mechanism.Attributes[MechanismModelerControl.MechanismModelAttributeKey]);
            Assert.Equal(new[] { "L0", "L1" }, model.Links.Select(l => l.Name));
            // After a compile the pose list holds exactly one item, the sync pose.
            Pose sync = (Pose)Host.Get<ListView>(c, "listViewPoses").Items.Cast<ListViewItem>().Single().Tag;
            Assert.True(sync.SyncPose);
            Assert.Equal(R.SYNCPOSE, sync.Name);
            // One value per joint, all zero: new double[1] is { 0 } for this one-joint robot.
            Assert.Equal(new double[1], sync.JointValues);
            // Compile turns itself off after a successful compile until the tree or its fields
            // change.
            Assert.False(Host.Get<Button>(c, "btnCompile").Enabled);
            AssertLinksHoldStationCopies(c, mechanism);

            // A change enables Compile again; the new mechanism replaces the old one under its name.
            mechanism.Name = "MyMech";
            // Renaming in the station and in the modeler tests that the two names are kept apart:
            // the station name survives and the model name is taken from the text box.
            Host.Get<TextBox>(c, "textBoxMechanismName").Text = "Mech2";
            Mechanism again = Compiled.Compile(c);
            // The second compile asks before replacing the existing mechanism; Compile answers
            // Yes.
            Assert.Equal(R.MODIFY_MECHANISM_QUESTION, DialogStandIn.LastMessage);
            Assert.NotSame(mechanism, again);
            // The old mechanism is detached from the station, not only hidden.
            Assert.Null(mechanism.Parent);
            Assert.Equal("MyMech", again.Name);
            Assert.Equal("Mech2", again.ModelName);
            // The recompile keeps the same control in the window, with still one pose.
            Assert.Same(c, Compiled.Window());
            Assert.Single(Host.Get<ListView>(c, "listViewPoses").Items);
            AssertLinksHoldStationCopies(c, again);
            UIEnvironment.Windows["MechanismModeler"].Close();
        }

        [Fact]
        public void Compile_FailureIsRolledBackAndReported_AndTheModelerStaysUsable()
        {
            MechanismModelerControl c = Compiled.Open("Mech", MechanismType.Robot, "Base", "Arm");
            // The base link is named L1 here, so names with no L0 must compile too.
            LinkNode baseLink = Compiled.Link(c, "L1", true, "Base");
            LinkNode arm = Compiled.Link(c, "L2", false, "Arm");
            // An axis without direction passes the tree's checks, but the builder refuses it.
            JointNode joint = Compiled.Add(c, Compiled.Joints, Host.Joint("J1", baseLink, arm, new Vector3(0, 0, 0.2), new Vector3(0, 0, 0.2), Host.Constant(-1, 1)));
            Compiled.Add(c, Compiled.Frames, new FrameNode("Tool1") { Link = arm });
            Compiled.Add(c, Compiled.Calibrations, new CalibrationNode(joint));
            // Snapshot of the station's components, compared after the failed compile.
            GraphicComponent[] parts = Station.ActiveStation.GraphicComponents.ToArray();

            // Null because no mechanism is left in the station after the failure.
            Assert.Null(Compiled.Compile(c));
            // The whole compile is undone as one step, not left half done.
            Assert.Equal(CancelUndoStepType.RollBack, Project.UndoContext.LastCancelType);
            Assert.Equal(R.ERROR_NO_COMPILE_MECHANISM, DialogStandIn.LastMessage);
            // Same components in the same order: the parts handed to the builder did not stay
            // moved or copied.
            Assert.Equal(parts, Station.ActiveStation.GraphicComponents.ToArray());
            // parts[0] is the Base part, opened first; the link still points at that station part.
            Assert.Same(parts[0], baseLink.Components.Single());

            // Giving J1 a length of 0.2 along Z lets the same control compile, which shows the
            // failure left it usable.
            joint.EndVector = new Vector3(0, 0, 0.4);
            Assert.NotNull(Compiled.Compile(c));
            UIEnvironment.Windows["MechanismModeler"].Close();
        }

        [Fact]
        public void Compiler_HandsTheBuilderWhatEachMechanismTypeNeeds()
        {
            // No modeler window here: the compiler is built straight from group nodes.
            Host.OpenStation("Base", "Arm", "Crank", "Rocker");
            LinkNode l1 = Host.Link("L1", true, "Base"), l2 = Host.Link("L2", false, "Arm");
            LinkNode l3 = Host.Link("L3", false, "Crank"), l4 = Host.Link("L4", false, "Rocker");
            JointNode j1 = Host.Joint("J1", l1, l2, new Vector3(0, 0, 0.1), new Vector3(0, 0, 0.3), Host.Constant(-1, 1));
            // J2 carries discrete points besides its range; the builder must receive them.
            JointNode j2 = Host.Joint("J2", l2, l3, new Vector3(0, 0, 0.3), new Vector3(0.2, 0, 0.3), new Limits { Min = -0.5, Max = 0.5, Points = new[] { 0.1, 0.2 } });
            j2.ModelerJointType = ModelerJointType.Prismatic;
            JointNode j3 = Host.Joint("J3", l1, l4, new Vector3(0.1, 0, 0.1), new Vector3(0.1, 0.2, 0.1), Host.Constant(-2, 2));
            // A crank picked while the joint is still rotational has no tree entry to remove.
            j3.CrankLink = l2;
            j3.ModelerJointType = ModelerJointType.Rotational;
            // FourBar sets the type, crank L2 and rocker L3 over the rotational setting above.
            FourBar(j3, l2, l3);
            Matrix4 tcp = new Matrix4(new Vector3(0, 0, 0.5)), kinematicBase = new Matrix4(new Vector3(1, 0, 0));
            Matrix4 t1 = new Matrix4(new Vector3(0, 0, 0.1)), t2 = new Matrix4(new Vector3(0, 0, 0.3));
            TreeNode links = Host.Group(l1, l2, l3, l4), joints = Host.Group(j1, j2, j3);
            TreeNode frames = Host.Group(
                new FrameNode("Tcp1") { Link = l4, Transform = tcp, Mass = 2, CenterOfGravity = new Vector3(0, 0, 0.1) },
                new FrameNode("Base1") { IsKinematicBaseFrame = true, Transform = kinematicBase });
            // Listed out of joint order: the builder gets them in joint order.
            TreeNode calibrations = Host.Group(new CalibrationNode(j2) { Transform = t2 }, new CalibrationNode(j1) { Transform = t1 });
            TreeNode dependencies = Host.Group(
                new DependencyNode(j3) { DependencyType = LimitType.Constant, LeadJoint = j1, Factor = 2 },
                new DependencyNode(j2) { DependencyType = LimitType.Variable, Function = "J1*0.5" });

            // Device takes Robot's branches.
            foreach (MechanismType type in new[] { MechanismType.Robot, MechanismType.Tool, MechanismType.ExternalAxis })
            {
                MechanismModel model = new MechanismModel { Name = "M", MechanismType = type };
                // The compiler is built anew for each type, so no result carries over from the
                // previous type.
                MechanismBuilder b = new MechanismCompiler(null, links, joints, frames, calibrations, dependencies)
                    .GenerateBuilderWithMechanism(model);
                bool tool = type == MechanismType.Tool;

                Assert.Equal("L1", b.BaseLinkValue);
                Assert.Equal(new[] { "L1", "L2", "L3", "L4" }, b.Links.Select(l => l.Key));
                Assert.Equal(new[] { "J1", "J2", "J3" }, b.Joints.Select(j => j.Name));
                Assert.Equal(JointType.Prismatic, b.Joints[1].Type);
                FourBarJointRecord fourBar = (FourBarJointRecord)b.Joints[2];
                // The order is parent, child, crank, rocker: J3 joins L1 to L4, driven through L2
                // and L3.
                Assert.Equal(new[] { "L1", "L4", "L2", "L3" }, new[] { fourBar.ParentLink, fourBar.ChildLink, fourBar.CrankLink, fourBar.RockerLink });
                // The axis is end minus start, unnormalised: (0.1,0.2,0.1) − (0.1,0,0.1) =
                // (0,0.2,0).
                Assert.True(fourBar.Axis.AlmostEquals(new Vector3(0, 0.2, 0)) && fourBar.RockerChildPosition.AlmostEquals(j3.RockerChildPosition));
                // Constant limits pass through: J1 −1..1, J3 −2..2.
                Assert.Equal(new[] { -1.0, 1, -2, 2 }, new[] { b.Limits["J1"].Min, b.Limits["J1"].Max, b.Limits["J3"].Min, b.Limits["J3"].Max });
                Assert.Equal(new[] { 0.1, 0.2 }, b.Limits["J2"].Points);
                // In joint order, J1's t1 before J2's t2, though the group lists J2's first.
                Assert.Equal(new[] { t1, t2 }, b.Calibration);
                // Tool and ExternalAxis take J1's calibration t1 as base frame; Robot gets none.
                Assert.Equal(tool || type == MechanismType.ExternalAxis ? t1 : (Matrix4?)null, b.BaseFrameValue);
                Assert.Equal(kinematicBase, b.KinematicBaseFrameValue);
                // For a tool the frame on L4 becomes tool data; otherwise it is a flange.
                Assert.Equal(tool ? new[] { "Tcp1" } : new string[0], b.ToolData.Select(t => t.Name));
                Assert.Equal(tool ? new string[0] : new[] { "Tcp1" }, b.Flanges.Select(f => f.Name));
                // Only a tool gets load data, with the frame's mass 2.
                Assert.Equal(tool ? 2 : (double?)null, b.LoadData?.Mass);
                // Text as "joint lead factor function": the constant one has an empty function,
                // the variable one no lead joint and factor 0.
                Assert.Equal(new[] { "J3 J1 2 ", "J2  0 J1*0.5" },
                    b.Dependencies.Select(d => d.Joint + " " + d.LeadJoint + " " + d.Factor + " " + d.Function));
            }
        }

        [Fact]
        public void Modify_RebuildsTheCompiledTreeFromTheStoredModel()
        {
            MechanismModelerControl c = Compiled.Open("Dev", MechanismType.Device, "Base", "Arm", "Crank", "Plate");
            // A group of two parts, added to the station as one component that L4 uses whole.
            GraphicComponentGroup group = new GraphicComponentGroup { Name = "Group" };
            group.GraphicComponents.Add(new Part { Name = "R1" });
            group.GraphicComponents.Add(new Part { Name = "R2" });
            Station.ActiveStation.GraphicComponents.Add(group);
            // L1's two parts are compiled into one group, which the rebuild takes apart again; L4's
            // one group stays whole.
            LinkNode l1 = Compiled.Link(c, "L1", true, "Base", "Plate"), l2 = Compiled.Link(c, "L2", false, "Arm");
            LinkNode l3 = Compiled.Link(c, "L3", false, "Crank"), l4 = Compiled.Link(c, "L4", false, "Group");
            JointNode j1 = Compiled.Add(c, Compiled.Joints, Host.Joint("J1", l1, l2, new Vector3(0, 0, 0.1), new Vector3(0, 0, 0.3), Host.Constant(-1, 1)));
            JointNode j2 = Host.Joint("J2", l1, l4, new Vector3(0.1, 0, 0.1), new Vector3(0.1, 0.2, 0.1), Host.Constant(-0.5, 0.5));
            FourBar(j2, l2, l3);
            Compiled.Add(c, Compiled.Joints, j2);
            Compiled.Add(c, Compiled.Frames, new FrameNode("F1") { Link = l2, Transform = new Matrix4(new Vector3(0.3, 0, 0.4), new Vector3(0, 0.5, 0)) });
            Compiled.Add(c, Compiled.Calibrations, new CalibrationNode(j1) { Transform = new Matrix4(new Vector3(0, 0, 0.2)) });
            Compiled.Add(c, Compiled.Dependencies, new DependencyNode(j2) { DependencyType = LimitType.Constant, LeadJoint = j1, Factor = 2 });
            // The tree text is taken before compiling so the rebuilt tree can be checked against
            // it.
            string tree = Dump(Host.Get<TreeView>(c, "treeViewMechModel").Nodes[0]);
            Mechanism mechanism = Compiled.Compile(c);

            Selection.SelectedObjects.Clear();
            Selection.SelectedObjects.Add(mechanism);
            // Modify works on the selected mechanism, so the selection is set to it alone first.
            CommandBarButton.FromID("ModifyMechanism").Execute();
            ToolWindow window = (ToolWindow)UIEnvironment.Windows["MechanismModeler"];
            MechanismModelerControl m = (MechanismModelerControl)window.Control;
            // Modify opens a new control rather than reusing the one that compiled.
            Assert.NotSame(c, m);
            Assert.Equal(string.Format(R.MECHANISM, R.MODIFY), window.Caption);
            Assert.Equal("Modeling", UIEnvironment.ActiveRibbonTab.Id);
            // The rebuilt tree matches the original node for node, L1's two parts included.
            Assert.Equal(tree, Dump(Host.Get<TreeView>(m, "treeViewMechModel").Nodes[0]));
            Assert.Equal((int)MechanismType.Device, Host.Get<ComboBox>(m, "comboBoxMechanismType").SelectedIndex);
            // After the rebuild the links again point at station parts, not at the mechanism's
            // copies.
            AssertLinksHoldStationCopies(m, mechanism);
            // Compile stays off until something changes, and the rebuilt tree is complete.
            Button compile = Host.Get<Button>(m, "btnCompile");
            Assert.False(compile.Enabled);
            Host.Get<TextBox>(m, "textBoxMechanismName").Text = "Dev2";
            Assert.True(compile.Enabled);
            window.Close();
        }

        [Fact]
        public void Modify_ShowsOnlyPosesForAMechanismWithoutModel_AndLogsAnAttachedOne()
        {
            Mechanism robot;
            Compiled.Robot(out robot, ModelerJointType.Rotational);
            NewTool newTool = new NewTool { ToolName = "Gripper", Mass = 1 };
            newTool.TcpList.Add(new MyTCP { Name = "Tcp1", Position = new Vector3(0, 0, 0.1) });
            // Building the tool leaves it as the only selection, which the next line reads.
            newTool.ConstructTool();
            Mechanism tool = (Mechanism)Selection.SelectedObjects.Single();

            // The tool has no stored model: the tree panel collapses, only poses show and Compile
            // stays off.
            CommandBarButton.FromID("ModifyMechanism").Execute();
            MechanismModelerControl m = Compiled.Window();
            Assert.True(Host.Get<SplitContainer>(m, "splitContainerMech").Panel1Collapsed);
            Assert.False(Host.Get<SplitContainer>(m, "splitContainerMech").Panel2Collapsed);
            Assert.Empty(Host.Group(m, Compiled.Links).Nodes);
            Assert.False(Host.Get<Button>(m, "btnCompile").Enabled);

            // The tool now hangs on the robot's last link: the robot is not rebuilt.
            Station.ActiveStation.Attachments.Add(new Attachment(robot.GraphicComponents.Last(), tool));
            // Messages the logger raises during the command are collected here.
            List<string> log = new List<string>();
            Action<string> logged = text => log.Add(text);
            Logger.MessageAdded += logged;
            try
            {
                Selection.SelectedObjects.Clear();
                Selection.SelectedObjects.Add(robot);
                CommandBarButton.FromID("ModifyMechanism").Execute();
            }
            finally
            {
                // Unsubscribing in finally keeps later facts from adding to this list, even if the
                // command throws.
                Logger.MessageAdded -= logged;
            }
            m = Compiled.Window();
            // The attachment is only logged; the robot's tree stays empty and only poses show.
            Assert.Contains(R.MECHANISM_ATTACHMENT, log);
            Assert.True(Host.Get<SplitContainer>(m, "splitContainerMech").Panel1Collapsed);
            Assert.Empty(Host.Group(m, Compiled.Links).Nodes);
            UIEnvironment.Windows["MechanismModeler"].Close();
        }
    }
}
