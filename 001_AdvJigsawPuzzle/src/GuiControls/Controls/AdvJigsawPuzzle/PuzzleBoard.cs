using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine3DProxy.Helpers;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Messaging;
using GuiCommons.Types;
using Newtonsoft.Json;
using StdBezier2.AdvPuzzle;

namespace GuiControls.Controls.AdvJigsawPuzzle
{
    /// <summary>
    /// The jigsaw puzzle: the pieces of a picture cut by StdBezier2 (its JsPuzzleCut JSON and its two sprite sheets,
    /// the cuts and the shadows), lifted with the mouse a group at a time, dragged and dropped. A group dropped within
    /// AutosnapDistance of where a neighbouring piece expects it snaps to it and the two groups become one; when the
    /// last two become one the puzzle is solved and the control's linked action runs.
    /// Piece positions are in the coordinates of the client area.
    /// </summary>
    public class PuzzleBoard : SimpleControl
    {
        #region Fields

        private readonly Random _random = new Random();
        private List<PuzzlePieceData> _pieces = new List<PuzzlePieceData>();
        private List<DesirableLocationData>[] _neighbours = new List<DesirableLocationData>[0];
        private Point[] _solvedPositions = new Point[0];
        private int[] _groups = new int[0];
        private List<int> _order = new List<int>();
        private string _shadowsTexture;
        private int _pickedGroup = -1;
        private int _hoveredGroup = -1;
        private Point _lastMouse;

        #endregion

        #region Settings

        /// <summary>
        /// The size of the solved picture.
        /// </summary>
        public int SolverBoardWidth { get; set; }

        public int SolverBoardHeight { get; set; }

        public string ContentManagerId { get; set; }

        /// <summary>
        /// The file of the cut (below the data folder), read when JsonDataContent is empty.
        /// </summary>
        public string JsonDataId { get; set; }

        public string JsonDataContent { get; set; }

        public string CutsTextureId { get; set; }

        /// <summary>
        /// When empty, the cut's ShadowsTexture in the cuts texture's folder.
        /// </summary>
        public string ShadowsTextureId { get; set; }

        /// <summary>
        /// The size of the cuts sprite sheet to the size the cut's rectangles measure.
        /// </summary>
        public float CutsImageSizeRatio { get; set; } = 1f;

        public float ShadowsImageSizeRatio { get; set; } = 1f;

        public int ShadowDeltaX { get; set; }

        public int ShadowDeltaY { get; set; }

        /// <summary>
        /// The area in the top right corner that scrambled pieces keep clear of.
        /// </summary>
        public Size TRReservedArea { get; set; }

        public int SafetyPaddingHorizontal { get; set; }

        public int SafetyPaddingVertical { get; set; }

        public Color PieceTint { get; set; } = Color.White;

        public Color PieceHighlightedTint { get; set; } = Color.White;

        public Color PiecePickedTint { get; set; } = Color.White;

        public int AutosnapDistance { get; set; }

        public string CallbackOnPieceLifted { get; set; }

        public string CallbackOnPieceDropped { get; set; }

        public string CallbackOnMergingOccurred { get; set; }

        public string CallbackOnMergingNotOccurred { get; set; }

        public GuiCommons.LinkableAction.LinkedAction CallbackOnPieceLiftedAlt { get; set; }

        public GuiCommons.LinkableAction.LinkedAction CallbackOnPieceDroppedAlt { get; set; }

        public GuiCommons.LinkableAction.LinkedAction CallbackOnMergingOccurredAlt { get; set; }

        public GuiCommons.LinkableAction.LinkedAction CallbackOnMergingNotOccurredAlt { get; set; }

        #endregion

        #region Loading

        /// <summary>
        /// Reads the cut and loads the textures; the pieces stand solved, each a group of its own.
        /// </summary>
        public override void LoadContent()
        {
            string json = string.IsNullOrEmpty(JsonDataContent)
                ? FileHelper.DoReadFile(Path.Combine(SysConfig.Main.DataFolder, JsonDataId))
                : JsonDataContent;
            var cut = JsonConvert.DeserializeObject<JsPuzzleCut>(json);

            _shadowsTexture = string.IsNullOrEmpty(ShadowsTextureId)
                ? CutsTextureId.Substring(0, CutsTextureId.LastIndexOfAny(new[] { '/', '\\' }) + 1) + cut.ShadowsTexture
                : ShadowsTextureId;
            Engine3DProxy.Singleton.Instance.LoadTexture(ContentManagerId, CutsTextureId);
            Engine3DProxy.Singleton.Instance.LoadTexture(ContentManagerId, _shadowsTexture);

            int count = cut.Pieces.Length;
            _pieces = new List<PuzzlePieceData>();
            _solvedPositions = new Point[count];
            foreach (var jsPiece in cut.Pieces)
            {
                var area = jsPiece.DrawableArea;
                var piece = new PuzzlePieceData
                {
                    Index = jsPiece.IndexNo,
                    Row = jsPiece.IndexNo / cut.Columns,
                    Col = jsPiece.IndexNo % cut.Columns,
                    TextureRectangle = Scale(area.X, area.Y, area.Width, area.Height, CutsImageSizeRatio),
                    ShadowRectangle = Scale(area.X, area.Y, area.Width, area.Height, ShadowsImageSizeRatio),
                    DrawingRectangle = new Rectangle(0, 0, area.Width, area.Height),
                    ShadowDeltaX = ShadowDeltaX,
                    ShadowDeltaY = ShadowDeltaY,
                    ContourPoints = jsPiece.ContourPoints.Select(p => new PointF(p.X - area.X, p.Y - area.Y)).ToArray()
                };
                // the piece's cell of the picture starts at the snapping rectangle's corner
                var corner = jsPiece.SnappingRectangle[0];
                _solvedPositions[piece.Index] = new Point(piece.Col * cut.SnapWidth - (int)Math.Round(corner.X - area.X),
                    piece.Row * cut.SnapHeight - (int)Math.Round(corner.Y - area.Y));
                _pieces.Add(piece);
            }

            _neighbours = new List<DesirableLocationData>[count];
            foreach (var piece in _pieces)
            {
                _neighbours[piece.Index] = new List<DesirableLocationData>();
                AddNeighbour(piece, piece.Row - 1, piece.Col, cut);
                AddNeighbour(piece, piece.Row + 1, piece.Col, cut);
                AddNeighbour(piece, piece.Row, piece.Col - 1, cut);
                AddNeighbour(piece, piece.Row, piece.Col + 1, cut);
            }

            _groups = Enumerable.Range(0, count).ToArray();
            _order = Enumerable.Range(0, count).ToList();
            UpdateRectangles();
            PlaceSolved();
        }

        private static Rectangle Scale(int x, int y, int width, int height, float ratio)
        {
            return new Rectangle((int)(x * ratio), (int)(y * ratio), (int)(width * ratio), (int)(height * ratio));
        }

        /// <summary>
        /// Where the neighbour's centre stands from the piece's centre when the puzzle is solved.
        /// </summary>
        private void AddNeighbour(PuzzlePieceData piece, int row, int col, JsPuzzleCut cut)
        {
            if (row < 0 || col < 0 || row >= cut.Rows || col >= cut.Columns)
            {
                return;
            }
            int index = row * cut.Columns + col;
            var from = Center(_solvedPositions[piece.Index], _pieces[piece.Index].DrawingRectangle);
            var to = Center(_solvedPositions[index], _pieces[index].DrawingRectangle);
            _neighbours[piece.Index].Add(new DesirableLocationData
            {
                MustBeIndex = index,
                DesiredCenterX = to.X - from.X,
                DesiredCenterY = to.Y - from.Y
            });
        }

        private static Point Center(Point position, Rectangle size)
        {
            return new Point(position.X + size.Width / 2, position.Y + size.Height / 2);
        }

        #endregion

        #region Arranging

        public int GetRemainingGroups()
        {
            return _groups.Distinct().Count();
        }

        /// <summary>
        /// Puts every group somewhere inside the client area less the safety paddings and the reserved area.
        /// </summary>
        public void Scramble()
        {
            foreach (int group in _groups.Distinct().ToList())
            {
                PlaceRandomly(group);
            }
        }

        /// <summary>
        /// Solves all but the last piece, which is left somewhere else.
        /// </summary>
        public void AlmostSolve()
        {
            PlaceSolved();
            int last = _pieces.Count - 1;
            for (int i = 0; i < last; i++)
            {
                _groups[i] = 0;
            }
            _groups[last] = last;
            PlaceRandomly(last);
        }

        /// <summary>
        /// The pieces in the order they are drawn, each as [index, x, y, group].
        /// </summary>
        public string GetPuzzleData()
        {
            return JsonConvert.SerializeObject(_order.Select(i => new[]
            {
                i, _pieces[i].DrawingRectangle.X, _pieces[i].DrawingRectangle.Y, _groups[i]
            }));
        }

        public void SetPuzzleData(string jsonData)
        {
            var data = JsonConvert.DeserializeObject<int[][]>(jsonData);
            // the game hands on "" for a board that had none
            if (data == null)
            {
                return;
            }
            _order = new List<int>();
            foreach (var item in data)
            {
                int i = item[0];
                MovePiece(i, item[1], item[2]);
                _groups[i] = item[3];
                _order.Add(i);
            }
        }

        /// <summary>
        /// The solved picture in the middle of the client area.
        /// </summary>
        private void PlaceSolved()
        {
            int left = (_clientRectangle.Width - SolverBoardWidth) / 2;
            int top = (_clientRectangle.Height - SolverBoardHeight) / 2;
            for (int i = 0; i < _pieces.Count; i++)
            {
                MovePiece(i, left + _solvedPositions[i].X, top + _solvedPositions[i].Y);
            }
        }

        private void PlaceRandomly(int group)
        {
            var bounds = GroupBounds(group);
            int width = _clientRectangle.Width, height = _clientRectangle.Height;
            int x = _random.Next(SafetyPaddingHorizontal, Math.Max(SafetyPaddingHorizontal, width - SafetyPaddingHorizontal - bounds.Width) + 1);
            // beside the reserved area, or below it
            int top = x + bounds.Width > width - TRReservedArea.Width ? Math.Max(SafetyPaddingVertical, TRReservedArea.Height) : SafetyPaddingVertical;
            int y = _random.Next(top, Math.Max(top, height - SafetyPaddingVertical - bounds.Height) + 1);
            MoveGroup(group, x - bounds.X, y - bounds.Y);
        }

        private Rectangle GroupBounds(int group)
        {
            var rectangles = Members(group).Select(i => _pieces[i].DrawingRectangle).ToList();
            int left = rectangles.Min(r => r.Left), top = rectangles.Min(r => r.Top);
            return new Rectangle(left, top, rectangles.Max(r => r.Right) - left, rectangles.Max(r => r.Bottom) - top);
        }

        private IEnumerable<int> Members(int group)
        {
            return Enumerable.Range(0, _pieces.Count).Where(i => _groups[i] == group);
        }

        private void MovePiece(int i, int x, int y)
        {
            var rectangle = _pieces[i].DrawingRectangle;
            _pieces[i].DrawingRectangle = new Rectangle(x, y, rectangle.Width, rectangle.Height);
        }

        private void MoveGroup(int group, int dx, int dy)
        {
            foreach (int i in Members(group).ToList())
            {
                MovePiece(i, _pieces[i].DrawingRectangle.X + dx, _pieces[i].DrawingRectangle.Y + dy);
            }
        }

        /// <summary>
        /// Snaps the picked group to the first neighbour that waits for it within AutosnapDistance and merges the two.
        /// </summary>
        private bool SnapPickedGroup()
        {
            foreach (int i in Members(_pickedGroup).ToList())
            {
                var from = _pieces[i].DrawingRectangle.Center;
                foreach (var neighbour in _neighbours[i])
                {
                    int other = _groups[neighbour.MustBeIndex];
                    var to = _pieces[neighbour.MustBeIndex].DrawingRectangle.Center;
                    int dx = to.X - from.X - neighbour.DesiredCenterX, dy = to.Y - from.Y - neighbour.DesiredCenterY;
                    if (other != _pickedGroup && dx * dx + dy * dy <= AutosnapDistance * AutosnapDistance)
                    {
                        MoveGroup(_pickedGroup, dx, dy);
                        foreach (int j in Members(other).ToList())
                        {
                            _groups[j] = _pickedGroup;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The face, then the shadows, then the pieces, the top-most last.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
            {
                return;
            }
            base.Draw();
            int x = _clientRectangle.X, y = _clientRectangle.Y;
            foreach (int i in _order)
            {
                _pieces[i].DrawShadow(_clientRectangle, ContentManagerId, _shadowsTexture, Color.White, 0f, ParentViewport, x, y);
            }
            foreach (int i in _order)
            {
                var tint = _groups[i] == _pickedGroup ? PiecePickedTint : _groups[i] == _hoveredGroup ? PieceHighlightedTint : PieceTint;
                _pieces[i].Draw(_clientRectangle, ContentManagerId, CutsTextureId, tint, 0f, ParentViewport, x, y);
            }
        }

        #endregion

        #region Mouse

        /// <summary>
        /// The board takes the mouse over a piece only, and all the time a group is picked.
        /// </summary>
        protected override bool IsMouseOver(MouseState mouseState)
        {
            return _pickedGroup >= 0 || PieceAt(mouseState) >= 0;
        }

        /// <summary>
        /// The top-most piece whose contour holds the mouse, or -1.
        /// </summary>
        private int PieceAt(MouseState mouseState)
        {
            int x = mouseState.X - _clientRectangle.X - ParentViewport.XSlide;
            int y = mouseState.Y - _clientRectangle.Y - ParentViewport.YSlide;
            for (int k = _order.Count - 1; k >= 0; k--)
            {
                var piece = _pieces[_order[k]];
                if (piece.Contains(x - piece.DrawingRectangle.X, y - piece.DrawingRectangle.Y))
                {
                    return _order[k];
                }
            }
            return -1;
        }

        protected override void FireMouseOver()
        {
            int piece = PieceAt(Singleton.Instance.UserInputState.MouseState);
            _hoveredGroup = piece < 0 ? -1 : _groups[piece];
        }

        protected override void FireMouseNotOver()
        {
            _hoveredGroup = -1;
        }

        /// <summary>
        /// Lifts the group of the piece under the mouse on top of the others.
        /// </summary>
        protected override void FireTrueMouseDown()
        {
            var mouseState = Singleton.Instance.UserInputState.MouseState;
            _pickedGroup = _groups[PieceAt(mouseState)];
            _lastMouse = mouseState.Position;
            _order = _order.Where(i => _groups[i] != _pickedGroup).Concat(_order.Where(i => _groups[i] == _pickedGroup)).ToList();
            RunCallback(CallbackOnPieceLifted, CallbackOnPieceLiftedAlt);
        }

        protected override void DoFireMouseDrag(object sender)
        {
            var mouseState = Singleton.Instance.UserInputState.MouseState;
            MoveGroup(_pickedGroup, mouseState.X - _lastMouse.X, mouseState.Y - _lastMouse.Y);
            _lastMouse = mouseState.Position;
        }

        /// <summary>
        /// Drops the picked group: it merges with every neighbour it lands close enough to.
        /// </summary>
        protected override void FireTrueMouseUp()
        {
            bool merged = false;
            while (SnapPickedGroup())
            {
                merged = true;
            }
            _pickedGroup = -1;
            RunCallback(CallbackOnPieceDropped, CallbackOnPieceDroppedAlt);
            if (merged)
            {
                RunCallback(CallbackOnMergingOccurred, CallbackOnMergingOccurredAlt);
            }
            else
            {
                RunCallback(CallbackOnMergingNotOccurred, CallbackOnMergingNotOccurredAlt);
            }

            if (merged && GetRemainingGroups() == 1)
            {
                FireClick();
            }
        }

        /// <summary>
        /// The linked action runs when the puzzle is solved, not on a click.
        /// </summary>
        protected override bool ShouldFireClick()
        {
            return false;
        }

        private void RunCallback(string script, GuiCommons.LinkableAction.LinkedAction action)
        {
            if (!string.IsNullOrEmpty(script))
            {
                Pipeline.Instance.FirerMakeExternalCall(this, new MakeExternalCallEventArgs(script));
            }
            GuiCommons.LinkableAction.LinkedAction.Evaluate(action);
        }

        #endregion
    }
}
