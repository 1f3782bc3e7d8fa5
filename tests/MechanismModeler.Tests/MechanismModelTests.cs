using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using Xunit;

namespace MechanismModeler.Tests
{
    public class MechanismModelTests
    {
        [Fact]
        public void CompiledModelSurvivesSerialization()
        {
            Host.OpenStation("Base", "Arm");
            LinkNode baseLink = Host.Link("L1", true, "Base");
            LinkNode arm = Host.Link("L2", false, "Arm");
            JointNode joint = Host.Joint("J1", baseLink, arm, new Vector3(0, 0, 0.2), new Vector3(0, 0, 0.4), Host.Constant(-1, 1));
            FrameNode frame = new FrameNode("Tool1");
            frame.Link = arm;
            frame.Transform = new Matrix4(new Vector3(0.3, 0, 0.4), new Vector3(0, 0.5, 0));
            CalibrationNode calibration = new CalibrationNode(joint);
            calibration.Transform = new Matrix4(new Vector3(0, 0, 0.2));

            MechanismModel model = new MechanismModel { Name = "Mech", MechanismType = MechanismType.Robot };
            new MechanismCompiler(null, Host.Group(baseLink, arm), Host.Group(joint), Host.Group(frame),
                Host.Group(calibration), Host.Group()).GenerateBuilderWithMechanism(model);

            MechanismModel back = MechanismModelerHelper.DeserializeMechanismModel(
                MechanismModelerHelper.SerializeMechanismModel(model));

            Assert.Equal("Mech", back.Name);
            Assert.Equal("L1", back.BaseLink);
            Assert.Equal(new[] { "L1", "L2" }, new[] { back.Links[0].Name, back.Links[1].Name });
            Assert.Equal("Arm", back.Links[1].Components[0].Name);
            Assert.True(back.Links[1].Components[0].Transform.Translation.AlmostEquals(Host.Part("Arm").Transform.Matrix.Translation));
            Assert.Equal("J1", back.Joints[0].Name);
            Assert.Equal("L2", back.Joints[0].ChildLink);
            Assert.True(back.Joints[0].StartVector.AlmostEquals(new Vector3(0, 0, 0.2)));
            Assert.True(back.Joints[0].EndVector.AlmostEquals(new Vector3(0, 0, 0.4)));
            Assert.Equal(1, back.Joints[0].Limit.Max);
            Assert.Equal("Tool1", back.Flanges[0].Name);
            Assert.True(back.Flanges[0].Transform.EulerZYX.AlmostEquals(new Vector3(0, 0.5, 0)));
            Assert.Equal("J1", back.Calibrations[0].Joint);
            Assert.True(back.Calibrations[0].Transform.Translation.AlmostEquals(new Vector3(0, 0, 0.2)));
        }
    }
}
