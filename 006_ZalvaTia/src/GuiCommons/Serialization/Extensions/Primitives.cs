/*
 * Provides the leaf conversions of the SaveBlock format. Each primitive is stored as its ToString
 * text in Value and read back with the type's Parse. Lists of strings, lists of Size and PointF
 * arrays use the same layout as the other collection writers: a Null block for null, otherwise a
 * count child followed by one child per element. The default ToString and Parse overloads use the
 * current culture, so data written under one culture and read under another can fail to parse or
 * come back different, mainly for float and double.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GuiCommons.Serialization.Extensions
{
    public static class Primitives
    {
        #region Int
        /// <summary>
        /// Int32.Parse throws FormatException for non-numeric text, ArgumentNullException for a
        /// null Value and OverflowException outside the int range.
        /// </summary>
        public static int ToInt(this SaveBlock block)
        {
            return Int32.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this int value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region Long
        public static long ToLong(this SaveBlock block)
        {
            return Int64.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this long value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region UInt
        /// <summary>
        /// Text such as "-1" throws OverflowException here, because it lies outside the uint range.
        /// </summary>
        public static uint ToUInt(this SaveBlock block)
        {
            return UInt32.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this uint value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region Bool
        /// <summary>
        /// bool.ToString writes "True" or "False", and Boolean.Parse accepts either in any letter
        /// case.
        /// </summary>
        public static bool ToBool(this SaveBlock block)
        {
            return Boolean.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this bool value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region Float
        /// <summary>
        /// Example: 1.5f written under a culture with a comma decimal separator is stored as "1,5",
        /// which Single.Parse under the invariant culture reads as 15.
        /// </summary>
        public static float ToFloat(this SaveBlock block)
        {
            return Single.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this float value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region Double
        public static double ToDouble(this SaveBlock block)
        {
            return Double.Parse(block.Value);
        }

        public static SaveBlock ToBlock(this double value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value.ToString();
            return block;
        }
        #endregion

        #region String
        /// <summary>
        /// Strings are stored verbatim; a null string gives a block whose Value is null rather than
        /// a Null block, and it reads back as null.
        /// </summary>
        public static string ToStr(this SaveBlock block)
        {
            return block.Value;
        }

        public static SaveBlock ToBlock(this string value)
        {
            SaveBlock block = new SaveBlock();
            block.Value = value;
            return block;
        }
        #endregion

        #region StringsList
        /// <summary>
        /// Uses the same count-then-items layout as the IBlockSerializable lists: Childs[0] holds
        /// the count and elements follow from Childs[1].
        /// </summary>
        public static List<string> ToStringsList(this SaveBlock block)
        {
            if (block.Null)
                return null;

            var count = block.Childs[0].ToInt();
            var result = new List<string>();
            for (var i = 0; i < count; i++)
            {
                result.Add(block.Childs[1 + i].ToStr());
            }
            return result;
        }

        public static SaveBlock ToBlock(this List<string> list)
        {
            if (list == null)
            {
                return new SaveBlock() { Null = true };
            }

            var result = new SaveBlock();
            result.Childs = new List<SaveBlock>();

            result.Childs.Add(list.Count.ToBlock());
            for (var i = 0; i < list.Count; i++)
            {
                result.Childs.Add(list[i].ToBlock());
            }

            return result;
        }
        #endregion

        #region SizesList
        /// <summary>
        /// Each element is a nested Size block holding Height then Width.
        /// </summary>
        public static List<GuiCommons.Types.Size> ToSizesList(this SaveBlock block)
        {
            if (block.Null)
                return null;

            var count = block.Childs[0].ToInt();
            var result = new List<GuiCommons.Types.Size>();
            for (var i = 0; i < count; i++)
            {
                result.Add(block.Childs[1 + i].ToSize());
            }
            return result;
        }

        public static SaveBlock ToBlock(this List<GuiCommons.Types.Size> list)
        {
            if (list == null)
            {
                return new SaveBlock() { Null = true };
            }

            var result = new SaveBlock();
            result.Childs = new List<SaveBlock>();

            result.Childs.Add(list.Count.ToBlock());
            for (var i = 0; i < list.Count; i++)
            {
                result.Childs.Add(list[i].ToBlock());
            }

            return result;
        }
        #endregion

        #region PointArray
        /// <summary>
        /// Elements are gathered in a list and then copied to an array; a count of 0 gives an empty
        /// array, and a Null block gives null.
        /// </summary>
        public static GuiCommons.Types.PointF[] ToPointFArray(this SaveBlock block)
        {
            if (block.Null)
                return null;

            var count = block.Childs[0].ToInt();
            var result = new List<GuiCommons.Types.PointF>();
            for (var i = 0; i < count; i++)
            {
                result.Add(block.Childs[1 + i].ToPointF());
            }
            return result.ToArray();
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.PointF[] list)
        {
            if (list == null)
            {
                return new SaveBlock() { Null = true };
            }

            var result = new SaveBlock();
            result.Childs = new List<SaveBlock>();

            result.Childs.Add(list.Length.ToBlock());
            for (var i = 0; i < list.Length; i++)
            {
                result.Childs.Add(list[i].ToBlock());
            }

            return result;
        }
        #endregion

    }
}
