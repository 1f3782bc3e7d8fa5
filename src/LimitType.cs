namespace MechanismModeler
{
  /// <summary>
  /// Kinds of joint limits.
  /// </summary>
  public enum LimitType
  {
    /// <summary>
    /// No is zero, so it is the default value of a LimitType.
    /// </summary>
    No = 0,
    Constant = 1,
    Variable = 2,
  }
}
