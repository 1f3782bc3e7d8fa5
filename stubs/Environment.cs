// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// Commands, ribbon tabs and windows of the host's user interface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ABB.Robotics.RobotStudio.Environment
{
    public delegate void UpdateCommandUIEventHandler(object sender, UpdateCommandUIEventArgs e);

    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);

    public class UpdateCommandUIEventArgs : EventArgs
    {
        internal UpdateCommandUIEventArgs(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; set; }
    }

    public class ExecuteCommandEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A command of the host. The host start creates one button per id; add-ins look them up with
    /// FromID and hook UpdateCommandUI (to enable it) and ExecuteCommand (to run it).
    /// </summary>
    public class CommandBarButton
    {
        static readonly List<CommandBarButton> buttons = new List<CommandBarButton>();

        bool enabled = true;

        public CommandBarButton(string id, string caption)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A command needs an id.", "id");
            }
            if (FromID(id) != null)
            {
                throw new ArgumentException("A command with the id '" + id + "' already exists.", "id");
            }
            Id = id;
            Caption = caption;
            buttons.Add(this);
            if (Created != null)
            {
                Created(this, EventArgs.Empty);
            }
        }

        public event UpdateCommandUIEventHandler UpdateCommandUI;

        public event ExecuteCommandEventHandler ExecuteCommand;

        /// <summary>Raised after a button was created; the main window adds it to its row.</summary>
        internal static event EventHandler Created;

        /// <summary>Raised after any button executed; the main window refreshes its row.</summary>
        internal static event EventHandler Executed;

        internal static IList<CommandBarButton> All
        {
            get { return buttons.AsReadOnly(); }
        }

        internal string Id { get; private set; }

        public string Caption { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
        }

        /// <summary>Returns the button with the given id, or null when the host has none.</summary>
        public static CommandBarButton FromID(string id)
        {
            return buttons.Find(b => b.Id == id);
        }

        /// <summary>
        /// Asks the handlers whether the command is enabled. The question starts from the current
        /// state, so a handler that sets nothing keeps it.
        /// </summary>
        public void UpdateUI()
        {
            var args = new UpdateCommandUIEventArgs(enabled);
            if (UpdateCommandUI != null)
            {
                UpdateCommandUI(this, args);
            }
            enabled = args.Enabled;
        }

        /// <summary>Runs the command, as a click on its button does.</summary>
        public void Execute()
        {
            if (ExecuteCommand != null)
            {
                ExecuteCommand(this, new ExecuteCommandEventArgs());
            }
            if (Executed != null)
            {
                Executed(this, EventArgs.Empty);
            }
        }
    }

    public class RibbonTab
    {
        internal RibbonTab(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public string Name
        {
            get { return Id; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class RibbonTabCollection
    {
        readonly List<RibbonTab> tabs = new List<RibbonTab>();

        internal RibbonTabCollection()
        {
        }

        /// <summary>Returns the tab with the given id, creating it the first time it is asked for.</summary>
        public RibbonTab this[string id]
        {
            get
            {
                RibbonTab tab = tabs.Find(t => t.Id == id);
                if (tab == null)
                {
                    tab = new RibbonTab(id);
                    tabs.Add(tab);
                }
                return tab;
            }
        }

        /// <summary>The tabs asked for so far, "Home" first.</summary>
        internal IList<RibbonTab> All
        {
            get { return tabs.AsReadOnly(); }
        }
    }

    /// <summary>The open windows of the host, found by id.</summary>
    public class WindowCollection : IEnumerable<Window>
    {
        readonly List<Window> windows = new List<Window>();

        internal WindowCollection()
        {
        }

        /// <summary>Returns the open window with the given id, or null when none is open.</summary>
        public Window this[string id]
        {
            get { return windows.Find(w => w.Id == id); }
        }

        /// <summary>
        /// Puts the window's control into the main window's dock area at the given side, registers
        /// the window and shows it.
        /// </summary>
        public void AddDocked(Window window, DockStyle dockStyle)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            if (windows.Contains(window))
            {
                return;
            }
            UIEnvironment.Host.DockWindow(window, dockStyle);
            windows.Add(window);
            var toolWindow = window as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.Visible = true;
            }
        }

        internal void Add(Window window)
        {
            if (!windows.Contains(window))
            {
                windows.Add(window);
            }
        }

        internal void Remove(Window window)
        {
            windows.Remove(window);
        }

        public IEnumerator<Window> GetEnumerator()
        {
            return windows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A window of the host, such as the station browser or a docked tool window.</summary>
    public class Window
    {
        static Window activeWindow;

        bool closed;

        internal Window(object id, Control control, string caption)
        {
            Id = id == null ? null : id.ToString();
            HostedControl = control;
            Caption = caption;
        }

        public static Window ActiveWindow
        {
            get { return activeWindow; }
            set
            {
                activeWindow = value;
                if (value != null && value.HostedControl != null && !value.HostedControl.IsDisposed)
                {
                    value.HostedControl.Focus();
                }
            }
        }

        public string Id { get; private set; }

        public string Caption { get; private set; }

        internal Control HostedControl { get; private set; }

        /// <summary>The panel of the main window that holds the control, once docked.</summary>
        internal Control DockContainer { get; set; }

        internal bool IsClosed
        {
            get { return closed; }
        }

        /// <summary>
        /// Removes the window from the host, raises Closed and disposes its control, as the host
        /// does with a closed tool window. The stand-in never refuses, so it returns true.
        /// </summary>
        public bool Close()
        {
            if (closed)
            {
                return true;
            }
            closed = true;
            UIEnvironment.WindowList.Remove(this);
            if (activeWindow == this)
            {
                activeWindow = null;
            }
            OnClosed();
            if (HostedControl != null)
            {
                HostedControl.Dispose();
            }
            if (DockContainer != null)
            {
                Control side = DockContainer.Parent;
                DockContainer.Dispose();
                DockContainer = null;
                HostMainWindow.UpdateDockSide(side);
            }
            return true;
        }

        internal virtual void OnClosed()
        {
        }
    }

    /// <summary>
    /// A window docked in the main window. It is shown or hidden when the active ribbon tab
    /// changes, according to its tab visibility.
    /// </summary>
    public class ToolWindow : Window
    {
        readonly Dictionary<string, bool> tabVisibility = new Dictionary<string, bool>();
        bool defaultTabVisibility = true;
        bool visible;

        public ToolWindow(object id, Control control, string caption)
            : base(id, control, caption)
        {
        }

        public event EventHandler Closed;

        public event EventHandler VisibleChanged;

        public Control Control
        {
            get { return HostedControl; }
        }

        public bool DefaultTabVisibility
        {
            set { defaultTabVisibility = value; }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            internal set
            {
                if (visible == value)
                {
                    return;
                }
                visible = value;
                if (DockContainer != null)
                {
                    DockContainer.Visible = value;
                    HostMainWindow.UpdateDockSide(DockContainer.Parent);
                }
                if (VisibleChanged != null)
                {
                    VisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        public void SetTabVisibility(string tabId, bool visible)
        {
            tabVisibility[tabId] = visible;
        }

        internal bool IsVisibleOnTab(string tabId)
        {
            bool result;
            return tabVisibility.TryGetValue(tabId, out result) ? result : defaultTabVisibility;
        }

        internal override void OnClosed()
        {
            visible = false;
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The host's user interface: main window, ribbon tabs and windows.</summary>
    public static class UIEnvironment
    {
        static readonly RibbonTabCollection ribbonTabs = new RibbonTabCollection();
        static readonly WindowCollection windows = new WindowCollection();
        static HostMainWindow host;
        static RibbonTab activeRibbonTab = ribbonTabs["Home"];

        /// <summary>Raised when the active ribbon tab changes.</summary>
        internal static event EventHandler ActiveRibbonTabChanged;

        /// <summary>The host main window; it is created the first time it is needed.</summary>
        public static Form MainWindow
        {
            get { return Host; }
        }

        internal static HostMainWindow Host
        {
            get
            {
                CreateHostIfNeeded();
                return host;
            }
        }

        /// <summary>
        /// The active ribbon tab ("Home" at start). Changing it shows or hides each docked tool
        /// window according to its tab visibility.
        /// </summary>
        public static RibbonTab ActiveRibbonTab
        {
            get
            {
                return activeRibbonTab;
            }
            set
            {
                if (value == null || value == activeRibbonTab)
                {
                    return;
                }
                activeRibbonTab = value;
                var all = new List<Window>(windows);
                foreach (Window window in all)
                {
                    var toolWindow = window as ToolWindow;
                    if (toolWindow != null && !toolWindow.IsClosed)
                    {
                        toolWindow.Visible = toolWindow.IsVisibleOnTab(value.Id);
                    }
                }
                if (ActiveRibbonTabChanged != null)
                {
                    ActiveRibbonTabChanged(null, EventArgs.Empty);
                }
            }
        }

        public static RibbonTabCollection RibbonTabs
        {
            get { return ribbonTabs; }
        }

        /// <summary>The open windows. The main window (with its station browser) exists from then on.</summary>
        public static WindowCollection Windows
        {
            get
            {
                CreateHostIfNeeded();
                return windows;
            }
        }

        /// <summary>The collection itself, without creating the main window.</summary>
        internal static WindowCollection WindowList
        {
            get { return windows; }
        }

        static void CreateHostIfNeeded()
        {
            if (host == null || host.IsDisposed)
            {
                host = new HostMainWindow();
            }
        }
    }
}
