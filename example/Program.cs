/*
 * Sets up a demo station of three simple parts and one target, makes it the active project and
 * registers four command buttons, all before the add-in is initialized. Main then hands control to
 * the host main window's message loop until that window closes.
 */
using System;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;

namespace Example
{
    /// <summary>
    /// Does the host's part: opens a station, creates the command buttons the add-in looks up,
    /// loads the add-in and runs the host main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Station station = new Station();
            station.Name = "Station1";
            station.GraphicComponents.Add(MakePart("Base", Body.CreateSolidCylinder(Matrix4.Identity, 0.2, 0.3), new Vector3(0, 0, 0)));
            station.GraphicComponents.Add(MakePart("Arm", Body.CreateSolidCylinder(Matrix4.Identity, 0.05, 0.6), new Vector3(0, 0, 0.3)));
            station.GraphicComponents.Add(MakePart("Gripper", Body.CreateSolidSphere(new Vector3(), 0.08), new Vector3(0.6, 0, 0.3)));
            station.Targets.Add(new RsTarget("Target1", new Matrix4(new Vector3(0.8, 0, 0.3), new Vector3(0, Math.PI / 2, 0))));
            Project.ActiveProject = station;

            // Each id may be created only once, because the CommandBarButton constructor throws
            // ArgumentException on an empty or repeated id.
            new CommandBarButton("MechanismModeler", "Create Mechanism");
            new CommandBarButton("ModifyMechanism", "Modify Mechanism");
            new CommandBarButton("CreateTool", "Create Tool");
            new CommandBarButton("EditDelete", "Delete");

            MechanismModeler.MechanismModelerMain.Initialize();
            // Reading MainWindow creates the host window if none exists yet or the last one was
            // disposed, and Run returns when that window closes.
            Application.Run(UIEnvironment.MainWindow);
        }

        static Part MakePart(string name, Body body, Vector3 position)
        {
            Part part = new Part();
            part.Name = name;
            part.Bodies.Add(body);
            part.Transform.Matrix = new Matrix4(position);
            return part;
        }
    }
}
