/*
 * Recognises a property declaration in a module-level code block and turns it into accessor
 * functions. IsStart checks the shape without evaluating anything: optional attributes, an
 * optional property keyword, a type, a name and an opening brace. Read walks the same tokens,
 * finds the brace-delimited body of each get or set accessor with GetCodeArea, and makes a
 * ModuleFunction with a _get_ or _set_ prefix for each accessor found. The attribute names read
 * before the declaration are copied onto every accessor.
 */
using BrileDex.CodeStructure;
using BrileDex.CodeStructure.SelfParsers;
using BrileDex.Evaluable;
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using static RalveTra.Deffinitions;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.FlowParsers.ModuleLevel
{
    public static class PropertyDefinition
    {
        /// <summary>
        /// Works on a local copy of the start position, so the block itself is not moved. The text
        /// of keyword tokens is lowered before it is compared with the keyword constants.
        /// </summary>
        public static bool IsStart(CodeBlock codeBlock, CodeFlow codeFlow)
        {
            int scopedPosition = codeBlock.StartPosition;
            AttributesReader.Skip(codeBlock, codeFlow, ref scopedPosition);
            // Fewer than three remaining positions after the attributes, or fewer than four when
            // the property keyword is present, fail at once.
            if (codeBlock.StopPosition - scopedPosition < 3)
            {
                return false;
            }
            if (codeFlow.Get(scopedPosition).CodePartType == CodePartType.Keyword &&
                    codeFlow.Get(scopedPosition).String.ToLowerInvariant() == KEYWORDS.KEYW_PROPERTTY &&
                    codeBlock.StopPosition - scopedPosition < 4)
            {
                return false;
            }
            if (codeFlow.Get(scopedPosition).CodePartType == CodePartType.Keyword &&
                codeFlow.Get(scopedPosition).String.ToLowerInvariant() == KEYWORDS.KEYW_PROPERTTY)
            { 
                scopedPosition++;   
                // After TypeReader.Skip the position must be on a Name_Of_Variable token, and the
                // token after it must be a BlockStart.
                if (!TypeReader.Skip(codeBlock, codeFlow, ref scopedPosition))
                {
                    return false;
                }
                if (codeFlow.Get(scopedPosition).CodePartType != CodePartType.Name_Of_Variable)
                {
                    return false;
                }
                if (codeFlow.Get(scopedPosition + 1).CodePartType != CodePartType.BlockStart)
                {
                    return false;
                }
            }
            else
            {
                if (!TypeReader.Skip(codeBlock, codeFlow, ref scopedPosition))
                {
                    return false;
                }
                if (codeFlow.Get(scopedPosition).CodePartType != CodePartType.Name_Of_Variable)
                {
                    return false;
                }
                if (codeFlow.Get(scopedPosition + 1).CodePartType != CodePartType.BlockStart)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans from currentPosition through the block's StopPosition inclusive. The first
        /// BlockStart becomes StartPosition, and the BlockStop that balances the braces counted
        /// from there becomes StopPosition. currentPosition is moved onto that closing brace so the
        /// caller can look at the token after it.
        /// </summary>
        private static CodeBlock GetCodeArea(CodeBlock codeBlock, CodeFlow codeFlow, ref int currentPosition)
        {
            CodeBlock _codeBlock = new CodeBlock();
            bool _accolatedStarted = false;
            int _startCounter = 0;
            int _stopCounter = 0;

            for (int idx = currentPosition; idx < codeBlock.StopPosition + 1; idx++)
            {
                if (codeFlow.Get(idx).CodePartType == CodePartType.BlockStart && !_accolatedStarted)
                {
                    _accolatedStarted = true;
                    _codeBlock.StartPosition = idx;
                    _startCounter++;
                }
                else if (codeFlow.Get(idx).CodePartType == CodePartType.BlockStart)
                {
                    _startCounter++;
                }
                else if (codeFlow.Get(idx).CodePartType == CodePartType.BlockStop)
                {
                    _stopCounter++;

                    if (_startCounter == _stopCounter)
                    {
                        _codeBlock.StopPosition = idx;
                        currentPosition = idx;
                        break;
                    }
                }
            }
            return _codeBlock;
        }

        /// <summary>
        /// Any call that does not throw returns at least one function, because the first accessor
        /// is required. The getter comes before the setter whatever their order in the source.
        /// </summary>
        public static List<ModuleFunction> Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, String threadId)
        {
            int scopedPosition = codeBlock.StartPosition;
            AttributesReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref scopedPosition, out List<String> globalAttributes);
            if (codeFlow.Get(scopedPosition).CodePartType == CodePartType.Keyword &&
                    codeFlow.Get(scopedPosition).String.ToLowerInvariant() == KEYWORDS.KEYW_PROPERTTY)
            {
                scopedPosition++;
            }

            ModuleFunction getFunction = null, setFunction = null;

            // The name is read from where TypeReader.Read leaves scopedPosition. The token after
            // the name is the property's opening brace, so the first accessor keyword is looked
            // for two past the name.
            TypeReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref scopedPosition, out ValueTypeDef typeDef);
            String name = codeFlow.Get(scopedPosition).String;
            CodePart gets = codeFlow.Get(scopedPosition + 2);

            if (gets.CodePartType != CodePartType.Keyword)
            {
                throw new Exception("Invalid property declaration syntax!");
            }
            if (gets.String.ToLowerInvariant() != KEYWORDS.KEYW_GET && gets.String.ToLowerInvariant() != KEYWORDS.KEYW_SET)
            {
                throw new Exception("Invalid property declaration syntax!");
            }
            
            // Example: for int P { get { return 1 ; } } at 0..9 with the name at 1, get is at 3
            // and its body spans 4..8. The token at 9 is the closing brace rather than a keyword,
            // so the result is one function _get_P with RealCodeStart 4 and RealCodeStop 8.
            if (gets.String.ToLowerInvariant() == KEYWORDS.KEYW_GET)
            {
                // Moves one past the accessor keyword so GetCodeArea starts its search there.
                scopedPosition = scopedPosition + 3;
                CodeBlock codeArea = GetCodeArea(codeBlock, codeFlow, ref scopedPosition);
                getFunction = new ModuleFunction()
                {
                    RealCodeStart = codeArea.StartPosition,
                    RealCodeStop = codeArea.StopPosition
                };

                // scopedPosition now sits on the getter's closing brace. The next token is either
                // set, or something else, such as the property's own closing brace, which ends the
                // accessor list.
                gets = codeFlow.Get(scopedPosition + 1);
                if (gets.CodePartType == CodePartType.Keyword)
                {

                    if (gets.String.ToLowerInvariant() != KEYWORDS.KEYW_SET)
                    {
                        throw new Exception("Invalid property declaration syntax!");
                    }
                    if (gets.String.ToLowerInvariant() == KEYWORDS.KEYW_SET)
                    {   
                        // Steps past the set keyword so the setter body search starts after it.
                        scopedPosition = scopedPosition + 1 + 1;
                        codeArea = GetCodeArea(codeBlock, codeFlow, ref scopedPosition);
                        setFunction = new ModuleFunction()
                        {
                            RealCodeStart = codeArea.StartPosition,
                            RealCodeStop = codeArea.StopPosition
                        };
                    }
                }
            }
            else
            {
                //It must be SET => GET
                if (gets.String.ToLowerInvariant() != KEYWORDS.KEYW_SET)
                {
                    throw new Exception("Invalid property declaration syntax!");
                }
                // Same layout with the setter first; a get keyword after its body adds the getter.
                scopedPosition = scopedPosition + 3;
                CodeBlock codeArea = GetCodeArea(codeBlock, codeFlow, ref scopedPosition);
                setFunction = new ModuleFunction()
                {
                    RealCodeStart = codeArea.StartPosition,
                    RealCodeStop = codeArea.StopPosition
                };

                gets = codeFlow.Get(scopedPosition + 1);
                if (gets.CodePartType == CodePartType.Keyword)
                {
                    
                    if (gets.String.ToLowerInvariant() != KEYWORDS.KEYW_GET)
                    {
                        throw new Exception("Invalid property declaration syntax!");
                    }
                    if (gets.String.ToLowerInvariant() == KEYWORDS.KEYW_GET)
                    {
                        scopedPosition = scopedPosition + 1 + 1;
                        codeArea = GetCodeArea(codeBlock, codeFlow, ref scopedPosition);
                        getFunction = new ModuleFunction()
                        {
                            RealCodeStart = codeArea.StartPosition,
                            RealCodeStop = codeArea.StopPosition
                        };
                    }
                }
            }

            List<ModuleFunction> result = new List<ModuleFunction>();
            if (getFunction != null)
            {
                // The getter takes no parameters and returns the property type.
                getFunction.Parameters = new List<FunctionParameter>();
                getFunction.TypeDef = typeDef;
                getFunction.Name = "_get_" + name;
                getFunction.Attributes.AddRange(globalAttributes);
                getFunction.Validate();
                result.Add(getFunction);
            }
            if (setFunction != null)
            {
                setFunction.Parameters = new List<FunctionParameter>();
                // The setter receives one parameter named value of the property type, with no
                // attributes and no default.
                FunctionParameter functionParameter = new FunctionParameter()
                {
                    Name = "value",
                    TypeDef = typeDef,
                    Attributes = new List<string>(),
                    DefaultValue = null,
                };
                functionParameter.Analyse();
                setFunction.Parameters.Add(functionParameter);
                
                setFunction.TypeDef = typeDef;
                setFunction.Name = "_set_" + name;
                setFunction.Attributes.AddRange(globalAttributes);
                setFunction.Validate();
                result.Add(setFunction);
            }
            return result;
        }
    }
}
