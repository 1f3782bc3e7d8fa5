using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
  /// <summary>
  /// User control for creating and editing links.
  /// </summary>
  internal partial class LinkEditor : UserControl, IMechanismModelerForm
  {
    /// <summary>
    /// Constructs a LinkEditor object.
    /// </summary>
    internal LinkEditor(bool? baseLinkSet)
    {
      InitializeComponent();

      // Index 0 is the text item from the designer resources, which sits ahead of the station
      // components until a real component is selected.
      AddComponentsToComboBox();
      comboBoxComponents.SelectedIndex = 0;
      // A null argument disables the checkbox and leaves it unchecked. A true or false value
      // enables it with that state.
      this.checkBoxBaseLink.Enabled = baseLinkSet.HasValue;
      this.checkBoxBaseLink.Checked = baseLinkSet.GetValueOrDefault();

      // This is a static event, so Dispose must unsubscribe or the handler keeps this control
      // alive.
      ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);

      this.m_addedComponents = new Dictionary<GraphicComponent, ListViewItem>(10);
    }

    /// <summary>
    /// Add all components to combo box dropdown.
    /// </summary>
    private void AddComponentsToComboBox()
    {
      foreach (GraphicComponent component in Station.ActiveStation.GraphicComponents)
      {
        // Only parts and groups without a Library are offered. The null check is redundant after
        // the type tests, because an is test is false for null.
        if (component is Part || component is GraphicComponentGroup)
        {
          if (component != null && component.Library == null)
          {
            this.comboBoxComponents.Items.Add(component);
          }
        }
      }
    }

    /// <summary>
    /// Handles when project objects in the current project has changed.
    /// </summary>
    private void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
    {
      GraphicComponent changedComponent = e.ChangedObject as GraphicComponent;
      if (changedComponent == null)
      {
        return;
      }

      // Deleted project object?
      if (e.ChangeType == ProjectObjectChangeType.Deleted)
      {
        // Still in project
        if (Object.ReferenceEquals(changedComponent.ContainingProject, ABB.Robotics.RobotStudio.Project.ActiveProject))
        {
          return;
        }

        // It is removed!
        this.RemoveComponentFromListView(changedComponent);
        this.comboBoxComponents.Items.Remove(changedComponent);
        // Called directly so the highlight and the Add button state are refreshed after the item
        // is gone.
        this.comboBoxComponents_SelectedValueChanged(null, EventArgs.Empty);
      }

      // Name changed on project object?
      if (e.ChangeType == ProjectObjectChangeType.NameChanged)
      {
        // Update the listview and combo box
        ListViewItem listViewItem;
        if (m_addedComponents.TryGetValue(changedComponent, out listViewItem))
        {
          string componentName = changedComponent.ToString();
          listViewItem.Text = componentName;
          listViewItem.ToolTipText = componentName;
        }

        var selectedItem = comboBoxComponents.SelectedItem;
        // The list is rebuilt in full so the combo box shows the new name. The selection is saved
        // first and put back afterwards.
        comboBoxComponents.Items.Clear();
        if (selectedItem is string)
        {
          // The first item of the combo box may contain text instead of a project object
          comboBoxComponents.Items.Add(selectedItem);
        }
        AddComponentsToComboBox();
        comboBoxComponents.SelectedItem = selectedItem;
      }
    }

    /// <summary>
    /// Gets or sets the link to edit.
    /// </summary>
    internal LinkNode Link
    {
      get
      {
        string linkName = this.textBoxLinkName.Text.Trim();
        // The node is created on first access and reused after that, so later edits update the
        // same node.
        if (m_linkNode == null)
        {
          m_linkNode = new LinkNode(linkName);
        }
        else
        {
          m_linkNode.Text = linkName;
        }
        m_linkNode.Name = linkName;

        List<GraphicComponent> components = new List<GraphicComponent>(m_addedComponents.Keys);
        // Components come from the keys of m_addedComponents, so their order follows the
        // dictionary and not the list view.
        m_linkNode.Components = components.ToArray();
        m_linkNode.BaseLink = checkBoxBaseLink.Checked;
        // Reading this property clears the removed flag, because the edited list no longer
        // contains the removed components.
        m_linkNode.ComponentRemoved = false;

        return m_linkNode;
      }
      set
      {
        m_linkNode = value;
        this.textBoxLinkName.Text = m_linkNode.Name;
        this.checkBoxBaseLink.Checked = m_linkNode.BaseLink;

        foreach (GraphicComponent component in m_linkNode.Components)
        {
          // Components that are null or have left the active project are dropped silently. The
          // error shown below tells the user why.
          if (component != null && Object.ReferenceEquals(component.ContainingProject, Project.ActiveProject))
          {
            this.AddComponent(component);
          }
        }

        if (m_linkNode.ComponentRemoved)
        {
          errorProviderLink.SetError(this.listViewComponents, MechanismModelerResource.COMPONENT_REMOVED);
        }
      }
    }

    /// <summary>
    /// Suggested name.
    /// </summary>
    internal string SuggestedLinkName
    {
      set
      {
        this.textBoxLinkName.Text = value;
        this.textBoxLinkName.SelectAll();
        this.textBoxLinkName.Focus();
      }
    }

    /// <summary>
    /// Handles when adding new components under this link.
    /// </summary>
    private void buttonAddComponent_Click(object sender, EventArgs e)
    {
      GraphicComponent selectedComponent = this.SelectedComponent;
      LinkNode containingLink;
      // A component that is already in this link is allowed again, so that editing does not report
      // the link as conflicting with itself.
      if ((m_linkNode == null || m_linkNode.ContainsComponent(selectedComponent) == false) &&
           MechanismModelerControl.ComponentBelongsToLink(selectedComponent, out containingLink))
      {
        ABBInternal.GUISupport.ShellTaskDialog.ShowErrorMessage(string.Format(MechanismModelerResource.LINKS_COMPONENT_TAKEN, containingLink.Name));
        return;
      }
      AddComponent(selectedComponent);

      // Moves the selection forward so several components can be added in a row. Past the end the
      // selection is cleared with -1.
      int nextIndex = this.comboBoxComponents.SelectedIndex + 1;
      this.comboBoxComponents.SelectedIndex = (nextIndex < this.comboBoxComponents.Items.Count) ? nextIndex : -1;

      SetFinalizeChanged();
    }

    /// <summary>
    /// Add component to list view and dictionary.
    /// </summary>
    private void AddComponent(GraphicComponent component)
    {
      string componentName = component.ToString();
      ListViewItem componentItem = new ListViewItem(componentName);
      componentItem.ToolTipText = componentName;
      componentItem.Tag = component;
      this.listViewComponents.Items.Add(componentItem);
      // Dictionary.Add throws on a duplicate key. The Add button stays disabled for components
      // that are already in the dictionary, which avoids this.
      m_addedComponents.Add(component, componentItem);
    }

    /// <summary>
    /// Set finalize changed
    /// </summary>
    private void SetFinalizeChanged()
    {
      if (this.FinalizeChanged != null)
      {
        FinalizeChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Handles when user presses remove component button.
    /// </summary>
    private void buttonRemoveComponent_Click(object sender, EventArgs e)
    {
      this.RemoveComponentFromListView(m_selectedComponentListView);
    }

    /// <summary>
    /// Remove component from list view and dictionary.
    /// </summary>
    /// <param name="component">Component to remove.</param>
    private void RemoveComponentFromListView(GraphicComponent component)
    {
      ListViewItem item;
      if (m_addedComponents.TryGetValue(component, out item))
      {
        this.listViewComponents.Items.Remove(item);
        m_addedComponents.Remove(component);

        // Control enabled state
        this.buttonAddComponent.Enabled = (this.SelectedComponent != null && m_addedComponents.ContainsKey(this.SelectedComponent) == false);

        // Set connect as changed
        SetFinalizeChanged();
      }
    }

    /// <summary>
    /// Handles when the user presses the apply button for component position and orientation.
    /// </summary>
    private void buttonApplyComponent_Click(object sender, EventArgs e)
    {
      // Apply
      ABB.Robotics.RobotStudio.Project.UndoContext.BeginUndoStep(MechanismModelerResource.UNDO_SET_COMPONENT_POSITION);
      try
      {
        // The entered values are relative to the chosen reference frame, so they are converted to
        // global with reference × local. This is the inverse of the conversion in
        // listViewComponents_ItemSelectionChanged.
        m_selectedComponentListView.Transform.GlobalMatrix = refCoordSys1.Current.Transform.GlobalMatrix * new Matrix4(positionControlComponent.Value, orientationControlComponent.Value);
      }
      finally
      {
        ABB.Robotics.RobotStudio.Project.UndoContext.EndUndoStep();
      }
    }

    private GraphicComponent SelectedComponent
    {
      get
      {
        return comboBoxComponents.SelectedItem as GraphicComponent;
      }
      set
      {
        comboBoxComponents.SelectedItem = value;
      }
    }

    /// <summary>
    /// Shrink items if combobox is too small.
    /// </summary>
    private void comboBoxComponents_DropDown(object sender, EventArgs e)
    {
      ABBInternal.GUISupport.WinFormsUtils.AdjustDropDown((ComboBox)sender);
    }

    /// <summary>
    /// Handles selection of different components in the combo box.
    /// </summary>
    private void comboBoxComponents_SelectedValueChanged(object sender, EventArgs e)
    {
      if (m_selectedComponentComboBox != null)
      {
        m_selectedComponentComboBox.Highlight(false);
      }

      m_selectedComponentComboBox = this.SelectedComponent;
      if (m_selectedComponentComboBox != null)
      {
        m_selectedComponentComboBox.Highlight(true);

        // The first item contains text instead of a project object, so we can safely remove a project object index 0
        if (this.comboBoxComponents.Items[0] is string)
        {
          this.comboBoxComponents.Items.RemoveAt(0);
        }

        // Set tool tip
        this.toolTipComboBoxComponent.SetToolTip(comboBoxComponents, m_selectedComponentComboBox.ToString());
      }
      this.buttonAddComponent.Enabled = (m_selectedComponentComboBox != null && m_addedComponents.ContainsKey(m_selectedComponentComboBox) == false);
    }

    /// <summary>
    /// Handles changed link name.
    /// </summary>
    private void textBoxLinkName_TextChanged(object sender, EventArgs e)
    {
      SetFinalizeChanged();
    }

    /// <summary>
    /// Validates the link name.
    /// </summary>
    private bool IsLinkNameValid
    {
      get
      {
        string name = this.textBoxLinkName.Text.Trim();
        
        if (MechanismModelerHelper.MechanismItemNameValid(name) == false)
        {
          errorProviderLink.SetError(this.textBoxLinkName, MechanismModelerResource.INVALID_NAME);
          return false;
        }

        // Keeping the link's current name is not counted as a clash with itself.
        if ((m_linkNode == null || m_linkNode.Name != name) && MechanismModelerControl.NameExists(name, typeof(LinkNode)))
        {
          errorProviderLink.SetError(this.textBoxLinkName, MechanismModelerResource.LINK_NAME_TAKEN_ERROR);
          return false;
        }
        errorProviderLink.SetError(this.textBoxLinkName, string.Empty);
        return true;
      }
    }

    /// <summary>
    /// Gets the title text.
    /// </summary>
    public string TitleText
    {
      get
      {
        return string.Format(MechanismModelerResource.TITLE_LINK, ((m_linkNode == null) ? MechanismModelerResource.CREATE : MechanismModelerResource.MODIFY));
      }
    }

    /// <summary>
    /// Occurs when the value of FinalizeChanged is changed.
    /// </summary>
    public event EventHandler FinalizeChanged;

    /// <summary>
    /// Gets if the link has a valid name and contains components.
    /// </summary>
    public bool CanBeFinalized
    {
      get
      {
        return IsLinkNameValid && (m_addedComponents.Count > 0);
      }
    }

    /// <summary>
    /// Handles when user presses delete on list view item.
    /// </summary>
    private void listViewComponents_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete && this.buttonRemoveComponent.Enabled)
      {
        this.RemoveComponentFromListView(m_selectedComponentListView);
      }
    }

    /// <summary>
    /// Handles when a new component in the list view has been selected.
    /// </summary>
    private void listViewComponents_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      // Selected
      if (e.IsSelected)
      {
        m_selectedComponentListView = (GraphicComponent)e.Item.Tag;
        buttonRemoveComponent.Enabled = true;
        groupBoxSelectedComponent.Enabled = true;

        // Coordinates
        Matrix4 localMatrix = refCoordSys1.Current.Transform.GlobalMatrix.Inverse() * m_selectedComponentListView.Transform.GlobalMatrix;
        
        positionControlComponent.Value = localMatrix.Translation;
        orientationControlComponent.Value = localMatrix.EulerZYX;
        m_selectedComponentListView.Highlight(true);
        return;
      }

      // Deselected
      if (m_selectedComponentListView != null)
      {
        m_selectedComponentListView.Highlight(false);
        m_selectedComponentListView = null;
      }
      buttonRemoveComponent.Enabled = false;
      groupBoxSelectedComponent.Enabled = false;
      positionControlComponent.Value = new Vector3();
      orientationControlComponent.Value = new Vector3();
    }

    #region NumericTextBoxChanged
    private void positionOrientationComponent_IsValidChanged(object sender, EventArgs e)
    {
      // Update apply buttons.
      buttonApplyComponent.Enabled = positionControlComponent.IsValid && orientationControlComponent.IsValid;
    }
    #endregion

    /// <summary>
    /// Handles when leaving the group box or list view.
    /// </summary>
    private void control_Leave(object sender, EventArgs e)
    {
      // The selection is cleared only when focus has left the list, the Remove button and the
      // group box, so the user can move between them without losing it.
      if (this.listViewComponents.Focused == false &&
          this.buttonRemoveComponent.Focused == false &&
          this.groupBoxSelectedComponent.ContainsFocus == false)
      {
        this.listViewComponents.SelectedItems.Clear();
      }
    }

    /// <summary>
    /// Disposes all the resources used.
    /// </summary>
    /// <param name="disposing">The value whether to dispose or not.</param>
    protected override void Dispose(bool disposing)
    {
      ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);

      // Highlights must be turned off here. Otherwise components stay highlighted in the station
      // after the editor closes.
      if (m_selectedComponentListView != null)
      {
        m_selectedComponentListView.Highlight(false);
      }
      if (m_selectedComponentComboBox != null)
      {
        m_selectedComponentComboBox.Highlight(false);
      }

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Represents the component which is currently highlighted by list view.
    /// </summary>
    private GraphicComponent m_selectedComponentListView;

    /// <summary>
    /// Represents the component which is currently highlighted by combo box.
    /// </summary>
    private GraphicComponent m_selectedComponentComboBox;

    /// <summary>
    /// Represents the link node.
    /// </summary>
    private LinkNode m_linkNode;

    /// <summary>
    /// Represents the dictionary of current added components. Maps from GraphicComponent to ListViewItem.
    /// </summary>
    private Dictionary<GraphicComponent, ListViewItem> m_addedComponents;
  }
}
