/*
 * Exposes the jigsaw-puzzle board to the script engine. RegisterModules publishes eight commands
 * under the "modules.workbench.frames" namespace, each pairing a command name and a documented
 * parameter list with a handler delegate. When a script calls a command, its handler reads the
 * arguments from the positional parameters list, converts each with a VariableValue cast, and
 * forwards them to the same-purpose method of Modules.Workbench.Frames.AdvJigsawPuzzle.
 * advPuzzleBoard returns the new frame id, and every other command takes that id as its first
 * argument to find the board again. Commands that only change the board return null rather than a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using RalveTra.CCTypes;
using RalveTra;
using GameData;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class AdvJigsawPuzzle
    {
        /// <summary>
        /// Called from Registar.Register after the namespace chain ending in
        /// "modules.workbench.frames" has been registered there. Each RegisterSolver call below
        /// pairs a command name, its documented parameters and its handler; the order of each
        /// parameter list is the index order its handler reads.
        /// </summary>
        public static void RegisterModules()
        {
            //////////////
            //CREATION
            //////////////

            List<DocumentedParameter> paramAdv = new List<DocumentedParameter>()
            {
                new DocumentedParameter(){ ElementName="linkedAction", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="cm", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="jsonDataId", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="cutsTextureId", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="shadowsTextureId", ElementType="string", ElementDocumentation=""},

                new DocumentedParameter(){ ElementName="solverBoardWidth", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="solverBoardHeight", ElementType="int", ElementDocumentation=""},

                new DocumentedParameter(){ ElementName="backgroundModeName", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="backColorName", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="backcolorTransparency", ElementType="float", ElementDocumentation=""},

                new DocumentedParameter(){ ElementName="pieceTint", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="pieceHighlightedTint ", ElementType="string", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="piecePickedTint", ElementType="string", ElementDocumentation=""},


                //extras
                new DocumentedParameter(){ ElementName="safetyPaddingHorizontal", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="safetyPaddingVertical", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="reservedAreaWidth", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="reservedAreaHeight", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="autosnapDistance ", ElementType="int", ElementDocumentation=""},

                new DocumentedParameter(){ ElementName="shadowOffsetHorizontal", ElementType="int", ElementDocumentation=""},
                new DocumentedParameter(){ ElementName="shadowOffsetVertical", ElementType="int", ElementDocumentation=""},

            };

            // The twenty entries of paramAdv fix the argument order that Hnd_advPuzzleBoard reads
            // by index 0 to 19; inserting, removing or reordering an entry here means shifting
            // every index in that handler. The ElementType texts match the casts the handler
            // applies, e.g. "float" for backcolorTransparency at index 9.
            Documented docExtra = new Documented() { ElementName = "advPuzzleBoard", ElementDocumentation = "" };
            // Exposes board creation as the script command advPuzzleBoard; Hnd_advPuzzleBoard
            // returns the id under which the board is stored.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", docExtra, paramAdv.ToArray(), Hnd_advPuzzleBoard);





            // param is reused for every later command: each block assigns a fresh list, and
            // ToArray copies it into a new array for RegisterSolver, so reassigning param for the
            // next command leaves earlier registrations untouched.
            List<DocumentedParameter> param = null;


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter{ ElementName="pieceHighlightedTint ", ElementType="string", ElementDocumentation="" }
            };

            // Lets a script change the highlight color of an existing board; the color arrives as
            // hex text and is converted in the module, not in the handler.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
                new Documented() { ElementName = "advPuzzleBoardHighlightTint", ElementDocumentation = "" },
               param.ToArray(),
               Hnd_advPuzzleBoardHighlightTint);


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
            };

            // Takes only the frame id returned by advPuzzleBoard.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "scrambleAdvPuzzle", ElementDocumentation = "" },
          param.ToArray(),
          Hnd_scrambleAdvPuzzle);

            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
            };

            // Same single-argument shape as scrambleAdvPuzzle, ending in the board's AlmostSolve.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "almostSolveAdvPuzzle", ElementDocumentation = "" },
          param.ToArray(),
          Hnd_almostSolveAdvPuzzle);


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter{ ElementName="eventName", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter{ ElementName="callback", ElementType="string", ElementDocumentation="" },
            };

            // Binds a callback name to one board event. Hnd_advPuzzleHandler lower-cases
            // eventName, so "PieceLifted" or "pieceLifted" both match "piecelifted"; the other
            // accepted names are piecedropped, mergingoccurred and mergingnotoccurred, and any
            // other name changes nothing.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "advPuzzleHandler", ElementDocumentation = "" },
          param.ToArray(),
          Hnd_advPuzzleHandler);


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
            };

            // Returns an int; the module yields 1 when the id does not resolve to a board.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "getRemainingGroups", ElementDocumentation = "" },
           param.ToArray(),
          Hnd_getRemainingGroups);


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
            };

            // Returns the board's data as a string, empty when the id does not resolve to a board.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "getAdvPuzzleData", ElementDocumentation = "" },
           param.ToArray(),
           Hnd_getAdvPuzzleData);


            param = new List<DocumentedParameter>()
            {
                new DocumentedParameter{ ElementName="frameId", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter{ ElementName="jsondata", ElementType="string", ElementDocumentation="" }
            };

            // Hands the jsondata text unchanged to the board's SetPuzzleData.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames",
           new Documented() { ElementName = "setAdvPuzzleData", ElementDocumentation = "" },
          param.ToArray(),
          Hnd_setAdvPuzzleData);
        }



        /// <summary>
        /// Converts the twenty positional arguments in the order of paramAdv and builds the board.
        /// parameters is indexed directly, so it relies on the engine passing all twenty; with
        /// fewer entries the List indexer throws ArgumentOutOfRangeException. method, ct and
        /// threadId are not used.
        /// </summary>
        public static VariableValue Hnd_advPuzzleBoard(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string linkedAction = parameters[0].CastToString();
            string cm = parameters[1].CastToString();
            string jsonDataId = parameters[2].CastToString();
            string cutsTextureId = parameters[3].CastToString();
            string shadowsTextureId = parameters[4].CastToString();
            int solverBoardWidth = parameters[5].CastToInt();
            int solverBoardHeight = parameters[6].CastToInt();
            // Index 7 (backgroundModeName) becomes the module's drawingMethodName and index 8
            // (backColorName) its drawingMethodParameter, so the color name is the argument of the
            // chosen drawing mode rather than a separate setting.
            string backgroundModeNameName = parameters[7].CastToString();
            string backColorName = parameters[8].CastToString();
            float backcolorTransparency = parameters[9].CastToFloat();
            string pieceTint = parameters[10].CastToString();
            string pieceHighlightedTint = parameters[11].CastToString();
            string piecePickedTint = parameters[12].CastToString();
            int safetyPaddingHorizontal = parameters[13].CastToInt();
            int safetyPaddingVertical = parameters[14].CastToInt();
            int reservedAreaWidth = parameters[15].CastToInt();
            int reservedAreaHeight = parameters[16].CastToInt();
            int autosnapDistance = parameters[17].CastToInt();
            int shadowOffsetHorizontal = parameters[18].CastToInt();
            int shadowOffsetVertical = parameters[19].CastToInt();

            // The string overload parses the mode name and converts the three hex tints before the
            // typed overload creates and stores the board.
            string id = Modules.Workbench.Frames.AdvJigsawPuzzle.CreateAdvPuzzleBoard(linkedAction, cm, jsonDataId, cutsTextureId, shadowsTextureId, 
                                                                            solverBoardWidth, solverBoardHeight, 
                                                                            backgroundModeNameName, backColorName, backcolorTransparency, pieceTint, pieceHighlightedTint, piecePickedTint,
                                                                            safetyPaddingHorizontal, safetyPaddingVertical, reservedAreaWidth, reservedAreaHeight, autosnapDistance, shadowOffsetHorizontal, shadowOffsetVertical);
            // Wraps the id in a string-typed value so the script can keep it and pass it to the
            // other commands.
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(id);
            return result;
        }

        public static VariableValue Hnd_advPuzzleBoardHighlightTint(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            string pieceHighlightedTint = parameters[1].CastToString();
            Modules.Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleBoardHighlightTint(frameId, pieceHighlightedTint);
            // Returns null since the command yields no value; the other setter handlers do the
            // same.
            return null;
        }

        public static VariableValue Hnd_scrambleAdvPuzzle(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            Modules.Workbench.Frames.AdvJigsawPuzzle.ScrambleAdvPuzzle(frameId);
            return null;
        }

        public static VariableValue Hnd_almostSolveAdvPuzzle(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            Modules.Workbench.Frames.AdvJigsawPuzzle.AlmostSolveAdvPuzzle(frameId);
            return null;
        }

        public static VariableValue Hnd_advPuzzleHandler(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            // Lower-casing here is what lets SetAdvPuzzleHandler compare against lower-case
            // literals only; the LinkedAction overload there gets no such normalization.
            string eventName = parameters[1].CastToString().ToLowerInvariant();
            string callback = parameters[2].CastToString();
            Modules.Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleHandler(frameId, eventName, callback);
            return null;
        }

        public static VariableValue Hnd_getRemainingGroups(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();

            // Wraps the module's count in an int value via FromInt.
            return VariableValue.FromInt(Modules.Workbench.Frames.AdvJigsawPuzzle.GetRemainingGroups(frameId));
        }

        public static VariableValue Hnd_getAdvPuzzleData(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();

            string data = Modules.Workbench.Frames.AdvJigsawPuzzle.GetAdvPuzzleData(frameId);

            // Builds the string result through a CCString with StringValue set, where
            // Hnd_advPuzzleBoard uses SetValue; both carry the "string" type.
            return new VariableValue(new CCString(new ValueTypeDef("string")) { StringValue = data});
        }

        public static VariableValue Hnd_setAdvPuzzleData(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            string jsondata = parameters[1].CastToString();
            Modules.Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleData(frameId, jsondata);
            return null;
        }
        
    }

}
