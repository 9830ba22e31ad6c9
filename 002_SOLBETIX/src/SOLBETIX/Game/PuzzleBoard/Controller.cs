/*
 * Drives the puzzle board screen's lifetime. LoadGradually runs the piece-cutting pipeline one
 * stage per scheduled call, Load brings up the same views without cutting, and Clear tears them
 * down. Both load paths end by setting _loaded and loading Background, Views.PuzzleBoard,
 * PuzzlePreview and CornerToolbar in that order. The Show, Hide and Update methods are the entry
 * points Settings uses to push option changes to the views. They do nothing until a load has
 * finished or after Clear, and each briefly makes WORKBENCH_PuzzleGame active so the view call
 * acts on it, then reactivates the workbench that was active before.
 */
using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using SOLBETIX.Data.Queries;
using static SOLBETIX.Extension.Accessor;
using SOLBETIX.Game.PuzzleBoard.Views;
using SOLBETIX.Misc;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.PuzzleBoard
{
    internal static class Controller
    {
        /// <summary>
        /// Set only at the end of either load path and reset by Clear; every settings-driven method
        /// below checks it before touching a view.
        /// </summary>
        private static bool _loaded = false;
        private static string _jsonDataContent = "";

        /// <summary>
        /// Entry point for a fresh puzzle: initialises the cutter with the active collection item's
        /// designer data, then hands step 2 to Calls.StartAsyncOperation. Each later step performs
        /// one cutter stage and schedules the next, so the stages always run in this order: read
        /// source, cut pieces, cuts to stream, cuts stream to texture, shadows to stream, shadows
        /// stream to texture, write JSON, build views. Reordering the steps changes which cutter
        /// stage runs on which earlier result.
        /// </summary>
        public static void LoadGradually(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Performance.MeasureAndReport("PuzzleBoard presentation begin");
            var puzzleItem = ActiveCollectionItem.GetDesignersData();
            PuzzleCutterExtension.Init(puzzleItem);
            Calls.StartAsyncOperation(LoadGraduallyStep2);
        }

        private static void LoadGraduallyStep2(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.ReadSource();
            Calls.StartAsyncOperation(LoadGraduallyStep3);
        }

        private static void LoadGraduallyStep3(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.CutPieces();
            Calls.StartAsyncOperation(LoadGraduallyStep4);
        }

        private static void LoadGraduallyStep4(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.CutsToStream();
            Calls.StartAsyncOperation(LoadGraduallyStep5);
        }

        private static void LoadGraduallyStep5(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.CutsStreamToTexture();
            Calls.StartAsyncOperation(LoadGraduallyStep6);
        }

        private static void LoadGraduallyStep6(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.ShadowsToStream();
            Calls.StartAsyncOperation(LoadGraduallyStep7);
        }

        private static void LoadGraduallyStep7(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzleCutterExtension.ShadowsStreamToTexture();
            Calls.StartAsyncOperation(LoadGraduallyStep8);
        }

        private static void LoadGraduallyStep8(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The cuts JSON goes straight into the board view's field through the out parameter.
            // The final step is queued with QueueSync instead of StartAsyncOperation, so the view
            // setup goes through the sync queue.
            PuzzleCutterExtension.WriteCutsDataJsonContent(out Views.PuzzleBoard._jsonDataContent);
            Calls.QueueSync(LoadGraduallyStep9);
        }

        /// <summary>
        /// Finishes LoadGradually: copies the cutter's cuts and shadows image size ratios to the
        /// board and sets GenerateTextures to true before the board's Load runs. Background.Load
        /// reads Settings.IsPuzzleBoardDarkerOn to pick the dark or light image.
        /// </summary>
        private static void LoadGraduallyStep9(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            _loaded = true;

            Background.Load();
            Views.PuzzleBoard.CutsImageSizeRatio = PuzzleCutterExtension.CutsImageSizeRatio;
            Views.PuzzleBoard.ShadowsImageSizeRatio = PuzzleCutterExtension.ShadowsImageSizeRatio;
            Views.PuzzleBoard.GenerateTextures = true;
            Views.PuzzleBoard.Load();
            PuzzlePreview.Load();
            CornerToolbar.Load();
        }

        /// <summary>
        /// Same view setup as LoadGraduallyStep9 but without the cutter: both ratios are fixed at
        /// 1.0 and GenerateTextures is false. The two methods load the views in the same order, so
        /// a view added to one belongs in the other too.
        /// </summary>
        public static void Load(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            _loaded = true;

            Background.Load();
            Views.PuzzleBoard.CutsImageSizeRatio = 1.0f;
            Views.PuzzleBoard.ShadowsImageSizeRatio = 1.0f;
            Views.PuzzleBoard.GenerateTextures = false;
            Views.PuzzleBoard.Load();
            PuzzlePreview.Load();
            CornerToolbar.Load();
        }

        public static void ShowPuzzlePreview()
        {
            // Before a load or after Clear this returns at once; the flag already flipped in
            // Settings stays as it is, and no view is touched.
            if (!_loaded) return;

            // Example: with some other workbench active, isDifferentWorkbench is true, so
            // WORKBENCH_PuzzleGame is activated, ShowPreview runs through CallNow, and the other
            // workbench is activated again. With WORKBENCH_PuzzleGame already active, neither
            // switch happens. The same pattern is repeated in the methods below.
            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(PuzzlePreview.ShowPreview);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void HidePuzzlePreview()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(PuzzlePreview.HidePreview);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void UpdatePuzzlePreviewTransparency()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(PuzzlePreview.UpdatePreviewTransparency);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void UpdatePuzzleHighlight()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(Views.PuzzleBoard.UpdateHighlight);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void ShowPuzzleBoardDarker()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(Background.ShowPuzzleBoardDarker);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        /// <summary>
        /// Turning the darker mode off does not remove anything; it has Background reload its
        /// lighter image.
        /// </summary>
        public static void HidePuzzleBoardDarker()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(Background.ShowPuzzleBoardLighter);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void ShowTimer()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(Views.PuzzleBoard.ShowTimer);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        public static void HideTimer()
        {
            if (!_loaded) return;

            var currentWorkbench = Workbench.Management.GetName();
            var isDifferentWorkbench = currentWorkbench != "WORKBENCH_PuzzleGame";
            if (isDifferentWorkbench) Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Calls.CallNow(Views.PuzzleBoard.HideTimer);
            if (isDifferentWorkbench) Workbench.Management.Activate(currentWorkbench);
        }

        /// <summary>
        /// Timer pause and resume and AlmostSolve forward straight to the board view with no
        /// _loaded check and no workbench switch.
        /// </summary>
        public static void PausePuzzleTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Views.PuzzleBoard.PauseTimer();
        }

        public static void ResumePuzzleTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Views.PuzzleBoard.ResumeTimer();
        }

        public static void AlmostSolve(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Views.PuzzleBoard.AlmostSolve();
        }

        public static void Clear(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Resetting _loaded first makes every settings-driven method above a no-op from here
            // on, until the next load sets it again.
            _loaded = false;

            Background.Clear();
            CornerToolbar.Clear();
            Views.PuzzleBoard.Clear();
            PuzzlePreview.Clear();

            // Activate WORKBENCH_PuzzleGame to DeActivate it, because Controller.Clear may be called while another workbench is currently active which is not WORKBENCH_PuzzleGame.
            var currentWorkbench = Workbench.Management.GetName();
            // Unlike the methods above, this switches unconditionally; when WORKBENCH_PuzzleGame
            // was itself the active one, it is cleared and then activated again by the last call.
            Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(currentWorkbench);
        }
    }
}
