/*
 * Drives the Create Tool wizard through its private controls and then checks the station it leaves
 * behind. Each test opens a fresh active station with Host.OpenStation and shows the wizard
 * through the host's command button. It then fills fields found by field name with Host.Get,
 * clicks buttons, and asserts on the resulting Mechanism, the selection and the logged messages.
 * Message boxes are answered from a timer while their modal loop runs. The last test calls
 * NewTool.ConstructTool directly and compares the generated bodies with worked numbers. The
 * finally blocks undo static state (logger handlers, selection) because later tests share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABBInternal.Wizards;
using Xunit;

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Job 16: the Create Tool wizard and NewTool.ConstructTool.
    /// </summary>
    public class CreateToolTests
    {
        /// <summary>Runs the host's Create Tool command and returns the wizard it shows.</summary>
        static WizardForm OpenWizard()
        {
            // Start does its work only on the first call, and the CreateTool button must exist
            // before FromID can find it.
            Host.Start();
            CommandBarButton.FromID("CreateTool").Execute();
            // Last takes the most recently owned WizardForm and throws if the command showed none.
            return UIEnvironment.MainWindow.OwnedForms.OfType<WizardForm>().Last();
        }

        static AdvancedWizard Wizard(WizardForm form)
        {
            // The AdvancedWizard is a private field of the form, and Host.Get finds it by walking
            // the form's base types.
            return Host.Get<AdvancedWizard>(form, "advancedWizard1");
        }

        /// <summary>
        /// Clicks the button; a message box it opens is answered from a timer (its modal loop runs
        /// the timer). Returns the box's caption and text, or null when none opened.
        /// </summary>
        static string ClickAnswering(Button button, DialogResult answer)
        {
            // Stays null unless a tick finds a message box, which is how callers tell that no box
            // opened.
            string shown = null;
            // A Windows Forms timer ticks only while messages are pumped, and a message box's
            // modal loop pumps them during PerformClick.
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The box is found by its type's name among all open forms.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null)
                        return;
                    // If the text field is absent, only the caption followed by ": " is recorded.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown = box.Text + ": " + (text == null ? "" : text.GetValue(box));
                    // Setting DialogResult and closing ends the modal loop, so the clicked handler
                    // sees this answer and PerformClick returns.
                    box.DialogResult = answer;
                    box.Close();
                };
                timer.Start();
                // Blocks for as long as a box is open; the timer is stopped afterwards so no tick
                // fires into a later click.
                button.PerformClick();
                timer.Stop();
            }
            return shown;
        }

        static MyTCP Tcp(string name, Vector3 position, Vector3 orientation)
        {
            return new MyTCP { Name = name, Position = position, Orientation = orientation };
        }

        static Mechanism ToolIn(Station station, string name)
        {
            // Single throws unless exactly one Mechanism has the name, so each call also asserts
            // that there are no duplicates.
            return station.GraphicComponents.OfType<Mechanism>().Single(m => m.Name == name);
        }

        [Fact]
        public void CreateToolWizardBuildsTheToolWithItsTcps()
        {
            // Host.OpenStation places the three parts 0.1 apart along x and makes this station the
            // active project.
            Station station = Host.OpenStation("Base", "Arm", "Gripper");
            var log = new List<string>();
            // The same delegate instance is unsubscribed in finally so later tests do not append
            // to this list.
            Action<string> logged = log.Add;
            Logger.MessageAdded += logged;
            WizardForm form = OpenWizard();
            try
            {
                AdvancedWizard wizard = Wizard(form);
                Host.Get<TextBox>(form, "textBoxToolName").Text = "MyTool";
                Host.Get<NumericTextBox>(form, "numericTextBoxMass").Value = 2;
                Host.Get<PositionControl>(form, "positionControlCOG").Value = new Vector3(0, 0, 0.05);
                Host.Get<InertiaControl>(form, "inertiaControl1").Value = new Vector3(0.01, 0.02, 0.03);
                // Next leaves the tool page for the TCP page.
                wizard.buttonNext.PerformClick();

                TextBox tcpName = Host.Get<TextBox>(form, "textBoxTCPName");
                // The TCP name starts out as the tool name.
                Assert.Equal("MyTool", tcpName.Text);
                Host.Get<PositionControl>(form, "positionControlTCPPos").Value = new Vector3(0, 0, 0.2);
                Host.Get<OrientationControl>(form, "orientationControlTCPOrientation").Value = new Vector3(0, 0.5, 0);
                Host.Get<Button>(form, "buttonAddTCP").PerformClick();
                // The second TCP gets its own name and position; its orientation field still holds
                // the first TCP's value.
                tcpName.Text = "tcp2";
                Host.Get<PositionControl>(form, "positionControlTCPPos").Value = new Vector3(0.1, 0, 0.1);
                Host.Get<Button>(form, "buttonAddTCP").PerformClick();
                Assert.True(wizard.buttonFinish.Visible && wizard.buttonFinish.Enabled);
                wizard.buttonFinish.PerformClick();

                Assert.True(form.IsDisposed);
                Mechanism tool = ToolIn(station, "MyTool");
                Assert.Equal(MechanismType.Tool, tool.MechanismType);
                // With no existing part chosen, the tool is built on a generated link named Dummy.
                Assert.Equal("Dummy", tool.BaseLink);
                Assert.Equal(2, tool.LoadData.Mass);
                Assert.True(tool.LoadData.CenterOfGravity.AlmostEquals(new Vector3(0, 0, 0.05)));
                Assert.True(tool.LoadData.Inertia.AlmostEquals(new Vector3(0.01, 0.02, 0.03)));
                // TCPs appear in the tool data in the order they were added.
                Assert.Equal(new[] { "MyTool", "tcp2" }, tool.ToolData.Select(t => t.Name));
                Assert.Equal("Dummy", tool.ToolData[0].Link);
                Assert.True(tool.ToolData[0].Frame.Translation.AlmostEquals(new Vector3(0, 0, 0.2)));
                Assert.True(tool.ToolData[0].Frame.EulerZYX.AlmostEquals(new Vector3(0, 0.5, 0)));
                Assert.True(tool.ToolData[1].Frame.Translation.AlmostEquals(new Vector3(0.1, 0, 0.1)));
                // After Finish, the new tool is the only selected object.
                Assert.Equal(new ProjectObject[] { tool }, Selection.SelectedObjects.ToArray());
                Assert.Contains(MechanismModelerResource.TOOL_CREATED, log);
            }
            finally
            {
                // Disposing here covers an assertion that failed while the wizard was still open.
                form.Dispose();
                Logger.MessageAdded -= logged;
                // Selection is static, so it is emptied for the next test.
                Selection.SelectedObjects.Clear();
            }
        }

        [Fact]
        public void ToolPageNeedsNameAndMassAndOffersFreePartsOnly()
        {
            Station station = Host.OpenStation("Base", "Arm", "Gripper");
            // Attaching Arm to Base removes both from the parts offered below.
            station.Attachments.Add(new Attachment(Host.Part("Base"), Host.Part("Arm")));
            station.GraphicComponents.Add(new GraphicComponentGroup { Name = "Group1" });
            GraphicComponent gripper = Host.Part("Gripper");
            WizardForm form = OpenWizard();
            try
            {
                AdvancedWizard wizard = Wizard(form);
                TextBox name = Host.Get<TextBox>(form, "textBoxToolName");
                NumericTextBox mass = Host.Get<NumericTextBox>(form, "numericTextBoxMass");
                Assert.False(wizard.buttonNext.Enabled);
                name.Text = "Gun";
                Assert.True(wizard.buttonNext.Enabled);
                mass.Value = 0.05;
                // Mass 0.05 disables Next and 0.1 enables it, so the smallest accepted mass lies
                // in between.
                Assert.False(wizard.buttonNext.Enabled);
                mass.Value = 0.1;
                Assert.True(wizard.buttonNext.Enabled);
                name.Text = "";
                Assert.False(wizard.buttonNext.Enabled);
                name.Text = "Gun";

                // Attached parts are left out; the first free one is preselected.
                ComboBox parts = Host.Get<ComboBox>(form, "comboBoxExistingParts");
                Assert.Equal(new object[] { "Gripper", "Group1" }, parts.Items.Cast<object>());
                Assert.Equal("Gripper", parts.Text);
                // The part list stays disabled until the use-existing option is checked.
                Assert.False(parts.Enabled);
                Host.Get<RadioButton>(form, "radioButtonUseExisting").Checked = true;
                Assert.True(parts.Enabled);
                wizard.buttonNext.PerformClick();
                Host.Get<Button>(form, "buttonAddTCP").PerformClick();

                // A failed construction (the part went away) is rewound and keeps the wizard open.
                station.GraphicComponents.Remove(gripper, false);
                // The chosen part is no longer in the station, so construction fails.
                wizard.buttonFinish.PerformClick();
                Assert.False(form.IsDisposed);
                // The failed attempt leaves no Mechanism behind, and the wizard stays open for
                // another try.
                Assert.Empty(station.GraphicComponents.OfType<Mechanism>());
                station.GraphicComponents.Add(gripper);
                // Re-adding the same part lets the second Finish succeed.
                wizard.buttonFinish.PerformClick();

                Assert.True(form.IsDisposed);
                Mechanism tool = ToolIn(station, "Gun");
                Assert.Equal("Gripper", tool.BaseLink);
                Assert.Equal(new[] { "Gripper" }, tool.LinkNames);
                // Assert.Same shows that the existing part object itself becomes the tool's only
                // component.
                Assert.Same(gripper, tool.GraphicComponents.Single());
                Assert.Equal("Gripper", tool.ToolData.Single().Link);
                Assert.Equal("Gun", tool.ToolData.Single().Name);
            }
            finally
            {
                form.Dispose();
                Selection.SelectedObjects.Clear();
            }

            // With no free part the choice is disabled; another active project closes the wizard.
            station = Host.OpenStation("Base", "Arm");
            // Both parts are attached, so no free part remains to offer.
            station.Attachments.Add(new Attachment(Host.Part("Base"), Host.Part("Arm")));
            form = OpenWizard();
            try
            {
                Assert.False(Host.Get<RadioButton>(form, "radioButtonUseExisting").Enabled);
                // Opening another station changes the active project, and the open wizard is
                // disposed.
                Host.OpenStation("Base");
                Assert.True(form.IsDisposed);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TcpListChecksNamesReplacesEditsDeletesAndPicks()
        {
            Station station = Host.OpenStation("Base");
            var log = new List<string>();
            Action<string> logged = log.Add;
            Logger.MessageAdded += logged;
            WizardForm form = OpenWizard();
            try
            {
                AdvancedWizard wizard = Wizard(form);
                Host.Get<TextBox>(form, "textBoxToolName").Text = "Gun";
                wizard.buttonNext.PerformClick();
                TextBox name = Host.Get<TextBox>(form, "textBoxTCPName");
                PositionControl position = Host.Get<PositionControl>(form, "positionControlTCPPos");
                OrientationControl orientation = Host.Get<OrientationControl>(form, "orientationControlTCPOrientation");
                Button add = Host.Get<Button>(form, "buttonAddTCP");
                Button edit = Host.Get<Button>(form, "buttonEditApplyTCP");
                Button delete = Host.Get<Button>(form, "buttonDeleteTCP");
                ListBox list = Host.Get<ListBox>(form, "listBoxTCPs");
                // Lets queued UI messages run before Finish is checked.
                Application.DoEvents();
                // Finish stays off while the TCP list is empty.
                Assert.False(wizard.buttonFinish.Enabled);
                name.Text = "";
                Assert.False(add.Enabled);

                // An invalid RAPID name is refused with a message.
                name.Text = "1tcp";
                string shown = ClickAnswering(add, DialogResult.OK);
                Assert.Contains(MechanismModelerResource.TOOL_INVALID_RAPID_NAME, shown);
                Assert.Empty(list.Items);

                name.Text = "tcp1";
                position.Value = new Vector3(0, 0, 0.1);
                // Null means the add succeeded without any message box.
                Assert.Null(ClickAnswering(add, DialogResult.OK));
                Assert.True(wizard.buttonFinish.Enabled);
                // Reaches the inner TextBox of the position control's first NumericTextBox, so an
                // unparsable entry can be typed directly.
                TextBox x = position.Controls[0].Controls.OfType<NumericTextBox>().First().Controls.OfType<TextBox>().Single();
                x.Text = "x";
                Assert.False(wizard.buttonFinish.Enabled);
                x.Text = "0";
                Assert.True(wizard.buttonFinish.Enabled);

                // The same name asks first: No keeps the stored TCP, Yes replaces it.
                position.Value = new Vector3(0, 0, 0.3);
                orientation.Value = new Vector3(0.2, 0, 0);
                // Adding tcp1 again triggers the replace question, whose text names the TCP;
                // answering No keeps z at 0.1.
                shown = ClickAnswering(add, DialogResult.No);
                Assert.Contains(MechanismModelerResource.TOOL_MESSBOX_HEADER1, shown);
                Assert.Contains("tcp1", shown);
                // The reference is taken before the Yes answer, and the later asserts read the
                // same object, so replacing updates the stored entry in place.
                MyTCP stored = Host.Get<List<MyTCP>>(form, "m_tcpList").Single();
                Assert.Equal(0.1, stored.Position.z);
                ClickAnswering(add, DialogResult.Yes);
                Assert.Equal(0.3, stored.Position.z);
                Assert.Equal(0.2, stored.Orientation.x);
                // Replacing does not add a list entry.
                Assert.Equal(new object[] { "tcp1" }, list.Items.Cast<object>());

                // Edit copies the selected TCP back into the fields.
                name.Text = "tcp2";
                position.Value = new Vector3(0.1, 0, 0);
                Assert.Null(ClickAnswering(add, DialogResult.OK));
                list.SelectedIndex = 0;
                // Edit copies the TCP selected in the list back into the name, position and
                // orientation fields.
                edit.PerformClick();
                Assert.Equal("tcp1", name.Text);
                Assert.True(position.Value.AlmostEquals(new Vector3(0, 0, 0.3)));
                Assert.True(orientation.Value.AlmostEquals(new Vector3(0.2, 0, 0)));

                // Delete removes the selected one; with none left Finish is off again.
                delete.PerformClick();
                Assert.Equal(new object[] { "tcp2" }, list.Items.Cast<object>());
                Assert.Equal("tcp2", Host.Get<List<MyTCP>>(form, "m_tcpList").Single().Name);
                list.SelectedIndex = 0;
                delete.PerformClick();
                Assert.Empty(Host.Get<List<MyTCP>>(form, "m_tcpList"));
                // With the list empty, Finish, Edit and Delete are all disabled.
                Assert.False(wizard.buttonFinish.Enabled || edit.Enabled || delete.Enabled);

                // Picking a target, frame, work object or tool data fills the fields from its global matrix.
                ObjectSelectionControl picker = Host.Get<ObjectSelectionControl>(form, "objectSelectionControl1");
                // The same matrix is used for all four kinds of picked object, so the expected
                // fields are identical.
                Matrix4 m = new Matrix4(new Vector3(0.1, 0.2, 0.3), new Vector3(0.3, -0.2, 0.1));
                foreach (ProjectObject picked in new ProjectObject[] { new RsTarget("T", m), new Frame("F", m), new RsWorkObject("W", m), new RsToolData("D", m) })
                {
                    // The fields are zeroed before each pick so that the asserts prove the pick
                    // filled them.
                    position.Value = new Vector3();
                    orientation.Value = new Vector3();
                    picker.SelectedObject = picked;
                    Assert.True(position.Value.AlmostEquals(m.Translation));
                    Assert.True(orientation.Value.AlmostEquals(m.EulerZYX));
                }

                // Back keeps a typed TCP name; Help logs its topic; Cancel closes without a tool.
                name.Text = "own";
                wizard.buttonBack.PerformClick();
                Assert.True(Host.Get<WizardPage>(form, "wizardPageToolInfo").Visible);
                wizard.buttonNext.PerformClick();
                // Going Back and then Next keeps the typed TCP name instead of resetting it to the
                // tool name.
                Assert.Equal("own", name.Text);
                wizard.buttonHelp.PerformClick();
                // Help logs a message that contains its topic, CreateTool.
                Assert.Contains(log, l => l.Contains("CreateTool"));
                wizard.buttonCancel.PerformClick();
                Assert.True(form.IsDisposed);
                // Cancel disposes the wizard without building a tool.
                Assert.Empty(station.GraphicComponents.OfType<Mechanism>());
            }
            finally
            {
                form.Dispose();
                Logger.MessageAdded -= logged;
            }
        }

        [Fact]
        public void ConstructToolSizesGeneratedGeometryFromTheHighestTcp()
        {
            // An empty station becomes active; ConstructTool adds its tools to
            // Station.ActiveStation.
            Host.OpenStation();
            // Worked examples of ConstructTool's comments: TCPs, then the bodies made
            // (shape, radius, height, frame origin, frame z axis).
            var cases = new[]
            {
                // Radius 0.8 * 0.02 = 0.016, cut to the height 0.01; the cone goes straight up.
                new { Tcps = new[] { new Vector3(0, 0, 0.02) },
                      Bodies = "Cylinder 0.01 0.01 (0,0,0) (0,0,1); Cone 0.01 0.01 (0,0,0.01) (0,0,1)" },
                // The highest TCP counts: off axis at 0.05 from the top, so a sphere joins the
                // cone: indent 0.0125, length 0.0375, base radius 0.025 cos 30°.
                new { Tcps = new[] { new Vector3(0, 0, 0.02), new Vector3(0.03, 0, 0.08), new Vector3(0, 0, 0.05) },
                      Bodies = "Cylinder 0.025 0.04 (0,0,0) (0,0,1); Sphere 0.025 0 (0,0,0.04) (0,0,1); Cone 0.021651 0.0375 (0.0075,0,0.05) (0.6,0,0.8)" },
                // No TCP above the base: the height is twice the radius.
                new { Tcps = new[] { new Vector3(0.1, 0, 0) },
                      Bodies = "Cylinder 0.025 0.05 (0,0,0) (0,0,1); Sphere 0.025 0 (0,0,0.05) (0,0,1); Cone 0.024367 0.106213 (0.005,0,0.0475) (0.894427,0,-0.447214)" },
            };
            // n gives each case's tool a unique name in the shared station, so ToolIn's Single
            // finds exactly one tool.
            int n = 0;
            foreach (var c in cases)
            {
                NewTool newTool = new NewTool { ToolName = "Gen" + n, Mass = 1 };
                foreach (Vector3 p in c.Tcps)
                    newTool.TcpList.Add(Tcp("t" + newTool.TcpList.Count, p, new Vector3(0, 0, 0.5)));
                // ConstructTool reports success with true.
                Assert.True(newTool.ConstructTool());
                Mechanism tool = ToolIn(Station.ActiveStation, "Gen" + n++);
                // Without an existing part, the tool's only component is the generated part whose
                // bodies are compared.
                Part dummy = (Part)tool.GraphicComponents.Single();
                // The invariant culture fixes the decimal point, and rounding to 6 places keeps
                // floating-point noise out of the string comparison; the last three numbers are
                // the body frame's z axis.
                Assert.Equal(c.Bodies, string.Join("; ", dummy.Bodies.Select(b => string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "{0} {1} {2} ({3},{4},{5}) ({6},{7},{8})", b.Shape, Math.Round(b.Radius, 6), Math.Round(b.Height, 6),
                    Math.Round(b.Frame.tx, 6), Math.Round(b.Frame.ty, 6), Math.Round(b.Frame.tz, 6),
                    Math.Round(b.Frame.zx, 6), Math.Round(b.Frame.zy, 6), Math.Round(b.Frame.zz, 6)))));
                // There is one tool data entry per TCP, kept in order and placed at that TCP's
                // position.
                Assert.Equal(c.Tcps.Length, tool.ToolData.Count);
                for (int i = 0; i < c.Tcps.Length; i++)
                    Assert.True(tool.ToolData[i].Frame.Translation.AlmostEquals(c.Tcps[i]));
            }
            // Selection is static, so it is emptied for the next test.
            Selection.SelectedObjects.Clear();
        }
    }
}
