/*
 * Holds one joint dependency as plain values: a name, a limit type, the lead joint's name, a
 * factor and a function text. The internal constructor copies these out of a DependencyNode tree
 * node and reduces the lead joint node to its name. The parameterless constructor leaves every
 * field at its default, so the strings stay null until a property is set.
 */
namespace MechanismModeler
{
    public class Dependency
    {
        #region Private variables
        private string m_name;
        private LimitType m_type;
        private string m_leadJoint;
        private double m_factor;
        private string m_function;
        #endregion
        #region Constructors
        internal Dependency(DependencyNode dependencyNode)
        {
            // set the data and make sure we avoid unassigned entries
            m_name = dependencyNode.Name;
            m_type = dependencyNode.DependencyType;
            // A dependency without a lead joint, which the editor builds in formula mode, stores
            // an empty string here rather than null.
            m_leadJoint = dependencyNode.LeadJoint != null ? dependencyNode.LeadJoint.Name : string.Empty;
            // A null function also becomes an empty string, so objects built from a node never
            // return null from Function.
            m_function = dependencyNode.Function ?? string.Empty;
            m_factor = dependencyNode.Factor;
        }

        public Dependency()
        {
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
        public double Factor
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
        public LimitType DependencyType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
        public string LeadJoint
        {
            get
            {
                return m_leadJoint;
            }
            set
            {
                m_leadJoint = value;
            }
        }
        public string Function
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
        #endregion
    }
}
