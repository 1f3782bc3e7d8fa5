/*
 * Converts the modeler's tree of link, joint, frame, calibration and dependency nodes into a
 * MechanismBuilder, and records matching data on the given MechanismModel.
 * GenerateBuilderWithMechanism runs the steps in a fixed order: links, joints, frames,
 * calibrations, then dependencies. Each step walks the direct children of one section root held in
 * a field and writes one array on the model. The calibration transforms gathered while joints are
 * compiled are handed on to the calibration step, so joints must be compiled before calibrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using RobotStudio.Services.Modeling;
using System.Windows.Forms;

namespace MechanismModeler
{
  internal class MechanismCompiler
  {
    private Mechanism _mechanism;
    /// <summary>
    /// Each TreeNode field is a section root; its direct children are cast in a foreach to one node
    /// type, so a child of any other type throws InvalidCastException.
    /// </summary>
    private TreeNode _jointNodeMain;
    private TreeNode _linkNodeMain;
    private TreeNode _frameNodeMain;
    private TreeNode _calibrationNodeMain;
    private TreeNode _dependencyNodeMain;

    /// <summary>
    /// Parameter order puts links before joints, which differs from the field order, so callers
    /// must pass the roots in this order.
    /// </summary>
    public MechanismCompiler(Mechanism mechanism, TreeNode linkNodeMain, TreeNode jointNodeMain, TreeNode frameNodeMain, TreeNode calibrationNodeMain, TreeNode dependencyNodeMain)
    {
      _mechanism = mechanism;
      _linkNodeMain = linkNodeMain;
      _jointNodeMain = jointNodeMain;
      _frameNodeMain = frameNodeMain;
      _calibrationNodeMain = calibrationNodeMain;
      _dependencyNodeMain = dependencyNodeMain;
    }

    /// <summary>
    /// Name and MechanismType must already be set on the model; BaseLink and every array property
    /// are overwritten here.
    /// </summary>
    public MechanismBuilder GenerateBuilderWithMechanism(MechanismModel mechanismModel)
    {
      MechanismBuilder mechanismBuilder = new MechanismBuilder(mechanismModel.MechanismType);
      mechanismBuilder.ModelName = mechanismModel.Name;

      CompileLinks(mechanismModel, mechanismBuilder);

      // Holds one transform for each joint that has a calibration node with the same name, in
      // joint order, so its length can be less than the joint count.
      Matrix4[] calibrationTransforms = CompileJoints(mechanismModel, mechanismBuilder);

      CompileFrames(mechanismModel, mechanismBuilder);
      CompileCalibrations(mechanismModel, mechanismBuilder, calibrationTransforms);
      CompileDependencies(mechanismModel, mechanismBuilder);
      return mechanismBuilder;
    }

    private void CompileLinks(MechanismModel mechanismModel, MechanismBuilder mechanismBuilder)
    {
      // The active station is used only to detach components that are regrouped below.
      Station station = Station.ActiveStation;
      List<Link> compiledLinks = new List<Link>(_linkNodeMain.Nodes.Count);
      foreach (LinkNode linkNode in _linkNodeMain.Nodes)
      {
        Link link = new Link(linkNode);
        GraphicComponent[] components = linkNode.Components;
        GraphicComponent component;
        // A single component is used directly; any other count, including zero, yields a
        // GraphicComponentGroup, which is empty when the link has no components.
        if (components.Length == 1)
        {
          component = components[0];
        }
        else
        {
          GraphicComponentGroup group = new GraphicComponentGroup();
          foreach (GraphicComponent graphicComponent in components)
          {
            // Each component is removed from the station before it is added to the group.
            station.GraphicComponents.Remove(graphicComponent, false);
            group.GraphicComponents.Add(graphicComponent);
          }
          component = group;
        }

        compiledLinks.Add(link);
        mechanismBuilder.AddLink(linkNode.Name, component);
        // Every link flagged as base overwrites the previous one, so the last flagged link wins.
        if (linkNode.BaseLink)
        {
          mechanismBuilder.BaseLink = linkNode.Name;
          mechanismModel.BaseLink = linkNode.Name;
        }
      }
      mechanismModel.Links = compiledLinks.ToArray();
    }

    private void CompileFrames(MechanismModel mechanismModel, MechanismBuilder mechanismBuilder)
    {
      List<Flange> compiledFlanges = new List<Flange>(_frameNodeMain.Nodes.Count);
      // For tools, ordinary frames become tool data instead of flanges.
      bool isTool = mechanismModel.MechanismType == MechanismType.Tool;
      foreach (FrameNode frameNode in _frameNodeMain.Nodes)
      {
        Flange flange = new Flange(frameNode);
        compiledFlanges.Add(flange);
        // The kinematic base frame is neither a flange nor tool data for the builder, but it is
        // still recorded in the model's Flanges array.
        if (frameNode.IsKinematicBaseFrame)
        {
          mechanismBuilder.KinematicBaseFrame = flange.Transform;
        }
        else if (isTool)
        {
          mechanismBuilder.AddToolData(flange.Name, flange.Link, flange.Transform);
          // Load data is set once per tool frame, so with several tool frames each call
          // overwrites the previous values.
          mechanismBuilder.SetLoadData(frameNode.Mass, frameNode.CenterOfGravity, frameNode.AxesOfMoment, frameNode.Inertia);
        }
        else
        {
          mechanismBuilder.AddFlange(flange.Name, flange.Link, flange.Transform, true);
        }
      }
      mechanismModel.Flanges = compiledFlanges.ToArray();
    }

    private Matrix4[] CompileJoints(MechanismModel mechanismModel, MechanismBuilder mechanismBuilder)
    {
      int jointCount = _jointNodeMain.Nodes.Count;
      List<Matrix4> calibrationTransforms = new List<Matrix4>(jointCount);
      List<Joint> compiledJoints = new List<Joint>(jointCount);
      List<FourBarJoint> fourBarJoints = new List<FourBarJoint>();
      foreach (JointNode jointNode in _jointNodeMain.Nodes)
      {
        if (jointNode.ModelerJointType == ModelerJointType.FourBar)
        {
          // The axis is the end point minus the start point, and the start point is also the
          // parent crank position: start (0,0,0) and end (0,0,2) give axis (0,0,2).
          fourBarJoints.Add(
            AddFourBarJoint(
              jointNode.Name,
              jointNode.ChildLink.Name,
              jointNode.ParentLink.Name,
              jointNode.EndVector - jointNode.StartVector,
              jointNode.StartVector,
              jointNode.CrankChildPosition,
              jointNode.CrankLink.Name,
              jointNode.ParentRockerPosition,
              jointNode.RockerChildPosition,
              jointNode.RockerLink.Name,
              jointNode.Limits,
              mechanismBuilder));
        }
        else
        {
          // Every non-four-bar type other than Rotational is built as Prismatic.
          compiledJoints.Add(
            AddJoint(
              jointNode.Name,
              jointNode.ParentLink.Name,
              jointNode.ChildLink.Name,
              (jointNode.ModelerJointType == ModelerJointType.Rotational ? JointType.Rotational : JointType.Prismatic),
              jointNode.IsActive,
              jointNode.StartVector,
              jointNode.EndVector,
                jointNode.Limits,
              mechanismBuilder));
        }
        // Limits are applied after either kind of joint has been added; limit types other than
        // Constant and Variable set no limit.
        Limits limits = jointNode.Limits;
        switch (limits.LimitType)
        {
          case LimitType.Constant:
            mechanismBuilder.SetJointLimit(jointNode.Name, limits.Min, limits.Max);
            break;
          case LimitType.Variable:
            mechanismBuilder.SetJointLimit(jointNode.Name, limits.Min, limits.Max, limits.Points);
            break;
        }

        // The collection's string indexer finds a node whose key matches the joint name and
        // returns null when there is none; the as-cast also yields null for a non-calibration
        // node.
        CalibrationNode calibrationNode = _calibrationNodeMain.Nodes[jointNode.Name] as CalibrationNode;
        if (calibrationNode != null)
        {
          calibrationTransforms.Add(calibrationNode.Transform);
        }
      }
      // Four-bar joints are kept apart from ordinary joints, so Joints alone does not list every
      // joint.
      mechanismModel.Joints = compiledJoints.ToArray();
      mechanismModel.FourBarJoints = fourBarJoints.ToArray();
      return calibrationTransforms.ToArray();
    }

    private Joint AddJoint(String name, String parentLink, String childLink, JointType jointType, bool isActive, Vector3 startVector, Vector3 endVector, Limits limits, MechanismBuilder mechanismBuilder)
    {
      Joint joint = new Joint(name, parentLink, childLink, jointType, isActive, startVector, endVector, limits);
      mechanismBuilder.AddJoint(joint.Name, joint.ParentLink, joint.ChildLink, joint.StartVector,
        joint.EndVector, joint.JointType, joint.IsActive);
      return joint;
    }

    /// <summary>
    /// The recorded four-bar joint is always active.
    /// </summary>
    private FourBarJoint AddFourBarJoint(String name, String childLink, String parentLink, Vector3 axis, Vector3 parentCrankPosition, Vector3 crankChildPosition, String crankLink, Vector3 parentRockerPosition, Vector3 rockerChildPosition, String rockerLink, Limits limits, MechanismBuilder builder)
    {
      // The builder receives the parent link before the child, while this method's own parameters
      // take the child first.
      GraphicComponentCompiler.AddFourBarJoint(builder, name, parentLink, childLink, axis, parentCrankPosition, crankChildPosition, crankLink, parentRockerPosition, rockerChildPosition, rockerLink);
      return new FourBarJoint { 
        Name=name, ChildLink=childLink, ParentLink=parentLink, CrankLink=crankLink, RockerLink=rockerLink, IsActive=true,
        ParentCrankPosition=parentCrankPosition, CrankChildPosition=crankChildPosition, ParentRockerPosition=parentRockerPosition, RockerChildPosition=rockerChildPosition, Axis=axis, Limit=limits
      };
    }

    private void CompileDependencies(MechanismModel mechanismModel, MechanismBuilder mechanismBuilder)
    {
      List<Dependency> compiledDependencies = new List<Dependency>(_dependencyNodeMain.Nodes.Count);
      foreach (DependencyNode dependencyNode in _dependencyNodeMain.Nodes)
      {
        compiledDependencies.Add(new Dependency(dependencyNode));
        // The dependency type reuses LimitType: Constant couples the joint to a lead joint by a
        // factor, and Variable uses a function.
        switch (dependencyNode.DependencyType)
        {
          case LimitType.Constant:
            mechanismBuilder.SetDependency(dependencyNode.Name, dependencyNode.LeadJoint.Name, dependencyNode.Factor);
            break;
          case LimitType.Variable:
            mechanismBuilder.SetDependency(dependencyNode.Name, dependencyNode.Function);
            break;
        }
      }
      mechanismModel.Dependencies = compiledDependencies.ToArray();
    }

    private void CompileCalibrations(MechanismModel mechanismModel, MechanismBuilder mechanismBuilder, Matrix4[] calibrationTransforms)
    {
      List<Calibration> compiledCalibrations = new List<Calibration>(_calibrationNodeMain.Nodes.Count);
      foreach (CalibrationNode calibrationNode in _calibrationNodeMain.Nodes)
      {
        // The model lists every calibration node, including any that share no name with a joint,
        // whereas the builder gets only the transforms matched by joint name.
        compiledCalibrations.Add(new Calibration(calibrationNode));
      }
      mechanismModel.Calibrations = compiledCalibrations.ToArray();
      // The builder's calibration position is set only when at least one transform was collected.
      if (calibrationTransforms.Length != 0)
      {
        mechanismBuilder.SetCalibrationPosition(calibrationTransforms);
      }
      // Tools and external axes take the first collected calibration transform as their base
      // frame; other mechanism types leave BaseFrame unset here.
      switch (mechanismModel.MechanismType)
      {
        case MechanismType.Tool:
          mechanismBuilder.BaseFrame = calibrationTransforms[0];
          break;
        case MechanismType.ExternalAxis:
          mechanismBuilder.BaseFrame = calibrationTransforms[0];
          break;
      }

    }
  }
}
