/*
 * Static wizard entry point. The private constructor stops instances, and RunWizard opens a new
 * WizardForm without blocking, owned by the main window.
 */
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations.Forms;
using MechanismModeler;

namespace MechanismModeler
{
    /// <summary>
    /// Wizard class to create a tool
    /// </summary>
    public sealed class CreateTool
    {
        private CreateTool()
        {
        }

        public static void RunWizard()
        {
            WizardForm wizardForm = new WizardForm();
            wizardForm.Show(UIEnvironment.MainWindow);
        }
    }
}
