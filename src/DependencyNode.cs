/*
 * A tree node for one joint dependency. Its first child names the driven joint, and its last child
 * names the lead joint when one is set. It also stores the limit type, factor and function text
 * written by the editor's Dependency getter. IsValid checks a variable-type function through
 * MechanismBuilder and changes the node icon to show the result.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
    internal class DependencyNode : TreeNode
    {
        #region Private variables
        private LimitType m_dependencyType;
        #region Joint
        private JointNode m_joint;
        #endregion
        #region Lead Joint
        private JointNode m_leadJoint;
        #endregion

        private string m_function;
        private double m_factor;
        #endregion
        #region Constructors
        /// <summary>
        /// joint must not be null, because base(joint.Name) reads it. The Joint setter then adds
        /// the first child.
        /// </summary>
        internal DependencyNode(JointNode joint)
            : base(joint.Name)
        {
            Joint = joint;
            SetIcon();
        }
        public const string SpecificImageKey = "Joint";
        private void SetIcon()
        {
            ImageKey = SpecificImageKey;
            SelectedImageKey = ImageKey;
        }
        #endregion

        #region Properties
        internal double Factor
        {
            get
            {
                return m_factor;
            }
            set
            {
                m_factor = value;
            }
        }
        #region Joint
        internal JointNode Joint
        {
            get
            {
                return m_joint;
            }
            set
            {
                // Name and Text both take the joint's name, so the node is found and shown under
                // that name.
                Name = value.Name;
                Text = Name;

                // The first child is the joint entry only after a joint has been set, so the first
                // assignment just inserts.
                if (m_joint != null)
                {
                    FirstNode.Remove();
                }

                m_joint = value;
                // Inserting at index 0 keeps the joint entry first even after a lead joint child
                // was appended.
                Nodes.Insert(0, new JointNode(m_joint.Name));
            }
        }
        #endregion
        #region Dependency type
        internal LimitType DependencyType
        {
            get
            {
                return m_dependencyType;
            }
            set
            {
                m_dependencyType = value;
            }
        }
        #endregion
        #region Lead Joint
        internal JointNode LeadJoint
        {
            get
            {
                return m_leadJoint;
            }
            set
            {
                // LastNode is the lead joint entry because it is always appended after the joint
                // entry.
                if (m_leadJoint != null)
                {
                    LastNode.Remove();
                }

                m_leadJoint = value;

                if (m_leadJoint != null)
                {
                    Nodes.Add(new JointNode(string.Format(MechanismModelerResource.LEAD_JOINT, m_leadJoint.Name)));
                }
            }
        }
        #endregion
        internal string Function
        {
            get
            {
                return m_function;
            }
            set
            {
                m_function = value;
            }
        }
        /// <summary>
        /// Constant dependencies always pass. A failed check sets the error icon through the
        /// helper. A later success restores the joint icon only when the key is still NOK.
        /// </summary>
        internal bool IsValid(string[] jointNames, MechanismType mechanismType)
        {
            bool isValid = true;
            if (DependencyType == LimitType.Variable)
            {
                isValid = new MechanismBuilder(mechanismType).ValidateDependencyExpression(jointNames, Function);
            }

            if (!isValid)
            {
                MechanismModelerHelper.SetTreeNodeIcon(this, false);
                return false;
            }
            else if (ImageKey == "NOK")
            {
                SetIcon();
            }

            return true;
        }
        #endregion
    }
}
