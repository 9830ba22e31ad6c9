/*
 * Runs the puzzle cutter held by the extension accessor through all of its steps on the first
 * puzzle item of the shipped data. It then checks the textures and the cut JSON it produced
 * against each other, and loads a puzzle board from them. The loading screen is loaded and given
 * two frames before the cutter runs. It is cleared, together with the cutter's textures, at the
 * end of the same game-thread call.
 */
using System.IO;
using Newtonsoft.Json;
using StdBezier2.AdvPuzzle;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The cutter extension Main puts into Extension.Accessor, run step by step as the puzzle board's controller runs it.
    /// </summary>
    [Collection("Engine")]
    public class CutterExtensionTests
    {
        [Fact]
        public void TheCutterLeavesThePiecesAndShadowsTexturesAndTheCutsTheBoardReads()
        {
            // the cutter reports its steps on the loading screen, which the game shows before it starts the cutter
            GameHarness.Home();
            GameHarness.Run(game => Game.LoadingScreen.Controller.Load(null, "", null));
            GameHarness.Frames(2);
            GameHarness.Run(game =>
            {
                // The item is the first puzzle of the first collection of the first set, so the
                // shipped data must hold at least one of each.
                var item = Data.DataManager.Instance.GameDesignersData.CollectionSets[0].Collections[0].PuzzleItems[0];
                var cutter = Extension.Accessor.PuzzleCutterExtension;
                cutter.Init(item);
                cutter.ReadSource();
                cutter.CutPieces();
                cutter.CutsToStream();
                cutter.CutsStreamToTexture();
                cutter.ShadowsToStream();
                cutter.ShadowsStreamToTexture();
                cutter.WriteCutsDataJsonContent(out string json);

                // the ids as the board's view makes them
                string cutsId = Path.Combine(Configuration.Graphics.GAME_IMAGES_FOLDER, item.ImageFolder, item.CutsImage);
                var cut = JsonConvert.DeserializeObject<JsPuzzleCut>(json);
                var engine = Engine3DProxy.Singleton.Instance;
                var pieces = engine.GetTextureDetails(SysConfig.Main.MainCM, cutsId);
                // The cut JSON names the shadows texture only by its file name, so it is looked up
                // in the same folder as the cuts texture.
                var shadows = engine.GetTextureDetails(SysConfig.Main.MainCM, Path.Combine(Path.GetDirectoryName(cutsId), cut.ShadowsTexture));
                // The shadows width is the pieces width times the ratio, truncated by the int
                // cast: a 1000 px wide pieces texture with a ratio of 0.5 would give 500.
                Assert.Equal((int)(pieces.Width * cutter.ShadowsImageSizeRatio), shadows.Width);
                Assert.Equal(item.GetRows() * item.GetColumns(), cut.Pieces.Length);
                // Every piece's drawable area must lie inside the pieces texture; Right and Bottom
                // are compared with <=, since they are exclusive edges.
                Assert.All(cut.Pieces, piece => Assert.True(piece.DrawableArea.Right <= pieces.Width && piece.DrawableArea.Bottom <= pieces.Height));

                var board = new GuiControls.Controls.AdvJigsawPuzzle.PuzzleBoard
                {
                    ContentManagerId = SysConfig.Main.MainCM,
                    JsonDataContent = json,
                    CutsTextureId = cutsId,
                    ShadowsTextureId = "",
                    ShadowsImageSizeRatio = cutter.ShadowsImageSizeRatio
                };
                board.LoadContent();
                // The assertion expects a freshly loaded board to count each piece as a group of
                // its own.
                Assert.Equal(cut.Pieces.Length, board.GetRemainingGroups());
                cutter.DeleteTextures();
                Game.LoadingScreen.Controller.Clear(null, "", null);
            });
        }
    }
}
