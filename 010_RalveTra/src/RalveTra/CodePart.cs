/*
 * A mutable token record holding its text, its kind and where it starts in the source; Define sets
 * all five fields in one call.
 */
using System;

namespace RalveTra
{
    public class CodePart
    {
        public int StartingLinueNumber;
        public int StartingColumn;
        public int StartingPosition;
        public string String;
        public CodePartType CodePartType;
        public static CodePart Define(string String, CodePartType CodePartType, int position, int lineNumber, int column)
        {
            CodePart cp = new CodePart();

            cp.String = String;
            cp.CodePartType = CodePartType;

            cp.StartingPosition = position;
            cp.StartingLinueNumber = lineNumber;
            cp.StartingColumn = column;


            return cp;
        }

        /// <summary>
        /// Prints the kind, a colon and the text in quotes, for example GroupStop followed by its
        /// quoted text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: \"{1}\"", CodePartType, String);
        }
    }
}
