// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    public class Mechanism : GraphicComponent
    {
        private readonly JointRecord[] activeJoints;
        private double[] jointValues;
        private int[] activeJointNumbers;
        private double[] syncPosition;
        private double[] homePosition;
        private Dictionary<string, double[]> userDefinedPositions = new Dictionary<string, double[]>();
        private Dictionary<string[], double> transitionTimes = new Dictionary<string[], double>();

        internal Mechanism(MechanismBuilder builder, string baseLink)
        {
            ModelName = builder.ModelNameValue;
            MechanismType = builder.Type;
            LinkNames = builder.Links.Select(l => l.Key).ToArray();
            BaseLink = baseLink;
            BaseFrame = builder.BaseFrameValue;
            KinematicBaseFrame = builder.KinematicBaseFrameValue;
            Joints = builder.Joints.ToArray();
            JointLimits = new Dictionary<string, JointLimitRecord>(builder.Limits);
            ToolData = builder.ToolData.ToArray();
            Flanges = builder.Flanges.ToArray();
            LoadData = builder.LoadData;
            Dependencies = builder.Dependencies.ToArray();
            CalibrationPositions = (builder.Calibration ?? new Matrix4[0]).ToArray();
            Attributes = new AttributeCollection();
            GraphicComponents = new GraphicComponentCollection(this);

            activeJoints = Joints.Where(j => j.IsActive).ToArray();
            int count = activeJoints.Length;
            jointValues = new double[count];
            syncPosition = new double[count];
            homePosition = new double[count];
            activeJointNumbers = Enumerable.Range(1, count).ToArray();
        }

        public string ModelName { get; }

        public MechanismType MechanismType { get; }

        public AttributeCollection Attributes { get; }

        public GraphicComponentCollection GraphicComponents { get; }

        internal IReadOnlyList<string> LinkNames { get; }

        internal string BaseLink { get; }

        internal Matrix4? BaseFrame { get; }

        internal Matrix4? KinematicBaseFrame { get; }

        // All joints in the order they were added, four-bar joints included.
        internal IReadOnlyList<JointRecord> Joints { get; }

        internal IReadOnlyDictionary<string, JointLimitRecord> JointLimits { get; }

        internal IReadOnlyList<ToolDataRecord> ToolData { get; }

        internal IReadOnlyList<FlangeRecord> Flanges { get; }

        internal LoadDataRecord LoadData { get; }

        internal IReadOnlyList<DependencyRecord> Dependencies { get; }

        internal IReadOnlyList<Matrix4> CalibrationPositions { get; }

        public JointType[] GetJointTypes()
        {
            return activeJoints.Select(j => j.Type).ToArray();
        }

        // Joints without limits get a wide default range: a full turn each way, or 1 m each way.
        public void GetJointLimits(out double[] lower, out double[] upper)
        {
            lower = new double[activeJoints.Length];
            upper = new double[activeJoints.Length];
            for (int i = 0; i < activeJoints.Length; i++)
            {
                JointLimitRecord limit;
                if (JointLimits.TryGetValue(activeJoints[i].Name, out limit))
                {
                    lower[i] = limit.Min;
                    upper[i] = limit.Max;
                }
                else
                {
                    double range = activeJoints[i].Type == JointType.Rotational ? 2 * System.Math.PI : 1.0;
                    lower[i] = -range;
                    upper[i] = range;
                }
            }
        }

        public double[] GetJointValues()
        {
            return (double[])jointValues.Clone();
        }

        // The flag is accepted as the callers pass it; the values are stored either way.
        public void SetJointValues(double[] values, bool flag)
        {
            jointValues = CheckedCopy(values);
        }

        public int[] GetActiveJoints()
        {
            return (int[])activeJointNumbers.Clone();
        }

        public void SetActiveJoints(int[] joints)
        {
            if (joints == null)
            {
                throw new ArgumentNullException(nameof(joints));
            }
            activeJointNumbers = (int[])joints.Clone();
        }

        public double[] GetSyncPosition()
        {
            return (double[])syncPosition.Clone();
        }

        public void SetSyncPosition(double[] values)
        {
            syncPosition = CheckedCopy(values);
        }

        public double[] GetHomePosition()
        {
            return (double[])homePosition.Clone();
        }

        public void SetHomePosition(double[] values)
        {
            homePosition = CheckedCopy(values);
        }

        public Dictionary<string, double[]> GetUserDefinedJointPositions()
        {
            return userDefinedPositions.ToDictionary(p => p.Key, p => (double[])p.Value.Clone());
        }

        public void SetUserDefinedJointPositions(Dictionary<string, double[]> positions)
        {
            if (positions == null)
            {
                throw new ArgumentNullException(nameof(positions));
            }
            userDefinedPositions = positions.ToDictionary(p => p.Key, p => CheckedCopy(p.Value));
        }

        public Dictionary<string[], double> GetTransitionTimes()
        {
            return transitionTimes.ToDictionary(p => (string[])p.Key.Clone(), p => p.Value);
        }

        public void SetTransitionTimes(Dictionary<string[], double> times)
        {
            if (times == null)
            {
                throw new ArgumentNullException(nameof(times));
            }
            transitionTimes = times.ToDictionary(p => (string[])p.Key.Clone(), p => p.Value);
        }

        // The add-in copies parts and groups only.
        internal override GraphicComponent CreateCopy()
        {
            throw new NotSupportedException();
        }

        private double[] CheckedCopy(double[] values)
        {
            if (values == null || values.Length != activeJoints.Length)
            {
                throw new ArgumentException("One value per active joint is needed.", nameof(values));
            }
            return (double[])values.Clone();
        }
    }

    public class AttributeCollection
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        internal AttributeCollection()
        {
        }

        // Null when the key is not present.
        public object this[string key]
        {
            get
            {
                object value;
                items.TryGetValue(key, out value);
                return value;
            }
        }

        public bool ContainsAttributeKey(string key)
        {
            return items.ContainsKey(key);
        }

        // Adding a key that is already present replaces its value.
        public void Add(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            object old;
            bool existed = items.TryGetValue(key, out old);
            items[key] = value;
            Project.UndoContext.Record(() =>
            {
                if (existed)
                {
                    items[key] = old;
                }
                else
                {
                    items.Remove(key);
                }
            });
        }
    }

    // Records every call; CompileMechanism checks the records and builds the mechanism from them.
    public class MechanismBuilder
    {
        internal readonly MechanismType Type;
        internal string NameValue;
        internal string ModelNameValue;
        internal string BaseLinkValue;
        internal Matrix4? BaseFrameValue;
        internal Matrix4? KinematicBaseFrameValue;
        internal readonly List<KeyValuePair<string, GraphicComponent>> Links = new List<KeyValuePair<string, GraphicComponent>>();
        internal readonly List<JointRecord> Joints = new List<JointRecord>();
        internal readonly Dictionary<string, JointLimitRecord> Limits = new Dictionary<string, JointLimitRecord>();
        internal readonly List<ToolDataRecord> ToolData = new List<ToolDataRecord>();
        internal readonly List<FlangeRecord> Flanges = new List<FlangeRecord>();
        internal LoadDataRecord LoadData;
        internal readonly List<DependencyRecord> Dependencies = new List<DependencyRecord>();
        internal Matrix4[] Calibration;

        public MechanismBuilder(MechanismType type)
        {
            Type = type;
        }

        public string Name
        {
            set { NameValue = value; }
        }

        public string ModelName
        {
            set { ModelNameValue = value; }
        }

        public string BaseLink
        {
            set { BaseLinkValue = value; }
        }

        public Matrix4 BaseFrame
        {
            set { BaseFrameValue = value; }
        }

        public Matrix4 KinematicBaseFrame
        {
            set { KinematicBaseFrameValue = value; }
        }

        public void AddLink(string name, GraphicComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            Links.Add(new KeyValuePair<string, GraphicComponent>(name, component));
        }

        public void AddJoint(string name, string parentLink, string childLink, Vector3 start, Vector3 end, JointType type, bool isActive)
        {
            Joints.Add(new JointRecord(name, parentLink, childLink, start, end, type, isActive));
        }

        internal void AddFourBarJoint(FourBarJointRecord joint)
        {
            Joints.Add(joint);
        }

        public void SetJointLimit(string joint, double min, double max)
        {
            Limits[joint] = new JointLimitRecord(min, max, null);
        }

        public void SetJointLimit(string joint, double min, double max, double[] points)
        {
            Limits[joint] = new JointLimitRecord(min, max, points == null ? null : (double[])points.Clone());
        }

        public void AddToolData(string name, string link, Matrix4 frame)
        {
            ToolData.Add(new ToolDataRecord(name, link, frame));
        }

        public void AddFlange(string name, string link, Matrix4 frame, bool flag)
        {
            Flanges.Add(new FlangeRecord(name, link, frame, flag));
        }

        // A later call replaces the load data of an earlier one.
        public void SetLoadData(double mass, Vector3 cog, Quaternion axesOfMoment, Vector3 inertia)
        {
            LoadData = new LoadDataRecord(mass, cog, axesOfMoment, inertia);
        }

        public void SetDependency(string joint, string leadJoint, double factor)
        {
            Dependencies.Add(new DependencyRecord(joint, leadJoint, factor, null));
        }

        public void SetDependency(string joint, string function)
        {
            Dependencies.Add(new DependencyRecord(joint, null, 0, function));
        }

        public void SetCalibrationPosition(Matrix4[] transforms)
        {
            Calibration = transforms == null ? null : (Matrix4[])transforms.Clone();
        }

        public bool ValidateDependencyExpression(string[] jointNames, string expression)
        {
            return ExpressionChecker.IsValid(expression, jointNames ?? new string[0]);
        }

        // Checks every record first, so a model that cannot be built throws before anything moves.
        // Then the link components move, in AddLink order, from where they were into the mechanism,
        // keeping their global placement.
        public Mechanism CompileMechanism()
        {
            if (Links.Count == 0)
            {
                throw new InvalidOperationException("A mechanism needs at least one link.");
            }
            HashSet<string> linkNames = new HashSet<string>();
            HashSet<GraphicComponent> components = new HashSet<GraphicComponent>();
            foreach (KeyValuePair<string, GraphicComponent> link in Links)
            {
                Require(!string.IsNullOrEmpty(link.Key), "A link has no name.");
                Require(linkNames.Add(link.Key), "There are two links named '" + link.Key + "'.");
                Require(components.Add(link.Value), "Component '" + link.Value.Name + "' is used by two links.");
            }

            string baseLink = BaseLinkValue;
            if (string.IsNullOrEmpty(baseLink))
            {
                Require(Links.Count == 1, "No base link is set and there are several links.");
                baseLink = Links[0].Key;
            }
            RequireLink(linkNames, baseLink, "The base link");

            HashSet<string> jointNames = new HashSet<string>();
            foreach (JointRecord joint in Joints)
            {
                Require(!string.IsNullOrEmpty(joint.Name), "A joint has no name.");
                Require(jointNames.Add(joint.Name), "There are two joints named '" + joint.Name + "'.");
                RequireLink(linkNames, joint.ParentLink, "Joint '" + joint.Name + "'");
                RequireLink(linkNames, joint.ChildLink, "Joint '" + joint.Name + "'");
                Require(joint.ParentLink != joint.ChildLink, "Joint '" + joint.Name + "' has the same parent and child link.");
                Require(!joint.Start.AlmostEquals(joint.End), "Joint '" + joint.Name + "' has no axis direction.");
                FourBarJointRecord fourBar = joint as FourBarJointRecord;
                if (fourBar != null)
                {
                    RequireLink(linkNames, fourBar.CrankLink, "Four-bar joint '" + joint.Name + "'");
                    RequireLink(linkNames, fourBar.RockerLink, "Four-bar joint '" + joint.Name + "'");
                }
            }
            foreach (KeyValuePair<string, JointLimitRecord> limit in Limits)
            {
                RequireJoint(jointNames, limit.Key, "A joint limit");
                Require(limit.Value.Min <= limit.Value.Max, "Joint '" + limit.Key + "' has a lower limit above its upper limit.");
            }
            foreach (ToolDataRecord toolData in ToolData)
            {
                RequireLink(linkNames, toolData.Link, "Tool data '" + toolData.Name + "'");
            }
            foreach (FlangeRecord flange in Flanges)
            {
                RequireLink(linkNames, flange.Link, "Flange '" + flange.Name + "'");
            }
            HashSet<string> dependentJoints = new HashSet<string>();
            foreach (DependencyRecord dependency in Dependencies)
            {
                RequireJoint(jointNames, dependency.Joint, "A dependency");
                Require(dependentJoints.Add(dependency.Joint), "Joint '" + dependency.Joint + "' has two dependencies.");
                if (dependency.Function == null)
                {
                    RequireJoint(jointNames, dependency.LeadJoint, "The dependency of '" + dependency.Joint + "'");
                    Require(dependency.LeadJoint != dependency.Joint, "Joint '" + dependency.Joint + "' cannot lead itself.");
                }
                else
                {
                    Require(ExpressionChecker.IsValid(dependency.Function, jointNames),
                        "The dependency formula of '" + dependency.Joint + "' is not valid: " + dependency.Function);
                }
            }

            Mechanism mechanism = new Mechanism(this, baseLink);
            mechanism.Name = string.IsNullOrEmpty(NameValue) ? ModelNameValue : NameValue;
            foreach (KeyValuePair<string, GraphicComponent> link in Links)
            {
                GraphicComponent component = link.Value;
                Matrix4 global = component.Transform.GlobalMatrix;
                component.Owner?.Remove(component, false);
                mechanism.GraphicComponents.Add(component);
                component.Transform.GlobalMatrix = global;
            }
            return mechanism;
        }

        private static void Require(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        private static void RequireLink(HashSet<string> linkNames, string link, string user)
        {
            Require(link != null && linkNames.Contains(link), user + " names an unknown link '" + link + "'.");
        }

        private static void RequireJoint(HashSet<string> jointNames, string joint, string user)
        {
            Require(joint != null && jointNames.Contains(joint), user + " names an unknown joint '" + joint + "'.");
        }
    }

    internal class JointRecord
    {
        internal readonly string Name;
        internal readonly string ParentLink;
        internal readonly string ChildLink;
        internal readonly Vector3 Start;
        internal readonly Vector3 End;
        internal readonly JointType Type;
        internal readonly bool IsActive;

        internal JointRecord(string name, string parentLink, string childLink, Vector3 start, Vector3 end, JointType type, bool isActive)
        {
            Name = name;
            ParentLink = parentLink;
            ChildLink = childLink;
            Start = start;
            End = end;
            Type = type;
            IsActive = isActive;
        }
    }

    // An always active rotational joint about axis through parentCrankPosition, driven through a
    // crank and a rocker link.
    internal sealed class FourBarJointRecord : JointRecord
    {
        internal readonly Vector3 Axis;
        internal readonly Vector3 ParentCrankPosition;
        internal readonly Vector3 CrankChildPosition;
        internal readonly string CrankLink;
        internal readonly Vector3 ParentRockerPosition;
        internal readonly Vector3 RockerChildPosition;
        internal readonly string RockerLink;

        internal FourBarJointRecord(string name, string parentLink, string childLink, Vector3 axis,
            Vector3 parentCrankPosition, Vector3 crankChildPosition, string crankLink,
            Vector3 parentRockerPosition, Vector3 rockerChildPosition, string rockerLink)
            : base(name, parentLink, childLink, parentCrankPosition, parentCrankPosition + axis, JointType.Rotational, true)
        {
            Axis = axis;
            ParentCrankPosition = parentCrankPosition;
            CrankChildPosition = crankChildPosition;
            CrankLink = crankLink;
            ParentRockerPosition = parentRockerPosition;
            RockerChildPosition = rockerChildPosition;
            RockerLink = rockerLink;
        }
    }

    internal sealed class JointLimitRecord
    {
        internal readonly double Min;
        internal readonly double Max;
        internal readonly double[] Points;

        internal JointLimitRecord(double min, double max, double[] points)
        {
            Min = min;
            Max = max;
            Points = points;
        }
    }

    internal sealed class ToolDataRecord
    {
        internal readonly string Name;
        internal readonly string Link;
        internal readonly Matrix4 Frame;

        internal ToolDataRecord(string name, string link, Matrix4 frame)
        {
            Name = name;
            Link = link;
            Frame = frame;
        }
    }

    internal sealed class FlangeRecord
    {
        internal readonly string Name;
        internal readonly string Link;
        internal readonly Matrix4 Frame;
        internal readonly bool Flag;

        internal FlangeRecord(string name, string link, Matrix4 frame, bool flag)
        {
            Name = name;
            Link = link;
            Frame = frame;
            Flag = flag;
        }
    }

    internal sealed class LoadDataRecord
    {
        internal readonly double Mass;
        internal readonly Vector3 CenterOfGravity;
        internal readonly Quaternion AxesOfMoment;
        internal readonly Vector3 Inertia;

        internal LoadDataRecord(double mass, Vector3 centerOfGravity, Quaternion axesOfMoment, Vector3 inertia)
        {
            Mass = mass;
            CenterOfGravity = centerOfGravity;
            AxesOfMoment = axesOfMoment;
            Inertia = inertia;
        }
    }

    // Either a lead joint and a factor, or a formula (Function) over joint names.
    internal sealed class DependencyRecord
    {
        internal readonly string Joint;
        internal readonly string LeadJoint;
        internal readonly double Factor;
        internal readonly string Function;

        internal DependencyRecord(string joint, string leadJoint, double factor, string function)
        {
            Joint = joint;
            LeadJoint = leadJoint;
            Factor = factor;
            Function = function;
        }
    }

    // Recursive-descent check of a formula:
    //   expression = term { ("+" | "-") term }
    //   term       = unary { ("*" | "/") unary }
    //   unary      = "-" unary | power
    //   power      = primary [ "^" unary ]
    //   primary    = number | joint name | function "(" expression ")" | "(" expression ")"
    internal sealed class ExpressionChecker
    {
        private static readonly HashSet<string> Functions = new HashSet<string>
        {
            "sin", "cos", "tan", "asin", "acos", "atan", "sqrt", "abs", "exp", "log"
        };

        private readonly string text;
        private readonly ICollection<string> names;
        private int pos;

        private ExpressionChecker(string text, ICollection<string> names)
        {
            this.text = text;
            this.names = names;
        }

        internal static bool IsValid(string expression, ICollection<string> jointNames)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return false;
            }
            ExpressionChecker checker = new ExpressionChecker(expression, jointNames);
            if (!checker.Expression())
            {
                return false;
            }
            checker.SkipSpaces();
            return checker.pos == expression.Length;
        }

        private bool Expression()
        {
            if (!Term())
            {
                return false;
            }
            while (Accept('+') || Accept('-'))
            {
                if (!Term())
                {
                    return false;
                }
            }
            return true;
        }

        private bool Term()
        {
            if (!Unary())
            {
                return false;
            }
            while (Accept('*') || Accept('/'))
            {
                if (!Unary())
                {
                    return false;
                }
            }
            return true;
        }

        private bool Unary()
        {
            return Accept('-') ? Unary() : Power();
        }

        private bool Power()
        {
            if (!Primary())
            {
                return false;
            }
            return !Accept('^') || Unary();
        }

        private bool Primary()
        {
            if (Accept('('))
            {
                return Expression() && Accept(')');
            }
            if (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
            {
                return Number();
            }
            if (pos < text.Length && (char.IsLetter(text[pos]) || text[pos] == '_'))
            {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                {
                    pos++;
                }
                string word = text.Substring(start, pos - start);
                if (Accept('('))
                {
                    return Functions.Contains(word) && Expression() && Accept(')');
                }
                return names.Contains(word);
            }
            return false;
        }

        // Digits with an optional fraction and exponent: 2, 0.5, .5, 1e-3.
        private bool Number()
        {
            int digits = SkipDigits();
            if (pos < text.Length && text[pos] == '.')
            {
                pos++;
                digits += SkipDigits();
            }
            if (digits == 0)
            {
                return false;
            }
            if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
            {
                pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                {
                    pos++;
                }
                return SkipDigits() > 0;
            }
            return true;
        }

        private int SkipDigits()
        {
            int start = pos;
            while (pos < text.Length && char.IsDigit(text[pos]))
            {
                pos++;
            }
            return pos - start;
        }

        private bool Accept(char c)
        {
            SkipSpaces();
            if (pos < text.Length && text[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
            {
                pos++;
            }
        }
    }
}

namespace RobotStudio.Services.Modeling
{
    using ABB.Robotics.RobotStudio.Stations;

    public static class GraphicComponentCompiler
    {
        public static void AddFourBarJoint(MechanismBuilder builder, string name, string parentLink, string childLink, Vector3 axis,
            Vector3 parentCrankPosition, Vector3 crankChildPosition, string crankLink,
            Vector3 parentRockerPosition, Vector3 rockerChildPosition, string rockerLink)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            builder.AddFourBarJoint(new FourBarJointRecord(name, parentLink, childLink, axis,
                parentCrankPosition, crankChildPosition, crankLink, parentRockerPosition, rockerChildPosition, rockerLink));
        }
    }
}
