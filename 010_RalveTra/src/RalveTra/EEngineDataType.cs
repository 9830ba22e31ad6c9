namespace RalveTra
{
  /// <summary>
  /// This enum contains the base types that can be used in a script.
  /// </summary>
  public enum EEngineDataType
  {
    /// <summary>
    /// Very arbitrary, I know.
    /// </summary>
    @void,
    @string,
    @int,
    @long,
    @float,
    @bool,
    @double,
    datetime,
    timespan,
    Serialized,
    Reference,
    Builtin,
    /// <summary>
    /// Aliases share the lowercase members' values, so the case-sensitive Enum.TryParse accepts
    /// either spelling.
    /// </summary>
    Void = @void,
    String = @string,
    Int = @int,
    Float = @float,
    Bool = @bool,
    Double = @double,
    Ref = Reference
  }
}
