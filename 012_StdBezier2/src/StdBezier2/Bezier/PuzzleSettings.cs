/*
 * Shared values for PuzzleMaker: the minimum cell size, the outline switch CreatePieces reads, and
 * the shadow fill colour, which is black at alpha 192.
 */
using SkiaSharp;

namespace StdBezier2.Bezier
{
    public sealed class PuzzleSettings
    {
        public const int PIECE_OUTLINE_WIDTH = 2;
        public static readonly int MIN_PIECE_WIDTH = 5;
        public static readonly int MIN_PIECE_HEIGHT = 5;
        public static readonly bool DRAW_PIECE_OUTLINE = false;
        public static readonly SKColor DROP_SHADOW_COLOR = new SKColor(0, 0, 0, 192);
    }
}
