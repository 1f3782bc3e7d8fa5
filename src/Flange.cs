using ABB.Robotics.Math;

namespace MechanismModeler
{
    /// <summary>
    /// Serializable record of a FrameNode. It stores the link by name and holds the tool load only
    /// for tool frames.
    /// </summary>
    public class Flange
    {
        #region Private variables
        private string m_name;
        private string m_link;
        private Matrix4 m_transform;
        private ToolData m_toolData;
        private bool m_isKinBaseFrame;
        #endregion
        #region Constructors
        /// <summary>
        /// Parameterless constructor for serializers. ToolData stays null until it is set.
        /// </summary>
        public Flange()
        {
        }

        internal Flange(FrameNode frameNode)
        {
            // set the data and make sure we avoid unassigned entries
            m_name = frameNode.Name;
            // A frame that has no link yet is stored with an empty link name.
            m_link = frameNode.Link != null ? frameNode.Link.Name : "";
            m_transform = frameNode.Transform;
            m_isKinBaseFrame = frameNode.IsKinematicBaseFrame;
            // Non-tool frames leave ToolData null, so readers must treat null as having no tool
            // load.
            if (frameNode.IsTool)
            {
                m_toolData = new ToolData(frameNode.Mass, frameNode.CenterOfGravity, frameNode.Inertia);
            }
        }
        #endregion
        #region Properties
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        public string Link
        {
            get
            {
                return m_link;
            }
            set
            {
                m_link = value;
            }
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
        /// <summary>
        /// Null for frames that are not tools.
        /// </summary>
        public ToolData ToolData
        {
            get
            {
                return m_toolData;
            }
            set
            {
                m_toolData = value;
            }
        }

        public bool IsKinematicBaseFrame
        {
            get
            {
                return m_isKinBaseFrame;
            }
            set
            {
                m_isKinBaseFrame = value;
            }
        }
        #endregion
    }
    #region Classes/Structs

	/// <summary>
	/// Store all the necessary data for a tool (robot flange).
	/// </summary>	
	public class ToolData
	{
		#region Private variables
		private double m_mass;
		private Vector3 m_centerOfGravity;
		private Vector3 m_Inertia;
		#endregion
		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>This is only used for XML serialization. Not recommended for other purposes.</remarks>
		public ToolData()
		{
		}

		/// <summary>
		/// Create a ToolData with the required parameters.
		/// </summary>
		/// <param name="mass">Mass of the robot tool.</param>
		/// <param name="centerOfGravity">Center of gravity.</param>
		/// <param name="inertia">Inertia.</param>
		internal ToolData(double mass, Vector3 centerOfGravity, Vector3 inertia)
		{
			m_mass = mass;
			m_centerOfGravity = centerOfGravity;
			m_Inertia = inertia;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Get or set the mass of the robot's end-of-arm tooling.
		/// </summary>
		public double Mass
		{
			get
			{
				return m_mass;
			}
			set
			{
				m_mass = value;
			}
		}
		/// <summary>
		/// The Inertia for the end-of-arm tooling.
		/// </summary>
		public Vector3 Inertia
		{
			get
			{
				return m_Inertia;
			}
			set
			{
				m_Inertia = value;
			}
		}
		/// <summary>
		/// The center of gravity of end-of-arm tooling.
		/// </summary>		
		public Vector3 CenterOfGravity
		{
			get
			{
				return m_centerOfGravity;
			}
			set
			{
				m_centerOfGravity = value;
			}
		}
		#endregion		
	}
	#endregion
}
