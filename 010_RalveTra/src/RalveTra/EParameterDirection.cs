namespace RalveTra
{
  /// <summary>
  /// Mirrors C# value, out and ref parameter passing.
  /// </summary>
  public enum EParameterDirection
  {
    /// <summary>
    /// By value
    /// </summary>
    In,
    /// <summary>
    /// Out
    /// </summary>
    Out,
    /// <summary>
    /// Ref
    /// </summary>
    InOut
  }
}
