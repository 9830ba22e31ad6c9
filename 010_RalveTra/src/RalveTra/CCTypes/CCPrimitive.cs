/*
 * Abstract base for primitive values such as CCNull, adding nothing to CCBase.
 */
namespace RalveTra.CCTypes
{
    public abstract class CCPrimitive : CCBase
    {
        protected CCPrimitive(ValueTypeDef valueType) : base(valueType)
        {
            
        }
    }
}
