using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ABBInternal.GUISupport;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;

namespace MechanismModeler
{
  /// <summary>
  /// Represents a dialog box triggered by <see cref="PoseEditButton"/> component. 
  /// Allows a user to enter a new pose name and set joint values of a working mechanism.
  /// </summary>
  internal partial class PoseEditor : UserControl, IMechanismModelerForm
  {
    private Mechanism m_mechanism;
    private Pose m_pose;
    private bool m_poseNameValid;
    private double[] m_originalMechanismJointValues;

    /// <summary>
    /// Constructs a new instance of PoseEditor class.
    /// </summary>
    /// <param name="mechanism"></param>
    /// <param name="jointNames"></param>
    internal PoseEditor(Mechanism mechanism, string[] jointNames, bool? homePoseSet)
    {
      InitializeComponent();

      m_mechanism = mechanism;

      // The reset button returns to these values. Setting Pose replaces them with the pose's own
      // joint values.
      m_originalMechanismJointValues = m_mechanism.GetJointValues();
      double[] lowerLimit, upperLimit;
      m_mechanism.GetJointLimits(out lowerLimit, out upperLimit);

      JointType[] jointTypes = m_mechanism.GetJointTypes();
      int numberOfJoints = jointTypes.Length;

      if (jointNames == null)
      {
        jointNames = MakeDefaultJointNames(numberOfJoints);
      }

      // Dynamically create a set of controls, (labels and text boxes),
      // to encode mechanism's joint values, depending on the number of joints. 
      const int LEFT = 10;
      const int TOP = 20;
      int x = LEFT;
      int y = TOP;

      // One slider is stacked per joint, each placed below the last. Sliders are added in joint
      // order, and SliderJointValues reads and writes them in that same order.
      for (int i = 0; i < numberOfJoints; ++i)
      {
        SliderEx sliderExJointValue = new SliderEx();
        groupBox1.Controls.Add(sliderExJointValue);
        sliderExJointValue.Location = new System.Drawing.Point(x, y);
        // The width spans the group box minus both margins, and the right anchor lets the slider
        // stretch with it.
        sliderExJointValue.Width = groupBox1.ClientSize.Width - (LEFT * 2);
        sliderExJointValue.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
        sliderExJointValue.Text = jointNames[i];

        // Set joint measuring unit
        sliderExJointValue.Quantity = (jointTypes[i] == JointType.Rotational) ? Quantity.Angle : Quantity.Length;

        // Set min and max limit for the joint value
        sliderExJointValue.OuterMaxLimit = upperLimit[i];
        // Inner and outer limits are both the joint limits, so the slider range is exactly the
        // joint range.
        sliderExJointValue.InnerMaxLimit = upperLimit[i];
        sliderExJointValue.OuterMinLimit = lowerLimit[i];
        sliderExJointValue.InnerMinLimit = lowerLimit[i];

        sliderExJointValue.FineTuneDelta = 1;

        // Each SliderEx control notifies a client of a new joint value
        // by means of ValueChanged event.
        sliderExJointValue.ValueChanged += new EventHandler(sliderExJointValue_ValueChanged);

        y = y + sliderExJointValue.Height;
      }

      // This also moves the mechanism once to the values it already has.
      SliderJointValues = m_originalMechanismJointValues;

      // A null homePoseSet disables the checkbox and leaves it unchecked. Checking it here fires
      // CheckedChanged, which replaces the name with the home pose text.
      checkBoxHomePosition.Enabled = homePoseSet.HasValue;
      checkBoxHomePosition.Checked = homePoseSet.GetValueOrDefault();
    }

    /// <summary>
    /// Gets or sets a user-defined pose.
    /// </summary>
    internal Pose Pose
    {
      get
      {
        // An existing Pose instance is updated in place, so the caller gets back the same object
        // it set.
        string localizedPoseName = textBoxPoseName.Text.Trim();

        if (m_pose == null)
        {
          m_pose = new Pose(localizedPoseName);
        }
        else
        {
          m_pose.Name = localizedPoseName;
        }

        m_pose.JointValues = SliderJointValues;
        m_pose.HomePose = checkBoxHomePosition.Checked;

        return m_pose;
      }

      set
      {
        m_pose = value;

        textBoxPoseName.Text = m_pose.Name;

        // The edited pose's values become the reset target, and the mechanism moves to them.
        m_originalMechanismJointValues = m_pose.JointValues;
        SliderJointValues = m_originalMechanismJointValues;

        checkBoxHomePosition.Checked = m_pose.HomePose;
        // A sync pose keeps its name and home flag fixed.
        if (m_pose.SyncPose)
        {
          textBoxPoseName.Enabled = false;
          checkBoxHomePosition.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Sets the pose name to the suggested value.
    /// </summary>
    internal string SuggestedPoseName
    {
      set
      {
        textBoxPoseName.Text = value;
        textBoxPoseName.SelectAll();
        textBoxPoseName.Focus();
      }
    }

    /// <summary>
    /// Gets or sets those mechanism joint values that are set by user
    /// </summary>
    private double[] SliderJointValues
    {
      get
      {
        // Every control in groupBox1 is assumed to be a SliderEx. Any other control would make the
        // foreach cast throw.
        List<double> jointValues = new List<double>(groupBox1.Controls.Count);
        foreach (SliderEx sliderex in groupBox1.Controls)
        {
          jointValues.Add(sliderex.Value);
        }
        return jointValues.ToArray();
      }
      set
      {
        // Suppress subsequent calls to update()
        groupBox1.Tag = new object();
        int i = 0;
        foreach (SliderEx sliderex in groupBox1.Controls)
        {
          sliderex.Value = value[i++];
        }
        // Resume calling update()
        groupBox1.Tag = null;

        MoveMechanismToPose();
      }
    }

    #region IMechanismModelerForm Members

    /// <summary>
    /// Gets a string holding a form title.
    /// </summary>
    public string TitleText
    {
      get
      {
        return string.Format(MechanismModelerResource.TITLE_POSE,
          m_pose == null ? MechanismModelerResource.CREATE : MechanismModelerResource.MODIFY);
      }
    }

    public event EventHandler FinalizeChanged;

    /// <summary>
    /// Determines if input data is valid.
    /// </summary>
    public bool CanBeFinalized
    {
      get
      {
        // The name must be entered and all numeric text boxes must be valid 
        return textBoxPoseName.Text.Trim().Length != 0 && AreJointBoxesValid && m_poseNameValid;

      }
    }

    #endregion

    /// <summary>
    /// Determines if the joint values are valid.
    /// </summary>
    private bool AreJointBoxesValid
    {
      get
      {
        return true;
      }
    }
    #region Controls

    /// <summary>
    /// Validates that the pose name doesn't conflict with an already existing pose name.
    /// </summary>
    private void textBoxPoseName_TextChanged(object sender, EventArgs e)
    {
      string trimmedPoseName = textBoxPoseName.Text.Trim();

      // The taken-name check is skipped when the name is unchanged from the edited pose or the box
      // is disabled, as for home and sync poses. The two reserved names are rejected in any letter
      // case.
      if ((m_pose == null || m_pose.Name != trimmedPoseName) &&
          textBoxPoseName.Enabled &&
          MechanismModelerControl.NameExists(trimmedPoseName, typeof(Pose)))
      {
        errorProviderPose.SetError(textBoxPoseName, MechanismModelerResource.POSE_NAME_TAKEN_ERROR);
        m_poseNameValid = false;
      }
      else if (trimmedPoseName.Equals("SyncPosition", StringComparison.OrdinalIgnoreCase) ||
               trimmedPoseName.Equals("HomePosition", StringComparison.OrdinalIgnoreCase))
      {
        errorProviderPose.SetError(textBoxPoseName, MechanismModelerResource.POSE_NAME_CONFLICT);
        m_poseNameValid = false;
      }
      else
      {
        errorProviderPose.SetError(textBoxPoseName, string.Empty);
        m_poseNameValid = true;
      }

      // The host is notified after every edit so it can query CanBeFinalized again.
      if(FinalizeChanged != null)
      {
        FinalizeChanged(this, EventArgs.Empty);
      }

    }

    /// <summary>
    /// Resets the mechanism to its original, home position.
    /// </summary>
    private void buttonResetJoints_Click(object sender, EventArgs e)
    {
      SliderJointValues = m_originalMechanismJointValues;
    }

    /// <summary>
    /// Renames this pose's name to the home pose name when this pose is checked as
    /// the homepose. Once this checkbox is being unchecked, restore pose name.
    /// </summary>
    private void checkBoxHomePosition_CheckedChanged(object sender, EventArgs e)
    {
      if (checkBoxHomePosition.Checked)
      {
        // For HomePose, disable the name textbox
        textBoxPoseName.Enabled = false;

        // Save away the pose name
        string str = textBoxPoseName.Text.Trim();
        // Strip HomePosition from user suggested names
        string homePoseText = MechanismModelerResource.HOMEPOSE;
        // Tag keeps the user's name to restore on uncheck. It stays null when the box already held
        // the home pose text, so unchecking then clears the box.
        textBoxPoseName.Tag = str != homePoseText ? str : null;
        // The box was disabled first, so the TextChanged validation this triggers skips the
        // taken-name check.
        textBoxPoseName.Text = homePoseText;
      }
      else
      {
        // For Not HomePose, enable the name textbox
        textBoxPoseName.Enabled = true;

        // Restore the save away pose name
        string str = textBoxPoseName.Tag as string;
        textBoxPoseName.Text = str ?? string.Empty;
      }
    }

    /// <summary>
    /// Moves the mechanism to a new position once user modified joint value.
    /// </summary>
    private void sliderExJointValue_ValueChanged(object sender, EventArgs e)
    {
      // Tag is set while SliderJointValues fills the sliders.
      if (groupBox1.Tag != null) return;

      MoveMechanismToPose();
    }

    #endregion

    private void MoveMechanismToPose()
    {
      MechanismModelerHelper.SetMechanismJointValues(m_mechanism, this.SliderJointValues);
    }

    private static string[] MakeDefaultJointNames(int numberOfJoints)
    {
      List<string> names = new List<string>(numberOfJoints);
      string format = MechanismModelerResource.SUGGESTED_JOINT_NAME_PREFIX;

      for (int i = 1; i <= numberOfJoints; ++i)
      {
        // Joint names are numbered from 1, so three joints format the prefix with "1", "2" and
        // "3".
        names.Add(string.Format(format, i.ToString()));
      }

      return names.ToArray();
    }
  }
}
