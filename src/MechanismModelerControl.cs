/*
 * Edits a mechanism model as a tree of links, joints, frames, calibrations and dependencies,
 * compiles it into a station mechanism, and then manages that mechanism's poses, active-joint
 * mapping and transition times. The constructor builds the tree. For an existing mechanism that
 * carries a serialized model attribute, it copies the mechanism's parts into the station and
 * repopulates the tree from the model. Each add or edit opens one editor inside a HolderForm and
 * disables this control; the matching FormClosed handler re-enables it, inserts the node and calls
 * ValidateTreeData, which decides whether Compile is enabled. The static fields expose the most
 * recently constructed control's tree and pose list to the static helpers NameExists,
 * GetParentChildPairs, ComponentBelongsToLink and MechanismName. Dispose unsubscribes the global
 * handlers, clears highlights and removes the copied parts from the station.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ABB.Robotics.RobotStudio.Diagnostics;
using RobotStudio.API.Internal;
using ABBInternal.GUISupport;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace MechanismModeler
{
	partial class MechanismModelerControl : UserControl
	{
		#region CTOR_DTOR ***********************************************************************

		/// <summary>
		/// Attribute holding the serialized MechanismModel. A mechanism in the active project
		/// without it is treated as not editable (see HasExistingNotEditableMechanism), so only its
		/// poses and joint mapping can be changed.
		/// </summary>
		public const string MechanismModelAttributeKey = "MechanismModel";

		/// <summary>
		/// Workaround for being able to copy the mechanism even after its removed.
		/// </summary>
		public const string RemovedByMechanismModelerAttributeKey = "RemovedByMechanismModeler";

		/// <summary>
		/// The mechanism being edited. It is null for a new model and is replaced by the compiled
		/// mechanism after each successful compile. It only counts as valid while it belongs to the
		/// active project.
		/// </summary>
		private Mechanism _mechanism;
		/// <summary>
		/// The link node flagged as base link, or null. CheckLinks requires it to be set, AddJoint
		/// uses it as the parent of the first joint, and GetBaseLinkStatus derives the editor's
		/// base-link option from it.
		/// </summary>
		private LinkNode _baseLink;
		/// <summary>
		/// Null means no home pose exists yet, so the pose editors may offer creating one.
		/// SyncMechanismPosesToListView stores a placeholder here when the mechanism has no home
		/// position; the placeholder is never in the list.
		/// </summary>
		private Pose _homePose;

		/// <summary>
		/// Components highlighted for the current tree selection. SetVisualFeatures(false)
		/// un-highlights them and clears this array.
		/// </summary>
		private GraphicComponent[] _highLightedParts;
		/// <summary>
		/// Temporary graphics for the selected frame or joint axis. Both are deleted before
		/// anything new is drawn.
		/// </summary>
		private TemporaryGraphic _graphicalFrame, _graphicalJointAxisLine;

		/// <summary>
		/// Static map from parent link to its child links and the joint joining them.
		/// UpdateParentChildLinkVerifier rebuilds it, and GetParentChildPairs reads it. Because it
		/// is static, each new control replaces the previous one's map in the constructor.
		/// </summary>
		private static Dictionary<LinkNode, Dictionary<LinkNode, JointNode>> _parentChildPairs;
		/// <summary>
		/// Static copy of the root tree node, used by the static lookups NameExists,
		/// ComponentBelongsToLink and MechanismName.
		/// </summary>
		private static TreeNode _mainTreeNode;
		/// <summary>
		/// Static pose item collection, so NameExists can check pose names by item key.
		/// </summary>
		private static ListView.ListViewItemCollection _poseCollection;
		/// <summary>
		/// The joint-mask up-downs in the order the group box holds them. Position i holds the i-th
		/// active joint number.
		/// </summary>
		private List<NumericUpDown> _jointMappingUpDowns;
		/// <summary>
		/// Copies of link parts placed in the station, either by PopulateLinks or by CopyParts.
		/// RemoveCopiedParts deletes those still in the station when the control is disposed.
		/// </summary>
		private List<GraphicComponent> _copiedParts;
		/// <summary>
		/// Set whenever the joint list changes and cleared by a successful compile. While it is
		/// set, ActiveJointNames returns null, so pose editors do not get joint names that the
		/// compiled mechanism does not have yet.
		/// </summary>
		private bool _jointsDirty;
		/// <summary>
		/// The editor form opened last. LaunchHolderForm reads its location so the next editor
		/// opens in the same place.
		/// </summary>
		private HolderForm _holderForm;
		/// <summary>
		/// Length quantity, fetched in the Load handler.
		/// </summary>
		private Quantity _lengthQuantity;
		/// <summary>
		/// Vertical gap between the conveyor panel's bottom and the Close button, taken from the
		/// designer layout. The Resize handler restores this gap.
		/// </summary>
		private int _panelToCloseButtonDistance;

		internal MechanismModelerControl(Mechanism selectedMechanism)
		{
			// Designer setup must come first, because everything below reads control positions and
			// the root node loaded from resources.
			InitializeComponent();

			// Measured before any resize so it reflects the designed layout.
			_panelToCloseButtonDistance = buttonClose.Top - panelCreateConveyor.Bottom;
			// Makes the splitter container reach from its own left edge to the conveyor panel's
			// right edge. For example, a splitter at X=10 and a conveyor panel at X=200 with width
			// 300 give a width of 490.
			int width = (panelCreateConveyor.Location.X - panelSplitterContainer.Location.X) +
				panelCreateConveyor.Size.Width;
			Size panelSize = new Size(width, panelSplitterContainer.Size.Height);
			panelSplitterContainer.Size = panelSize;
			panelSplitterContainer.Refresh();

			// The minimum pane sizes go through DpiSupport.Adjust. panelSplitterContainer_Resize
			// and ShowExistingMechanismComponents rely on these minimums.
			splitContainerMech.Panel1MinSize = DpiSupport.Adjust(150, 0f);
			splitContainerMech.Panel2MinSize = DpiSupport.Adjust(300, 0f);

			// These subscriptions to static events outlive the control unless Dispose removes
			// them.
			ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
			Project.UndoContext.Undone += new EventHandler(UndoContext_Undone);
			Project.UndoContext.Redone += new EventHandler(UndoContext_Redone);
			// Must run before MechanismWasSet, which fills the up-downs through this list.
			SetJointMappingUpDowns();

			// Images are registered by key. RootNodeMain uses "Mechanism", "Robot" and "Tool", and
			// GetNodeInfo falls back to "NOK".
			imageListTreeView.ImageSize = DpiSupport.Adjust(new Size(16, 16), 1.3f);
			imageListTreeView.Images.Add("Mechanism", ABBInternal.GUISupport.Images.Mechanism);
			imageListTreeView.Images.Add("Link", ABBInternal.GUISupport.Images.Link);
			imageListTreeView.Images.Add("Joint", ABBInternal.GUISupport.Images.Joint);
			imageListTreeView.Images.Add("Frame", ABBInternal.GUISupport.Images.Frame);
			imageListTreeView.Images.Add("OK", ABBInternal.GUISupport.Images.OK);
			imageListTreeView.Images.Add("Component", ABBInternal.GUISupport.Images.Component);
			imageListTreeView.Images.Add("Robot", ABBInternal.GUISupport.Images.Robot);
			imageListTreeView.Images.Add("Tool", ABBInternal.GUISupport.Images.Tool);
			imageListTreeView.Images.Add("NOK", ABBInternal.GUISupport.Images.No);
			treeViewMechModel.ItemHeight = DpiSupport.Adjust(24, 1.3f);

			// The root node comes from the designer resources. Its five children are, in this
			// fixed order, links, joints, frames, calibrations and dependencies. The *NodeMain
			// properties, NameExists, GetNodeInfo and AddSubNode all depend on that order.
			TreeNode rootNodeMain = RootNodeMain;
			rootNodeMain.ImageKey = "Mechanism";
			rootNodeMain.SelectedImageKey = rootNodeMain.ImageKey;
			MechanismModelerHelper.SetTreeNodeIcon(DependencyNodeMain, true);
			// Category nodes get the add-only menu. Item nodes get contextMenuStripEditRemove when
			// they are created.
			foreach (TreeNode subNode in rootNodeMain.Nodes)
			{
				subNode.ContextMenuStrip = contextMenuStripAdd;
			}

			_mechanism = selectedMechanism;
			if (HasValidMechanism)
			{
				// MechanismWasSet must precede SetMechanismNodes, which reads
				// buttonSetJointMask.Enabled to decide whether to list poses.
				MechanismWasSet();
				SetMechanismNodes();
				textBoxMechanismName.Text = _mechanism.ModelName;
				// Setting the type raises comboBoxMechanismType_SelectedValueChanged, which
				// updates the root icon and revalidates the tree.
				SelectedMechanismType = _mechanism.MechanismType;
			}
			else
			{
				// With no mechanism there are no poses or joint mapping, so the lower pane is
				// hidden until the first compile.
				splitContainerMech.Panel2Collapsed = true;
				SelectedMechanismType = MechanismType.Robot;
			}

			// Static lookup state is reset here for this instance. The parent/child map starts
			// empty and is filled only by UpdateParentChildLinkVerifier.
			_parentChildPairs = new Dictionary<LinkNode, Dictionary<LinkNode, JointNode>>(15);
			_mainTreeNode = rootNodeMain;
			_poseCollection = listViewPoses.Items;

			// The validation may enable Compile, but an unchanged existing mechanism is not
			// recompiled until a later edit revalidates the tree.
			ValidateTreeData();
			if (HasValidMechanism)
				btnCompile.Enabled = false;

			RootNodeMain.Expand();
		}

		/// <summary>
		/// A redo can bring a compiled mechanism back into the active project. If the pose pane is
		/// collapsed (so the group box is not visible), it is reopened and refilled from the
		/// mechanism.
		/// </summary>
		private void UndoContext_Redone(object sender, EventArgs e)
		{
			ValidateTreeData();

			if (!HasValidMechanism)
				return;

			if (!groupBoxPoses.Visible)
			{
				ShowExistingMechanismComponents();
				SyncMechanismPosesToListView();
				MechanismWasSet();
			}
		}

		/// <summary>
		/// An undo can take the compiled mechanism out of the active project, in which case the
		/// pose pane is hidden. Otherwise the poses may have changed and are re-read.
		/// </summary>
		private void UndoContext_Undone(object sender, EventArgs e)
		{
			ValidateTreeData();

			if (_mechanism == null)
				return;
			if (_mechanism.ContainingProject != Project.ActiveProject)
				splitContainerMech.Panel2Collapsed = true;
			else
				SyncMechanismPosesToListView();
		}

		/// <summary>
		/// True only when a mechanism is set and it lives in the active project. Undo of a compile
		/// or a project switch makes it false without clearing _mechanism.
		/// </summary>
		private bool HasValidMechanism
		{
			get { return (_mechanism != null && _mechanism.ContainingProject == Project.ActiveProject); }
		}

		/// <summary>
		/// Removes all the copied parts from active station.
		/// </summary>
		private void RemoveCopiedParts()
		{
			// Does nothing if parts were never copied or there is no active station. Copies
			// already removed, or belonging to another project, are skipped. All removals form a
			// single undo step.
			var station = Station.ActiveStation;
			if (_copiedParts == null || station == null)
				return;

			Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_REMOVE_COPIED_PARTS);
			try
			{
				foreach (GraphicComponent copy in _copiedParts)
				{
					if (copy != null && copy.ContainingProject == station)
						station.GraphicComponents.Remove(copy, false);
				}
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}

		#endregion


		#region PRIVATE METHODS *****************************************************************

		/// <summary>
		/// Chooses among three modes. An attached model mechanism, or one without a model
		/// attribute, gets a pose-only view with the tree and Compile hidden. A model mechanism
		/// with no attachments gets its tree rebuilt from the deserialized model.
		/// </summary>
		private void SetMechanismNodes()
		{
			if (_mechanism.Attributes.ContainsAttributeKey(MechanismModelAttributeKey))
			{
				// A mechanism that is attached, or that has something attached, cannot be rebuilt
				// here, so only the message is logged.
				if (IsAttachedOrHasAttachments(_mechanism))
				{
					Logger.AddMessage(new LogMessage(MechanismModelerResource.MECHANISM_ATTACHMENT));
					splitContainerMech.Panel1Collapsed = true;
					btnCompile.Visible = false;
				}
				else
				{
					MechanismModel mechModel = MechanismModelerHelper.DeserializeMechanismModel(
						(string)_mechanism.Attributes[MechanismModelAttributeKey]);
					PopulateMechanismData(mechModel);
				}
			}
			else
			{
				splitContainerMech.Panel1Collapsed = true;
				btnCompile.Visible = false;
			}

			// buttonSetJointMask is enabled only when the mechanism has active joints. Without
			// them no poses are listed and adding poses is blocked.
			if (buttonSetJointMask.Enabled)
				SyncMechanismPosesToListView();
			else
				buttonAddPose.Enabled = false;
		}

		/// <summary>
		/// Scans the active station's attachments. It returns true as soon as one has this
		/// mechanism as child, or has any of the mechanism's graphic components as parent. With no
		/// attachments it returns false.
		/// </summary>
		private static bool IsAttachedOrHasAttachments(Mechanism mechanism)
		{
			foreach (Attachment attachment in Station.ActiveStation.Attachments)
			{
				if (attachment.AttachmentChild == mechanism)
					return true;
				foreach (GraphicComponent component in mechanism.GraphicComponents)
				{
					if (attachment.AttachmentParent == component)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the pose list from the mechanism in a fixed order: sync pose, then home pose,
		/// then user-defined poses. An empty joint array means that position is not defined and no
		/// item is added. Transition times need at least two poses.
		/// </summary>
		private void SyncMechanismPosesToListView()
		{
			listViewPoses.BeginUpdate();
			listViewPoses.Items.Clear();
			double[] jointValues = _mechanism.GetSyncPosition();
			if (jointValues.Length != 0)
				CreatePose(MechanismModelerResource.SYNCPOSE, jointValues).SyncPose = true;
			jointValues = _mechanism.GetHomePosition();
			if (jointValues.Length != 0)
			{
				Pose homePose = CreatePose(MechanismModelerResource.HOMEPOSE, jointValues);
				homePose.HomePose = true;
				_homePose = homePose;
			}
			else
			{
				// This placeholder is not listed and not null, so AddPose passes a null home
				// status and the editor cannot create a home pose for this mechanism.
				_homePose = new Pose("Dummy, just for preventing other poses to be set to HomePose");
			}
			foreach (KeyValuePair<string, double[]> keyValuePair in _mechanism.GetUserDefinedJointPositions())
			{
				CreatePose(keyValuePair.Key, keyValuePair.Value);
			}
			listViewPoses.EndUpdate();
			buttonEditTransitionTimes.Enabled = listViewPoses.Items.Count > 1;
		}

		/// <summary>
		/// Order matters. Links come first because joints and frames look links up by name. Joints
		/// come before calibrations and dependencies, which look joints up by name. Tree redraw is
		/// suspended during the rebuild.
		/// </summary>
		private void PopulateMechanismData(MechanismModel mechModel)
		{
			textBoxMechanismName.Text = mechModel.Name;
			SelectedMechanismType = mechModel.MechanismType;
			treeViewMechModel.BeginUpdate();
			PopulateLinks(mechModel);
			PopulateJoints(mechModel);
			PopulateFourBarJoints(mechModel);
			PopulateFrames(mechModel);
			PopulateCalibrations(mechModel);
			PopulateDependencies(mechModel);
			treeViewMechModel.EndUpdate();
		}

		/// <summary>
		/// A model without dependencies stores null here rather than an empty list.
		/// </summary>
		private void PopulateDependencies(MechanismModel mechModel)
		{
			if (mechModel.Dependencies == null)
				return;
			foreach (Dependency dependency in mechModel.Dependencies)
			{
				// The string indexer finds a child node by its Name key and returns null if none
				// matches. A dependency whose joint is missing is skipped, and a missing lead
				// joint leaves LeadJoint null.
				JointNode joint = JointNodeMain.Nodes[dependency.Name] as JointNode;
				if (joint != null)
				{
					DependencyNode depNode = new DependencyNode(joint);
					depNode.DependencyType = dependency.DependencyType;
					depNode.LeadJoint = JointNodeMain.Nodes[dependency.LeadJoint] as JointNode;
					depNode.Factor = dependency.Factor;
					if (!string.IsNullOrEmpty(dependency.Function))
						depNode.Function = dependency.Function;
					depNode.ContextMenuStrip = contextMenuStripEditRemove;
					DependencyNodeMain.Nodes.Add(depNode);
				}
			}
		}

		/// <summary>
		/// Calibrations whose joint name is not in the tree are skipped.
		/// </summary>
		private void PopulateCalibrations(MechanismModel mechModel)
		{
			if (mechModel.Calibrations == null)
				return;

			foreach (Calibration calibration in mechModel.Calibrations)
			{
				JointNode joint = JointNodeMain.Nodes[calibration.Joint] as JointNode;
				if (joint != null)
				{
					CalibrationNode calNode = new CalibrationNode(joint);
					calNode.Transform = calibration.Transform;
					calNode.ContextMenuStrip = contextMenuStripEditRemove;
					CalibrationNodeMain.Nodes.Add(calNode);
				}
			}
		}

		/// <summary>
		/// Kinematic base frames need no link. Any other frame whose link name is not found is
		/// skipped.
		/// </summary>
		private void PopulateFrames(MechanismModel mechModel)
		{
			if (mechModel.Flanges == null)
				return;

			foreach (Flange flange in mechModel.Flanges)
			{
				FrameNode frame = new FrameNode(flange.Name);
				frame.IsKinematicBaseFrame = flange.IsKinematicBaseFrame;
				if (!frame.IsKinematicBaseFrame)
				{
					frame.Link = LinkNodeMain.Nodes[flange.Link] as LinkNode;
					if (frame.Link == null)
						continue;
				}
				frame.Transform = flange.Transform;
				ToolData toolData = flange.ToolData;
				if (toolData != null)
				{
					frame.Mass = toolData.Mass;
					frame.CenterOfGravity = toolData.CenterOfGravity;
					frame.Inertia = toolData.Inertia;
				}
				frame.ContextMenuStrip = contextMenuStripEditRemove;
				FrameNodeMain.Nodes.Add(frame);
			}
		}

		/// <summary>
		/// Each model joint goes through PopulateJointNode, which may drop it.
		/// </summary>
		private void PopulateJoints(MechanismModel mechModel)
		{
			foreach (Joint joint in mechModel.Joints)
			{
				PopulateJointNode(joint);
			}
		}

		/// <summary>
		/// The model stores the four-bar axis as a direction from the parent-crank position, so the
		/// end point is their sum. For example, position (0,0,100) with axis (0,0,1) gives
		/// EndVector (0,0,101).
		/// </summary>
		private void PopulateFourBarJoints(MechanismModel mechModel)
		{
			if (mechModel.FourBarJoints == null)
				return;

			foreach (FourBarJoint joint in mechModel.FourBarJoints)
			{
				JointNode jointNode = new JointNode(joint.Name);
				jointNode.ModelerJointType = ModelerJointType.FourBar;
				jointNode.ParentLink = (LinkNode)LinkNodeMain.Nodes[joint.ParentLink];
				jointNode.ChildLink = (LinkNode)LinkNodeMain.Nodes[joint.ChildLink];
				jointNode.CrankLink = (LinkNode)LinkNodeMain.Nodes[joint.CrankLink];
				jointNode.RockerLink = (LinkNode)LinkNodeMain.Nodes[joint.RockerLink];
				jointNode.IsActive = joint.IsActive;
				jointNode.StartVector = joint.ParentCrankPosition;
				jointNode.EndVector = joint.ParentCrankPosition + joint.Axis;
				jointNode.Limits = joint.Limit;
				jointNode.ContextMenuStrip = contextMenuStripEditRemove;
				jointNode.CrankChildPosition = joint.CrankChildPosition;
				jointNode.ParentRockerPosition = joint.ParentRockerPosition;
				jointNode.RockerChildPosition = joint.RockerChildPosition;
				JointNodeMain.Nodes.Add(jointNode);
			}

		}

		/// <summary>
		/// The joint is dropped unless both its parent and child links exist in the tree. Any joint
		/// type other than rotational becomes prismatic.
		/// </summary>
		private void PopulateJointNode(Joint joint)
		{
			JointNode jointNode = new JointNode(joint.Name);
			jointNode.Name = joint.Name;
			jointNode.ParentLink = LinkNodeMain.Nodes[joint.ParentLink] as LinkNode;
			jointNode.ChildLink = LinkNodeMain.Nodes[joint.ChildLink] as LinkNode;
			if (jointNode.ParentLink == null || jointNode.ChildLink == null)
				return;
			switch (joint.JointType)
			{
				case JointType.Rotational:
					jointNode.ModelerJointType = ModelerJointType.Rotational;
					break;
				case JointType.Prismatic:
					jointNode.ModelerJointType = ModelerJointType.Prismatic;
					break;
				default:
					jointNode.ModelerJointType = ModelerJointType.Prismatic;
					break;
			}
			jointNode.IsActive = joint.IsActive;
			jointNode.StartVector = joint.StartVector;
			jointNode.EndVector = joint.EndVector;
			jointNode.Limits = joint.Limit;
			jointNode.ContextMenuStrip = contextMenuStripEditRemove;
			JointNodeMain.Nodes.Add(jointNode);
		}

		/// <summary>
		/// Pairs the mechanism's graphic components with model links by position, so both must have
		/// the same order and the mechanism must not have more components than the model has links.
		/// Each part is copied into the station, renamed and positioned from the model, then added
		/// to the link node. Everything is one undo step, and the copies are recorded for removal
		/// on Dispose.
		/// </summary>
		private void PopulateLinks(MechanismModel mechModel)
		{
			Station station = Station.ActiveStation;
			_copiedParts = new List<GraphicComponent>();
			Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_COPY_MECHANISM_PARTS);
			try
			{
				int linkCount = 0;
				foreach (GraphicComponent mechLink in _mechanism.GraphicComponents)
				{
					Link link = mechModel.Links[linkCount++];
					bool isBase = mechModel.BaseLink == link.Name;
					LinkNode linkNode = new LinkNode(link.Name);
					linkNode.Name = link.Name;
					linkNode.BaseLink = isBase;
					if (isBase)
						_baseLink = linkNode;

					//create the copies.
					List<GraphicComponent> mechParts;
					// A single component is used directly, unless it is a group and the model link
					// lists more than one component.
					if (mechLink != null && !(mechLink is GraphicComponentGroup && link.Components.Length > 1))
					{
						mechParts = new List<GraphicComponent>(1);
						mechParts.Add(mechLink);
					}
					else
					{
						// The compiler grouped the link's several parts, so each member is copied.
						GraphicComponentGroup compGrp = (GraphicComponentGroup)mechLink;
						mechParts = new List<GraphicComponent>(compGrp.GraphicComponents.ToArray());
					}
					// Indexes link.Parts when present, otherwise link.Components, in the same
					// order as the parts being copied.
					int partCount = 0;
					foreach (GraphicComponent mechPart in mechParts)
					{
						GraphicComponent part = (GraphicComponent)mechPart.Copy();
						MechanismComponent ldComponent;
						if (link.Parts != null)
						{
							MechanismPart modelPart = link.Parts[partCount++];
							ldComponent = new MechanismComponent();
							ldComponent.Name = modelPart.Name;
							ldComponent.Transform = modelPart.Transform;
						}
						else if (link.Components != null)
						{
							ldComponent = link.Components[partCount++];
						}
						else
						{
							throw new InvalidOperationException(
								"Both link.Parts and link.Components can't be null");
						}
						// The model's name and transform override whatever the copy inherited. The
						// transform is applied after the part is added to the station.
						part.Name = ldComponent.Name;
						station.GraphicComponents.Add(part);
						part.Transform.Matrix = ldComponent.Transform;
						linkNode.AddComponent(part);
					}
					// Records every component the link node now holds, so all of them are removed
					// on Dispose.
					_copiedParts.AddRange(linkNode.Components);

					linkNode.ContextMenuStrip = contextMenuStripEditRemove;
					LinkNodeMain.Nodes.Add(linkNode);
				}
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}

		/// <summary>
		/// Fills the up-downs with the active joint numbers in order and disables the rest. For
		/// example, active joints [1,2,4] set the first three up-downs to 1, 2 and 4 and disable
		/// the other three. Setting Value raises JointMappingValue_Changed; the final line then
		/// overrides its enable decision.
		/// </summary>
		private void MechanismWasSet()
		{
			int[] activeJoints = _mechanism.GetActiveJoints();
			int activeJointCount = 0;
			foreach (NumericUpDown upDown in _jointMappingUpDowns)
			{
				if (activeJointCount < activeJoints.Length)
				{
					upDown.Value = activeJoints[activeJointCount++];
					upDown.Enabled = true;
				}
				else
				{
					upDown.Enabled = false;
				}
			}

			buttonSetJointMask.Enabled = (activeJoints.Length != 0);
		}

		/// <summary>
		/// Closes the modeler when the edited mechanism loses its parent, unless
		/// CompileNewMechanism marked it as removed by itself. Otherwise only graphic component
		/// changes matter: they may change link validity and they keep the conveyor part list in
		/// step.
		/// </summary>
		private void ProjectObject_ProjectObjectChanged(Object sender, ProjectObjectChangedEventArgs e)
		{
			if (e.ChangedObject == _mechanism && _mechanism.Parent == null &&
				!_mechanism.Attributes.ContainsAttributeKey(RemovedByMechanismModelerAttributeKey))
			{
				MechanismModelerHelper.CloseMechanismModeler();
				return;
			}
			GraphicComponent part = e.ChangedObject as GraphicComponent;
			if (part == null)
				return;

			if (UpdateLinksWhenPartChanged(part))
				ValidateTreeData();

			// The current selection is saved and restored after the items are edited.
			object selectedItem = comboBoxCnvParts.SelectedItem;
			switch (e.ChangeType)
			{
				case ProjectObjectChangeType.Removed:
					if (part.Parent == Project.ActiveProject)
						return; //ignore this event.
					// A removed selected part falls back to the first item, which is the entry
					// from the designer resources.
					if (part == selectedItem)
						selectedItem = comboBoxCnvParts.Items[0];
					comboBoxCnvParts.Items.Remove(part);
					break;
				// Removing and re-adding the item refreshes its displayed text. The renamed part
				// moves to the end of the list.
				case ProjectObjectChangeType.Renamed:
					if (!comboBoxCnvParts.Items.Contains(part))
						return; //this event is not for us.
					comboBoxCnvParts.Items.Remove(part);
					comboBoxCnvParts.Items.Add(part);
					break;
				// Only top-level, non-library parts of the active project are added. This branch
				// returns early, so the selection is left untouched.
				case ProjectObjectChangeType.Loaded:
					if (part.ContainingProject != Project.ActiveProject)
						return; // this event is not for us either...
					if (!comboBoxCnvParts.Items.Contains(part) && part.Library == null &&
						part.Parent == Project.ActiveProject)
					{
						// removed to avoid add the object twice when working with libraries.
						comboBoxCnvParts.Items.Add(part);
					}
					return; //no need to do anything else...
			}
			comboBoxCnvParts.SelectedItem = selectedItem;
		}

		/// <summary>
		/// Asks each top-level link whether the changed part affects it. The first non-null answer
		/// decides; null means the link does not use the part. Non-editable mechanisms are never
		/// checked.
		/// </summary>
		private bool UpdateLinksWhenPartChanged(GraphicComponent changedPart)
		{
			if (HasExistingNotEditableMechanism)
				return false;

			foreach (LinkNode link in LinkNodeMain.Nodes)
			{
				bool? request = link.UpdateLinkComponentChanged(changedPart);
				if (request != null)
					return (bool)request;
			}
			return false;
		}

		/// <summary>
		/// Collects the up-downs in Controls order, which the designer filled as Joint1 through
		/// Joint6. The button in the same group box is skipped.
		/// </summary>
		private void SetJointMappingUpDowns()
		{
			_jointMappingUpDowns = new List<NumericUpDown>(6);
			foreach (Control control in groupBoxJointMask.Controls)
			{
				NumericUpDown upDown = control as NumericUpDown;
				if (upDown != null)
					_jointMappingUpDowns.Add(upDown);
			}
		}

		/// <summary>
		/// The tree from resources always has at least one root node. Indexing fails if the root
		/// has fewer than five children.
		/// </summary>
		private TreeNode RootNodeMain
		{
			get { return treeViewMechModel.Nodes[0]; }
		}

		private TreeNode LinkNodeMain
		{
			get { return RootNodeMain.Nodes[0]; }
		}

		private TreeNode JointNodeMain
		{
			get { return RootNodeMain.Nodes[1]; }
		}

		private TreeNode FrameNodeMain
		{
			get { return RootNodeMain.Nodes[2]; }
		}

		private TreeNode CalibrationNodeMain
		{
			get { return RootNodeMain.Nodes[3]; }
		}

		private TreeNode DependencyNodeMain
		{
			get { return RootNodeMain.Nodes[4]; }
		}


		/// <summary>
		/// Returns null when the given link is the parent of no joint.
		/// </summary>
		internal static Dictionary<LinkNode, JointNode> GetParentChildPairs(LinkNode parentLink)
		{
			Dictionary<LinkNode, JointNode> childs;
			_parentChildPairs.TryGetValue(parentLink, out childs);
			return childs;
		}

		/// <summary>
		/// Uses the tree and pose list of the last constructed control. Tree node and list item
		/// keys are their Name values. A type outside the five node kinds and Pose yields false.
		/// </summary>
		internal static bool NameExists(string name, Type nodeType)
		{
			if (nodeType == typeof(Pose))
				return _poseCollection.ContainsKey(name);

			int nodeIndex;
			if (nodeType == typeof(LinkNode))
				nodeIndex = 0;
			else if (nodeType == typeof(JointNode))
				nodeIndex = 1;
			else if (nodeType == typeof(FrameNode))
				nodeIndex = 2;
			else if (nodeType == typeof(CalibrationNode))
				nodeIndex = 3;
			else if (nodeType == typeof(DependencyNode))
				nodeIndex = 4;
			else
				return false;
			return _mainTreeNode.Nodes[nodeIndex].Nodes.ContainsKey(name);
		}

		#endregion


		#region LINK MENU METHODS ***************************************************************

		private void EditLink(LinkNode selectedLink)
		{
			// The editor receives the base-link status relative to this link.
			LinkEditor linkEditor = new LinkEditor(GetBaseLinkStatus(selectedLink));
			linkEditor.Link = selectedLink;
			LaunchHolderForm(linkEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(linkHolderForm_FormClosed);
		}

		/// <summary>
		/// True means selected node is base link, false not base link, null
		/// the model has a base link elsewhere.
		/// </summary>
		private bool? GetBaseLinkStatus(LinkNode selectedLink)
		{
			bool? baseLinkStatus = null;
			if (selectedLink != null && _baseLink == selectedLink)
				baseLinkStatus = true;
			else if (_baseLink == null)
				baseLinkStatus = false;
			return baseLinkStatus;
		}

		private void EditJoint(JointNode selectedJoint)
		{
			// A joint editor needs at least two links to choose from.
			var nodes = AvailableLinks;
			if (nodes.Length < 2)
			{
				ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.ADD_JOINT_ERROR);
				return;
			}
			JointEditor jointEditor = new JointEditor(nodes, null);
			jointEditor.Joint = selectedJoint;
			// Four-bar joints are offered only for the Device mechanism type.
			jointEditor.EnableFourBarJoint = (SelectedMechanismType == MechanismType.Device);
			LaunchHolderForm(jointEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(jointHolderForm_FormClosed);
		}

		private void textBoxMechanismName_TextChanged(object sender, EventArgs e)
		{
			// The trimmed name becomes the root node's text, which CompileNewMechanism uses as the
			// model name. An empty name keeps Compile disabled.
			RootNodeMain.Text = textBoxMechanismName.Text.Trim();
			ValidateTreeData();
		}

		private LinkNode[] AvailableLinks
		{
			get
			{
				// Copies the link nodes into an array, so callers hold a snapshot that tree
				// changes do not affect.
				ArrayList arrayList = new ArrayList(LinkNodeMain.Nodes);
				return (LinkNode[])arrayList.ToArray(typeof(LinkNode));
			}
		}

		private JointNode[] AvailableJoints
		{
			get
			{
				ArrayList arrayList = new ArrayList(JointNodeMain.Nodes);
				return (JointNode[])arrayList.ToArray(typeof(JointNode));
			}
		}

		#endregion


		#region FRAME MENU METHODS ***************************************************************

		private void EditFrame(FrameNode selectedFrame)
		{
			// The second argument switches the editor to tool data when the mechanism type is
			// Tool.
			FrameEditor frameEditor = new FrameEditor(
				AvailableLinks,
				SelectedMechanismType == MechanismType.Tool);
			frameEditor.Frame = selectedFrame;
			LaunchHolderForm(frameEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(frameHolderForm_FormClosed);
		}

		private void LaunchHolderForm(UserControl editor, bool showApplyButton)
		{
			// Holder form dialog position should stay where it was when updating.
			Point? holderFormLocation = null;
			if (_holderForm != null)
				holderFormLocation = _holderForm.Location;

			_holderForm = new HolderForm(showApplyButton);
			_holderForm.ContainedControl = editor;
			if (holderFormLocation != null)
			{
				_holderForm.StartPosition = FormStartPosition.Manual;
				_holderForm.Location = (Point)holderFormLocation;
			}
			// The form is modeless. Disabling this control keeps the user from starting another
			// edit until a FormClosed handler re-enables it.
			_holderForm.Show();
			this.Enabled = false;
		}

		#endregion


		#region LINK HOLDER FORM METHODS ********************************************************

		private void AddLink()
		{
			// Add flows show the Apply button; a Yes result from it makes the close handler start
			// another add. The suggested name is set after launch.
			LinkEditor linkEditor = new LinkEditor(GetBaseLinkStatus(null));
			LaunchHolderForm(linkEditor, true);
			linkEditor.SuggestedLinkName = MechanismModelerHelper.CreateSuggestedName(typeof(LinkNode));
			_holderForm.FormClosed += new FormClosedEventHandler(linkHolderForm_FormClosed);
		}

		private void linkHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
			{
				this.Enabled = true;
				return;
			}
			// Whether a tree LinkNode is selected decides between editing an existing node and
			// adding the editor's new node.
			LinkNode oldNode = treeViewMechModel.SelectedNode as LinkNode;
			bool isEditing = (oldNode != null);
			bool wasBaseLink = (oldNode != null && oldNode.BaseLink);
			string oldName = isEditing ? oldNode.Name : string.Empty;
			LinkNode newNode = ((LinkEditor)holderForm.ContainedControl).Link;
			if (!isEditing)
			{
				newNode.ContextMenuStrip = contextMenuStripEditRemove;
				LinkNodeMain.Nodes.Add(newNode);
			}
			else if (oldNode.Name != oldName)
			{
				foreach (JointNode jointNode in JointNodeMain.Nodes)
				{
					if (jointNode.ParentLink == oldNode)
						jointNode.ParentLink = oldNode;
					else if (jointNode.ChildLink == oldNode)
						jointNode.ChildLink = oldNode;
				}
				foreach (FrameNode frameNode in FrameNodeMain.Nodes)
				{
					if (frameNode.Link == oldNode)
						frameNode.Link = oldNode;
				}
			}
			// Keeps _baseLink in step with the edited flag. A link that gains the flag becomes
			// base, and a former base link that loses it clears _baseLink.
			if (newNode.BaseLink)
				_baseLink = newNode;
			else if (wasBaseLink)
				_baseLink = null;
			ValidateTreeData();
			LinkNodeMain.ExpandAll();

			// Yes means the user asked for another link. AddLink launches a new editor and the
			// control stays disabled.
			if (DialogResult.Yes == holderForm.DialogResult) //New link
			{
				AddLink();
				return;
			}
			this.Enabled = true;
		}

		#endregion


		#region JOINT METHODS ********************************************************************

		private void AddJoint()
		{
			// A joint needs two distinct links.
			LinkNode[] links = AvailableLinks;

			if (links.Length < 2)
			{
				ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.ADD_JOINT_ERROR);
				return;
			}

			LinkNode parentOfNew;
			// Proposes a chain. A new joint's parent is the child of the last joint; the first
			// joint starts at the base link, which must already exist.
			JointNode lastNode = JointNodeMain.LastNode as JointNode;
			if (lastNode != null)
				parentOfNew = lastNode.ChildLink;
			else
			{
				if (_baseLink == null)
				{
					ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.BASELINK_ERROR);
					return;
				}
				parentOfNew = _baseLink;
			}
			JointEditor jointEditor = new JointEditor(links, parentOfNew);
			LaunchHolderForm(jointEditor, true);
			jointEditor.SuggestedJointName = MechanismModelerHelper.CreateSuggestedName(typeof(JointNode));
			jointEditor.EnableFourBarJoint = (SelectedMechanismType == MechanismType.Device);
			_holderForm.FormClosed += new FormClosedEventHandler(jointHolderForm_FormClosed);
		}

		private void jointHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
			{
				this.Enabled = true;
				return;
			}

			// With no joint selected the result is added as a new node. With a joint selected, the
			// editor changed that node in place.
			JointNode oldNode = treeViewMechModel.SelectedNode as JointNode;
			string oldName = oldNode != null ? oldNode.Name : string.Empty;
			JointNode newNode = ((JointEditor)holderForm.ContainedControl).Joint;
			if (oldNode == null)
			{
				newNode.ContextMenuStrip = contextMenuStripEditRemove;
				JointNodeMain.Nodes.Add(newNode);
			}
			else if (oldNode.Name != oldName)
			{
				foreach (CalibrationNode calibrationNode in CalibrationNodeMain.Nodes)
				{
					if (calibrationNode.Joint == oldNode)
					{
						calibrationNode.Joint = oldNode;
						break;
					}
				}
				foreach (DependencyNode depNode in DependencyNodeMain.Nodes)
				{
					if (depNode.Joint == oldNode)
						depNode.Joint = oldNode;
					else if (depNode.LeadJoint == oldNode)
						depNode.LeadJoint = oldNode;
				}
			}
			// Rebuilding the pair map also marks the joints dirty and revalidates the tree.
			UpdateParentChildLinkVerifier();
			JointNodeMain.ExpandAll();

			if (DialogResult.Yes == holderForm.DialogResult) //New joint
			{
				AddJoint();
				return;
			}
			this.Enabled = true;
		}

		private void UpdateParentChildLinkVerifier()
		{
			// For example, joints J1 L0→L1, J2 L1→L2 and J3 L0→L3 give {L0:{L1:J1, L3:J3},
			// L1:{L2:J2}}. Dictionary.Add throws if two joints share both parent and child link.
			_parentChildPairs.Clear();
			foreach (JointNode jointNode in JointNodeMain.Nodes)
			{
				//if any other joint uses same parent
				Dictionary<LinkNode, JointNode> childLinks;
				if (!_parentChildPairs.TryGetValue(jointNode.ParentLink, out childLinks))
				{
					childLinks = new Dictionary<LinkNode, JointNode>(5);
					_parentChildPairs.Add(jointNode.ParentLink, childLinks);
				}
				childLinks.Add(jointNode.ChildLink, jointNode);
			}
			// Pose editors lose their joint names until the next compile clears this flag.
			_jointsDirty = true;
			ValidateTreeData();
		}

		#endregion


		#region FRAME METHODS ********************************************************************

		private void AddFrame()
		{
			var links = AvailableLinks;
			bool isToolData = (SelectedMechanismType == MechanismType.Tool);
			// A frame needs at least one link. The error text names either frames or tool data,
			// depending on the type.
			if (links.Length == 0)
			{
				ShellTaskDialog.ShowErrorMessage(string.Format(
					MechanismModelerResource.ADD_FRAME_ERROR,
					(isToolData ? MechanismModelerResource.TOOL_DATA : MechanismModelerResource.FRAME_NAME)));
				return;
			}
			FrameEditor frameEditor = new FrameEditor(links, isToolData);
			LaunchHolderForm(frameEditor, false);

			string newFrameName = MechanismModelerHelper.CreateSuggestedName(typeof(FrameNode));
			// For a tool, a suggested name that is not a valid RAPID name is replaced by a
			// suggestion based on ToolData.
			if (isToolData && !RsTask.IsValidRapidName(newFrameName))
				newFrameName = MechanismModelerHelper.CreateSuggestedName(typeof(ToolData));
			frameEditor.SuggestedFrameName = newFrameName;

			_holderForm.FormClosed += new FormClosedEventHandler(frameHolderForm_FormClosed);
		}

		private void frameHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Frame editing has no Apply chain, so the control is re-enabled at once.
			this.Enabled = true;
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
				return;

			FrameNode newFrame = ((FrameEditor)holderForm.ContainedControl).Frame;
			// When editing, the editor returns the selected node itself, so only a newly created
			// frame is added.
			if (treeViewMechModel.SelectedNode != newFrame)
			{
				newFrame.ContextMenuStrip = contextMenuStripEditRemove;
				FrameNodeMain.Nodes.Add(newFrame);
			}
			ValidateTreeData();
			FrameNodeMain.ExpandAll();
		}

		#endregion


		#region POSE METHODS *********************************************************************

		private void AddPose()
		{
			bool? homePoseStatus = null;
			// Home status false means a home pose may be created. Null means the editor offers no
			// home option, because a home pose or the placeholder already exists.
			if (_homePose == null)
				homePoseStatus = false; //false means no home pose yet, can be created.

			PoseEditor poseEditor = new PoseEditor(_mechanism, ActiveJointNames, homePoseStatus);
			LaunchHolderForm(poseEditor, true);
			poseEditor.SuggestedPoseName = MechanismModelerHelper.CreateSuggestedName(typeof(Pose));
			_holderForm.FormClosed += new FormClosedEventHandler(poseHolderForm_FormClosed);
			// With no Tag set by EditPose, the close handler treats the result as a new pose.
			listViewPoses.SelectedItems.Clear();
		}

		private string[] ActiveJointNames
		{
			get
			{
				// Returns null for non-editable mechanisms, for joints changed since the last
				// compile, and for an empty joint list. Otherwise it returns the active joint
				// names in tree order.
				if (HasExistingNotEditableMechanism || _jointsDirty)
					return null;
				JointNode[] jointNodes = AvailableJoints;
				if (jointNodes.Length == 0)
					return null;
				List<string> activeJointNames = new List<string>(jointNodes.Length);
				foreach (JointNode jointNode in jointNodes)
				{
					if (jointNode.IsActive)
						activeJointNames.Add(jointNode.Name);
				}
				return activeJointNames.ToArray();
			}
		}

		private Pose SingleSelectedPose
		{
			get
			{
				// buttonEditPose is enabled exactly when one item is selected (see
				// listViewPoses_SelectedIndexChanged), so index 0 is that item.
				if (!buttonEditPose.Enabled)
					return null;
                return (Pose)listViewPoses.SelectedItems[0].Tag;
			}
		}

		private void poseHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
			{
				this.Enabled = true;
				return;
			}

			// EditPose stores the pose being edited in the list view's Tag. Clearing it here makes
			// the next close count as an add.
			Pose oldPose = listViewPoses.Tag as Pose;
			string oldPoseName = (oldPose != null) ? oldPose.Name : string.Empty;
			listViewPoses.Tag = null;

			Pose newPose = ((PoseEditor)holderForm.ContainedControl).Pose;
			// The editor changes the Pose object in place, so its existing list item is refreshed
			// from it.
			if (oldPose != null)
			{
				ListViewItem poseLvi = oldPose.ListViewItem;
				string jointValues = oldPose.GetJointValuesString(_mechanism.GetJointTypes());
				poseLvi.SubItems[0].Text = oldPose.Name;
				poseLvi.SubItems[1].Text = jointValues;
				poseLvi.ToolTipText = string.Format(MechanismModelerResource.POSE_TOOLTIP,
													oldPose.Name, jointValues);
				poseLvi.Name = oldPose.Name;
				// If the edited pose was the home pose but the user removed the flag, there is no
				// home pose any more.
				if (_homePose == oldPose) //if this is home pose
					_homePose = (oldPose.HomePose ? oldPose : null);

				// Transition time keys are [from, to] name arrays. Array keys compare by
				// reference, so renaming them in place keeps the dictionary usable; it is then
				// written back. For example, renaming P1 to P2 turns ["P1","Home"] into
				// ["P2","Home"].
				string newPoseName = newPose.Name;
				if (oldPoseName != newPoseName)
				{
					Dictionary<string[], double> transitionTimes = _mechanism.GetTransitionTimes();
					bool changed = false;
					foreach (string[] poseFromTo in transitionTimes.Keys)
					{
						if (poseFromTo[0] == oldPoseName)
						{
							poseFromTo[0] = newPoseName;
							changed = true;
						}
						else if (poseFromTo[1] == oldPoseName)
						{
							poseFromTo[1] = newPoseName;
							changed = true;
						}
					}
					if (changed)
						SetTransitionTimes(transitionTimes);
				}
			}
			else
			{
				if (newPose.HomePose)
					_homePose = newPose;
				InsertPose(newPose);
			}
			// Every add or edit writes the whole list back to the mechanism.
			SetPosesToMechanism();

			if (DialogResult.Yes == holderForm.DialogResult) //New pose
			{
				AddPose();
				return;
			}
			this.Enabled = true;
		}

		/// <summary>
		/// Splits the list. The sync pose is written unless the mechanism comes from a library, the
		/// home pose is written as home, and all others become named user positions, replaced as a
		/// set. For example, [Sync, Home, P1, P2] writes sync, home and {P1, P2}. Dictionary.Add
		/// throws on two user poses with the same name.
		/// </summary>
		private void SetPosesToMechanism()
		{
			buttonEditTransitionTimes.Enabled = (listViewPoses.Items.Count > 1);
			Dictionary<string, double[]> userDefinedJointPositions = new Dictionary<string, double[]>(listViewPoses.Items.Count);
			Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_SET_MECHANISM_POSES);
			try
			{
				bool isHomePoseDefined = false;
                foreach (ListViewItem item in listViewPoses.Items)
                {
                    var pose = (Pose)item.Tag;
                    if (pose.SyncPose)
                    {
                        if (!MechanismConnectedToLib)
                            _mechanism.SetSyncPosition(pose.JointValues);
                    }
                    else if (pose.HomePose)
                    {
                        isHomePoseDefined = true;
                        _mechanism.SetHomePosition(pose.JointValues);
                    }
                    else
                    {
                        userDefinedJointPositions.Add(pose.Name, pose.JointValues);
                    }
                }
				// Without a home pose in the list, the sync position, if any, is also stored as
				// home.
				if (!isHomePoseDefined)
				{
					double[] syncJointValues = _mechanism.GetSyncPosition();
					if (syncJointValues.Length != 0)
						_mechanism.SetHomePosition(syncJointValues);
				}
				_mechanism.SetUserDefinedJointPositions(userDefinedJointPositions);
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}

		#endregion


		#region TREEVIEW EVENT HANDLERS **********************************************************

		private void treeViewMechModel_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Selecting on every click, including right-click, makes the context menus and their
			// handlers act on the clicked node.
			treeViewMechModel.SelectedNode = e.Node;
		}

		private void treeViewMechModel_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			treeViewMechModel.SelectedNode = e.Node;
			// Level 1 is a category node, so double-click adds. Level 2 is an item, so it edits.
			// Other levels are ignored.
			switch (e.Node.Level)
			{
				case 1: //add
					AddSubNode();
					break;
				case 2: //existing node
					EditSubNode();
					break;
			}
		}

		#endregion


		#region COMPILE MECHANISM METHODS ********************************************************

		private void CompileNewMechanism()
		{
			// Recompiling an existing mechanism requires that it is not library-connected, is not
			// attached, and that the user confirms.
			if (HasValidMechanism)
			{
				if (MechanismConnectedToLib)
				{
					ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.MECHANISM_NOT_DISCONNECTED_ERROR);
					return;
				}
				if (IsAttachedOrHasAttachments(_mechanism))
				{
					ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.MECHANISM_ATTACHMENT);
					return;
				}
				if (DialogResult.Yes != ABBInternal.GUISupport.Messages.MessageBoxWarningYesNo(
					MechanismModelerResource.MODIFY_MECHANISM_QUESTION))
				{
					return;
				}
			}

			MechanismModel mechanismModel = new MechanismModel();
			mechanismModel.Name = RootNodeMain.Text;
			mechanismModel.MechanismType = SelectedMechanismType;

			// The whole compile is one undo step. Any exception rolls it back, and the mechanism
			// and station stay as they were.
			Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_COMPILE_MECHANISM);
			try
			{
				MechanismCompiler compiler = new MechanismCompiler(
					_mechanism,
					LinkNodeMain,
					JointNodeMain,
					FrameNodeMain,
					CalibrationNodeMain,
					DependencyNodeMain);
				MechanismBuilder builder = compiler.GenerateBuilderWithMechanism(mechanismModel);

				// After compile, SetCopiedPartsToLinks makes these copies the links' components,
				// so the tree keeps editable parts in the station.
				CopyParts(); //used later in case we need to copy the mechanism.
				Mechanism compiledMech = builder.CompileMechanism();
				Station station = Station.ActiveStation; //must be called when no mechanism is connected!

				if (HasValidMechanism)
				{
					// This marker stops ProjectObject_ProjectObjectChanged from closing the
					// modeler when the old mechanism is removed. The new mechanism takes over the
					// old name.
					_mechanism.Attributes.Add(RemovedByMechanismModelerAttributeKey, "dummy");
					string mechanismName = _mechanism.Name;
					station.GraphicComponents.Remove(_mechanism, true);

					compiledMech.Name = mechanismName;
					listViewPoses.Items.Clear();
				}
				else
				{
					// On a first compile the pose pane appears and the mechanism is named after
					// its model name.
					ShowExistingMechanismComponents();
					compiledMech.Name = compiledMech.ModelName;
				}
				SetCopiedPartsToLinks();

				_mechanism = compiledMech;
				// The new mechanism starts with only a sync pose, set to zeros for each active
				// joint, and no home pose, so one can be added.
				CreatePose(MechanismModelerResource.SYNCPOSE, null).SyncPose = true;
				_homePose = null;

				string serializedModel = MechanismModelerHelper.SerializeMechanismModel(mechanismModel);
				// The serialized model lets a later session rebuild the tree from this mechanism.
				_mechanism.Attributes.Add(MechanismModelAttributeKey, serializedModel);
				station.GraphicComponents.Add(_mechanism);
				MechanismWasSet();
				btnCompile.Enabled = false;
				// The compiled mechanism matches the tree again, so pose editors get joint names.
				_jointsDirty = false;
				Selection.SelectedObjects.Clear();
			}
			catch (Exception ex)
			{
				ApplicationLogger.LogException(ex, false);
				// The rollback is followed by EndUndoStep in the finally block.
				Project.UndoContext.CancelUndoStep(CancelUndoStepType.RollBack);
				ShellTaskDialog.ShowErrorMessage(
				   MechanismModelerResource.ERROR_NO_COMPILE_MECHANISM);
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}

		private void CopyParts()
		{
			// A new list replaces the old one, so Dispose removes only the latest copies.
			_copiedParts = new List<GraphicComponent>();
			foreach (LinkNode linkNode in LinkNodeMain.Nodes)
			{
				List<GraphicComponent> components = linkNode.CopyComponents();
				_copiedParts.AddRange(components);
			}
		}

		private void SetCopiedPartsToLinks()
		{
			foreach (LinkNode linkNode in LinkNodeMain.Nodes)
			{
				linkNode.SetCopiedComponentsAsComponents();
			}
		}

		#endregion


		#region POSE METHODS ********************************************************************

		private void ShowExistingMechanismComponents()
		{
			// The halfway split is applied only if both panes still meet their minimums. For
			// example, a height of 600 with minimums 150 and 300 gives 300, which is not below
			// 600-300, so the split stays as it was.
			splitContainerMech.Panel2Collapsed = false;
			int currentSplitPos = splitContainerMech.Height / 2;
			if (currentSplitPos > splitContainerMech.Panel1MinSize &&
				currentSplitPos < (splitContainerMech.Height - splitContainerMech.Panel2MinSize))
			{
				splitContainerMech.SplitterDistance = currentSplitPos;
			}
			panelSplitterContainer_Resize(this, EventArgs.Empty);
		}

		private Pose CreatePose(string name, double[] joints)
		{
			Pose pose = new Pose(name);
			// Null joints give all zeros, one per active joint; for example, three active joints
			// give [0,0,0].
			pose.JointValues = joints ?? new double[_mechanism.GetActiveJoints().Length];
			InsertPose(pose);
			return pose;
		}

		/// <summary>
		/// The item's Name is the pose name, so NameExists can use ContainsKey. Tag and
		/// Pose.ListViewItem link item and pose both ways.
		/// </summary>
		private void InsertPose(Pose pose)
		{
			string jointValues = pose.GetJointValuesString(_mechanism.GetJointTypes());
			ListViewItem listItem = new ListViewItem(new string[] { pose.Name, jointValues });
			listItem.ToolTipText = string.Format(MechanismModelerResource.POSE_TOOLTIP,
												 pose.Name, jointValues);
			listItem.Tag = pose;
			listItem.Name = pose.Name;
			pose.ListViewItem = listItem;
			listViewPoses.Items.Add(listItem);
		}

		#endregion


		#region PROPERTIES ***********************************************************************

		private MechanismType SelectedMechanismType
		{
			get
			{
				// Maps the combo's four resource items in order. No selection (-1) or any other
				// index reads as Device.
				switch (comboBoxMechanismType.SelectedIndex)
				{
					case 0:
						return MechanismType.Robot;
					case 1:
						return MechanismType.Tool;
					case 2:
						return MechanismType.ExternalAxis;
					case 3:
						return MechanismType.Device;
					default:
						return MechanismType.Device;
				}
			}
			set
			{
				// The index order must match the getter. Changing SelectedIndex raises the combo's
				// change handler.
				int index;
				switch (value)
				{
					case MechanismType.Robot:
						index = 0;
						break;
					case MechanismType.Tool:
						index = 1;
						break;
					case MechanismType.ExternalAxis:
						index = 2;
						break;
					case MechanismType.Device:
						index = 3;
						break;
					default:
						index = 3;
						break;
				}
				comboBoxMechanismType.SelectedIndex = index;
			}
		}

		#endregion


		#region TREE NODE CONTEXT MENU HANDLERS **************************************************

		/// <summary>
		/// The very first context menu that appears when mouse one right click,
		/// only contains add functionality.
		/// </summary>
		private string GetNodeInfo(out Image nodeImage)
		{
			// Climbs to the level-1 category ancestor, whose Index picks the label and icon. The
			// root node (level 0) has Index 0 and so reads as link. The method needs a selected
			// node.
			TreeNode selectedNode = treeViewMechModel.SelectedNode;
			while (selectedNode.Level > 1)
			{
				selectedNode = selectedNode.Parent;
			}

			switch (selectedNode.Index)
			{
				case 0: //link nodes
					nodeImage = imageListTreeView.Images[LinkNode.SpecificImageKey];
					return MechanismModelerResource.LINK_NAME;
				case 1:
					nodeImage = imageListTreeView.Images[JointNode.SpecificImageKey];
					return MechanismModelerResource.JOINT_NAME;
				case 2:
					nodeImage = imageListTreeView.Images[FrameNode.SpecificImageKey];
					return (SelectedMechanismType != MechanismType.Tool) ?
						MechanismModelerResource.FRAME_NAME : MechanismModelerResource.TOOL_DATA;
				case 3:
					nodeImage = imageListTreeView.Images[CalibrationNode.SpecificImageKey];
					return MechanismModelerResource.CALIBRATION_NAME;
				case 4:
					nodeImage = imageListTreeView.Images[DependencyNode.SpecificImageKey];
					return MechanismModelerResource.DEPENDENCY_NAME;
				default:
					nodeImage = imageListTreeView.Images["NOK"];
					return string.Empty;
			}
		}

		private void contextMenuStripAdd_Opening(object sender, CancelEventArgs e)
		{
			// The first opening saves the designer text, a format template, in Tag, so later
			// openings format from the template and not from the previous result.
			if (addToolStripMenuItem.Tag == null)
				addToolStripMenuItem.Tag = addToolStripMenuItem.Text;
			Image nodeImage;
			string type = GetNodeInfo(out nodeImage);
			addToolStripMenuItem.Text = string.Format((string)addToolStripMenuItem.Tag, type);
			addToolStripMenuItem.Image = nodeImage;
		}

		private void contextMenuStripEditRemove_Opening(object sender, CancelEventArgs e)
		{
			Image nodeImage;
			string type = GetNodeInfo(out nodeImage);
			if (editToolStripMenuItem.Tag == null)
				editToolStripMenuItem.Tag = editToolStripMenuItem.Text;
			if (removeToolStripMenuItem.Tag == null)
				removeToolStripMenuItem.Tag = removeToolStripMenuItem.Text;
			editToolStripMenuItem.Text = string.Format((string)editToolStripMenuItem.Tag, type);
			editToolStripMenuItem.Image = nodeImage;
			removeToolStripMenuItem.Text = string.Format((string)removeToolStripMenuItem.Tag, type);
			removeToolStripMenuItem.Image = nodeImage;
			// Set as base link is offered only on a link node, and only while no base link exists.
			setAsBaseLinkToolStripMenuItem.Visible = (treeViewMechModel.SelectedNode is LinkNode && _baseLink == null);
		}

		private void addToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddSubNode();
		}

		private void AddSubNode()
		{
			// Uses the selected node's position among its siblings, so it must be called with a
			// category node selected, as the add menu and level-1 double-click do.
			switch (treeViewMechModel.SelectedNode.Index)
			{
				default:
					return;
				case 0:
					AddLink();
					break;
				case 1:
					AddJoint();
					break;
				case 2:
					AddFrame();
					break;
				case 3:
					AddCalibration();
					break;
				case 4:
					AddDependency();
					break;
			}
		}

		#endregion


		#region DEPENDENCIES METHODS *************************************************************

		private void AddDependency()
		{
			var joints = AvailableJoints;
			// A dependency relates two joints, so at least two are needed.
			if (joints.Length < 2)
			{
				ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.TWO_JOINTS_FOR_DEPENDENCY);
				return;
			}
			LaunchHolderForm(new DependencyEditor(joints), false);
			_holderForm.FormClosed += new FormClosedEventHandler(dependencyHolderForm_FormClosed);
		}

		private void dependencyHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Enabled = true;
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
				return;

			DependencyNode newDependency = ((DependencyEditor)holderForm.ContainedControl).Dependency;
			// An invalid formula is reported, and the editor reopens on the same node. The node is
			// added to the tree only once it validates.
			if (!newDependency.IsValid(JointNames, SelectedMechanismType))
			{
				ShellTaskDialog.ShowErrorMessage(string.Format(MechanismModelerResource.DEPENDENCY_ERROR_FORMULA, newDependency.Function));
				EditDependency(newDependency);
				return;
			}

			if (treeViewMechModel.SelectedNode != newDependency)
			{
				newDependency.ContextMenuStrip = contextMenuStripEditRemove;
				DependencyNodeMain.Nodes.Add(newDependency);
			}
			ValidateTreeData();
			DependencyNodeMain.ExpandAll();
		}

		private string[] JointNames
		{
			get
			{
				// Joint names in tree order, used to validate dependency formulas.
				var jointNodes = AvailableJoints;
				List<string> jointNames = new List<string>(jointNodes.Length);
				foreach (JointNode jointNode in jointNodes)
				{
					jointNames.Add(jointNode.Name);
				}
				return jointNames.ToArray();
			}
		}

		#endregion


		#region CALIBRATION METHODS **************************************************************

		private void AddCalibration()
		{
			JointNode[] joints = AvailableJoints;
			// A calibration needs a joint to refer to.
			if (joints.Length == 0)
			{
				ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.ERROR_NO_JOINT);
				return;
			}
			LaunchHolderForm(new CalibrationEditor(joints), false);
			_holderForm.FormClosed += new FormClosedEventHandler(calibrationHolderForm_FormClosed);
		}

		private void calibrationHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Enabled = true;
			HolderForm holderForm = (HolderForm)sender;
			if (DialogResult.Cancel == holderForm.DialogResult)
				return;

			CalibrationNode newCalibration = ((CalibrationEditor)holderForm.ContainedControl).Calibration;
			if (treeViewMechModel.SelectedNode != newCalibration)
			{
				newCalibration.ContextMenuStrip = contextMenuStripEditRemove;
				CalibrationNodeMain.Nodes.Add(newCalibration);
			}
			ValidateTreeData();
			CalibrationNodeMain.ExpandAll();
		}

		#endregion


		#region EDIT/REMOVE METHODS **************************************************************

		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			EditSubNode();
		}

		private void EditSubNode()
		{
			// Dispatches on the node's type. Nodes of other types, such as component nodes, are
			// ignored.
			TreeNode selectedNode = treeViewMechModel.SelectedNode;

			LinkNode selectedLink = selectedNode as LinkNode;
			if (selectedLink != null)
			{
				EditLink(selectedLink);
				return;
			}
			JointNode selectedJoint = selectedNode as JointNode;
			if (selectedJoint != null)
			{
				EditJoint(selectedJoint);
				return;
			}
			FrameNode selectedFrame = selectedNode as FrameNode;
			if (selectedFrame != null)
			{
				EditFrame(selectedFrame);
				return;
			}
			CalibrationNode selectedCalibration = selectedNode as CalibrationNode;
			if (selectedCalibration != null)
			{
				EditCalibration(selectedCalibration);
				return;
			}
			DependencyNode selectedDependency = selectedNode as DependencyNode;
			if (selectedDependency != null)
			{
				EditDependency(selectedDependency);
				return;
			}
		}

		private void EditDependency(DependencyNode selectedDependency)
		{
			DependencyEditor dependencyEditor = new DependencyEditor(AvailableJoints);
			dependencyEditor.Dependency = selectedDependency;
			// An already invalid function is marked in the editor before it opens.
			if (!selectedDependency.IsValid(JointNames, SelectedMechanismType))
				dependencyEditor.SetFunctionError();
			LaunchHolderForm(dependencyEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(dependencyHolderForm_FormClosed);
		}

		private void EditCalibration(CalibrationNode selectedCalibration)
		{
			CalibrationEditor calibrationEditor = new CalibrationEditor(AvailableJoints);
			calibrationEditor.Calibration = selectedCalibration;
			LaunchHolderForm(calibrationEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(calibrationHolderForm_FormClosed);
		}

		private void EditPose()
        {
            Pose pose = SingleSelectedPose;
            // Mechanisms with more than six active joints do not open the pose editor.
            if (_mechanism.GetActiveJoints().Length > 6)
                return;

			// A library mechanism keeps its sync pose, so it cannot be edited here.
			if (pose.SyncPose && MechanismConnectedToLib)
			{
				ShellTaskDialog.ShowErrorMessage(MechanismModelerResource.NO_EDIT_SYNC_POSE_LIBRARY);
				return;
			}

			// True means the pose being edited is the home pose. False means no home pose exists,
			// so this one may become home. Null means another pose is home.
			bool? homePoseStatus = null;
			if (_homePose == pose)
				homePoseStatus = true;
			else if (_homePose == null)
				homePoseStatus = false; //false means one can create home pose.
            PoseEditor poseEditor = new PoseEditor(_mechanism, ActiveJointNames, homePoseStatus);
			poseEditor.Pose = pose;
			LaunchHolderForm(poseEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(poseHolderForm_FormClosed);
            // Recording the pose tells poseHolderForm_FormClosed this was an edit, not an add.
            listViewPoses.Tag = pose;
		}

		private bool MechanismConnectedToLib
		{
			get
			{
				// Only a valid mechanism can count as library-connected.
				if (!HasValidMechanism)
					return false;
				return (_mechanism.Library != null);
			}
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RemoveNode();
		}

		internal void RemoveNode()
		{
			Image nodeImage;
			// Asks for confirmation first. Links and joints then go through checks of their own;
			// other node kinds are removed directly.
			string request = string.Format( //might need plural for links or joints.
				MechanismModelerResource.REMOVE_NODE_QUESTION, GetNodeInfo(out nodeImage));
			if (DialogResult.No == ShellTaskDialog.ShowQuestionYesNo(request))
				return;

			TreeNode selectedNode = treeViewMechModel.SelectedNode;
			LinkNode selectedLink = selectedNode as LinkNode;
			if (selectedLink != null)
			{
				RemoveLink(selectedLink);
				return;
			}
			JointNode selectedJoint = selectedNode as JointNode;
			if (selectedJoint != null)
			{
				RemoveJoint(selectedJoint);
				return;
			}
			selectedNode.Remove();
			ValidateTreeData();
		}

		private void RemovePoses()
		{
			if (DialogResult.No == ShellTaskDialog.ShowQuestionYesNo(string.Format(
				MechanismModelerResource.REMOVE_NODE_QUESTION, MechanismModelerResource.POSE_NAME)))
			{
				return;
			}

			// Collects the names of removed poses to prune transition times afterwards. The sync
			// pose is kept, with a message.
			Dictionary<string, object> poseToBeRemoved = new Dictionary<string, object>(listViewPoses.SelectedItems.Count);
			listViewPoses.BeginUpdate();
			foreach (ListViewItem lvi in listViewPoses.SelectedItems)
			{
				Pose pose = (Pose)lvi.Tag;
				if (pose.SyncPose)
				{
					ShellTaskDialog.ShowInfoMessage(MechanismModelerResource.NO_REMOVE_SYNCPOSE);
					continue;
				}
				poseToBeRemoved.Add(pose.Name, null);
				// Removing the home pose allows a new one to be created.
				if (pose.HomePose)
					_homePose = null;
				lvi.Remove();
			}
			listViewPoses.EndUpdate();

			//Also remove non used transition times
			Dictionary<string[], double> transitionTimes = _mechanism.GetTransitionTimes();
			bool changed = false;
			// The loop runs over a copy of the keys because entries are removed during it. Any
			// transition from or to a removed pose is dropped.
			foreach (string[] poseTransition in new List<string[]>(transitionTimes.Keys))
			{
				if (poseToBeRemoved.ContainsKey(poseTransition[0]) ||
					poseToBeRemoved.ContainsKey(poseTransition[1]))
				{
					transitionTimes.Remove(poseTransition);
					changed = true;
				}
			}
			if (changed)
				SetTransitionTimes(transitionTimes);

			SetPosesToMechanism();
		}

		private void SetTransitionTimes(Dictionary<string[], double> transitionTimes)
		{
			// Each write of transition times is its own undo step.
			Project.UndoContext.BeginUndoStep(MechanismModelerResource.TITLE_TRANSITION);
			try
			{
				_mechanism.SetTransitionTimes(transitionTimes);
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}


		private void RemoveJoint(JointNode selectedJoint)
		{
			// The first joint cannot be removed while other joints remain. For example, with J1
			// and J2, J1 is refused; a lone J1 can be removed.
			if (selectedJoint == JointNodeMain.FirstNode && selectedJoint != JointNodeMain.LastNode)
			{
				ShellTaskDialog.ShowErrorMessage(
					MechanismModelerResource.NO_REMOVE_JOINT_BASELINK);
				return;
			}
			bool userAccepted = false;

			//Check dependency usages.
			ArrayList depNodesLocal = new ArrayList(DependencyNodeMain.Nodes); //remove on the fly!
			foreach (DependencyNode depNode in depNodesLocal)
			{
				if (depNode.Joint == selectedJoint || depNode.LeadJoint == selectedJoint)
				{
					if (!userAccepted)
					{
						if (DialogResult.No == ABBInternal.GUISupport.Messages.MessageBoxWarningYesNo(
							MechanismModelerResource.JOINT_REMOVE_DEPENDENCY_QUESTION))
						{
							return;
						}
						userAccepted = true;
					}
					depNode.Remove();
				}
			}
			//check for calibration usage
			ArrayList calNodes = new ArrayList(CalibrationNodeMain.Nodes); //remove on the fly!
			// Only the first calibration referring to this joint is removed.
			foreach (CalibrationNode calNode in calNodes)
			{
				if (calNode.Joint == selectedJoint)
				{
					calNode.Remove();
					break;
				}
			}
			selectedJoint.Remove();
			// The pair map is rebuilt without the joint, which also marks the joints dirty.
			UpdateParentChildLinkVerifier();
			ValidateTreeData();
		}

		private void RemoveLink(LinkNode selectedLink)
		{
			// A link still used by any joint cannot be removed.
			foreach (JointNode jointNode in JointNodeMain.Nodes)
			{
				if (jointNode.ParentLink == selectedLink || jointNode.ChildLink == selectedLink)
				{
					ShellTaskDialog.ShowErrorMessage(
						MechanismModelerResource.LINK_REMOVE_ERROR_JOINT);
					return;
				}
			}

			bool userAccepted = false;
			//check if attached any frame, do not remove those frames.
			ArrayList frameNodesLocal = new ArrayList(FrameNodeMain.Nodes); //remove on the fly!
			// After one confirmation, every frame on this link is removed with it.
			foreach (FrameNode frameNode in frameNodesLocal)
			{
				if (frameNode.Link == selectedLink)
				{
					if (!userAccepted)
					{
						if (DialogResult.No == ABBInternal.GUISupport.Messages.MessageBoxWarningYesNo(
							MechanismModelerResource.LINK_REMOVE_FRAME_QUESTION))
						{
							return;
						}
						userAccepted = true;
					}
					frameNode.Remove();
				}
			}
			if (_baseLink == selectedLink)
				_baseLink = null;
			selectedLink.Remove();
			ValidateTreeData();
		}

		private void buttonSetJointMask_Click(object sender, EventArgs e)
		{
			if (_mechanism.GetActiveJoints().Length > 6)
				return; //Joint Masker cannot be edited in Mechanism Modeler.
			if (MechanismConnectedToLib)
			{
				ShellTaskDialog.ShowErrorMessage(
					MechanismModelerResource.MECHANISM_NOT_DISCONNECTED_ERROR);
				return;
			}

			// The enabled up-downs form a prefix, as set by MechanismWasSet, so collecting stops
			// at the first disabled one.
			List<int> activeJoints = new List<int>(6);
			foreach (NumericUpDown upDown in _jointMappingUpDowns)
			{
				if (!upDown.Enabled)
					break;
				activeJoints.Add((int)upDown.Value);
			}

			// Writing the joint mapping is one undo step.
			Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_SET_JOINT_MAPPING);
			try
			{
				_mechanism.SetActiveJoints(activeJoints.ToArray());
			}
			finally
			{
				Project.UndoContext.EndUndoStep();
			}
		}

		private void JointMappingValue_Changed(object sender, EventArgs e)
		{
			// The mapping must strictly increase over the enabled up-downs. For example, 1,3,2
			// fails at 2 (not above 3) and shows the error, while 1,2,4 passes and clears it.
			int lastValue = 0;
			foreach (NumericUpDown upDown in _jointMappingUpDowns)
			{
				if (!upDown.Enabled)
					break;
				int theValue = (int)upDown.Value;
				if (theValue <= lastValue)
				{
					buttonSetJointMask.Enabled = false;
					errorProviderJointMapping.SetError(buttonSetJointMask, MechanismModelerResource.JOINT_MAPPING_ERROR);
					return;
				}
				lastValue = theValue;
			}
			buttonSetJointMask.Enabled = true;
			errorProviderJointMapping.SetError(buttonSetJointMask, string.Empty);
		}


		private void buttonEditTransitionTimes_Click(object sender, EventArgs e)
		{
			// The editor gets every listed pose in list order, together with the mechanism's
			// current transition times.
			List<Pose> poseList = new List<Pose>(listViewPoses.Items.Count);
			foreach (ListViewItem listItem in listViewPoses.Items)
			{
				poseList.Add((Pose)listItem.Tag);
			}
			TransitionTimeEditor transitionEditor = new TransitionTimeEditor(poseList.ToArray());
			transitionEditor.TransitionTimes = _mechanism.GetTransitionTimes();
			LaunchHolderForm(transitionEditor, false);
			_holderForm.FormClosed += new FormClosedEventHandler(transitionTimeHolderForm_FormClosed);
		}

		private void transitionTimeHolderForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Enabled = true;
			HolderForm holderForm = (HolderForm)sender;
			// Only OK applies the edited times; any other result discards them.
			if (DialogResult.OK != holderForm.DialogResult)
				return;
			TransitionTimeEditor transitionEditor = (TransitionTimeEditor)holderForm.ContainedControl;
			SetTransitionTimes(transitionEditor.TransitionTimes);
		}
		#endregion


		#region VALIDATION METHODS ***************************************************************

		private void ValidateTreeData()
		{
			// Non-editable mechanisms leave Compile as it is.
			if (HasExistingNotEditableMechanism)
				return;

			// The non-short-circuit & runs every validator so each category icon is updated, even
			// after one fails. The model name is checked last.
			btnCompile.Enabled = (ValidateLinks() & ValidateJoints() & ValidateFrames() &
				ValidateCalibrations() & ValidateDependencies() &&
				!string.IsNullOrEmpty(RootNodeMain.Text));
		}

		private bool ValidateDependencies()
		{
			bool isOk = true;
			string[] jointNames = null;
			// The joint names are fetched once, and only if there is at least one dependency. No
			// dependencies means valid.
			foreach (DependencyNode dependencyNode in DependencyNodeMain.Nodes)
			{
				if (jointNames == null) //if they exist
					jointNames = JointNames;
				if (!dependencyNode.IsValid(jointNames, SelectedMechanismType))
					isOk = false;
			}
			MechanismModelerHelper.SetTreeNodeIcon(DependencyNodeMain, isOk);
			return isOk;
		}

		private bool ValidateLinks()
		{
			bool isOk = CheckLinks();
			MechanismModelerHelper.SetTreeNodeIcon(LinkNodeMain, isOk);
			return isOk;
		}

		private bool CheckLinks()
		{
			// Valid links need at least two link nodes, all valid, and a base link.
			if (LinkNodeMain.Nodes.Count < 2)
				return false; //at least two links (Base and End) must exist.

			bool areValidLinks = true;
			foreach (LinkNode linkNode in LinkNodeMain.Nodes)
			{
				if (!linkNode.IsValid)
					areValidLinks = false;
			}
			if (!areValidLinks)
				return false;

			return (_baseLink != null);
		}

		private bool ValidateJoints()
		{
			// Needs at least one active joint and no joint whose child is the base link. Exactly
			// one variable-limit joint is invalid; for example, 0 or 2 pass but 1 fails.
			bool isOk = false;
			int variableLimitJointCount = 0;
			if (JointNodeMain.Nodes.Count > 0)
			{
				//if one joint is active then it is true.
				foreach (JointNode jointNode in JointNodeMain.Nodes)
				{
					if (jointNode.IsActive)
						isOk = true;

					// Check if there is variable limit joint
					var limits = jointNode.Limits;
					if (limits?.LimitType == LimitType.Variable)
						variableLimitJointCount++;

					//a joint may not have the base link as its child
					if (jointNode.ChildLink != null && jointNode.ChildLink.BaseLink)
					{
						isOk = false;
						break;
					}
				}
			}

			if (variableLimitJointCount == 1)
				isOk = false;
			MechanismModelerHelper.SetTreeNodeIcon(JointNodeMain, isOk);
			return isOk;
		}

		private bool ValidateFrames()
		{
			bool isOk;
			// Robots and external axes need at least one frame that is not a kinematic base frame.
			// Tools need at least one frame, all valid as tool frames. Devices accept anything.
			switch (SelectedMechanismType)
			{
				default:
					isOk = true;
					break;
				case MechanismType.Robot:
				case MechanismType.ExternalAxis:
					isOk = CheckFrames();
					break;
				case MechanismType.Tool:
					isOk = CheckToolFrames();
					break;
			}
			MechanismModelerHelper.SetTreeNodeIcon(FrameNodeMain, isOk);
			return isOk;
		}

		private bool CheckFrames()
		{
			if (FrameNodeMain.Nodes.Count == 0)
				return false;
			int nonKinematicFrameCount = 0;

			foreach (FrameNode currentFrame in FrameNodeMain.Nodes)
			{
				if (!currentFrame.IsKinematicBaseFrame)
					nonKinematicFrameCount++;
			}
			return (nonKinematicFrameCount > 0);
		}

		private bool CheckToolFrames()
		{
			if (FrameNodeMain.Nodes.Count == 0)
				return false;

			bool isOk = true;
			foreach (FrameNode currentFrame in FrameNodeMain.Nodes)
			{
				if (!currentFrame.IsValidToolFrame)
					isOk = false;
			}
			return isOk;
		}

		private bool ValidateCalibrations()
		{
			// A robot needs exactly one calibration, and an external axis one per joint (for
			// example, 2 joints need 2). Other types accept any count.
			int calibrationCount = CalibrationNodeMain.Nodes.Count;
			bool isOk;
			switch (SelectedMechanismType)
			{
				default:
					isOk = true;
					break;
				case MechanismType.Robot:
					isOk = (calibrationCount == 1); //should be exactly
					break;
				case MechanismType.ExternalAxis:
					isOk = (calibrationCount > 0 && calibrationCount == JointNodeMain.Nodes.Count);
					break;
			}
			MechanismModelerHelper.SetTreeNodeIcon(CalibrationNodeMain, isOk);
			return isOk;
		}

		private void comboBoxMechanismType_SelectedValueChanged(object sender, EventArgs e)
		{
			string imageKey;
			// For tools the frame category is relabelled as tool data, with the old label saved in
			// the combo's Tag. Other types restore it. The root icon follows the type, and the
			// tree is revalidated because the rules depend on it.
			if (SelectedMechanismType == MechanismType.Tool)
			{
				// tool => Tool Data
				comboBoxMechanismType.Tag = FrameNodeMain.Text;
				FrameNodeMain.Text = MechanismModelerResource.TOOL_DATA;
				imageKey = "Tool";
			}
			else
			{
				string frameValue = comboBoxMechanismType.Tag as string;
				if (frameValue != null)
				{
					FrameNodeMain.Text = frameValue;
					comboBoxMechanismType.Tag = null;
				}

				imageKey = SelectedMechanismType == MechanismType.Robot ? "Robot" : "Mechanism";
			}

			RootNodeMain.ImageKey = imageKey;
			RootNodeMain.SelectedImageKey = imageKey;
			ValidateTreeData();
		}

		/// <summary>
		/// Checks if the passed in component belongs to any link of the mech.
		/// </summary>
		/// <param name="component">Component whose ownership needs to be checked</param>
		/// <param name="owningLink">The owning link if found any.</param>
		internal static bool ComponentBelongsToLink(GraphicComponent component, out LinkNode owningLink)
		{
			// Searches the top-level link nodes of the last constructed control and reports the
			// first link holding the component.
			owningLink = null;

			//try to find the component in link nodes.
			foreach (LinkNode linkNode in _mainTreeNode.FirstNode.Nodes)
			{
				if (linkNode.ContainsComponent(component))
				{
					owningLink = linkNode;
					return true; //found a link using it.
				}
			}
			return false; // not a part of the mechanism
		}

		#endregion


		#region OTHER EVENT HANDLERS *************************************************************

		private void buttonClose_Click(object sender, EventArgs e)
		{
			MechanismModelerHelper.CloseMechanismModeler();
		}

		internal bool IsRemovableNodeSelected
		{
			get
			{
				// Level 2 nodes are the items under a category, which RemoveNode can remove.
				TreeNode selected = treeViewMechModel.SelectedNode;
				return (selected != null && selected.Level == 2);
			}
		}

		internal static string MechanismName
		{
			// The root text, which follows the trimmed name box.
			get { return _mainTreeNode.Text; }
		}

		#endregion


		#region ENTITY HIGHLIGHTING **************************************************************
		private void treeViewMechModel_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Every selection first clears old graphics and any pose selection.
			SetVisualFeatures(false);
			listViewPoses.SelectedItems.Clear(); //whatever the reason, clear it.
			LinkNode linkNode = e.Node as LinkNode;
			if (linkNode != null)
			{
				// A link node deeper than level 2 is resolved to the top-level link with the same
				// name. If none exists, nothing is highlighted.
				if (linkNode.Level > 2)
				{
					linkNode = LinkNodeMain.Nodes[linkNode.Name] as LinkNode;
					if (linkNode == null)
						return;
				}
				_highLightedParts = linkNode.Components;
				SetVisualFeatures(true);
				return;
			}
			ComponentNode component = e.Node as ComponentNode;
			if (component != null)
			{
				_highLightedParts = new GraphicComponent[] { component.Component };
				SetVisualFeatures(true);
				return;
			}

			JointNode jointNode = e.Node as JointNode;
			if (jointNode != null)
			{
				// Deeper joint nodes likewise resolve by name to the top-level joint before its
				// axis line is drawn.
				if (jointNode.Level > 2)
				{
					jointNode = JointNodeMain.Nodes[jointNode.Name] as JointNode;
					if (jointNode == null)
						return;
				}
				_graphicalJointAxisLine = MechanismModelerHelper.CreateGraphicalJointAxisLine(jointNode);
				return;
			}
			FrameNode frameNode = e.Node as FrameNode;
			if (frameNode != null)
			{
				_graphicalFrame = MechanismModelerHelper.CreateGraphicalFrame(frameNode.Transform);
				return;
			}
		}

		/// <param name="enable">True if nodes will be highlighted, false to not.</param>
		private void SetVisualFeatures(bool enable)
		{
			// The temporary graphics are always deleted. Highlighting is toggled only for parts
			// still in the active project, and disabling also forgets the parts.
			if (_graphicalFrame != null)
			{
				_graphicalFrame.Delete();
				_graphicalFrame = null;
			}
			if (_graphicalJointAxisLine != null)
			{
				_graphicalJointAxisLine.Delete();
				_graphicalJointAxisLine = null;
			}
			if (_highLightedParts == null)
				return;

			foreach (GraphicComponent component in _highLightedParts)
			{
				if (component != null && component.ContainingProject == Project.ActiveProject)
					component.Highlight(enable);
			}
			if (!enable)
				_highLightedParts = null;
		}
		#endregion

		#region Other Context Menu Event handlers
		private void setAsBaseLinkToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The menu item is shown only for link nodes while no base link exists (see
			// contextMenuStripEditRemove_Opening).
			LinkNode linkNode = (LinkNode)treeViewMechModel.SelectedNode;
			linkNode.BaseLink = true;
			_baseLink = linkNode;
			ValidateTreeData();
		}
		#endregion

		#region Pose related StationPanel and methods

		/// <summary>
		/// If a station file that has mechanism from another mechimporter version
		/// the mech can be used, but not edited!
		/// </summary>
		private bool HasExistingNotEditableMechanism
		{
			get
			{
				// True only for a mechanism in the active project that lacks the model attribute.
				return (_mechanism != null && _mechanism.ContainingProject == Project.ActiveProject &&
						!_mechanism.Attributes.ContainsAttributeKey(MechanismModelAttributeKey));
			}
		}

		#endregion

		#region Pose Context Menu Event handlers
		private void buttonAddPose_Click(object sender, EventArgs e)
		{
			AddPose();
		}

		private void buttonEditPose_Click(object sender, EventArgs e)
		{
			EditPose();
		}

		private void buttonRemovePose_Click(object sender, EventArgs e)
		{
			RemovePoses();
		}

		private void listViewPoses_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A single selection drives the mechanism to that pose's joint values. Removal is
			// allowed for any selection except a single sync pose; a multi-selection that includes
			// sync is handled by RemovePoses.
			int itemCount = listViewPoses.SelectedItems.Count;
			buttonEditPose.Enabled = (itemCount == 1);
			Pose selectedPose = SingleSelectedPose;
			if (buttonEditPose.Enabled) // this means it is a single selection
				MechanismModelerHelper.SetMechanismJointValues(
					_mechanism,
					selectedPose.JointValues);
			bool enableDelete = (itemCount > 0);
			if (selectedPose != null && selectedPose.SyncPose)
				enableDelete = false; //can't delete sync pose off course.
			buttonRemovePose.Enabled = enableDelete;
			// Removal mode deselects the tree node, which clears the tree's highlight graphics
			// through AfterSelect.
			if (enableDelete)
			{
				//this is a remove only operation, deselect tree view node.
				treeViewMechModel.SelectedNode = null;
			}
		}

		private void listViewPoses_ItemActivate(object sender, EventArgs e)
		{
			// ItemActivate follows activation of the selected item, which is expected to be the
			// single selection SingleSelectedPose needs.
			EditPose(); //Single Selection guarantees.
		}

		private void listViewPoses_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete works only when the Remove button would.
			if (buttonRemovePose.Enabled && e.KeyCode == Keys.Delete)
			{
				RemovePoses();
			}
		}
		#endregion

		private void MechanismModelerControl_Load(object sender, EventArgs e)
		{
			// Only a new model gets the name box focused. The timer defers this until after
			// loading.
			timerSetModelNameTextFocus.Enabled = !HasValidMechanism;
			_lengthQuantity = Quantity.GetBuiltinQuantity(BuiltinQuantity.Length);
		}

		private void MechanismModelerControl_Resize(object sender, EventArgs e)
		{
			// this is to make sure button Close is always visible to user
			if (panelCreateConveyor.Size.Height <= panelCreateConveyor.MinimumSize.Height &&
				(panelCreateConveyor.Anchor & AnchorStyles.Bottom) > 0)
			{
				panelCreateConveyor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			}
			else if (buttonClose.Top - panelCreateConveyor.Bottom > _panelToCloseButtonDistance
				&& (panelCreateConveyor.Anchor & AnchorStyles.Bottom) == 0)
			{
				panelCreateConveyor.Anchor =
					AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				Size panelSize = new Size(panelCreateConveyor.Size.Width,
					buttonClose.Top - _panelToCloseButtonDistance - panelCreateConveyor.Location.Y);
				panelCreateConveyor.Size = panelSize;
			}
		}

		private void timerSetModelNameTextFocus_Tick(object sender, EventArgs e)
		{
			// One-shot: the timer is stopped at the first tick.
			timerSetModelNameTextFocus.Stop();
			textBoxMechanismName.SelectAll();
			textBoxMechanismName.Focus();
		}

		/// <summary>
		/// Keeps the split container at least as wide as the joint mask group and as tall as both
		/// minimum panes, scrolling when it is larger. For example, minimums 150+300=450 and a
		/// panel height of 400 give a 450 container with AutoScroll on.
		/// </summary>
		private void panelSplitterContainer_Resize(object sender, EventArgs e)
		{
			// The panel width
			int panelWidth = groupBoxJointMask.Width;
			splitContainerMech.Width = panelSplitterContainer.Width > panelWidth ? panelSplitterContainer.Width : panelWidth;

			// The Panel Height
			int panelHeight = splitContainerMech.Panel1MinSize + splitContainerMech.Panel2MinSize;
			splitContainerMech.Height = panelSplitterContainer.Height > panelHeight ? panelSplitterContainer.Height : panelHeight;

			panelSplitterContainer.AutoScroll = (splitContainerMech.Height > panelSplitterContainer.Height
				|| splitContainerMech.Width > panelSplitterContainer.Width);
		}

		private void btnCompile_Click(object sender, EventArgs e)
		{
			CompileNewMechanism();
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing with new delegates works because delegates to the same target and
			// method compare equal. Without it, the static events would keep calling a disposed
			// control.
			ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
			Project.UndoContext.Undone -= new EventHandler(UndoContext_Undone);
			Project.UndoContext.Redone -= new EventHandler(UndoContext_Redone);
			SetVisualFeatures(false);
			RemoveCopiedParts();
			if (_holderForm != null && !_holderForm.IsDisposed)
				_holderForm.Dispose();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
