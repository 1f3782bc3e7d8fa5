/*
 * Represents one joint as a Windows Forms tree node whose own child nodes are display entries for
 * its links, kept at fixed positions: parent at 0, child at 1, crank at 2 and rocker at 3. Each
 * link setter stores the link, removes any earlier entry in its slot and inserts a new labelled
 * entry, so the fixed indices only line up when the lower slots are already filled. Crank and
 * rocker are kept only while the joint type is four-bar, and switching to another type strips
 * them. Limits, activity and the vectors are stored values and never change the tree.
 */
using System.Windows.Forms;
using ABB.Robotics.Math;

namespace MechanismModeler
{
    
    /// <summary>
    /// Custom tree view node to define joint node occurring in mechanism hierarchy
    /// </summary>
    internal class JointNode: TreeNode
    {
        /// <summary>
        /// Shared by the normal and selected image so the icon stays the same when the node is
        /// selected.
        /// </summary>
        public const string SpecificImageKey = "Joint";
        /// <summary>
        /// Slot positions inside Nodes; every setter and the type setter rely on these positions
        /// matching the order the entries were inserted.
        /// </summary>
        private const int parentIndex = 0;
        private const int childIndex = 1;
        private const int crankIndex = 2;
        private const int rockerIndex = 3;
        private LinkNode _parentLink;
        private LinkNode _childLink;
        private bool _isActive;
        private Vector3 _startVector;
        private Vector3 _endVector;
        private ModelerJointType _modelerJointType;
        private Limits _limit;
        private LinkNode _crankLink;
        private LinkNode _rockerLink;
        public Limits Limits
        {
            get { return _limit; }
            set { _limit = value; }
        }

        public LinkNode ChildLink
        {
            get { return _childLink; }
            set
            {
                //At any given point only one child can be selected
                if (_childLink != null)
                {
                    // Dropping the old entry before inserting keeps a single child entry and keeps
                    // the crank and rocker entries at indices 2 and 3.
                    Nodes.RemoveAt(childIndex);
                }
                _childLink = value;
                // The label comes from a formatted resource string, while the entry's Name is the
                // bare link name so it can be looked up by key.
                LinkNode node = new LinkNode(string.Format(MechanismModelerResource.CHILD, _childLink.Name));
                node.Name = _childLink.Name;
                Nodes.Insert(childIndex, node);

            }
        }

        public LinkNode ParentLink
        {
            get { return _parentLink; }
            set
            {
                // There can be one and only one parent of a joint
                if(_parentLink != null)
                {
                    Nodes.RemoveAt(parentIndex);
                }
                _parentLink = value;
                // Same replace-then-insert pattern as the child, at slot 0.
                LinkNode node = new LinkNode(string.Format(MechanismModelerResource.PARENT, _parentLink.Name));
                node.Name = _parentLink.Name;
                Nodes.Insert(parentIndex, node);
            }
        }

        public ModelerJointType ModelerJointType
        {
            get { return _modelerJointType; }
            set
            {
                if(_modelerJointType != value)
                {
                    _modelerJointType = value;
                }
                // This runs on every assignment of a non-four-bar type, not only on a change. The
                // rocker at 3 is removed before the crank at 2: removing index 2 first would shift
                // the rocker down to 2, and RemoveAt(3) would then miss it.
                if (_modelerJointType != ModelerJointType.FourBar)
                {
                    //if 4bar joint is removed 
                    if (_rockerLink !=null)
                    {
                        Nodes.RemoveAt(rockerIndex);
                        _rockerLink = null;
                    }
                    if (_crankLink !=null)
                    {
                        Nodes.RemoveAt(crankIndex);
                        _crankLink = null;
                    }

                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        public Vector3 EndVector
        {
            get
            {
                return _endVector;
            }
            set
            {
                _endVector = value;
            }
        }
        
        public Vector3 StartVector
        {
            get
            {
                return _startVector;
            }
            set
            {
                _startVector = value;
            }
        }

        /// <summary>
        /// The given name serves as both the displayed text and the node key.
        /// </summary>
        public JointNode(string name) : base(name)
        {
            Name = name;
            ImageKey = SpecificImageKey;
            SelectedImageKey = ImageKey;
        }

        public LinkNode CrankLink
        {
            get { return _crankLink; }
            set
            {
                //At any given point only one child can be selected
                if (_crankLink != null)
                {
                    Nodes.RemoveAt(crankIndex);
                }
                // The crank is kept, with its tree entry, only on a four-bar joint, so the type
                // must be set before the crank.
                if(ModelerJointType == ModelerJointType.FourBar)
                {
                    _crankLink = value;
                    LinkNode node = new LinkNode(string.Format(MechanismModelerResource.CRANK, _crankLink.Name));
                    node.Name = _crankLink.Name;
                    Nodes.Insert(crankIndex, node);
                }
                

            }
        }

        public LinkNode RockerLink
        {
            get { return _rockerLink; }
            set
            {
                //At any given point only one child can be selected
                if (_rockerLink != null)
                {
                    Nodes.RemoveAt(rockerIndex);
                }
                // As with the crank, the rocker is stored and shown only when the type is already
                // four-bar.
                if(ModelerJointType == ModelerJointType.FourBar)
                {
                    _rockerLink = value;
                    LinkNode node = new LinkNode(string.Format(MechanismModelerResource.ROCKER, _rockerLink.Name));
                    node.Name = _rockerLink.Name;
                    Nodes.Insert(rockerIndex, node);
                }
            }
        }

        /// <summary>
        /// These positions are settable only inside the assembly and are plain stored values with
        /// no tree entry.
        /// </summary>
        public Vector3 CrankChildPosition { get; internal set; }

        public Vector3 ParentRockerPosition { get; internal set; }

        public Vector3 RockerChildPosition { get; internal set; }
       
        /// <summary>
        /// Returns the key name, which matches the text given to the constructor unless Name is
        /// changed later.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
