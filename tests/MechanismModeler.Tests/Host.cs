using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABBInternal.GUISupport;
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

        internal static GraphicComponent Part(string name)
        {
            foreach (GraphicComponent component in Station.ActiveStation.GraphicComponents)
            {
                if (component.Name == name)
                    return component;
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

        /// <summary>A private field, looked up through the base types.</summary>
        internal static T Get<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>Calls a private method, or reads a private property when no method has the name.</summary>
        internal static object Call(object owner, string name, params object[] args)
        {
            try
            {
                MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
                return method != null ? method.Invoke(owner, args)
                    : owner.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Runs the action with every question answered, and returns the texts asked or shown.</summary>
        internal static List<string> Answered(Func<string, DialogResult> answer, Action action)
        {
            List<string> asked = new List<string>();
            DialogStandIn.Answer = text => { asked.Add(text); return answer(text); };
            try
            {
                action();
            }
            finally
            {
                DialogStandIn.Answer = null;
            }
            return asked;
        }

        internal static TreeView Tree(MechanismModelerControl c)
        {
            return Get<TreeView>(c, "treeViewMechModel");
        }

        internal static TreeNode Group(MechanismModelerControl c, int index)
        {
            return Tree(c).Nodes[0].Nodes[index];
        }

        /// <summary>
        /// Closes a HolderForm holding the editor with OK, with the edited node (or none, for a new
        /// one) selected, into the named FormClosed handler: what the HolderForm would do, had
        /// its ContainedControl setter been able to run under Mono.
        /// </summary>
        internal static void Hand(MechanismModelerControl c, string handler, Control editor, TreeNode edited = null)
        {
            Tree(c).SelectedNode = edited;
            using (HolderForm form = new HolderForm(false))
            {
                Get<Panel>(form, "panelControlContainer").Controls.Add(editor);
                form.DialogResult = DialogResult.OK;
                Call(c, handler, form, new FormClosedEventArgs(CloseReason.UserClosing));
            }
        }

        internal static TreeNode Group(params TreeNode[] nodes)
        {
            TreeNode group = new TreeNode();
            group.Nodes.AddRange(nodes);
            return group;
        }
    }
}
