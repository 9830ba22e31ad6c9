/*
 * Collapses a dotted name that begins with modules or @modules into a single part. The texts of
 * the head, the dots and the names are joined into the head part, the parts after it are removed,
 * and the head becomes a function name when a group start follows, otherwise a variable name. The
 * list is scanned forward and edited in place, and IsBindingStartingNamespace decides where such a
 * name starts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RalveTra;

namespace BrileDex.TextParsers.SyntaxSugar
{
    class SSSystemBindingModules
    {
        #region static Methods        
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {
            CodePart part;

            // Rebuilt from the head's text for each match, so nothing carries over between names.
            string newName = "";

            for (int i = 0; i < lineParts.Count; i++)
            {

                part = lineParts[i];

                if (part.CodePartType == CodePartType.DotSeparator)
                {
                    //modules EventBindingModule Input onMouseScroll
                    //Validate namespace
                    if (IsBindingStartingNamespace(lineParts[i - 1].String))
                    {
                        newName = lineParts[i - 1].String + part.String;

                        // Index of the last part to remove; the removal takes everything from the
                        // dot at i through this index.
                        int lastPointPosition = i + 1;

                        //Find whole name
                        for (int j = i + 1; j < lineParts.Count; j += 2)
                        {
                            // Names sit at every second index after the dot; pp is the part after
                            // the name at j, or null at the end of the list.
                            CodePart pp = j + 1 < lineParts.Count ? lineParts[j + 1] : null;

                            if (pp != null && pp.CodePartType == CodePartType.DotSeparator)
                            {
                                part = lineParts[j];

                                newName += part.String + pp.String;

                            }
                            else
                            {
                                part = lineParts[j];

                                // When the part at j is an attribute start followed by an
                                // attribute name, that name is appended and the scan stops at the
                                // start marker.
                                if (pp != null && pp.CodePartType == CodePartType.Name_Of_Attribute
                                    && part.CodePartType == CodePartType.AttributeStart)
                                {
                                    newName += pp.String;
                                    lastPointPosition = j;
                                    break;
                                }
                                else
                                {
                                    // A part not followed by a dot ends the name. For example,
                                    // modules . A . B ( at 0 to 5 appends A and its dot, then B,
                                    // sets the last index to 4, and removes 1 through 4.
                                    newName += lineParts[j].String;
                                    lastPointPosition = j;
                                    break;
                                }
                            }
                        }

                        //The name has been found, change!

                        //change This name
                        lineParts[i - 1].String = newName;

                        //Remove all parts from  i to lastPartPoint

                        lineParts.RemoveRange(i,
                                              lastPointPosition - i + 1);

                        // After the removal, index i holds the part that followed the name, or
                        // nothing when the name ended the list.
                        part = i < lineParts.Count ? lineParts[i] : null;

                        if (part != null && part.CodePartType == CodePartType.GroupStart)
                        {
                            // The merged part is followed by a group start, so it is typed as a
                            // call.
                            lineParts[i - 1].CodePartType = CodePartType.Name_Of_Function;
                        }
                        else
                        {
                            lineParts[i - 1].CodePartType = CodePartType.Name_Of_Variable;
                        }

                        //Just move back, so next pass gets executed

                        i--;
                    }

                }
            }
        }
        #endregion


        #region Static helper methods

        #region IsCCBindingsStartingNamespace

        static bool IsBindingStartingNamespace(string value)
        {
            if (value == "modules")
            {
                return true;
            }
            if (value == "@modules")
            {
                return true;
            }

            return false;
        }
        #endregion

        #endregion
    }
}
