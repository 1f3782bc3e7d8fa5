/*
 * A tree node for a frame, holding its transform, the link it hangs from, tool mass properties and
 * a kinematic base frame flag. Setting Mass, Inertia or CenterOfGravity marks the frame as a tool.
 * IsValidToolFrame checks that flag and the RAPID name rule, and it changes the icon to show the
 * result. Flange's internal constructor reads these properties to build its plain copy.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;


namespace MechanismModeler
{
    internal class FrameNode : TreeNode
    {
        #region Private variables
        private LinkNode m_link;
        private Matrix4 m_transform;
        private double m_mass;
        private Vector3 m_centerOfGravity;
        private Vector3 m_Inertia;
        private bool m_isTool;
        private bool m_isKinematicBaseFrame;
        /// <summary>
        /// Starts at identity and has no setter, so AxesOfMoment always returns the identity
        /// rotation.
        /// </summary>
        private Quaternion m_axesOfMoment = Quaternion.Identity;
        #endregion
        #region Constructors
        internal FrameNode(string name) : base(name)
        {
            // The base constructor sets Text, and Name is set too. That makes lookups by key and
            // ToString, which returns Name, use the given name.
            Name = name;            
            ImageKey = SpecificImageKey;
            SelectedImageKey = ImageKey;
        }
        #endregion
        #region Properties
        #region IsTool
        internal bool IsTool
        {
            get
            {
                return m_isTool;
            }
            set
            {
                m_isTool = value;
            }
        }
        #endregion
        #region Mass
        internal double Mass
        {
            get
            {
                return m_mass;
            }
            set
            {
                m_mass = value;
                // Any assignment marks the frame a tool, even a mass of 0. Only the IsTool setter
                // can clear the flag again.
                m_isTool = true;
            }
        }
        #endregion
        #region Inertia
        internal Vector3 Inertia
        {
            get
            {
                return m_Inertia;
            }
            set
            {
                m_Inertia = value;
                m_isTool = true;
            }
        }
        #endregion
        #region AxesOfMoment
        internal Quaternion AxesOfMoment
        {
            get
            {
                return m_axesOfMoment;
            }
        }
        #endregion
        #region Center of gravity
        internal Vector3 CenterOfGravity
        {
            get
            {
                return m_centerOfGravity;
            }
            set
            {
                m_centerOfGravity = value;
                m_isTool = true;
            }
        }
        #endregion
        internal LinkNode Link
        {
            get
            {
                return m_link;
            }
            // Clears all children and adds one entry for the link, so the frame only ever shows
            // its current link. value must not be null, because value.Name is read.
            set
            {
                m_link = value;
                Nodes.Clear();
                var linkNode = new LinkNode(value.Name);
                // The child's Name is copied from its Text, so it can be found by the link name as
                // its key.
                linkNode.Name = linkNode.Text;
                Nodes.Add(linkNode);
            }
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
        #endregion
        #region Methods
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Fails for a frame that is not a tool, as well as for a name that RsTask.IsValidRapidName
        /// rejects. Reading this property changes the icon: the normal key returns only when the
        /// current key is NOK.
        /// </summary>
        internal bool IsValidToolFrame
        {
            get
            {
                if (!IsTool || !RsTask.IsValidRapidName(Name))
                {                    
                    MechanismModelerHelper.SetTreeNodeIcon(this, false);
                    return false;
                }
                else if(ImageKey == "NOK")
                {
                    ImageKey = SpecificImageKey;
                    SelectedImageKey = ImageKey;
                }
                return true;
            }
        }

        internal bool IsKinematicBaseFrame
        {
            get
            {
                return m_isKinematicBaseFrame;
            }
            set
            {
                m_isKinematicBaseFrame = value;
            }
        }
        #endregion

        /// <summary>
        /// Static but not readonly. The constructor and IsValidToolFrame both use it as the normal
        /// icon key.
        /// </summary>
        internal static string SpecificImageKey = "Frame";
    }
}
