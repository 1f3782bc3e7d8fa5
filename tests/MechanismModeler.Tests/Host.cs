using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using MechanismModeler;
using Xunit;

// The add-in keeps static state (open modeler, active project, command buttons), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MechanismModeler.Tests
{
    /// <summary>
    /// Builds the station and the tree nodes that the tests start from, the way the host and the
    /// editors make them.
    /// </summary>
    internal static class Host
    {
        static bool s_started;

        /// <summary>
        /// Does the start program's part once per test run: creates the host's command buttons and
        /// loads the add-in.
        /// </summary>
        internal static void Start()
        {
            if (s_started)
                return;
            s_started = true;
            new CommandBarButton("MechanismModeler", "Create Mechanism");
            new CommandBarButton("ModifyMechanism", "Modify Mechanism");
            new CommandBarButton("CreateTool", "Create Tool");
            new CommandBarButton("EditDelete", "Delete");
            MechanismModelerMain.Initialize();
        }

        /// <summary>
        /// Opens a new active station holding one part per name, each 0.1 m further along x.
        /// </summary>
        internal static Station OpenStation(params string[] partNames)
        {
            Station station = new Station();
            station.Name = "Station1";
            for (int i = 0; i < partNames.Length; i++)
            {
                Part part = new Part();
                part.Name = partNames[i];
                part.Bodies.Add(Body.CreateSolidSphere(new Vector3(), 0.05));
                part.Transform.Matrix = new Matrix4(new Vector3(0.1 * i, 0, 0.2), new Vector3(0, 0, 0.1 * i));
                station.GraphicComponents.Add(part);
            }
            Project.ActiveProject = station;
            return station;
        }

        internal static Part Part(string name)
        {
            foreach (GraphicComponent component in Station.ActiveStation.GraphicComponents)
            {
                if (component.Name == name)
                    return (Part)component;
            }
            return null;
        }

        internal static LinkNode Link(string name, bool baseLink, params string[] partNames)
        {
            LinkNode link = new LinkNode(name);
            link.Name = name;
            link.BaseLink = baseLink;
            foreach (string partName in partNames)
                link.AddComponent(Part(partName));
            return link;
        }

        /// <summary>
        /// Builds the node as JointEditor's Joint getter does.
        /// </summary>
        internal static JointNode Joint(string name, LinkNode parent, LinkNode child, Vector3 start, Vector3 end, Limits limits)
        {
            JointNode joint = new JointNode(name);
            joint.ParentLink = parent;
            joint.ChildLink = child;
            joint.ModelerJointType = ModelerJointType.Rotational;
            joint.IsActive = true;
            joint.StartVector = start;
            joint.EndVector = end;
            joint.Limits = limits;
            return joint;
        }

        internal static Limits Constant(double min, double max)
        {
            return new Limits { LimitType = LimitType.Constant, Min = min, Max = max };
        }

        internal static TreeNode Group(params TreeNode[] nodes)
        {
            TreeNode group = new TreeNode();
            group.Nodes.AddRange(nodes);
            return group;
        }
    }
}
