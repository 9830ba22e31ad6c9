using System;
using System.Collections.Generic;

namespace GuiCommons.Serialization.Extensions
{
    public static class BlockSerializable
    {
        /// <summary>
        /// Saves the object with its runtime type, so that ToIBlockSerializable makes the same type again.
        /// </summary>
        public static SaveBlock ToBlock(this IBlockSerializable value)
        {
            if (value == null)
            {
                return new SaveBlock() { Null = true };
            }
            return new SaveBlock()
            {
                Value = value.GetType().AssemblyQualifiedName,
                Childs = new List<SaveBlock>() { value.Serialize() }
            };
        }

        /// <summary>
        /// Makes the saved object by its runtime type (with its parameterless constructor) and reads it back.
        /// </summary>
        public static T ToIBlockSerializable<T>(this SaveBlock block) where T : IBlockSerializable
        {
            if (block.Null)
            {
                return default;
            }
            var result = (T)Activator.CreateInstance(Type.GetType(block.Value, true), true);
            result.Deserialize(block.Childs[0]);
            return result;
        }
    }
}
