// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ABB.Robotics.RobotStudio
{
    public enum ProjectObjectChangeType
    {
        Deleted,
        NameChanged,
        Removed,
        Renamed,
        Loaded
    }

    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);

    public class ProjectObjectChangedEventArgs : EventArgs
    {
        internal ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        public ProjectObject ChangedObject { get; }

        public ProjectObjectChangeType ChangeType { get; }
    }

    public abstract class ProjectObject
    {
        // Changes made while an undo step is open are reported when the outermost step ends, so
        // listeners see the finished state rather than each intermediate one.
        private static readonly Queue<ProjectObjectChangedEventArgs> pendingChanges = new Queue<ProjectObjectChangedEventArgs>();

        private string name;

        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                string oldName = name;
                name = value;
                // The first name given to a new object is not a rename.
                if (oldName != null && oldName != value)
                {
                    Project.UndoContext.Record(() => Name = oldName);
                    RaiseChanged(this, ProjectObjectChangeType.Renamed);
                    RaiseChanged(this, ProjectObjectChangeType.NameChanged);
                }
            }
        }

        internal static void RaiseChanged(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            pendingChanges.Enqueue(new ProjectObjectChangedEventArgs(changedObject, changeType));
            if (Project.UndoContext.Depth == 0)
            {
                FlushChanges();
            }
        }

        internal static void FlushChanges()
        {
            while (pendingChanges.Count > 0)
            {
                ProjectObjectChangedEventArgs e = pendingChanges.Dequeue();
                ProjectObjectChanged?.Invoke(e.ChangedObject, e);
            }
        }
    }

    public abstract class Project : ProjectObject
    {
        private static Project activeProject;

        public static event EventHandler ActiveProjectChanged;

        public static Project ActiveProject
        {
            get
            {
                return activeProject;
            }
            set
            {
                if (activeProject != value)
                {
                    activeProject = value;
                    ActiveProjectChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        public static UndoContext UndoContext { get; } = new UndoContext();
    }

    public enum CancelUndoStepType
    {
        Rewind,
        RollBack,
        Undo
    }

    // Nested undo steps. While a step is open, changes to the station record how to revert
    // themselves; CancelUndoStep reverts those of the innermost open step, and the outermost
    // EndUndoStep forgets them and reports the step's changes to ProjectObjectChanged listeners.
    public class UndoContext
    {
        private readonly List<Action> journal = new List<Action>();
        private readonly Stack<int> stepStarts = new Stack<int>();
        private bool reverting;

        internal UndoContext()
        {
        }

#pragma warning disable CS0067
        /// <summary>
        /// This stub never raises Undone or Redone because it cannot undo or redo a finished step,
        /// while the host raises them when the user undoes or redoes.
        /// </summary>
        public event EventHandler Undone;

        public event EventHandler Redone;
#pragma warning restore CS0067

        internal int Depth
        {
            get { return stepStarts.Count; }
        }

        internal CancelUndoStepType? LastCancelType { get; private set; }

        /// <summary>
        /// The step name is ignored here, while the host shows undo step names in its undo list.
        /// </summary>
        public void BeginUndoStep(string name)
        {
            stepStarts.Push(journal.Count);
        }

        public void EndUndoStep()
        {
            if (stepStarts.Count == 0)
            {
                throw new InvalidOperationException("EndUndoStep called without an open undo step.");
            }
            stepStarts.Pop();
            if (stepStarts.Count == 0)
            {
                journal.Clear();
                ProjectObject.FlushChanges();
            }
        }

        public void CancelUndoStep(CancelUndoStepType type)
        {
            if (stepStarts.Count == 0)
            {
                throw new InvalidOperationException("CancelUndoStep called without an open undo step.");
            }
            LastCancelType = type;
            int start = stepStarts.Peek();
            reverting = true;
            try
            {
                for (int i = journal.Count - 1; i >= start; i--)
                {
                    journal[i]();
                }
            }
            finally
            {
                reverting = false;
                journal.RemoveRange(start, journal.Count - start);
            }
        }

        internal void Record(Action revert)
        {
            if (stepStarts.Count > 0 && !reverting)
            {
                journal.Add(revert);
            }
        }
    }

    public enum BuiltinQuantity
    {
        Mass = 0,
        None = 1,
        Length = 2,
        Angle = 3,
        Time = 4,
        Rotation = 5,
        Dimensionless = 6,
        EulerRotationDegreesZYX = 7,
        MassatLengthSquared = 9
    }

    public class Quantity
    {
        /// <summary>
        /// These units are fixed here, while in the host the active measuring unit of a quantity
        /// follows the units the user picks in the options.
        /// </summary>
        private static readonly Dictionary<BuiltinQuantity, Quantity> builtin = new Dictionary<BuiltinQuantity, Quantity>
        {
            { BuiltinQuantity.Mass, new Quantity(new MeasuringUnit("kg", 1, 3)) },
            { BuiltinQuantity.None, new Quantity(new MeasuringUnit("", 1, 3)) },
            { BuiltinQuantity.Length, new Quantity(new MeasuringUnit("mm", 1000, 2)) },
            { BuiltinQuantity.Angle, new Quantity(new MeasuringUnit("deg", 180 / System.Math.PI, 2)) },
            { BuiltinQuantity.Time, new Quantity(new MeasuringUnit("s", 1, 3)) },
            { BuiltinQuantity.Rotation, new Quantity(new MeasuringUnit("deg", 180 / System.Math.PI, 2)) },
            { BuiltinQuantity.Dimensionless, new Quantity(new MeasuringUnit("", 1, 3)) },
            { BuiltinQuantity.EulerRotationDegreesZYX, new Quantity(new MeasuringUnit("deg", 180 / System.Math.PI, 2)) },
            { BuiltinQuantity.MassatLengthSquared, new Quantity(new MeasuringUnit("kg·m²", 1, 4)) }
        };

        private Quantity(MeasuringUnit unit)
        {
            ActiveMeasuringUnit = unit;
        }

        public static Quantity Angle
        {
            get { return builtin[BuiltinQuantity.Angle]; }
        }

        public static Quantity Length
        {
            get { return builtin[BuiltinQuantity.Length]; }
        }

        public static Quantity Time
        {
            get { return builtin[BuiltinQuantity.Time]; }
        }

        public MeasuringUnit ActiveMeasuringUnit { get; }

        public static Quantity GetBuiltinQuantity(BuiltinQuantity quantity)
        {
            Quantity result;
            if (!builtin.TryGetValue(quantity, out result))
            {
                throw new ArgumentOutOfRangeException(nameof(quantity));
            }
            return result;
        }
    }

    // A display unit: display value = SI value * factor.
    public class MeasuringUnit
    {
        private readonly double factor;
        private readonly int decimals;

        internal MeasuringUnit(string displayName, double factor, int decimals)
        {
            DisplayName = displayName;
            this.factor = factor;
            this.decimals = decimals;
        }

        public string DisplayName { get; }

        public double ConvertFromSI(double value)
        {
            return value * factor;
        }

        public double ConvertToSI(double value)
        {
            return value / factor;
        }

        public string ConvertFromSIToDisplayString(double value)
        {
            return ConvertFromSIToDisplayString(value, decimals);
        }

        public string ConvertFromSIToDisplayString(double value, int decimals)
        {
            return ConvertFromSI(value).ToString("F" + decimals, CultureInfo.CurrentCulture);
        }
    }

    public enum LogMessageSeverity
    {
        Information
    }

    public class LogMessage
    {
        public LogMessage(string text)
        {
            Text = text;
        }

        /// <summary>
        /// This stub drops the severity argument, while the SDK's LogMessage keeps it so that the
        /// host can show the message as information, warning or error.
        /// </summary>
        public LogMessage(string text, LogMessageSeverity severity)
            : this(text)
        {
        }

        public string Text { get; }
    }

    public static class Logger
    {
        internal static event Action<string> MessageAdded;

        public static void AddMessage(LogMessage message)
        {
            // This stub writes the text to the console, while the SDK's Logger shows the message
            // in the host's Output window.
            Console.WriteLine(message.Text);
            MessageAdded?.Invoke(message.Text);
        }
    }
}
