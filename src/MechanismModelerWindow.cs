/*
 * Docked tool window that hosts a MechanismModelerControl and is shown only on the Modeling ribbon
 * tab. While it is open it takes over the global EditDelete command so that Delete removes the
 * selected modeler node. It closes itself when hidden or when the active project changes. Every
 * handler attached in the constructor is detached in the Closed handler, so a closed window stops
 * receiving static project and command events.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using System;
using System.Windows.Forms;

namespace MechanismModeler
{
    class MechanismModelerWindow : ToolWindow
    {
        internal MechanismModelerWindow(object id, MechanismModelerControl modeler, string caption)
            : base(id, modeler, caption)
        {
            // Hides the window on every ribbon tab except Modeling.
            DefaultTabVisibility = false;
            SetTabVisibility("Modeling", true);
            Closed += new EventHandler(MechanismModelerWindow_Closed);
            VisibleChanged += new EventHandler(MechanismModelerWindow_VisibleChanged);
            Project.ActiveProjectChanged += new EventHandler(Project_ActiveProjectChanged);

            CommandBarButton deleteButton = CommandBarButton.FromID("EditDelete");
            // Add an event handler to the button's UpdateCommandUI event
            deleteButton.UpdateCommandUI += new UpdateCommandUIEventHandler(deleteKey_UpdateCommandUI);
            // Add an event handler to the button's ExecuteCommand event
            deleteButton.ExecuteCommand += new ExecuteCommandEventHandler(deleteKey_ExecuteCommand);
        }


        private void MechanismModelerWindow_Closed(object sender, EventArgs e)
        {
            // Detaching with new delegates built from the same instance methods works because
            // delegate equality compares target and method.
            Closed -= new EventHandler(MechanismModelerWindow_Closed);
            VisibleChanged -= new EventHandler(MechanismModelerWindow_VisibleChanged);
            Project.ActiveProjectChanged -= new EventHandler(Project_ActiveProjectChanged);
            CommandBarButton deleteButton = CommandBarButton.FromID("EditDelete");
            // Remove an event handler to the button's UpdateCommandUI event
            deleteButton.UpdateCommandUI -= new UpdateCommandUIEventHandler(deleteKey_UpdateCommandUI);
            // Remove an event handler to the button's ExecuteCommand event
            deleteButton.ExecuteCommand -= new ExecuteCommandEventHandler(deleteKey_ExecuteCommand);
        }

        private void deleteKey_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            ((MechanismModelerControl)Control).RemoveNode();
        }

        private void deleteKey_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            MechanismModelerControl control = (MechanismModelerControl)Control;
            // Delete is enabled only while the control reports that a removable node is selected.
            e.Enabled = control.IsRemovableNodeSelected;
        }

        void MechanismModelerWindow_VisibleChanged(object sender, EventArgs e)
        {
            // Any hide closes the window, so the modeler never stays invisible with its handlers
            // still attached.
            if (!Visible)
            {
                Close();
            }
        }

        internal void CloseWithoutCancelOption()
        {
            Close();
        }

        private void Project_ActiveProjectChanged(object sender, EventArgs e)
        {
            // Any change of active project closes the modeler.
            CloseWithoutCancelOption();
        }
    }
}
