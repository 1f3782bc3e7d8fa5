/*
 * Holds the data describing one mechanism: the caller sets Name and MechanismType, and
 * MechanismCompiler fills BaseLink and the arrays during compilation.
 */
using System;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
  public class MechanismModel
  {
    public MechanismModel()
    {
    }

    public String Name { get; set; }
    public Dependency[] Dependencies { get; set; }
    public MechanismType MechanismType { get; set; }
    public Link[] Links { get; set; }
    public Joint[] Joints { get; set; }
    public FourBarJoint[] FourBarJoints { get; set; }
    public Flange[] Flanges { get; set; }
    public string BaseLink { get; set; }
    public Calibration[] Calibrations { get; set; }
  }
}
