using System;
using System.Text;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
  /// <summary>
  /// Represents a single mechanism pose.
  /// </summary>
  internal class Pose
  {
    private string m_name;
    private double[] m_jointValues;
    private bool m_homePose;
    private bool m_syncPose;
    private ListViewItem m_listViewItem;

    /// <summary>
    /// Constructs a new instance of Pose class.
    /// </summary>
    /// <param name="name">The pose name.</param>
    internal Pose(string name)
    {
      m_name = name;
    }

    /// <summary>
    /// Gets or sets the pose name.
    /// </summary>
    internal string Name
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


    /// <summary>
    /// Gets or sets the pose joint values.
    /// </summary>
    internal double[] JointValues
    {
      get
      {
        return m_jointValues;
      }
      set
      {
        m_jointValues = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag that indicates whether or not this is a home pose.
    /// </summary>
    internal bool HomePose
    {
      get
      {
        return m_homePose;
      }
      set
      {
        m_homePose = value;
      }
    }

    /// <summary>
    /// Gets or sets the flag that indicates whether or not this is a synchronization pose.
    /// </summary>
    internal bool SyncPose
    {
      get
      {
        return m_syncPose;
      }

      set
      {
        m_syncPose = value;
      }
    }

    /// <summary>
    /// Gets or sets ListViewItem object representing this pose item.
    /// </summary>
    internal ListViewItem ListViewItem
    {
      get
      {
        return m_listViewItem;
      }
      set
      {
        m_listViewItem = value;
      }
    }

    /// <summary>
    /// Returns a string representation of the joint values that constitute this pose.
    /// </summary>
    /// <param name="jointTypes"></param>
    /// <returns></returns>
    internal String GetJointValuesString(JointType[] jointTypes)
    {
      // Builds "[ v1; v2; v3 ]" with each value in the active display unit at two decimals.
      // jointTypes is indexed in parallel and needs at least as many entries as the joint values.
      StringBuilder jointValues = new StringBuilder("[ ", 40);
      int i = 0;
      foreach (double value in m_jointValues)
      {
        // Rotational joints are shown in the angle unit and every other joint type in the length
        // unit.
        MeasuringUnit unit = (jointTypes[i] == JointType.Rotational) ? Quantity.Angle.ActiveMeasuringUnit :
          Quantity.Length.ActiveMeasuringUnit;
        jointValues.Append(unit.ConvertFromSIToDisplayString(value, 2));

        // Breaking after the last value keeps a trailing "; " out. One joint gives "[ v1 ]".
        if (i == m_jointValues.Length - 1) break;

        jointValues.Append("; ");
        ++i;
      }
      jointValues.Append(" ]");
      return jointValues.ToString();
    }
  }
}
