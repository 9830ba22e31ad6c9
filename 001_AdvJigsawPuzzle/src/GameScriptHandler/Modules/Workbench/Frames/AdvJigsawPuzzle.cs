/*
 * Creates puzzle-board frames and operates on them by id, serving both the script handlers and
 * direct callers. Each CreateAdvPuzzleBoard overload builds a full-screen PuzzleBoard, assigns
 * every setting, loads its content, stores it in the FrameBench of the active workbench under its
 * Id and returns that Id. The remaining methods take that id back, fetch the frame from the
 * FrameBench of whichever bench is active at call time, and cast it to PuzzleBoard with as. They
 * act only when the cast succeeds, so an unknown id or a frame of another type is ignored or
 * yields a default. Text overloads convert hex colors and mode names, then forward to typed
 * overloads.
 */
using RalveTra;
using RalveTra.CCTypes;
using GameData;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Controls.AdvJigsawPuzzle;
using System.Collections.Immutable;

namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class AdvJigsawPuzzle
    {
        /// <summary>
        /// Text entry point used by Hnd_advPuzzleBoard. drawingMethodName is parsed into
        /// EFaceDrawingMethod, and each tint is converted from hex text into a Color;
        /// drawingMethodParameter stays a string and is interpreted later by ApplyDrawingMethods.
        /// All other arguments pass through unchanged.
        /// </summary>
        public static string CreateAdvPuzzleBoard(string linkedAction, string cm, string jsonDataId, string cutsTextureId, string shadowsTextureId,
                                                    int solverBoardWidth, int solverBoardHeight,
                                                    string drawingMethodName, string drawingMethodParameter,
                                                    float backcolorTransparency,
                                                    string nameOfPieceTint, string nameOfPieceHighlightedTint, string nameOfPiecePickedTint,
                                                    int safetyPaddingHorizontal, int safetyPaddingVertical, int reservedAreaWidth, int reservedAreaHeight, int autosnapDistance, int shadowOffsetHorizontal, int shadowOffsetVertical)
        {
            GuiCommons.Types.EFaceDrawingMethod drawingMethod = BrileDexHandlers.Helpers.Enums.Parse_EFaceDrawingMethod(drawingMethodName);
            Color pieceTint = ColorHelper.ConvertFromHex(nameOfPieceTint);
            Color pieceHighlightedTint = ColorHelper.ConvertFromHex(nameOfPieceHighlightedTint);
            Color piecePickedTint = ColorHelper.ConvertFromHex(nameOfPiecePickedTint);
            
            return CreateAdvPuzzleBoard(linkedAction, cm, jsonDataId, cutsTextureId, shadowsTextureId,
                                                    solverBoardWidth, solverBoardHeight,
                                                    drawingMethod, drawingMethodParameter, backcolorTransparency, pieceTint, pieceHighlightedTint, piecePickedTint,
                                                    safetyPaddingHorizontal, safetyPaddingVertical, reservedAreaWidth, reservedAreaHeight, autosnapDistance, shadowOffsetHorizontal, shadowOffsetVertical);
        }
        /// <summary>
        /// Typed overload that builds and registers the board. Settings are copied onto the new
        /// PuzzleBoard one by one, then LoadContent and Refresh run, then the board is stored; the
        /// returned Id is the key every other method here looks up.
        /// </summary>
        public static string CreateAdvPuzzleBoard(string linkedAction, string cm, string jsonDataId, string cutsTextureId, string shadowsTextureId,
                                                    int solverBoardWidth, int solverBoardHeight,
                                                    GuiCommons.Types.EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
                                                    float backcolorTransparency, Color pieceTint, Color pieceHighlightedTint, Color piecePickedTint,
                                                    int safetyPaddingHorizontal, int safetyPaddingVertical, int reservedAreaWidth, int reservedAreaHeight, int autosnapDistance, int shadowOffsetHorizontal, int shadowOffsetVertical)
        {
            AllGameData gameData = Singleton.Instance.GameData;

            PuzzleBoard result = new PuzzleBoard();
            // The board is pinned at 0,0 from the left-top corner and given a fixed 1920 by 1080
            // size; no argument changes its position or size.
            result.Anchor(0, 0, GuiCommons.Types.EAnchorType.LeftTop);
            BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, 1920, 1080, false);
            result.Enabled = true;
            result.Name = "experimental!";
            // The face is drawn with the caller's method and parameter, e.g. the backColorName
            // text from the script command, while frame drawing is disabled.
            BrileDexHandlers.Helpers.Control.ApplyDrawingMethods(result, drawingMethod, drawingMethodParameter, GuiCommons.Types.EFrameDrawingMethod.Disabled);

            BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            // Transparency is applied after the drawing methods are set up.
            result.Transparency = backcolorTransparency;

            result.SolverBoardWidth = solverBoardWidth;
            result.SolverBoardHeight = solverBoardHeight;
            result.ContentManagerId = cm;
            result.JsonDataId = jsonDataId;
            result.CutsTextureId = cutsTextureId;
            result.ShadowsTextureId = shadowsTextureId;
            result.LinkedAction = linkedAction;
            result.ShadowDeltaX = shadowOffsetHorizontal;
            result.ShadowDeltaY = shadowOffsetVertical;
            // The reserved area is stored as a Size built from reservedAreaWidth and
            // reservedAreaHeight; no position comes with it.
            result.TRReservedArea = new GuiCommons.Types.Size(reservedAreaWidth, reservedAreaHeight);
            result.PieceTint = pieceTint;
            result.PieceHighlightedTint = pieceHighlightedTint;
            result.PiecePickedTint = piecePickedTint;

            result.SafetyPaddingVertical = safetyPaddingVertical;
            result.SafetyPaddingHorizontal = safetyPaddingHorizontal;
            result.AutosnapDistance = autosnapDistance;

            // LoadContent and Refresh run only after every setting, including the content manager
            // and texture ids, has been assigned.
            result.LoadContent();
            result.Refresh();
            // Stored under its own Id in the active bench's FrameBench; later calls search the
            // FrameBench of whichever bench is active at that time.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Overload for callers holding a LinkedAction object instead of an action name. It also
        /// takes the JSON content itself alongside its id, plus size ratios for the cuts and
        /// shadows images, which the other overloads leave unset. Otherwise it follows the same
        /// steps as the typed overload above: configure, load, refresh, store, return the Id.
        /// </summary>
        public static string CreateAdvPuzzleBoard(LinkedAction linkedActionAlt,
                                                    string cm, string jsonDataId, string jsonDataContent,
                                                    string cutsTextureId, string shadowsTextureId,
                                                    int solverBoardWidth, int solverBoardHeight,
                                                    GuiCommons.Types.EFaceDrawingMethod drawingMethod, string drawingMethodParameter,
                                                    float backcolorTransparency, Color pieceTint, Color pieceHighlightedTint, Color piecePickedTint,
                                                    int safetyPaddingHorizontal, int safetyPaddingVertical,
                                                    int reservedAreaWidth, int reservedAreaHeight,
                                                    int autosnapDistance, int shadowOffsetHorizontal, int shadowOffsetVertical, 
                                                    float cutsImageSizeRatio, float shadowsImageSizeRatio)
        {
            AllGameData gameData = Singleton.Instance.GameData;

            PuzzleBoard result = new PuzzleBoard();
            result.Anchor(0, 0, GuiCommons.Types.EAnchorType.LeftTop);
            BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, 1920, 1080, false);
            result.Enabled = true;
            result.Name = "experimental!";
            BrileDexHandlers.Helpers.Control.ApplyDrawingMethods(result, drawingMethod, drawingMethodParameter, GuiCommons.Types.EFrameDrawingMethod.Disabled);

            BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Transparency = backcolorTransparency;

            result.SolverBoardWidth = solverBoardWidth;
            result.SolverBoardHeight = solverBoardHeight;
            result.ContentManagerId = cm;
            result.JsonDataId = jsonDataId;
            // JsonDataContent is set alongside JsonDataId; only this overload supplies it.
            result.JsonDataContent = jsonDataContent;
            result.CutsTextureId = cutsTextureId;
            result.ShadowsTextureId = shadowsTextureId;
            // The action object goes to LinkedActionAlt, while the other overloads fill
            // LinkedAction with a name.
            result.LinkedActionAlt = linkedActionAlt;
            result.ShadowDeltaX = shadowOffsetHorizontal;
            result.ShadowDeltaY = shadowOffsetVertical;
            result.TRReservedArea = new GuiCommons.Types.Size(reservedAreaWidth, reservedAreaHeight);
            // Only this overload sets the two image size ratios.
            result.CutsImageSizeRatio = cutsImageSizeRatio;
            result.ShadowsImageSizeRatio = shadowsImageSizeRatio;
            result.PieceTint = pieceTint;
            result.PieceHighlightedTint = pieceHighlightedTint;
            result.PiecePickedTint = piecePickedTint;

            result.SafetyPaddingVertical = safetyPaddingVertical;
            result.SafetyPaddingHorizontal = safetyPaddingHorizontal;
            result.AutosnapDistance = autosnapDistance;

            result.LoadContent();
            result.Refresh();
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Converts the hex text to a Color and forwards to the Color overload, which does the
        /// lookup.
        /// </summary>
        public static void SetAdvPuzzleBoardHighlightTint(string frameId, string nameOfPieceHighlightedTint)
        {
            Color pieceHighlightedTint = ColorHelper.ConvertFromHex(nameOfPieceHighlightedTint);
            SetAdvPuzzleBoardHighlightTint(frameId, pieceHighlightedTint);
        }

        /// <summary>
        /// Replaces the highlight tint of an existing board; an id that does not resolve to a
        /// PuzzleBoard is ignored without error.
        /// </summary>
        public static void SetAdvPuzzleBoardHighlightTint(string frameId, Color pieceHighlightedTint)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                _panel.PieceHighlightedTint = pieceHighlightedTint;
            }

        }

        /// <summary>
        /// Runs the board's Scramble; an id that does not resolve to a PuzzleBoard does nothing.
        /// </summary>
        public static void ScrambleAdvPuzzle(string frameId)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                _panel.Scramble();
            }

        }

        /// <summary>
        /// Same lookup as ScrambleAdvPuzzle, then the board's AlmostSolve.
        /// </summary>
        public static void AlmostSolveAdvPuzzle(string frameId)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                _panel.AlmostSolve();
            }

        }

        /// <summary>
        /// Stores a callback name on one of four board events, replacing any earlier name for that
        /// event. eventName is matched exactly against lower-case literals, so callers must
        /// lower-case it first as Hnd_advPuzzleHandler does; e.g. "pieceDropped" passed here
        /// directly matches nothing and the call has no effect.
        /// </summary>
        public static void SetAdvPuzzleHandler(string frameId, string eventName, string callback)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                if (eventName == "piecelifted")
                {
                    _panel.CallbackOnPieceLifted = callback;
                }
                else if (eventName == "piecedropped")
                {
                    _panel.CallbackOnPieceDropped = callback;
                }
                else if(eventName == "mergingoccurred")
                {
                    _panel.CallbackOnMergingOccurred = callback;
                }
                else if (eventName == "mergingnotoccurred")
                {
                    _panel.CallbackOnMergingNotOccurred = callback;
                }
            }

        }

        /// <summary>
        /// LinkedAction counterpart that fills the Alt callback properties instead of the
        /// name-based ones. It does no lower-casing either, so eventName must already be one of the
        /// four lower-case literals.
        /// </summary>
        public static void SetAdvPuzzleHandler(string frameId, string eventName, LinkedAction callback)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                if (eventName == "piecelifted")
                {
                    _panel.CallbackOnPieceLiftedAlt = callback;
                }
                else if (eventName == "piecedropped")
                {
                    _panel.CallbackOnPieceDroppedAlt = callback;
                }
                else if (eventName == "mergingoccurred")
                {
                    _panel.CallbackOnMergingOccurredAlt = callback;
                }
                else if (eventName == "mergingnotoccurred")
                {
                    _panel.CallbackOnMergingNotOccurredAlt = callback;
                }
            }

        }

        public static int GetRemainingGroups(string frameId)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            IFrameControl frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            // Default of 1 is returned when the id does not resolve to a PuzzleBoard, so a missing
            // board reports one remaining group instead of zero.
            int result = 1;
            PuzzleBoard _panel = frame as PuzzleBoard;
            if (_panel != null)
            {
                result = _panel.GetRemainingGroups();
            }

            return result;
        }

        public static string GetAdvPuzzleData(string frameId)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            IFrameControl frame = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            // Empty string is the result when no board is found.
            string result = "";
            PuzzleBoard _panel = frame as PuzzleBoard;
            if (_panel != null)
            {
                result = _panel.GetPuzzleData();
                //Bug workaround
                if (result == "null")
                {
                    // If GetPuzzleData yields the literal text "null", it is turned into an empty
                    // string, the same value returned for a missing board.
                    result = "";
                }
            }

            return result;
        }

        /// <summary>
        /// Passes jsondata unchanged to the board's SetPuzzleData; an id that does not resolve to a
        /// PuzzleBoard is ignored.
        /// </summary>
        public static void SetAdvPuzzleData(string frameId, string jsondata)
        {
            AllGameData gameData = Singleton.Instance.GameData;
            PuzzleBoard _panel = gameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId) as PuzzleBoard;
            if (_panel != null)
            {
                _panel.SetPuzzleData(jsondata);
            }
        }

    }
}
