// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// The host main window: command buttons, ribbon tab, station browser, graphics list, dock area and output pane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ABB.Robotics.RobotStudio.Environment
{
    internal class HostMainWindow : Form
    {
        readonly FlowLayoutPanel commandRow = new FlowLayoutPanel();
        readonly ComboBox ribbonTabBox = new ComboBox();
        readonly TreeView browser = new TreeView();
        readonly Panel workArea = new Panel();
        readonly ListBox graphicsList = new ListBox();
        readonly Label graphicsLabel = new Label();
        readonly TextBox output = new TextBox();
        readonly Dictionary<CommandBarButton, Button> commandButtons = new Dictionary<CommandBarButton, Button>();
        readonly Dictionary<DockStyle, Panel> dockSides = new Dictionary<DockStyle, Panel>();
        readonly Window browserWindow;
        bool syncingSelection;
        bool fillingTabs;

        internal HostMainWindow()
        {
            Text = "Host (stand-in)";
            Size = new Size(1280, 860);
            StartPosition = FormStartPosition.CenterScreen;

            commandRow.Dock = DockStyle.Top;
            commandRow.AutoSize = true;
            commandRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            commandRow.Padding = new Padding(4);
            var tabLabel = new Label { Text = "Ribbon tab:", AutoSize = true, Margin = new Padding(16, 8, 2, 0) };
            ribbonTabBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ribbonTabBox.Width = 130;
            ribbonTabBox.DropDown += (s, e) => FillRibbonTabs();
            ribbonTabBox.SelectedIndexChanged += RibbonTabBox_SelectedIndexChanged;
            commandRow.Controls.Add(tabLabel);
            commandRow.Controls.Add(ribbonTabBox);

            var browserPanel = new Panel { Dock = DockStyle.Left, Width = 260 };
            browser.Dock = DockStyle.Fill;
            browser.HideSelection = false;
            browser.AfterSelect += Browser_AfterSelect;
            browserPanel.Controls.Add(browser);
            browserPanel.Controls.Add(new Label { Text = "Station browser", Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft });
            var browserSplitter = new Splitter { Dock = DockStyle.Left };

            var outputPanel = new Panel { Dock = DockStyle.Bottom, Height = 140 };
            output.Multiline = true;
            output.ReadOnly = true;
            output.ScrollBars = ScrollBars.Vertical;
            output.Dock = DockStyle.Fill;
            outputPanel.Controls.Add(output);
            outputPanel.Controls.Add(new Label { Text = "Output", Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft });

            workArea.Dock = DockStyle.Fill;
            var graphicsView = new Panel { Dock = DockStyle.Fill, BackColor = Color.WhiteSmoke };
            graphicsList.Dock = DockStyle.Fill;
            graphicsList.IntegralHeight = false;
            graphicsLabel.Dock = DockStyle.Top;
            graphicsLabel.Height = 20;
            graphicsLabel.TextAlign = ContentAlignment.MiddleLeft;
            graphicsView.Controls.Add(graphicsList);
            graphicsView.Controls.Add(graphicsLabel);
            workArea.Controls.Add(graphicsView);

            // Docking goes from the last added control to the first, so the fill area comes first.
            Controls.Add(workArea);
            Controls.Add(browserSplitter);
            Controls.Add(browserPanel);
            Controls.Add(outputPanel);
            Controls.Add(commandRow);

            browserWindow = new Window("ObjectBrowser", browser, "Station browser");
            UIEnvironment.WindowList.Add(browserWindow);

            foreach (CommandBarButton command in CommandBarButton.All)
            {
                AddCommandButton(command);
            }

            CommandBarButton.Created += CommandBarButton_Created;
            CommandBarButton.Executed += Refresh_Commands;
            // The command states are also asked again when the program is idle,
            // since an add-in's own controls can change them without any host event.
            Application.Idle += Refresh_Commands;
            ABB.Robotics.RobotStudio.Environment.Selection.SelectedObjects.Changed += Selection_Changed;
            Project.ActiveProjectChanged += Project_ActiveProjectChanged;
            ProjectObject.ProjectObjectChanged += ProjectObject_ProjectObjectChanged;
            Logger.MessageAdded += Logger_MessageAdded;
            UIEnvironment.ActiveRibbonTabChanged += UIEnvironment_ActiveRibbonTabChanged;
            // As a host does with an add-in's unhandled exception: report it and keep running.
            Application.ThreadException += Application_ThreadException;
            GraphicControl.ActiveGraphicControl.TemporaryGraphics.Changed += Graphics_Changed;
            GraphicControl.ActiveGraphicControl.Picker.SelectionModeChanged += Graphics_Changed;

            FillRibbonTabs();
            RefreshBrowser();
            RefreshCommands();
            RefreshGraphics();
        }

        /// <summary>Shows a side panel only while one of its tool windows is visible.</summary>
        internal static void UpdateDockSide(Control side)
        {
            if (side == null || side.IsDisposed)
            {
                return;
            }
            bool anyVisible = false;
            foreach (Control container in side.Controls)
            {
                var window = container.Tag as Window;
                var toolWindow = window as ToolWindow;
                if (window != null && !window.IsClosed && (toolWindow == null || toolWindow.Visible))
                {
                    anyVisible = true;
                }
            }
            side.Visible = anyVisible;
            if (side.Parent != null)
            {
                foreach (Control control in side.Parent.Controls)
                {
                    if (control is Splitter && control.Tag == side)
                    {
                        control.Visible = anyVisible;
                    }
                }
            }
        }

        /// <summary>Puts the window's control, under a caption, into the side panel for that side.</summary>
        internal void DockWindow(Window window, DockStyle side)
        {
            if (side != DockStyle.Left && side != DockStyle.Top && side != DockStyle.Bottom)
            {
                side = DockStyle.Right;
            }
            Panel sidePanel;
            if (!dockSides.TryGetValue(side, out sidePanel) || sidePanel.IsDisposed)
            {
                sidePanel = new Panel { Dock = side, Visible = false };
                if (side == DockStyle.Left || side == DockStyle.Right)
                {
                    sidePanel.Width = 320;
                }
                else
                {
                    sidePanel.Height = 240;
                }
                var splitter = new Splitter { Dock = side, Tag = sidePanel, Visible = false };
                workArea.Controls.Add(splitter);
                workArea.Controls.Add(sidePanel);
                dockSides[side] = sidePanel;
            }

            var container = new Panel { Dock = DockStyle.Fill, Visible = !(window is ToolWindow), Tag = window };
            Control control = window.HostedControl;
            if (control != null)
            {
                if (side == DockStyle.Left || side == DockStyle.Right)
                {
                    sidePanel.Width = System.Math.Max(sidePanel.Width, control.Width + 8);
                    sidePanel.Height = workArea.ClientSize.Height;
                }
                else
                {
                    sidePanel.Height = System.Math.Max(sidePanel.Height, control.Height + 28);
                    sidePanel.Width = workArea.ClientSize.Width;
                }
                // The hidden panels are not laid out yet: giving them their final size first keeps an
                // anchored control from being squeezed below its own layout on the way.
                container.Size = sidePanel.ClientSize;
                control.Dock = DockStyle.Fill;
                container.Controls.Add(control);
            }
            container.Controls.Add(new Label
            {
                Text = window.Caption,
                Dock = DockStyle.Top,
                Height = 22,
                TextAlign = ContentAlignment.MiddleLeft,
                BackColor = SystemColors.ActiveCaption,
                ForeColor = SystemColors.ActiveCaptionText
            });
            sidePanel.Controls.Add(container);
            container.BringToFront();
            window.DockContainer = container;
            UpdateDockSide(sidePanel);
        }

        internal void AppendOutput(string text)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AppendOutput), text);
                return;
            }
            output.AppendText(text + System.Environment.NewLine);
        }

        void CommandBarButton_Created(object sender, EventArgs e)
        {
            AddCommandButton((CommandBarButton)sender);
            RefreshCommands();
        }

        void AddCommandButton(CommandBarButton command)
        {
            if (commandButtons.ContainsKey(command))
            {
                return;
            }
            var button = new Button { Text = command.Caption, AutoSize = true, Margin = new Padding(2) };
            button.Click += (s, e) => command.Execute();
            commandButtons.Add(command, button);
            commandRow.Controls.Add(button);
            commandRow.Controls.SetChildIndex(button, commandButtons.Count - 1);
        }

        /// <summary>Asks every command whether it is enabled and shows the answer on its button.</summary>
        void RefreshCommands()
        {
            foreach (KeyValuePair<CommandBarButton, Button> pair in commandButtons)
            {
                pair.Key.UpdateUI();
                if (!pair.Value.IsDisposed && pair.Value.Enabled != pair.Key.Enabled)
                {
                    pair.Value.Enabled = pair.Key.Enabled;
                }
            }
        }

        void Refresh_Commands(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                RefreshCommands();
            }
        }

        void Selection_Changed(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (!syncingSelection)
            {
                ShowSelectionInBrowser();
            }
            RefreshCommands();
        }

        void Project_ActiveProjectChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            RefreshBrowser();
            RefreshCommands();
        }

        void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            RefreshBrowser();
            RefreshCommands();
        }

        void Logger_MessageAdded(string text)
        {
            AppendOutput(text);
        }

        void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            AppendOutput("Error: " + e.Exception.GetType().Name + ": " + e.Exception.Message.Replace(System.Environment.NewLine, " "));
        }

        void UIEnvironment_ActiveRibbonTabChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                FillRibbonTabs();
            }
        }

        void FillRibbonTabs()
        {
            fillingTabs = true;
            ribbonTabBox.Items.Clear();
            foreach (RibbonTab tab in UIEnvironment.RibbonTabs.All)
            {
                ribbonTabBox.Items.Add(tab);
            }
            ribbonTabBox.SelectedItem = UIEnvironment.ActiveRibbonTab;
            fillingTabs = false;
        }

        void RibbonTabBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tab = ribbonTabBox.SelectedItem as RibbonTab;
            if (!fillingTabs && tab != null)
            {
                UIEnvironment.ActiveRibbonTab = tab;
            }
        }

        void Graphics_Changed(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                RefreshGraphics();
            }
        }

        void RefreshGraphics()
        {
            GraphicControl graphics = GraphicControl.ActiveGraphicControl;
            graphicsLabel.Text = string.Format("Graphics (floor {0} x {1} m, selection mode {2}): temporary graphics",
                graphics.FloorSize.Width, graphics.FloorSize.Height, graphics.Picker.SelectionMode);
            graphicsList.BeginUpdate();
            graphicsList.Items.Clear();
            foreach (TemporaryGraphic graphic in graphics.TemporaryGraphics.Items)
            {
                graphicsList.Items.Add(graphic.Description);
            }
            graphicsList.EndUpdate();
        }

        /// <summary>Rebuilds the station tree: components (groups and mechanisms with their members) and targets.</summary>
        void RefreshBrowser()
        {
            syncingSelection = true;
            browser.BeginUpdate();
            browser.Nodes.Clear();
            Station station = Station.ActiveStation;
            if (station != null)
            {
                TreeNode root = browser.Nodes.Add(station.Name);
                root.Tag = station;
                foreach (GraphicComponent component in station.GraphicComponents)
                {
                    AddComponentNode(root.Nodes, component);
                }
                if (station.Targets.Count > 0)
                {
                    TreeNode targets = root.Nodes.Add("Targets and frames");
                    foreach (ProjectObject target in station.Targets)
                    {
                        TreeNode node = targets.Nodes.Add(target.Name);
                        node.Tag = target;
                    }
                }
                root.ExpandAll();
            }
            browser.EndUpdate();
            syncingSelection = false;
            ShowSelectionInBrowser();
        }

        static void AddComponentNode(TreeNodeCollection nodes, GraphicComponent component)
        {
            TreeNode node = nodes.Add(component.Name);
            node.Tag = component;
            var group = component as GraphicComponentGroup;
            if (group != null)
            {
                foreach (GraphicComponent member in group.GraphicComponents)
                {
                    AddComponentNode(node.Nodes, member);
                }
            }
            var mechanism = component as Mechanism;
            if (mechanism != null)
            {
                int index = 0;
                foreach (GraphicComponent link in mechanism.GraphicComponents)
                {
                    AddComponentNode(node.Nodes, link);
                    if (index < mechanism.LinkNames.Count)
                    {
                        TreeNode linkNode = node.Nodes[node.Nodes.Count - 1];
                        linkNode.Text = mechanism.LinkNames[index] + ": " + linkNode.Text;
                    }
                    index++;
                }
            }
        }

        void ShowSelectionInBrowser()
        {
            SelectedObjectCollection selection = ABB.Robotics.RobotStudio.Environment.Selection.SelectedObjects;
            object selected = selection.Count == 1 ? selection[0] : null;
            TreeNode node = selected == null ? null : FindNode(browser.Nodes, selected);
            if (browser.SelectedNode == node)
            {
                return;
            }
            syncingSelection = true;
            browser.SelectedNode = node;
            syncingSelection = false;
        }

        static TreeNode FindNode(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tag)
                {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        void Browser_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (syncingSelection)
            {
                return;
            }
            syncingSelection = true;
            SelectedObjectCollection selection = ABB.Robotics.RobotStudio.Environment.Selection.SelectedObjects;
            selection.Clear();
            var item = e.Node == null ? null : e.Node.Tag as ProjectObject;
            if (item != null)
            {
                selection.Add(item);
            }
            syncingSelection = false;
            RefreshCommands();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CommandBarButton.Created -= CommandBarButton_Created;
                CommandBarButton.Executed -= Refresh_Commands;
                Application.Idle -= Refresh_Commands;
                ABB.Robotics.RobotStudio.Environment.Selection.SelectedObjects.Changed -= Selection_Changed;
                Project.ActiveProjectChanged -= Project_ActiveProjectChanged;
                ProjectObject.ProjectObjectChanged -= ProjectObject_ProjectObjectChanged;
                Logger.MessageAdded -= Logger_MessageAdded;
                UIEnvironment.ActiveRibbonTabChanged -= UIEnvironment_ActiveRibbonTabChanged;
                Application.ThreadException -= Application_ThreadException;
                GraphicControl.ActiveGraphicControl.TemporaryGraphics.Changed -= Graphics_Changed;
                GraphicControl.ActiveGraphicControl.Picker.SelectionModeChanged -= Graphics_Changed;
                UIEnvironment.WindowList.Remove(browserWindow);
            }
            base.Dispose(disposing);
        }
    }
}
