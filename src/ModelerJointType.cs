namespace MechanismModeler
{
  /// <summary>
  /// Kinds of joints known to the modeler.
  /// </summary>
  internal enum ModelerJointType
  {
    /// <summary>
    /// Undefined is zero, so it is the default value of this enum.
    /// </summary>
    Undefined = 0,
    Rotational = 1,
    Prismatic = 2,
    FourBar = 3,
  }
}
