/*
 * Gathers stateless helpers for the modeler: XML round-tripping of a MechanismModel through
 * XmlSerializer, status icons for tree nodes and closing the docked modeler window. It also
 * suggests unused item names, draws temporary frames and joint axis lines, sets joint values as
 * one undo step and checks item names. Name suggestions ask MechanismModelerControl whether a
 * candidate already exists, and both drawing helpers draw through
 * GraphicControl.ActiveGraphicControl.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace MechanismModeler
{
    /// <summary>
    /// Contains different helper functionality
    /// </summary>
    static class MechanismModelerHelper
    {
        /// <summary>
        /// Serializes the whole model into an indented XML string built in memory;
        /// DeserializeMechanismModel reads this form back.
        /// </summary>
        internal static string SerializeMechanismModel(MechanismModel mechanismModel)
        {
            XmlSerializer mechanismModelSerializer = new XmlSerializer(typeof(MechanismModel));
            StringBuilder textBuilder = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            XmlWriter xmlWriter = XmlWriter.Create(textBuilder, xmlWriterSettings);
            mechanismModelSerializer.Serialize(xmlWriter, mechanismModel);
            return textBuilder.ToString();
        }

        internal static MechanismModel DeserializeMechanismModel(string xmlString)
        {
            XmlSerializer mechanismModelSerializer = new XmlSerializer(typeof(MechanismModel));
            StringReader stringReader = new StringReader(xmlString);
            // Text that does not match the MechanismModel schema makes Deserialize throw
            // InvalidOperationException.
            MechanismModel mechanismModel = (MechanismModel)mechanismModelSerializer.Deserialize(stringReader);
            stringReader.Close();
            return mechanismModel;
        }

        internal static void SetTreeNodeIcon(TreeNode treeNode, bool isOK)
        {
            // The same key is used for normal and selected state, so the icon stays the same when
            // the node is selected.
            treeNode.ImageKey = isOK ? "OK" : "NOK";
            treeNode.SelectedImageKey = treeNode.ImageKey;
            // The node's current text is formatted into the matching resource message, so the
            // tooltip names the node.
            treeNode.ToolTipText = string.Format(isOK ? MechanismModelerResource.NODE_OK : MechanismModelerResource.NODE_NOT_OK, treeNode.Text);
        }

        internal static void CloseMechanismModeler()
        {
            // Looks the window up under the same id, "MechanismModeler", that
            // LaunchMechanismModeler docks it with; nothing happens when no modeler is open.
            MechanismModelerWindow window = UIEnvironment.Windows["MechanismModeler"] as MechanismModelerWindow;

            if (null != window)
            {
                window.Close();
            }
        }

        /// <summary>
        /// Returns the first name from the type's format pattern, counting from 1, that
        /// MechanismModelerControl.NameExists does not report for that type; any other type gets an
        /// empty string. For a frame in a mechanism named Arm the pattern is Arm_{0}, so if Arm_1
        /// exists the loop tries Arm_2 and returns it.
        /// </summary>
        internal static string CreateSuggestedName(Type type)
        {
            string suggestedName;

            if (typeof(LinkNode) == type)
            {
                suggestedName = MechanismModelerResource.SUGGESTED_LINK_NAME_PREFIX;
            }
            else if (typeof(JointNode) == type)
            {
                suggestedName = MechanismModelerResource.SUGGESTED_JOINT_NAME_PREFIX;
            }
            else if (typeof(FrameNode) == type)
            {
                suggestedName = MechanismModelerControl.MechanismName + "_{0}";
            }
            else if (typeof(Pose) == type)
            {
                suggestedName = MechanismModelerResource.SUGGESTED_POSE_NAME_PREFIX;
            }
            else if (typeof(ToolData) == type)
            {
                suggestedName = MechanismModelerResource.SUGGESTED_TOOLDATA_NAME_PREFIX;
                // Tool data names are checked against frame names, so a suggested tool data name
                // does not collide with an existing frame.
                type = typeof(FrameNode);
            }
            else
            {
                return string.Empty;
            }

            int i = 1;
            string name;
            do
            {
                // The post-increment makes the first candidate use 1 and each retry use the next
                // integer.
                name = string.Format(suggestedName, i++.ToString());
            }
            while (MechanismModelerControl.NameExists(name, type));
            return name;
        }

        internal static global::ABB.Robotics.RobotStudio.Stations.Forms.TemporaryGraphic CreateGraphicalFrame(Matrix4 transform)
        {
            // Draws a temporary coordinate frame at the transform in the currently active graphics
            // view.
            return GraphicControl.ActiveGraphicControl.TemporaryGraphics.DrawFrame(transform, 0.25, 5);
        }

        internal static void SetMechanismJointValues(Mechanism mechanism, double[] jointValues)
        {
            // Wraps the change in one named undo step; the finally block ends the step even when
            // SetJointValues throws, so the undo context is not left open.
            Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_SET_JOINT_VALUES);
            try
            {
                mechanism.SetJointValues(jointValues, false);
            }
            finally
            {
                Project.UndoContext.EndUndoStep();
            }
        }

        internal static TemporaryGraphic CreateGraphicalJointAxisLine(JointNode jointNode)
        {
            // The axis direction is the unit vector pointing from the start point to the end
            // point.
            Vector3 axisVector = jointNode.EndVector - jointNode.StartVector;
            axisVector.Normalize();
            double maxLimit, minLimit;
            if (null != jointNode.Limits)
            {
                maxLimit = jointNode.Limits.Max;
                minLimit = jointNode.Limits.Min;
            }
            else
            {
                // Joints without limits pass 0 for both limits. This affects only linear joints,
                // because rotating joints take their length from the floor size.
                maxLimit = minLimit = 0;
            }
            // Rotational and four-bar joints are drawn as rotating movement, and every other joint
            // type as linear.
            return CreateGraphicalJointAxisLine(axisVector, jointNode.StartVector, jointNode.EndVector, maxLimit, minLimit, jointNode.ModelerJointType == ModelerJointType.Rotational || jointNode.ModelerJointType == ModelerJointType.FourBar);
        }

        internal static TemporaryGraphic CreateGraphicalJointAxisLine(Vector3 axisVector, Vector3 startVector, Vector3 endVector, double maxLimit, double minLimit, bool rotationalMovement)
        {
            Vector3 originalVector = startVector - endVector;
            GraphicControl graphicControl = GraphicControl.ActiveGraphicControl;
            // Rotating joints use the floor's smaller side as the total length, and linear joints
            // use the limit range. The start-to-end distance is subtracted, and half of any
            // positive remainder extends each end along the axis. For example, limits of -100 to
            // 300 with points 100 apart give (400 - 100) / 2 = 150 beyond both ends, a 400-long
            // line; a negative remainder adds nothing.
            double lineLength = rotationalMovement ? Math.Min(graphicControl.FloorSize.Height, graphicControl.FloorSize.Width) : (maxLimit - minLimit);
            lineLength -= originalVector.Length();
            lineLength = 0 < lineLength ? lineLength / 2 : 0;
            Vector3 extendVector = lineLength * axisVector;
            return graphicControl.TemporaryGraphics.DrawLine(startVector - extendVector, endVector + extendVector, 7, Color.FromArgb(144, 238, 144));
        }

        internal static bool MechanismItemNameValid(string itemName)
        {
            // Null or empty names fail before the regex is built.
            if (string.IsNullOrEmpty(itemName))
            {
                return false;
            }

            // The regular expression under does not allow whitespace as a part of the item name
            System.Text.RegularExpressions.Regex itemNameValidator = new System.Text.RegularExpressions.Regex(@"^[A-Z\300-\326\330-\336\337\377][A-Z\300-\326\330-\336\337\3770-9_]{0,99}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled);
            // Accepts 1 to 100 characters, case-insensitively: a letter, ASCII or Latin-1, then
            // letters, digits or underscores.
            return itemNameValidator.Match(itemName).Success;
        }
    }
}
