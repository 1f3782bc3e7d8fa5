// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using ABB.Robotics.Math;
using ABBInternal.StationLogic.Forms;

namespace ABB.Robotics.RobotStudio.Stations
{
    public enum MechanismType
    {
        Robot,
        Tool,
        ExternalAxis,
        Device
    }

    public enum JointType
    {
        Rotational,
        Prismatic
    }

    public class Station : Project
    {
        public Station()
        {
            GraphicComponents = new GraphicComponentCollection(this);
            Attachments = new AttachmentCollection();
            Targets = new List<ProjectObject>();
        }

        public static Station ActiveStation
        {
            get { return ActiveProject as Station; }
        }

        public GraphicComponentCollection GraphicComponents { get; }

        public AttachmentCollection Attachments { get; }

        // The station's targets, frames, work objects and tool data.
        public List<ProjectObject> Targets { get; }
    }

    // A local matrix relative to the owner's parent component, or a free-standing global matrix
    // when there is no owner.
    public class Transform
    {
        private readonly GraphicComponent owner;
        private Matrix4 matrix;

        internal Transform(GraphicComponent owner)
        {
            this.owner = owner;
            matrix = Matrix4.Identity;
        }

        internal Transform(Matrix4 matrix)
        {
            this.matrix = matrix;
        }

        public Matrix4 Matrix
        {
            get
            {
                return matrix;
            }
            set
            {
                Matrix4 old = matrix;
                matrix = value;
                Project.UndoContext.Record(() => matrix = old);
            }
        }

        public Matrix4 GlobalMatrix
        {
            get
            {
                GraphicComponent parent = owner?.Parent as GraphicComponent;
                return parent == null ? Matrix : parent.Transform.GlobalMatrix * Matrix;
            }
            set
            {
                GraphicComponent parent = owner?.Parent as GraphicComponent;
                Matrix = parent == null ? value : parent.Transform.GlobalMatrix.Inverse() * value;
            }
        }
    }

    public abstract class GraphicComponent : ProjectObject
    {
        internal GraphicComponent()
        {
            Transform = new Transform(this);
        }

        // The collection that holds this component; it decides Parent and ContainingProject.
        internal GraphicComponentCollection Owner { get; set; }

        internal bool IsHighlighted { get; private set; }

        public ProjectObject Parent
        {
            get { return Owner?.Owner; }
        }

        public Project ContainingProject
        {
            get { return Parent as Project ?? (Parent as GraphicComponent)?.ContainingProject; }
        }

        public Transform Transform { get; }

        public object Library
        {
            get { return null; }
        }

        public ProjectObject Copy()
        {
            GraphicComponent copy = CreateCopy();
            copy.Name = Name;
            copy.Transform.Matrix = Transform.Matrix;
            return copy;
        }

        // A new unattached component of the same kind with copies of the contents; Copy adds
        // the name and transform.
        internal abstract GraphicComponent CreateCopy();

        public void Highlight(bool enable)
        {
            IsHighlighted = enable;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class GraphicComponentCollection : IEnumerable<GraphicComponent>
    {
        private readonly List<GraphicComponent> items = new List<GraphicComponent>();

        internal GraphicComponentCollection(ProjectObject owner)
        {
            Owner = owner;
        }

        internal ProjectObject Owner { get; }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(GraphicComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            if (component.Owner != null)
            {
                throw new InvalidOperationException("'" + component.Name + "' already belongs to '" + component.Parent.Name + "'.");
            }
            for (ProjectObject o = Owner; o != null; o = (o as GraphicComponent)?.Parent)
            {
                if (o == component)
                {
                    throw new InvalidOperationException("A component cannot be added to itself or to one of its members.");
                }
            }
            Insert(items.Count, component);
        }

        // The flag is accepted as the callers pass it; removal works the same either way.
        public void Remove(GraphicComponent component, bool flag)
        {
            if (component == null || component.Owner != this)
            {
                return;
            }
            int index = items.IndexOf(component);
            items.RemoveAt(index);
            component.Owner = null;
            Project.UndoContext.Record(() => Insert(index, component));
            ProjectObject.RaiseChanged(component, ProjectObjectChangeType.Removed);
            ProjectObject.RaiseChanged(component, ProjectObjectChangeType.Deleted);
        }

        private void Insert(int index, GraphicComponent component)
        {
            items.Insert(index, component);
            component.Owner = this;
            Project.UndoContext.Record(() => Remove(component, false));
            ProjectObject.RaiseChanged(component, ProjectObjectChangeType.Loaded);
        }

        public GraphicComponent[] ToArray()
        {
            return items.ToArray();
        }

        public IEnumerator<GraphicComponent> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GraphicComponentGroup : GraphicComponent
    {
        public GraphicComponentGroup()
        {
            GraphicComponents = new GraphicComponentCollection(this);
        }

        public GraphicComponentCollection GraphicComponents { get; }

        internal override GraphicComponent CreateCopy()
        {
            GraphicComponentGroup copy = new GraphicComponentGroup();
            foreach (GraphicComponent member in GraphicComponents)
            {
                copy.GraphicComponents.Add((GraphicComponent)member.Copy());
            }
            return copy;
        }
    }

    public class Part : GraphicComponent
    {
        public Part()
        {
            Bodies = new BodyCollection();
        }

        public BodyCollection Bodies { get; }

        internal override GraphicComponent CreateCopy()
        {
            Part copy = new Part();
            foreach (Body body in Bodies)
            {
                copy.Bodies.Add(body);
            }
            return copy;
        }
    }

    public class BodyCollection : IEnumerable<Body>
    {
        private readonly List<Body> items = new List<Body>();

        internal BodyCollection()
        {
        }

        public void Add(Body body)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }
            items.Add(body);
        }

        public IEnumerator<Body> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // A solid primitive: its kind, its frame in the part and its sizes (no geometry kernel).
    public class Body
    {
        private Body(string shape, Matrix4 frame, double radius, double height)
        {
            Shape = shape;
            Frame = frame;
            Radius = radius;
            Height = height;
        }

        public string Shape { get; }

        public Matrix4 Frame { get; }

        public double Radius { get; }

        public double Height { get; }

        public static Body CreateSolidCylinder(Matrix4 frame, double radius, double height)
        {
            return new Body("Cylinder", frame, Size(radius, nameof(radius)), Size(height, nameof(height)));
        }

        public static Body CreateSolidSphere(Vector3 center, double radius)
        {
            return new Body("Sphere", new Matrix4(center), Size(radius, nameof(radius)), 0);
        }

        public static Body CreateSolidCone(Matrix4 frame, double baseRadius, double height)
        {
            return new Body("Cone", frame, Size(baseRadius, nameof(baseRadius)), Size(height, nameof(height)));
        }

        private static double Size(double value, string name)
        {
            if (!(value > 0) || double.IsInfinity(value))
            {
                throw new ArgumentOutOfRangeException(name, "A solid needs a positive, finite size.");
            }
            return value;
        }
    }

    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> items = new List<Attachment>();

        internal AttachmentCollection()
        {
        }

        internal void Add(Attachment attachment)
        {
            items.Add(attachment);
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Attachment
    {
        public Attachment(ProjectObject parent, ProjectObject child)
        {
            AttachmentParent = parent;
            AttachmentChild = child;
        }

        public ProjectObject AttachmentChild { get; }

        public ProjectObject AttachmentParent { get; }
    }

    public class RsTarget : ProjectObject, IHasTransform
    {
        public RsTarget(string name, Matrix4 globalMatrix)
        {
            Name = name;
            Transform = new Transform(globalMatrix);
        }

        public Transform Transform { get; }
    }

    public class Frame : ProjectObject, IHasTransform
    {
        public Frame(string name, Matrix4 globalMatrix)
        {
            Name = name;
            Transform = new Transform(globalMatrix);
        }

        public Transform Transform { get; }
    }

    public class RsWorkObject : ProjectObject
    {
        public RsWorkObject(string name, Matrix4 globalMatrix)
        {
            Name = name;
            ObjectFrame = new Transform(globalMatrix);
        }

        public Transform ObjectFrame { get; }
    }

    public class RsToolData : ProjectObject
    {
        public RsToolData(string name, Matrix4 globalMatrix)
        {
            Name = name;
            Frame = new Transform(globalMatrix);
        }

        public Transform Frame { get; }
    }

    public static class RsTask
    {
        // A letter first, then letters, digits or underscores, at most 32 characters.
        public static bool IsValidRapidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 32 || !IsAsciiLetter(name[0]))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!IsAsciiLetter(c) && !(c >= '0' && c <= '9') && c != '_')
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}

namespace ABBInternal.StationLogic.Forms
{
    public interface IHasTransform
    {
        ABB.Robotics.RobotStudio.Stations.Transform Transform { get; }
    }
}
