/*
 * Splits text into a list of WordData by trying a fixed chain of readers at each character. Tabs
 * are first widened to four spaces, so each stored position is an offset into the widened text. A
 * reader that accepts a character adds its word, moves i through the ref parameter onto the last
 * character it consumed so the loop's i++ steps past it, and reports the lines and columns it
 * spanned. Characters no reader accepts, such as brackets or a lone '/', are skipped without a
 * word and without advancing the column count.
 */
using BrileDex.Diagnostics;
using BrileDex.WordsRecognition.WordsReaders;
using System;
using System.Collections.Generic;

namespace BrileDex.WordsRecognition
{
    public class WordsReader
    {
        public static List<WordData> RecogniseWords(string content,
        int indexOfFirstColumn,
        int indexOfFirstLine)
        {

            List<WordData> wordsList = new List<WordData>();

            content = content.Replace('\t'.ToString(), "    ");

            char c;
            // col and row are passed in each reader's lineNo and colNo slots respectively, so col
            // is advanced by line counts and row by column counts.
            int col = indexOfFirstColumn;
            int row = indexOfFirstLine;
            int output_lines = 0;
            int output_cols = 0;

            int contentLength = content.Length;
            for (int i = 0; i < content.Length; i++)
            {
                c = content[i];

                // A space adds one column and yields no word.
                if (c == ' ')
                {
                    row++;
                }
                else if (LineBreak.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    // A reader that stayed on one line moves the column by its width. One that
                    // crossed lines adds those lines and restarts the column at indexOfFirstColumn
                    // plus the width on its last line. Reporting 0 lines and 5 columns adds 5 to
                    // row; reporting 1 line and 4 columns adds 1 to col and sets row to
                    // indexOfFirstColumn + 4. Every reader below uses the same update.
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (LineComment.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (BlockComment.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (Directive.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (StringLiteral.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (NumericValue.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (FileAddress.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    // Reached only for a ':' followed by a letter or digit; any other ':' goes on
                    // to Name, which rejects it.
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
                else if (Name.Read(ref wordsList, content, contentLength, c, ref i, col, row, out output_lines, out output_cols))
                {
                    if (output_lines == 0)
                    {
                        row += output_cols;
                    }
                    else
                    {
                        col += output_lines;
                        row = indexOfFirstColumn + output_cols;
                    }
                }
            }

            return wordsList;
        }
    }
}
