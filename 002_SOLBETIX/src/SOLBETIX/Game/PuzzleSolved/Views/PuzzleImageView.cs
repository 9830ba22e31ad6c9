using GameScriptHandler.Modules;
using GuiCommons.Types;
using SysConfig;

using System.IO;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;

namespace SOLBETIX.Game.PuzzleSolved.Views
{
    /// <summary>
    /// Shows the completed image .
    /// </summary>
    internal static class PuzzleImageView
    {
        /// <summary>
        /// Same constant name as in Background, but a different id, so each class removes only its
        /// own sprites.
        /// </summary>
        const string SPRITEID_BACKGROUND = "PUZZLESOLVED_imageview";
        const string SPRITEID_BACKGROUND_SHADOW = "PUZZLESOLVED_imageview_shadow";


        /// <summary>
        /// Shows the selected image
        /// </summary>
        public static void Load()
        {
            // Remove sprites just in case a previous version exsits.
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.Remove(SPRITEID_BACKGROUND_SHADOW);

            // Get variables for positioning
            var designersData = ActiveCollectionItem.GetDesignersData();

            // Determine the full path of the solved image file.
            string mimg = Path.Combine(Graphics.GAME_IMAGES_FOLDER, designersData.ImageFolder, designersData.SolvedImage);

            var boardWidth = designersData.BoardWidth;
            var boardHeight = designersData.BoardHeight;


            // Centres the board and nudges it 2 px right and down. For example, with a 1920 wide
            // screen and a 1000 px board, lX = 920 / 2 + 2 = 462.
            int lX = (Constants.SCREEN_WIDTH - boardWidth) / 2 + 2;
            int lY = (Constants.SCREEN_HEIGHT - boardHeight) / 2 + 2;

            // Determine piece dimensions, from the total dimensions of the board that contains all pieces.

            int lNumberOfRows = designersData.GetRows();
            int lNumberOfColumns = designersData.GetColumns();
            // Integer division truncates, and zero rows or columns would throw. For example, 1000
            // px over 7 columns gives 142 px pieces.
            int lPieceWidth = designersData.BoardWidth / lNumberOfColumns;
            int lPieceHeight = designersData.BoardHeight / lNumberOfRows;


            // The board is shrunk to a whole number of pieces (7 * 142 = 994), so the image
            // matches the piece grid. lX and lY still come from the untruncated size.
            boardWidth = lPieceWidth * lNumberOfColumns;
            boardHeight = lPieceHeight * lNumberOfRows;


            // Draw the solved image, stretched to the exact size of the puzzle board.
            var imageCoords = new Rectangle(0, 0, boardWidth, boardHeight);

            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, Main.MainCM, mimg, imageCoords, boardWidth, boardHeight, lX, lY, true);

            // Create the shadow from a white pixel, offset behind the image and tinted black below.
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND_SHADOW, Main.MainCM, Graphics.PIXEL_WHITE, boardWidth, boardHeight, lX + 8, lY + 8);



            Sprites.SetTransparency(SPRITEID_BACKGROUND, 0f);
            Sprites.SetTransparency(SPRITEID_BACKGROUND_SHADOW, 0f);

            // The shadow sits one step under the image and both sit above the background at 0.
            Sprites.SetZIndex(SPRITEID_BACKGROUND, 100);
            Sprites.SetZIndex(SPRITEID_BACKGROUND_SHADOW, 99);

            Sprites.SetTint(SPRITEID_BACKGROUND_SHADOW, Color.Black);


            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
            Sprites.Layer(SPRITEID_BACKGROUND_SHADOW, "background_sprites");
        }

        /// <summary>
        /// Removes the object for this class.
        /// </summary>
        public static void Clear()
        {
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.Remove(SPRITEID_BACKGROUND_SHADOW);

        }
    }
}
