using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace MechanismModeler
{
  /// <summary>
  /// A tree node to contain links.
  /// </summary>
  class LinkNode : TreeNode
  {
    internal LinkNode(string name)
      : base(name)
    {
      // The tree view shows this image until IsValid finds a problem, and IsValid restores it once
      // the link is valid again.
      this.ImageKey = LinkNode.SpecificImageKey;
      this.SelectedImageKey = this.ImageKey;
    }

    /// <summary>
    /// Gets or sets if this is a base link.
    /// </summary>
    internal bool BaseLink
    {
      get
      {
        return m_baseLink;
      }
      set
      {
        this.m_baseLink = value;
        // Name holds the plain link name and Text only holds what is displayed, so clearing the
        // flag restores the text from Name.
        this.Text = m_baseLink ? string.Format(MechanismModelerResource.BASELINK, this.Name) : this.Name;
      }
    }

    /// <summary>
    /// Gets or sets if a component has been removed.
    /// </summary>
    internal bool ComponentRemoved
    {
      get
      {
        return m_componentRemoved;
      }
      set
      {
        this.m_componentRemoved = value;
      }
    }

    #region Override methods
    /// <summary>
    /// Gets the object as a string.
    /// </summary>
    public override string ToString()
    {
      return this.Text;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Gets the components from this link.
    /// </summary>
    internal GraphicComponent[] Components
    {
      get
      {
        List<GraphicComponent> components = new List<GraphicComponent>(this.Nodes.Count);
        // Every child is cast to ComponentNode, so any other kind of node added under a link makes
        // this throw InvalidCastException.
        foreach (ComponentNode node in this.Nodes)
        {
          components.Add(node.Component);
        }
        return components.ToArray();
      }
      set
      {
        // Replaces the whole list. A component listed twice in the value gets two nodes, because
        // no duplicate check is made here.
        this.Nodes.Clear();
        foreach (GraphicComponent component in value)
        {
          this.AddComponent(component);
        }
      }
    }

    /// <summary>
    /// When creating a copy of the station, we need to connect the components to the new copied components.
    /// </summary>
    internal void SetCopiedComponentsAsComponents()
    {
      // The keys are the copies made by CopyComponents, so this repoints each original node at its
      // copy. It throws NullReferenceException if CopyComponents has not run first.
      foreach (KeyValuePair<GraphicComponent, ComponentNode> item in m_copiedComponents)
      {
        item.Value.Component = item.Key;
      }
    }

    /// <summary>
    /// Copies this links components.
    /// </summary>
    internal List<GraphicComponent> CopyComponents()
    {
      Station activeStation = Station.ActiveStation;

      // A new dictionary is made on every call, so only the last copy can be connected by
      // SetCopiedComponentsAsComponents.
      m_copiedComponents = new Dictionary<GraphicComponent, ComponentNode>(this.Nodes.Count);
      foreach (ComponentNode node in this.Nodes)
      {
        GraphicComponent copiedComponent = (GraphicComponent)node.Component.Copy();
        // Each copy is added to the active station before it is returned, so the caller gets
        // components that are already in the station.
        activeStation.GraphicComponents.Add(copiedComponent);
        m_copiedComponents.Add(copiedComponent, node);
      }
      return new List<GraphicComponent>(m_copiedComponents.Keys);
    }

    /// <summary>
    /// Adds a component to this link.
    /// </summary>
    internal void AddComponent(GraphicComponent component)
    {
      this.Nodes.Add(new ComponentNode(component));
    }

    /// <summary>
    /// Checks if this component is included in this link.
    /// </summary>
    internal bool ContainsComponent(GraphicComponent component)
    {
      foreach (ComponentNode existingNode in this.Nodes)
      {
        if (existingNode.Component == component)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Gets if this node is valid, that is, if it does contain any components at all.
    /// </summary>
    internal bool IsValid
    {
      get
      {
        if (this.Nodes.Count == 0)
        {
          // An empty link counts as invalid and its icon is switched, but ComponentRemoved is left
          // unchanged.
          MechanismModelerHelper.SetTreeNodeIcon(this, false);
          return false;
        }
        
        foreach (ComponentNode node in this.Nodes)
        {
          GraphicComponent component = node.Component;
          if (component == null || Object.ReferenceEquals(component.ContainingProject, Project.ActiveProject) == false)
          {
            // The first component that is null or no longer in the active project marks the link
            // as removed and stops the check.
            this.ComponentRemoved = true;
            MechanismModelerHelper.SetTreeNodeIcon(this, false);
            return false;
          }
        }

        // If this link was previously invalid but is now corrected, we need to reset the icon
        if (this.ImageKey == "NOK")
        {
          this.ImageKey = LinkNode.SpecificImageKey;
          this.SelectedImageKey = this.ImageKey;
        }
        return true;
      }
    }
    #endregion

    /// <summary>
    /// Returns true when the link is empty or the changed component was dropped from it, false when
    /// only its display name was synced, and null when the component is not in this link.
    /// </summary>
    internal bool? UpdateLinkComponentChanged(GraphicComponent changedComponent)
    {
      if (this.Nodes.Count == 0)
      {
        return true;
      }

      foreach (ComponentNode node in this.Nodes)
      {
        GraphicComponent component = node.Component;
        if (component == changedComponent)
        {
          if (component == null || Object.ReferenceEquals(component.ContainingProject, Project.ActiveProject) == false)
          {
            // Removing the node while the foreach is running is allowed only because the method
            // returns right after.
            node.Remove();
            this.ComponentRemoved = true;
            return true;
          }

          if (node.Text != component.Name)
          {
            node.Name = component.Name;
            node.Text = node.Name;
          }
          return false;
        }
      }
      return null;
    }

    #region Members
    internal static string SpecificImageKey = "Link";

    bool m_baseLink;
    bool m_componentRemoved;
    Dictionary<GraphicComponent, ComponentNode> m_copiedComponents;
    #endregion
  }
}
