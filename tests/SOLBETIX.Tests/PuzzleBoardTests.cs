/*
 * Builds a real jigsaw board from a generated picture and checks dragging, merging, scrambling,
 * almost-solving and the saving of its state. Cut paints a three-by-two grid of coloured cells,
 * cuts it into six pieces, registers the cut and shadow sprite sheets as textures and returns the
 * cut with its JSON; Board builds a 1600x900 board from that JSON and those textures, so Cut must
 * run first. Data reads the piece positions back from the board, and Place turns one entry into
 * the piece's rectangle on the board. Both tests run inside EngineDrawingTests.OnEngine, which
 * supplies the engine.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameScreen.Common.Layers;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Controls.AdvJigsawPuzzle;
using Newtonsoft.Json;
using SkiaSharp;
using StdBezier2.AdvPuzzle;
using StdBezier2.Bezier;
using StdBezier2.Helpers;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The puzzle control (001) with a picture cut by 012 the way the game's cutter extension (003) cuts it.
    /// </summary>
    [Collection("Engine")]
    public class PuzzleBoardTests
    {
        /// <summary>
        /// The content manager that Cut registers the textures under and the board loads them from.
        /// </summary>
        private const string CM = "puzzletest";
        /// <summary>
        /// Six 100 px cells, two rows by three columns; APART is how far each column and each row
        /// is pulled apart in the drag test.
        /// </summary>
        private const int ROWS = 2, COLUMNS = 3, PIECE = 100, WIDTH = 1600, HEIGHT = 900, APART = 200;
        /// <summary>
        /// One colour per cell, row by row: index i sits at column i % 3, row i / 3, so index 4,
        /// cyan, is at column 1, row 1.
        /// </summary>
        private static readonly SKColor[] _colors = { SKColors.Red, SKColors.Lime, SKColors.Blue, SKColors.Yellow, SKColors.Cyan, SKColors.Magenta };

        /// <summary>
        /// A picture of one colour a cell, cut; its sprite sheets made textures, the cut's JSON the game's.
        /// </summary>
        private static JsPuzzleCut Cut(Engine3DProxy.Singleton engine, out string json)
        {
            using var picture = new SKBitmap(COLUMNS * PIECE, ROWS * PIECE);
            using (var canvas = new SKCanvas(picture))
            {
                for (int i = 0; i < _colors.Length; i++)
                {
                    // For i = 5 the cell is at x 200, y 100, the bottom-right one.
                    canvas.DrawRect(i % COLUMNS * PIECE, i / COLUMNS * PIECE, PIECE, PIECE, new SKPaint { Color = _colors[i] });
                }
            }
            // Besides the cut itself it returns the cut and shadow sprite-sheet bitmaps, which
            // become textures below.
            var root = PuzzleMaker.CreateJigsawPuzzle(picture, ROWS, COLUMNS, 0.25f, picture.Width, picture.Height,
                out SKBitmap cuts, out SKBitmap shadows, out _, 1f, 0.5f);
            var cut = Generic.LoadFromData(root, ROWS, COLUMNS, 0.25f, picture.Width, picture.Height, "test", "");
            Generic.ShiftByExportOffet(cut);
            // The JSON names the shadows texture as shadows.png.
            cut.ShadowsTexture = "shadows.png";
            json = JsonConvert.SerializeObject(cut);

            engine.RegisterContentManager(CM, "data");
            engine.CreateTextureFromStream(CM, "puzzle\\cuts.png", new MemoryStream(cuts.Encode(SKEncodedImageFormat.Png, 100).ToArray()));
            engine.CreateTextureFromStream(CM, "puzzle\\shadows.png", new MemoryStream(shadows.Encode(SKEncodedImageFormat.Png, 100).ToArray()));
            return cut;
        }

        private static PuzzleBoard Board(string json, LinkedAction solved = null)
        {
            // The solver size is the picture's, 300 by 200; the 32 and 24 px padding and the 200
            // by 150 reserved area are the bounds the scramble test checks.
            var board = new PuzzleBoard
            {
                SolverBoardWidth = COLUMNS * PIECE,
                SolverBoardHeight = ROWS * PIECE,
                ContentManagerId = CM,
                JsonDataContent = json,
                CutsTextureId = "puzzle/cuts.png",
                ShadowsTextureId = "",
                ShadowsImageSizeRatio = 0.5f,
                AutosnapDistance = 20,
                SafetyPaddingHorizontal = 32,
                SafetyPaddingVertical = 24,
                TRReservedArea = new Size(200, 150),
                LinkedActionAlt = solved
            };
            board.Anchor(0, 0, EAnchorType.TopLeft);
            board.LockWidth(WIDTH);
            board.LockHeight(HEIGHT);
            board.LoadContent();
            board.Refresh();
            return board;
        }

        // [index, x, y, group] of each piece, by index
        private static int[][] Data(PuzzleBoard board)
        {
            // Sorted so that Data(board)[i] is piece i, whatever order the board writes them in.
            return JsonConvert.DeserializeObject<int[][]>(board.GetPuzzleData()).OrderBy(d => d[0]).ToArray();
        }

        private static Rectangle Place(JsPuzzleCut cut, int[] data)
        {
            // The saved position with the size of the piece's drawable area from the cut.
            var area = cut.Pieces[data[0]].DrawableArea;
            return new Rectangle(data[1], data[2], area.Width, area.Height);
        }

        [Fact]
        public void DraggingPiecesToTheirNeighboursMergesThemUntilThePuzzleIsSolved()
        {
            EngineDrawingTests.OnEngine(new Dictionary<string, byte[]>(), engine =>
            {
                var cut = Cut(engine, out string json);
                // The ids of the callbacks, in the order the board calls them.
                var events = new List<string>();
                LinkedAction Record(string name) => LinkedAction.FromAction((caller, id, parameters) => events.Add(id), name);
                var board = Board(json, Record("solved"));
                board.CallbackOnPieceLiftedAlt = Record("lifted");
                board.CallbackOnPieceDroppedAlt = Record("dropped");
                board.CallbackOnMergingOccurredAlt = Record("merged");
                board.CallbackOnMergingNotOccurredAlt = Record("apart");
                var layer = new CommonGUILayer(null);
                // In a layer so that Frame can send it the mouse.
                layer.AddComponent(board.Id, board);

                // the pieces moved apart from their solved places, APART a column and a row
                board.SetPuzzleData(JsonConvert.SerializeObject(Data(board).Select(d =>
                    new[] { d[0], d[1] + d[0] % COLUMNS * APART, d[2] + d[0] / COLUMNS * APART, d[0] })));

                // drags the piece by its middle
                void Drag(int piece, int dx, int dy)
                {
                    // Press at the piece's middle, move with the button held, release at the new
                    // point: four frames.
                    var place = Place(cut, Data(board)[piece]);
                    int x = place.X + place.Width / 2, y = place.Y + place.Height / 2;
                    GuiControlsTests.Frame(layer, x, y, false);
                    GuiControlsTests.Frame(layer, x, y, true);
                    GuiControlsTests.Frame(layer, x + dx, y + dy, true);
                    GuiControlsTests.Frame(layer, x + dx, y + dy, false);
                }

                // Piece 1 was pushed 200 right of its place beside piece 0, which did not move; a
                // move of 12 - 200 and -9 leaves it 12 px right of and 9 px above that place,
                // within the AutosnapDistance of 20, so the two merge and six groups become five.
                Drag(1, 12 - APART, -9);
                Assert.Equal(new[] { "lifted", "dropped", "merged" }, events);
                Assert.Equal(5, board.GetRemainingGroups());

                // Piece 5 moves 40 further from its place, 440 right and 200 down of it, next to
                // no neighbour, so nothing merges.
                Drag(5, 40, 0);
                Assert.Equal(new[] { "lifted", "dropped", "apart" }, events.Skip(3));
                Assert.Equal(5, board.GetRemainingGroups());

                // Each of pieces 2 to 5 is moved back by its offset, piece 5 also by the 40 it was
                // moved; every drop merges, leaving 4, 3, 2 and then 1 group, and "solved" can
                // only follow the last merge.
                for (int piece = 2; piece < 6; piece++)
                {
                    Drag(piece, -(piece % COLUMNS * APART) - (piece == 5 ? 40 : 0), -(piece / COLUMNS * APART));
                    Assert.Equal("merged", events.Last(e => e != "solved"));
                    Assert.Equal(6 - piece, board.GetRemainingGroups());
                }
                Assert.Equal("solved", events.Last());
                // The solved action fires once.
                Assert.Single(events, "solved");

                // solved, the picture is whole again: each piece shows its cell's colour in its middle
                var pixels = EngineDrawingTests.Draw(WIDTH, HEIGHT, board.Draw);
                foreach (var d in Data(board))
                {
                    var place = Place(cut, d);
                    // d[0] is both the piece's index and its cell's index in _colors.
                    var color = _colors[d[0]];
                    EngineDrawingTests.AssertColor(pixels.At(place.X + place.Width / 2, place.Y + place.Height / 2), color.Red, color.Green, color.Blue);
                }
            });
        }

        [Fact]
        public void ScrambleKeepsToTheAllowedAreaAlmostSolveLeavesTwoGroupsAndTheDataRestoresTheBoard()
        {
            EngineDrawingTests.OnEngine(new Dictionary<string, byte[]>(), engine =>
            {
                var cut = Cut(engine, out string json);
                var board = Board(json);
                // TRReservedArea, 200 by 150, in the top-right corner of the 1600 px wide board.
                var reserved = new Rectangle(WIDTH - 200, 0, 200, 150);
                // Thirty scrambles; after each one every piece must stay inside the 32 px side and
                // 24 px top and bottom padding and off the reserved corner.
                for (int round = 0; round < 30; round++)
                {
                    board.Scramble();
                    foreach (var place in Data(board).Select(d => Place(cut, d)))
                    {
                        Assert.True(place.Left >= 32 && place.Top >= 24 && place.Right <= WIDTH - 32 && place.Bottom <= HEIGHT - 24
                            && !place.Intersects(reserved), place.ToString());
                    }
                }
                // Scrambling leaves all six pieces apart.
                Assert.Equal(6, board.GetRemainingGroups());

                // AlmostSolve leaves exactly two groups.
                board.AlmostSolve();
                Assert.Equal(2, board.GetRemainingGroups());

                // A new board from the same JSON, given the saved data, must give back the same
                // data and group count, so the data holds both positions and groups.
                var restored = Board(json);
                restored.SetPuzzleData(board.GetPuzzleData());
                Assert.Equal(board.GetPuzzleData(), restored.GetPuzzleData());
                Assert.Equal(2, restored.GetRemainingGroups());
            });
        }
    }
}
