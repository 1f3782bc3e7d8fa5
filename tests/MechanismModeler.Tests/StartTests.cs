/*
 * Checks the add-in through the host's command buttons: when its commands are enabled, how the
 * create command docks a modeler window and replaces an earlier one, and three ways a modify
 * session ends. CompiledMechanism builds a one-joint mechanism and stores its serialized model on
 * it under the control's attribute key, as a compile does. The tests share host state (the active
 * station, the selection and the one window registered as "MechanismModeler"), so each clears the
 * selection or closes its windows before it ends.
 */
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABBInternal.GUISupport;
using Xunit;

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Jobs 1, 2 and 15: the add-in started by the host, the modeler window it docks and that
    /// window's life.
    /// </summary>
    public class StartTests
    {
        static bool EnabledNow(string id)
        {
            CommandBarButton button = CommandBarButton.FromID(id);
            // UpdateUI is called first so Enabled reflects the current project, station and
            // selection.
            button.UpdateUI();
            return button.Enabled;
        }

        static MechanismModelerWindow Launch(string id)
        {
            // Runs the command as a click would, then fetches the window by its registered name;
            // the cast fails if another kind of window holds that name.
            CommandBarButton.FromID(id).Execute();
            return (MechanismModelerWindow)UIEnvironment.Windows["MechanismModeler"];
        }

        /// <summary>
        /// A mechanism carrying its model, as a compile leaves it in the station.
        /// </summary>
        static Mechanism CompiledMechanism(Station station)
        {
            LinkNode baseLink = Host.Link("L1", true, "Base");
            LinkNode arm = Host.Link("L2", false, "Arm");
            // One joint J1 joins Base to Arm at the origin about the Z axis.
            JointNode joint = Host.Joint("J1", baseLink, arm, new Vector3(), new Vector3(0, 0, 1), Host.Constant(-1, 1));
            MechanismModel model = new MechanismModel { Name = "Mech", MechanismType = MechanismType.Device };
            // Only links and joints are given; the other three groups are empty.
            MechanismBuilder builder = new MechanismCompiler(null, Host.Group(baseLink, arm), Host.Group(joint),
                Host.Group(), Host.Group(), Host.Group()).GenerateBuilderWithMechanism(model);
            Mechanism mechanism = builder.CompileMechanism();
            mechanism.Attributes.Add(MechanismModelerControl.MechanismModelAttributeKey, MechanismModelerHelper.SerializeMechanismModel(model));
            station.GraphicComponents.Add(mechanism);
            return mechanism;
        }

        [Fact]
        public void CommandsAreEnabledForAStationAndModifyForOneMechanism()
        {
            Host.Start();
            // With no active project both commands are off.
            Project.ActiveProject = null;
            Assert.False(EnabledNow("MechanismModeler"));
            Assert.False(EnabledNow("CreateTool"));

            Station station = Host.OpenStation("Base", "Arm", "Gripper");
            Mechanism mechanism = CompiledMechanism(station);
            Assert.True(EnabledNow("MechanismModeler"));
            Assert.True(EnabledNow("CreateTool"));

            Selection.SelectedObjects.Clear();
            Assert.False(EnabledNow("ModifyMechanism"));
            // ModifyMechanism is on only while the selection is the mechanism alone: an empty
            // selection, or the mechanism plus a part, turns it off.
            Selection.SelectedObjects.Add(mechanism);
            Assert.True(EnabledNow("ModifyMechanism"));
            Selection.SelectedObjects.Add(Host.Part("Gripper"));
            Assert.False(EnabledNow("ModifyMechanism"));
            Selection.SelectedObjects.Clear();
        }

        [Fact]
        public void CreateMechanismDocksOneModelerWindow()
        {
            Host.Start();
            Host.OpenStation("Base", "Arm");
            MechanismModelerWindow first = Launch("MechanismModeler");
            try
            {
                Assert.Equal("Mechanism: Create", first.Caption);
                Assert.Equal(DockStyle.Right, first.DockContainer.Parent.Dock);
                Assert.True(first.Visible);
                MechanismModelerControl control = (MechanismModelerControl)first.Control;
                TreeNode root = Host.Get<TreeView>(control, "treeViewMechModel").Nodes[0];
                Assert.Equal(new[] { "Links", "Joints", "Frames", "Calibrations", "Dependencies" },
                    new[] { root.Nodes[0].Text, root.Nodes[1].Text, root.Nodes[2].Text, root.Nodes[3].Text, root.Nodes[4].Text });
                Assert.Equal("Robot", Host.Get<ComboBox>(control, "comboBoxMechanismType").Text);

                // Launching again closes the first window and disposes its control instead of
                // docking a second beside it.
                MechanismModelerWindow second = Launch("MechanismModeler");
                Assert.NotSame(first, second);
                Assert.True(first.IsClosed);
                Assert.True(control.IsDisposed);
                second.Close();
            }
            finally
            {
                // Runs even when an assertion fails, so no window stays docked for the next test.
                first.Close();
            }
        }

        [Fact]
        public void ClosingHidingOrAnotherProjectEndsTheModeler()
        {
            Host.Start();
            bool asked = false;
            // The host shows its window, so the modeler's buttons can be pressed.
            UIEnvironment.MainWindow.Show();
            // Every dialog records that it was asked and answers No, so the delete below stops at
            // its question.
            DialogStandIn.Answer = text => { asked = true; return DialogResult.No; };
            try
            {
                // Way 0 presses Close, way 1 switches to the Home ribbon tab, way 2 opens another
                // station.
                foreach (int way in new[] { 0, 1, 2 })
                {
                    Station station = Host.OpenStation("Base", "Arm");
                    Selection.SelectedObjects.Clear();
                    Selection.SelectedObjects.Add(CompiledMechanism(station));
                    int before = station.GraphicComponents.Count;
                    MechanismModelerWindow window = Launch("ModifyMechanism");
                    MechanismModelerControl control = (MechanismModelerControl)window.Control;
                    // Opening for modify adds two graphic components to the station.
                    Assert.Equal(before + 2, station.GraphicComponents.Count);

                    // The host's Delete command reaches the open modeler's RemoveNode.
                    TreeView tree = Host.Get<TreeView>(control, "treeViewMechModel");
                    // The root's first child's first child: the first node under Links.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                    Assert.True(EnabledNow("EditDelete"), "delete enabled " + tree.SelectedNode);
                    asked = false;
                    CommandBarButton.FromID("EditDelete").Execute();
                    Assert.True(asked, "asked");

                    if (way == 0)
                        Host.Get<Button>(control, "buttonClose").PerformClick();
                    else if (way == 1)
                        UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs["Home"];
                    else
                        Host.OpenStation("Base");

                    // Whatever the way, the window closes and is no longer registered.
                    Assert.True(window.IsClosed, "closed " + way);
                    Assert.Null(UIEnvironment.Windows["MechanismModeler"]);
                    // The copies leave the station; a station that is no longer active is left alone.
                    if (way != 2)
                        Assert.Equal(before, station.GraphicComponents.Count);
                    asked = false;
                    // With the modeler gone, Delete no longer reaches it, so nothing is asked.
                    CommandBarButton.FromID("EditDelete").Execute();
                    Assert.False(asked);
                }
            }
            finally
            {
                // Restores the dialog answer, the selection and the hidden main window for later
                // tests.
                DialogStandIn.Answer = null;
                Selection.SelectedObjects.Clear();
                UIEnvironment.MainWindow.Hide();
            }
        }
    }
}
