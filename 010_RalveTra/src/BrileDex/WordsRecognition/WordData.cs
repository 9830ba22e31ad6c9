/*
 * One recognised word: its text, its EWordType, and where it began as a character offset, a line
 * and a column. It is created through Define and shown by ToString as the type followed by the
 * quoted text.
 */
using System;

namespace BrileDex.WordsRecognition
{
    public class WordData
    {
        public int StartingPosition;
        public int StartingColumn;
        public int StartingLinueNumber;

        public string String;
        public EWordType WordType;

        /// <summary>
        /// The CodePartType parameter holds the word type and is stored in WordType.
        /// </summary>
        public static WordData Define(string String, EWordType CodePartType, int position, int lineNumber, int column)
        {
            return new WordData
            {
                String = String,
                WordType = CodePartType,
                StartingPosition = position,
                StartingLinueNumber = lineNumber,
                StartingColumn = column
            };
        }

        public override string ToString()
        {
            return $"{WordType}: \"{String}\"";
        }

    }
}
