/*
 * Pairs a joint name with a transform matrix. The internal constructor copies both from a
 * CalibrationNode, keeping only the joint's name and not the JointNode itself.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
	public class Calibration
	{
		public Calibration()
		{
		}

		internal Calibration(CalibrationNode calibrationNode)
		{
			m_joint = calibrationNode.Joint.Name;
			m_transform = calibrationNode.Transform;
		}

		public Matrix4 Transform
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

		public string Joint
		{
			get
            {
                return m_joint;
            }
			set
            {
                m_joint = value;
            }
		}

		private Matrix4 m_transform;
		private string m_joint;
	}
}
