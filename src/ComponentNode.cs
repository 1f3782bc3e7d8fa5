/*
 * Wraps a GraphicComponent as a tree node. The node's name, text and tooltip follow the
 * component's name, and its icon uses the shared "Component" image key.
 */
using ABB.Robotics.RobotStudio.Stations;
using System.Windows.Forms;

namespace MechanismModeler
{
    internal class ComponentNode : TreeNode
    {
        internal static string SpecificImageKey = "Component";

        private GraphicComponent m_component;

        internal ComponentNode(GraphicComponent component)
            : base(component.Name)
        {
            Component = component;
            ImageKey = SpecificImageKey;
            SelectedImageKey = ImageKey;
        }

        internal GraphicComponent Component
        {
            get { return m_component; }
            // The setter copies the name into Name, Text and ToolTipText only at the moment of
            // assignment, so a later rename of the component shows only after it is assigned
            // again.
            set 
            { 
                m_component = value;
                Name = value.Name;
                Text = Name;
                ToolTipText = Name;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
