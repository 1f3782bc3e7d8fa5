/*
 * Holds a component's name and transform matrix in settable public properties. The parameterless
 * constructor allows empty creation, and the internal constructor fills both from a
 * GraphicComponent at construction time.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
    public class MechanismComponent
    {
        private string m_name;
        private Matrix4 m_transform;

        public MechanismComponent()
        {
        }
        internal MechanismComponent(GraphicComponent component)
        {
            m_name = component.Name;
            m_transform = component.Transform.Matrix;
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
