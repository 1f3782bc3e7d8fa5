/*
 * Represents one joint's calibration as a tree node that carries a transform. Setting Joint
 * renames the node to the joint's name and rebuilds its children.
 */
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
	internal class CalibrationNode : TreeNode
	{
		internal CalibrationNode(JointNode joint)
			: base(joint.Name)
		{
			Joint = joint;
			
			ImageKey = SpecificImageKey;
			SelectedImageKey = ImageKey;
		}

		internal Matrix4 Transform
		{
			get
            {
                return m_transform;
            }
			set
            {
                m_transform = value;
            }
		}

		internal JointNode Joint
		{
			get
            {
                return m_joint;
            }
			set
			{
				m_joint = value;
				Name = m_joint.Name;
				Text = m_joint.Name;
				// Clearing first leaves exactly one child JointNode after each assignment, so
				// changing the joint never adds extra children.
				Nodes.Clear();
				Nodes.Add(new JointNode(m_joint.Name));
			}
		}

		internal const string SpecificImageKey = "Joint";

		private Matrix4 m_transform;
		private JointNode m_joint;
	}
}
