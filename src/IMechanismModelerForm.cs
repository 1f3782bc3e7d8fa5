using System;
using System.Windows.Forms;

namespace MechanismModeler 
{
  /// <summary>
  /// Interface implemented by forms that are showed by the MechanismModeler control.
  /// </summary>
  internal interface IMechanismModelerForm
  {
    /// <summary>
    /// The title for the form.
    /// </summary>
    string TitleText { get; }

    /// <summary>
    /// Event indicating that the validity of the form has changed.
    /// </summary>
    event EventHandler FinalizeChanged;

    /// <summary>
    /// Determines if data in the form is valid.
    /// </summary>
    bool CanBeFinalized { get; }
  }
}
