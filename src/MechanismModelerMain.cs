/*
 * Hooks three ribbon commands to handlers: creating a mechanism, modifying the selected one and
 * creating a tool through CreateTool.RunWizard. The update handlers enable the create commands
 * only when the active project is a Station, and Modify only when a single Mechanism is selected.
 * Both mechanism commands go through LaunchMechanismModeler, which closes any open modeler first
 * and then docks a new one on the right. A null mechanism there means create mode.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Selection;
using System.Windows.Forms;

namespace MechanismModeler
{
    public static class MechanismModelerMain
    {
        /// <summary>
        /// Each call attaches another set of handlers, so repeated calls would run each command's
        /// handler more than once.
        /// </summary>
        public static void Initialize()
        {
            CommandBarButton createMechanismButton = CommandBarButton.FromID("MechanismModeler");
            CommandBarButton modifyMechanismButton = CommandBarButton.FromID("ModifyMechanism");

            // Add an event handler to the button's UpdateCommandUI event
            createMechanismButton.UpdateCommandUI += new UpdateCommandUIEventHandler(createMechanismButton_UpdateCommandUI);

            // Add an event handler to the button's ExecuteCommand event
            createMechanismButton.ExecuteCommand += new ExecuteCommandEventHandler(createMechanismButton_ExecuteCommand);

            // Add an event handler to the button's UpdateCommandUI event
            modifyMechanismButton.UpdateCommandUI += new UpdateCommandUIEventHandler(modifyMechanismButton_UpdateCommandUI);

            // Add an event handler to the button's ExecuteCommand event
            modifyMechanismButton.ExecuteCommand += new ExecuteCommandEventHandler(modifyMechanismButton_ExecuteCommand);
            // Add an event handler to the button's UpdateCommandUI event
            CommandBarButton createToolButton = CommandBarButton.FromID("CreateTool");
            createToolButton.UpdateCommandUI += new UpdateCommandUIEventHandler(createTool_UpdateCommandUI);

            // Add an event handler to the button's ExecuteCommand event
            createToolButton.ExecuteCommand += new ExecuteCommandEventHandler(createTool_ExecuteCommand);

        }

        private static void createTool_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CreateTool.RunWizard();
        }

        private static void createTool_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            // A null active project is not a Station, so the command is disabled when no project
            // is open.
            e.Enabled = Project.ActiveProject is Station;
        }

        private static void modifyMechanismButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // The as-cast yields null when the selection is not a single Mechanism, which would
            // open the modeler in create mode; the update handler disables the button in that
            // case.
            var mechanism = SelectedObjects.SingleSelectedObject as Mechanism;
            UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs["Modeling"];
            LaunchMechanismModeler(mechanism);
        }

        private static void LaunchMechanismModeler(Mechanism selectedMechanism)
        {
            Window modelerWindow = UIEnvironment.Windows["MechanismModeler"];

            // If an existing modeler window's Close returns false, the new launch is abandoned and
            // the open window stays.
            if (null != modelerWindow && !modelerWindow.Close())
            {
                return;
            }

            // The title is formatted with the Modify or Create resource, depending on whether a
            // mechanism was passed.
            string windowTitle = string.Format(MechanismModelerResource.MECHANISM, (null != selectedMechanism) ? MechanismModelerResource.MODIFY : MechanismModelerResource.CREATE);
            MechanismModelerWindow window = new MechanismModelerWindow("MechanismModeler", new MechanismModelerControl(selectedMechanism), windowTitle);
            UIEnvironment.Windows.AddDocked(window, DockStyle.Right);
        }

        private static void modifyMechanismButton_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            // With no active station, Enabled is left as it was rather than set to false.
            if (null == Station.ActiveStation)
            {
                return;
            }

            e.Enabled = SelectedObjects.SingleSelectedObject is Mechanism;
        }

        private static void createMechanismButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            LaunchMechanismModeler(null);
        }

        private static void createMechanismButton_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            e.Enabled = Project.ActiveProject is Station;
        }
    }
}
