using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using System.Xml.Serialization;

namespace MechanismModeler
{
    /// <summary>
    /// Joint Structure where end vector of New Mechanism will be stored
    /// a Joint is defined by its joint name, joint type, its childlink and parent link, 
    /// IsActive flag : Defines if the joint is active [True] or Passive [False]
    /// StartVector and End Vector are the co-ordinates of the joint
    /// Limits are the Joint limits if the joint is Prismatic.
    /// </summary>
    public class Joint
    {
        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer, which also requires every
        /// serialized property to have a public setter.
        /// </summary>
        public Joint()
        {
        }

        /// <summary>
        /// Links are kept only by name, as plain strings.
        /// </summary>
        internal Joint(string name, string parentLink, string childLink, JointType jointType, bool isActive, Vector3 startVector,Vector3 endVector, Limits limits)
        {
            Name = name;
            ParentLink = parentLink;
            ChildLink = childLink;
            JointType = jointType;
            IsActive = isActive;
            StartVector = startVector;
            EndVector = endVector;
            Limit = limits;
        }

        public string Name { get; set; }

        public string ChildLink { get; set; }

        public string ParentLink { get; set; }

        public JointType JointType { get; set; }

        public bool IsActive { get; set; }

        public Vector3 EndVector { get; set; }
        
        public Vector3 StartVector { get; set; }

        public Limits Limit { get; set; }

    }


    /// <summary>
    /// Unlike Joint, this holds separate pivot positions for the crank and rocker plus an axis,
    /// instead of a start and end vector.
    /// </summary>
    public class FourBarJoint
    {
        public string Name { get; set; }

        public string ChildLink { get; set; }

        public string ParentLink { get; set; }

        public string CrankLink { get; set; }

        public string RockerLink { get; set; }

        public bool IsActive { get; set; }

        public Vector3 ParentCrankPosition { get; set; }

        public Vector3 CrankChildPosition { get; set; }

        public Vector3 ParentRockerPosition { get; set; }

        public Vector3 RockerChildPosition { get; set; }

        public Vector3 Axis { get; set; }

        public Limits Limit { get; set; }


    }

    /// <summary>
    /// Limits are defined of following types -
    /// LimitType : inifinite,finite,variable.
    /// inifinite - joint does not have any limit
    /// finite - joint has given finite stroke length
    /// variable - variable limits for joint
    /// </summary>
    public class Limits
    {
        double m_max;
        double m_min;
        LimitType m_limitType;
        double[] m_points;

        public Limits()
        {
        }

        /// <summary>
        /// Incase of variable limits the points are the array elements.
        /// </summary>
        public double[] Points
        {
            get
            {
                return m_points;
            }
            // A null assignment still switches the type to Variable.
            set
            {
                m_points = value;
                m_limitType = LimitType.Variable;
            }
        }

        /// <summary>
        /// Defines LimitType
        /// </summary>
        public LimitType LimitType
        {
            get
            {
                return m_limitType;
            }
            set
            {
                m_limitType = value;
            }
        }

        /// <summary>
        /// Defines Minimum Value of Joint Stroke
        /// </summary>
        public double Min
        {
            get
            {
                return m_min; ;
            }
            // No check that Min is not above Max.
            set
            {
                m_min = value;
            }
        }

        /// <summary>
        /// Defines Maximum Value of Joint Stroke
        /// </summary>
        public double Max
        {
            get
            {
                return m_max;
            }
            set
            {
                m_max = value;
            }
        }
    }

}
