/*
 * Serializes lists and string-keyed dictionaries of IBlockSerializable items into SaveBlock trees
 * and reads them back. A null collection becomes a block with Null set. Otherwise Childs[0] holds
 * the count, followed by the items, or by alternating key and item blocks for dictionaries. Each
 * reader depends on exactly the layout its matching writer produces.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GuiCommons.Serialization.Extensions
{
    public static class BlockSerializablesList
    {
        public static List<T> ToIBlockSerializableList<T>(this SaveBlock block) where T : IBlockSerializable
        {
            if (block.Null)
                return null;

            // The count, not Childs.Count, bounds the loop: extra children are ignored and too few
            // make the indexer throw. Example: a two-item list reads its items from Childs[1] and
            // Childs[2].
            var count = block.Childs[0].ToInt();
            var result = new List<T>();
            for (var i = 0; i < count; i++)
            {
                result.Add(block.Childs[1 + i].ToIBlockSerializable<T>());
            }
            return result;
        }

        public static SaveBlock ToBlock<T>(this List<T> list) where T : IBlockSerializable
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


        public static Dictionary<string ,T> ToIBlockSerializableStringsDictionary<T>(this SaveBlock block) where T : IBlockSerializable
        {
            if (block.Null)
                return null;

            var count = block.Childs[0].ToInt();
            var result = new Dictionary<string, T>();
            // i steps by two over key/item pairs: for count 2, i=0 reads Childs[1] and [2], and
            // i=2 reads Childs[3] and [4].
            for (var i = 0; i < count*2; i+=2)
            {
                var blockKey = block.Childs[1 + i].ToStr();
                var blockItem = block.Childs[1 + i + 1].ToIBlockSerializable<T>();
                // Add throws on a duplicate key.
                result.Add(blockKey, blockItem);
            }
            return result;
        }

        public static ConcurrentDictionary<string, T> ToIBlockSerializableStringsConcurrentDictionary<T>(this SaveBlock block) where T : IBlockSerializable
        {
            if (block.Null)
                return null;

            var count = block.Childs[0].ToInt();
            var result = new ConcurrentDictionary<string, T>();
            for (var i = 0; i < count * 2; i += 2)
            {
                var blockKey = block.Childs[1 + i].ToStr();
                var blockItem = block.Childs[1 + i + 1].ToIBlockSerializable<T>();
                // Unlike the Dictionary reader, TryAdd keeps the first entry for a repeated key
                // and drops later ones without error.
                result.TryAdd(blockKey, blockItem);
            }
            return result;
        }


        public static SaveBlock ToBlock<T>(this Dictionary<string, T> dictionary) where T : IBlockSerializable
        {
            if (dictionary == null)
            {
                return new SaveBlock() { Null = true };
            }

            var result = new SaveBlock();
            result.Childs = new List<SaveBlock>();

            result.Childs.Add(dictionary.Count.ToBlock());
            // Each key block is written directly before its item, the pairing the readers expect;
            // the order of pairs follows Keys enumeration.
            foreach(var key in dictionary.Keys)
            {
                var blockKey = key.ToBlock();
                // The Hint is set only on key blocks, and none of the readers here look at it.
                blockKey.Hint = "Next is the item";
                result.Childs.Add(blockKey);

                result.Childs.Add(dictionary[key].ToBlock());
            }
            return result;
        }


        /// <summary>
        /// Writes the same count-then-pairs layout as the Dictionary overload, so either dictionary
        /// reader can load it.
        /// </summary>
        public static SaveBlock ToBlock<T>(this ConcurrentDictionary<string, T> dictionary) where T : IBlockSerializable
        {
            if (dictionary == null)
            {
                return new SaveBlock() { Null = true };
            }

            var result = new SaveBlock();
            result.Childs = new List<SaveBlock>();

            result.Childs.Add(dictionary.Count.ToBlock());
            foreach (var key in dictionary.Keys)
            {
                var blockKey = key.ToBlock();
                blockKey.Hint = "Next is the item";
                result.Childs.Add(blockKey);

                result.Childs.Add(dictionary[key].ToBlock());
            }
            return result;
        }
    }
}
