/*
 * NewTool gathers tool settings: name, optional part name, load data and a TCP list. ConstructTool
 * turns them into a tool mechanism in the active station inside one undo step. With no part name
 * it builds a cylinder, sphere and cone shape that points at the highest TCP. With a part name it
 * uses the station part or group of that name as the link. Each TCP becomes tool data on that
 * link, and the compiled mechanism is then added, selected and logged. MyTCP is the name, position
 * and orientation record the list holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations.Forms;
using MechanismModeler;

namespace MechanismModeler
{
    public class NewTool
    {
        public string ToolName
        {
            get
            {
                return m_toolName;
            }
            set
            {
                m_toolName = value;
            }
        }

        public string UsePart
        {
            get
            {
                return m_usePart;
            }
            set
            {
                m_usePart = value;
            }
        }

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

        public Vector3 CenterOfGravity
        {
            get
            {
                return m_vecCenterOfGravity;
            }
            set
            {
                m_vecCenterOfGravity = value;
            }
        }
        /// <summary>
        /// Reads/Writes axes of moment
        /// </summary>
        /// <value>
        /// The axes of moment.
        /// </value>
        public Quaternion AxesOfMoment { get {return m_AxesOfMoment;} set {m_AxesOfMoment= value;} }


        public Vector3 Inertia
        {
            get
            {
                return m_vecInertia;
            }
            set
            {
                m_vecInertia = value;
            }
        }

        /// <summary>
        /// There is no setter, so every read returns the same list instance, and TCPs are added
        /// through this reference.
        /// </summary>
        public List<MyTCP> TcpList
        {
            get
            {
                return m_tcpList;
            }
        }

        public bool ConstructTool()
        {
                
            Selection.SelectedObjects.Clear();
            // All station changes are grouped in one undo step. On an exception it is rewound and
            // false is returned, and the finally block ends it in every case.
            Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_CREATE_TOOL);
            try
            {
                Station activeStation = Station.ActiveStation;
                MechanismBuilder mechanismBuilder = new MechanismBuilder(MechanismType.Tool);
                mechanismBuilder.Name = m_toolName;
                mechanismBuilder.ModelName = m_toolName;
                // Load data is passed as stored. The defaults are mass 0, zero vectors and an
                // identity quaternion.
                mechanismBuilder.SetLoadData(m_mass, m_vecCenterOfGravity, m_AxesOfMoment ,m_vecInertia);
                if (String.IsNullOrEmpty(m_usePart))
                {
                    Vector3 highestTcpPosition = new Vector3();
                    foreach (MyTCP tcp in m_tcpList)
                    {
                        // A running z of 0 counts as nothing chosen yet, so the next TCP replaces
                        // it even when it is lower. For TCP z values 0 then -0.05, the result is
                        // -0.05. An empty list leaves the origin.
                        if ((highestTcpPosition.z == 0) || (tcp.Position.z > highestTcpPosition.z))
                            highestTcpPosition = tcp.Position;
                    }
                    Part representation = new Part();                 

                    // The radius starts at 0.025 and is capped at 80% of the TCP's distance from
                    // the origin. The height is half the TCP's z. For a TCP at (0,0,0.02): the
                    // length is 0.02, so the radius is 0.016. The height is 0.01, which is
                    // smaller, so the radius drops to 0.01.
                    double radius = 0.5 / 20;
                    if (highestTcpPosition.Length() * 0.8 < radius)
                        radius = highestTcpPosition.Length() * 0.8;
                    double height = highestTcpPosition.z * 0.5;
                    // A TCP at or below z 0 gets a height of twice the radius. With the TCP at the
                    // origin, both are 0 and no cylinder is made.
                    if (height <= 0)
                        height = radius * 2;
                    else if (height < radius)
                        radius = height;
                    if (radius > 0 && height > 0)
                    {
                        Body BaseShape = Body.CreateSolidCylinder(Matrix4.Identity, radius, height);       //示例为创建一个圆柱体
                        representation.Bodies.Add(BaseShape);                                               //添加该圆柱体组件到表示列表中
                    }

                    //--将锥体与圆柱体连接----
                    Vector3 topPoint_ = highestTcpPosition - new Vector3(0, 0, height);
                    double topLength_ = topPoint_.Length();
                    double indent_ = 0;
                    double newRadius_ = radius;

                    // If the TCP is off the z axis and farther than r from the top centre, a
                    // sphere of radius r caps the cylinder. The cone is then shortened and
                    // narrowed to the tangent circle of that sphere: indent = r²/d, length = d −
                    // indent, base radius = r·cos(asin(r/d)). For r 0.01 and d 0.05: indent 0.002,
                    // length 0.048, base radius about 0.0098.
                    if (topLength_ > radius)
                        if (highestTcpPosition.x != 0 || highestTcpPosition.y != 0)
                        {
                            double joinRad = Math.Asin(radius / topLength_);
                            indent_ = radius * radius / topLength_;
                            topLength_ -= indent_;
                            newRadius_ = radius * Math.Cos(joinRad);
                            Body JointShape = Body.CreateSolidSphere(new Vector3(0, 0, height), radius);
                            representation.Bodies.Add(JointShape);
                        }
                    // The frame's z axis is the unit direction to the TCP, with x from Normal()
                    // and y as their cross product. The origin is the top centre moved by indent
                    // along that axis, so origin plus the cone length along the axis equals the
                    // TCP position.
                    if (topLength_ > 0)
                    {
                        topPoint_.Normalize();
                        Vector3 newX_ = topPoint_.Normal();
                        Vector3 newY_ = topPoint_.Cross(newX_);
                        Body TipShape = Body.CreateSolidCone(new Matrix4(newX_, newY_, topPoint_, new Vector3(0, 0, height) + topPoint_ * indent_), newRadius_, topLength_);
                        representation.Bodies.Add(TipShape);
                    }
                    //-----------------------
                    mechanismBuilder.AddLink("Dummy", representation);                                      //添加若干link组成工具
                    mechanismBuilder.BaseLink = "Dummy";
                    m_usePart = "Dummy";
                } else
                {
                    // Only a Part or GraphicComponentGroup whose name matches exactly is used, and
                    // the first match wins. If none matches, no link or base link is set here.
                    foreach (GraphicComponent component in activeStation.GraphicComponents)
                    {
                        if (component is Part || component is GraphicComponentGroup)
                        {
                            if (component.Name == m_usePart)
                            {
                                mechanismBuilder.AddLink(m_usePart, component);                             //添加若干link组成工具
                                mechanismBuilder.BaseLink = m_usePart;
                                break;
                            }
                        }
                    }
                }
                // Each TCP's position and orientation form its tool frame, which is attached to
                // the link named by m_usePart.
                foreach (MyTCP tcp in m_tcpList)
                {
                    Vector3 position = tcp.Position;
                    Vector3 orientation = tcp.Orientation;
                    Matrix4 ToolFrame = new Matrix4(position, orientation);

                    mechanismBuilder.AddToolData(tcp.Name, m_usePart, ToolFrame);
                }
 
                Mechanism mechanism = mechanismBuilder.CompileMechanism();
                // The name is set again after the mechanism is added to the station. The new
                // mechanism then becomes the only selected object.
                activeStation.GraphicComponents.Add(mechanism);
                mechanism.Name = m_toolName;
                Selection.SelectedObjects.Clear();
                Selection.SelectedObjects.Add(mechanism);
                Logger.AddMessage(new LogMessage(String.Format(MechanismModelerResource.TOOL_CREATED, m_toolName), LogMessageSeverity.Information));
            }
            catch (Exception)
            {
                Project.UndoContext.CancelUndoStep(CancelUndoStepType.Rewind);
                return false;
            }
            finally
            {
                Project.UndoContext.EndUndoStep();
            }
     	    return true;
        }

        /// <summary>
        /// An empty part name by default sends ConstructTool down the generated-shape path.
        /// </summary>
        private string m_toolName = String.Empty;
        private string m_usePart = String.Empty;
        private double m_mass = 0;
        private Vector3 m_vecCenterOfGravity = new Vector3();
        private Quaternion m_AxesOfMoment = Quaternion.Identity;
        private Vector3 m_vecInertia = new Vector3();
        private List<MyTCP> m_tcpList = new List<MyTCP>();

    }

    /// <summary>
    /// A plain record for one TCP. Position and Orientation are passed together to the Matrix4
    /// constructor to form its tool frame.
    /// </summary>
    public class MyTCP
    {
        Vector3 position;
        Vector3 orientation;
        private string m_Name = "";

        public MyTCP()
        {
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public Vector3 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public Vector3 Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                orientation = value;
            }
        }
    }
}
