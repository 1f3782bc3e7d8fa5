/*
 * Holds a part's name and transform matrix in settable public properties. The parameterless
 * constructor allows empty creation, and the internal one fills both values from a RobotStudio
 * Part at construction time.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
    public class MechanismPart
    {
        private string m_name;
        private Matrix4 m_transform;

        public MechanismPart()
        {
        }
        internal MechanismPart(Part part)
        {
            m_name = part.Name;
            m_transform = part.Transform.Matrix;
        }
        public string Name
        {
            set { m_name = value; }
            get { return m_name; }
        }

        public Matrix4 Transform
        {
            set { m_transform = value; }
            get { return m_transform; }
        }
    }
}
