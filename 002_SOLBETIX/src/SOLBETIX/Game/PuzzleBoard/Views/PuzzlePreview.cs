/*
 * Draws or removes a picture of the solved puzzle behind the board, with a black drop shadow, on
 * the background_sprites layer. Load chooses ShowPreview or HidePreview from the preview setting;
 * ShowPreview rebuilds both sprites from the active item's designer data, and
 * UpdatePreviewTransparency re-applies the transparency percentage without rebuilding. Both
 * sprites are addressed by fixed IDs, so each show replaces the previous preview.
 */
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GameScriptHandler.Modules;
using System.Collections.Generic;
using System.IO;

namespace SOLBETIX.Game.PuzzleBoard.Views
{
    internal static class PuzzlePreview
    {
        const string SPRITEID_BACKGROUND = "PUZZLEBOARD_preview";
        const string SPRITEID_BACKGROUND_SHADOW = "PUZZLEBOARD_preview_shadow";

        public static void Load()
        {
            if (Settings.IsPuzzlePreviewOn())
            {
                Calls.CallNow(ShowPreview);
            }
            else
            {
                Calls.CallNow(HidePreview);
            }
        }

        /// <summary>
        /// Rebuilds the preview from scratch, so it can be called again after settings or the
        /// active item change.
        /// </summary>
        public static void ShowPreview(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // remove old preview
            Sprites.Remove(SPRITEID_BACKGROUND);
            // Removing first keeps a repeated show from leaving a second sprite with the same ID.
            Sprites.Remove(SPRITEID_BACKGROUND_SHADOW);

            // get puzzle configurations
            var puzzleConfiguration = ActiveCollectionItem.GetDesignersData();
            string solvedImageFile = Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleConfiguration.ImageFolder, puzzleConfiguration.SolvedImage);

            int boardWidth = puzzleConfiguration.BoardWidth;
            int boardHeight = puzzleConfiguration.BoardHeight;

            // Centers the board on a 1920×1080 screen plus 2 px; e.g. BoardWidth 1000 gives (1920
            // − 1000) / 2 + 2 = 462.
            int gridOffsetX = (1920 - boardWidth) / 2 + 2;
            int gridOffsetY = (1080 - boardHeight) / 2 + 2;

            int cutRows = puzzleConfiguration.GetRows();
            int cutCols = puzzleConfiguration.GetColumns();

            // Integer division drops the remainder, e.g. BoardWidth 1000 with 12 columns gives
            // cutWidth 83 and a trimmed width of 83 × 12 = 996; the offsets above still use the
            // untrimmed width.
            int cutWidth = (int)(puzzleConfiguration.BoardWidth / cutCols); // ENSURES SAME SIZE AS WHAT THE GAME GENERATES
            int cutHeight = (int)(puzzleConfiguration.BoardHeight / cutRows); // ENSURES SAME SIZE AS WHAT THE GAME GENERATES

            boardWidth = cutWidth * cutCols;
            boardHeight = cutHeight * cutRows;

            // add new preview
            Rectangle region = new Rectangle(0, 0, boardWidth, boardHeight);

            // The region covers the trimmed board, and the image is stretched to that size at the
            // centered offsets.
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, solvedImageFile, region, boardWidth, boardHeight, gridOffsetX, gridOffsetY, true);

            // create shadow background
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND_SHADOW, SysConfig.Main.MainCM, Graphics.PIXEL_WHITE, boardWidth, boardHeight, gridOffsetX + 8, gridOffsetY + 8);

            // load appearance settings
            int previewTransparency = SOLBETIX.Game.PuzzleBoard.Settings.GetPuzzlePreviewTransparencyPercentage();
            // The setting is a percentage scaled to 0–1, e.g. 40 becomes 0.4; preview and shadow
            // share it.
            Sprites.SetTransparency(SPRITEID_BACKGROUND, 0.01f * previewTransparency);
            Sprites.SetTransparency(SPRITEID_BACKGROUND_SHADOW, 0.01f * previewTransparency);

            Sprites.SetZIndex(SPRITEID_BACKGROUND, 100);
            // The shadow's z of 99 puts it just behind the preview at 100.
            Sprites.SetZIndex(SPRITEID_BACKGROUND_SHADOW, 99);
            Sprites.SetTint(SPRITEID_BACKGROUND_SHADOW, GuiCommons.Types.Color.Black);
            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
            Sprites.Layer(SPRITEID_BACKGROUND_SHADOW, "background_sprites");
        }

        public static void HidePreview(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // remove old preview
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.Remove(SPRITEID_BACKGROUND_SHADOW);
        }

        /// <summary>
        /// Re-applies only the transparency to the existing sprites.
        /// </summary>
        public static void UpdatePreviewTransparency(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            int previewTransparency = SOLBETIX.Game.PuzzleBoard.Settings.GetPuzzlePreviewTransparencyPercentage();
            Sprites.SetTransparency(SPRITEID_BACKGROUND, 0.01f * previewTransparency);
            Sprites.SetTransparency(SPRITEID_BACKGROUND_SHADOW, 0.01f * previewTransparency);
        }

        /// <summary>
        /// Removes both sprites by their fixed IDs, the same as HidePreview but callable without
        /// linked-action parameters.
        /// </summary>
        public static void Clear()
        {
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.Remove(SPRITEID_BACKGROUND_SHADOW);
        }
    }
}
