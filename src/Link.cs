using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MechanismModeler
{
  /// <summary>
  /// Represent a link in serialized input.
  /// </summary>
  public class Link
  {
    private string m_name;
    private MechanismComponent[] m_components;

    /// <summary>
    /// Default constructor for serialization.
    /// </summary>
    public Link()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Link"/> class.
    /// </summary>
    /// <param name="linkNode">Converts from link tree node.</param>
    internal Link(LinkNode linkNode)
    {
      // Only the name and components are converted. Parts is not set here and is left null.
      m_name = linkNode.Name;

      var components = linkNode.Components;
      List<MechanismComponent> linkComponents = new List<MechanismComponent>(components.Length);
      foreach (var component in components)
      {
        // Components come out in the order of the tree nodes, so the serialized order follows the
        // tree.
        linkComponents.Add(new MechanismComponent(component));
      }
      m_components = linkComponents.ToArray();
    }

    /// <summary>
    /// Gets or sets the name of the link.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    /// <summary>
    /// Gets or sets the components.
    /// </summary>
    /// <value>
    /// The components.
    /// </value>
    public MechanismComponent[] Components
    {
      get { return m_components; }
      set { m_components = value; }
    }

    /// <summary>
    /// Gets or sets the parts.
    /// </summary>
    /// <value>
    /// The parts.
    /// </value>
    [XmlIgnore]
    public MechanismPart[] Parts { get; set; }
  }
}
