// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ABB.Robotics.RobotStudio.Environment
{
    // The one selection of the host; ABB.Robotics.RobotStudio.Selection.SelectedObjects uses it too.
    public static class Selection
    {
        public static SelectedObjectCollection SelectedObjects { get; } = new SelectedObjectCollection();
    }

    public class SelectedObjectCollection : IEnumerable<ProjectObject>
    {
        private readonly List<ProjectObject> items = new List<ProjectObject>();

        internal SelectedObjectCollection()
        {
        }

        internal event EventHandler Changed;

        public int Count
        {
            get { return items.Count; }
        }

        public ProjectObject this[int index]
        {
            get { return items[index]; }
        }

        public void Clear()
        {
            if (items.Count > 0)
            {
                items.Clear();
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Add(ProjectObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (!items.Contains(item))
            {
                items.Add(item);
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerator<ProjectObject> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace ABB.Robotics.RobotStudio.Selection
{
    public static class SelectedObjects
    {
        private static global::ABB.Robotics.RobotStudio.Environment.SelectedObjectCollection Shared
        {
            get { return global::ABB.Robotics.RobotStudio.Environment.Selection.SelectedObjects; }
        }

        public static ProjectObject SingleSelectedObject
        {
            get { return Shared.Count == 1 ? Shared[0] : null; }
        }

        public static void Clear()
        {
            Shared.Clear();
        }

        public static void Add(ProjectObject item)
        {
            Shared.Add(item);
        }
    }
}
