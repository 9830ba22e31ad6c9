/*
 * Categories attached to each code part, on which the self-parsers branch. Value accepts only the
 * four Value_ kinds, Variable only Name_Of_Variable, and Typename expects GenericsEnumStart and
 * GenericsEnumStop around generic arguments and a trailing DotSeparator.
 */
namespace RalveTra
{
  /// <summary>
  /// This enum describes what type of element a symbol represents in code.
  /// </summary>
  public enum CodePartType
  {
    Comment,
    Directive,
    Keyword,
    TypeName,
    Name_Of_Unknown,
    Name_Of_Variable,
    Name_Of_Function,
    DotSeparator,
    Value_Number,
    Value_String,
    Value_Bool,
    Value_Null,
    Operator_Math,
    Operator_MathShorthand,
    Operator_Assign,
    Operator_Not,
    Operator_Logic,
    Operator_Compare,
    GroupStart,
    GroupSeparator,
    GroupStop,
    BlockStart,
    LineStop,
    BlockStop,
    SquareStart,
    SquareStop,
    Name_Of_Attribute,
    AttributeStart,
    AttributeStop,
    DimensionStart,
    DimensionStop,
    IndexerStart,
    IndexerStop,
    NamedParamterEnd,
    GenericsEnumStart,
    GenericsEnumStop,
  }
}
