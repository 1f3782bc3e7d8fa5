// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// The graphics view: temporary graphics, floor, picker; reference coordinate systems.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    public enum SelectionModes
    {
        None,
        Item,
        Graphic
    }

    /// <summary>
    /// The host's graphics view. The stand-in has no 3D view: it keeps the temporary graphics in a
    /// list that the main window shows and tests can read.
    /// </summary>
    public class GraphicControl
    {
        static readonly GraphicControl active = new GraphicControl();

        readonly TemporaryGraphicCollection temporaryGraphics = new TemporaryGraphicCollection();
        readonly GraphicPicker picker = new GraphicPicker();

        GraphicControl()
        {
        }

        public static GraphicControl ActiveGraphicControl
        {
            get { return active; }
        }

        public TemporaryGraphicCollection TemporaryGraphics
        {
            get { return temporaryGraphics; }
        }

        /// <summary>The station floor: a fixed 10 x 10 m.</summary>
        public SizeF FloorSize
        {
            get { return new SizeF(10f, 10f); }
        }

        public GraphicPicker Picker
        {
            get { return picker; }
        }
    }

    /// <summary>Holds what a click in the graphics view picks.</summary>
    public class GraphicPicker
    {
        SelectionModes selectionMode = SelectionModes.None;

        internal GraphicPicker()
        {
        }

        internal event EventHandler SelectionModeChanged;

        public SelectionModes SelectionMode
        {
            get
            {
                return selectionMode;
            }
            set
            {
                if (selectionMode == value)
                {
                    return;
                }
                selectionMode = value;
                if (SelectionModeChanged != null)
                {
                    SelectionModeChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    public class TemporaryGraphicCollection
    {
        readonly List<TemporaryGraphic> items = new List<TemporaryGraphic>();

        internal TemporaryGraphicCollection()
        {
        }

        /// <summary>Raised when a graphic is drawn or deleted.</summary>
        internal event EventHandler Changed;

        /// <summary>The graphics drawn and not yet deleted, oldest first.</summary>
        internal IList<TemporaryGraphic> Items
        {
            get { return items.AsReadOnly(); }
        }

        /// <summary>Draws the three axes of a frame, each of the given length in metres.</summary>
        public TemporaryGraphic DrawFrame(Matrix4 frame, double size, int width)
        {
            var graphic = new TemporaryGraphic(this, TemporaryGraphicKind.Frame)
            {
                Frame = frame,
                Size = size,
                Width = width
            };
            Add(graphic);
            return graphic;
        }

        public TemporaryGraphic DrawLine(Vector3 from, Vector3 to, int width, Color color)
        {
            var graphic = new TemporaryGraphic(this, TemporaryGraphicKind.Line)
            {
                From = from,
                To = to,
                Width = width,
                Color = color
            };
            Add(graphic);
            return graphic;
        }

        void Add(TemporaryGraphic graphic)
        {
            items.Add(graphic);
            OnChanged();
        }

        internal void Remove(TemporaryGraphic graphic)
        {
            if (items.Remove(graphic))
            {
                OnChanged();
            }
        }

        void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    internal enum TemporaryGraphicKind
    {
        Frame,
        Line
    }

    /// <summary>A graphic shown until it is deleted.</summary>
    public class TemporaryGraphic
    {
        readonly TemporaryGraphicCollection owner;

        internal TemporaryGraphic(TemporaryGraphicCollection owner, TemporaryGraphicKind kind)
        {
            this.owner = owner;
            Kind = kind;
        }

        internal TemporaryGraphicKind Kind { get; private set; }

        internal Matrix4 Frame { get; set; }

        internal double Size { get; set; }

        internal Vector3 From { get; set; }

        internal Vector3 To { get; set; }

        internal int Width { get; set; }

        internal Color Color { get; set; }

        internal string Description
        {
            get
            {
                if (Kind == TemporaryGraphicKind.Frame)
                {
                    return string.Format("Frame at {0}, angles {1} rad, axes {2} m, width {3}",
                        Format(Frame.Translation), Format(Frame.EulerZYX), Format(Size), Width);
                }
                return string.Format("Line from {0} to {1}, width {2}, colour {3}",
                    Format(From), Format(To), Width, ColorTranslator.ToHtml(Color));
            }
        }

        public void Delete()
        {
            owner.Remove(this);
        }

        static string Format(Vector3 v)
        {
            return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
        }

        static string Format(double d)
        {
            return d.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The reference coordinate systems offered to position controls, and the current one.</summary>
    public class RefCoordSys
    {
        readonly RefCoordSysItemCollection items = new RefCoordSysItemCollection();

        public RefCoordSysItem Current { get; set; }

        public RefCoordSysItemCollection Items
        {
            get { return items; }
        }
    }

    /// <summary>A reference coordinate system; its transform is the world unless set otherwise.</summary>
    public class RefCoordSysItem
    {
        readonly Transform transform;

        internal RefCoordSysItem(Matrix4 globalMatrix)
        {
            transform = new Transform(globalMatrix);
        }

        public Transform Transform
        {
            get { return transform; }
        }
    }

    public class RefCoordSysItemCollection
    {
        readonly List<RefCoordSysItem> items = new List<RefCoordSysItem>();

        internal RefCoordSysItemCollection()
        {
        }

        public RefCoordSysItem this[int index]
        {
            get { return items[index]; }
        }

        public void Add(RefCoordSysItem item)
        {
            items.Add(item);
        }
    }

    /// <summary>The user coordinate system, which the stand-in puts at the world origin.</summary>
    public class UcsRefCoordSys : RefCoordSysItem
    {
        readonly string name;

        public UcsRefCoordSys(string name)
            : base(Matrix4.Identity)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
