/*
 * Top-level imported cut description: original texture size, texture names, pieces and grid size.
 * Rows and Columns default to 1, and Pieces defaults to an empty array.
 */
namespace StdBezier2.Import
{
    public class Root
    {
        public int OriginalTextureWidth { get; set; }
        public int OriginalTextureHeight { get; set; }
        public string? CutsTexture { get; set; }
        public string? ShadowsTexture { get; set; }
        public Piece[] Pieces { get; set; } = System.Array.Empty<Import.Piece>();
        public int Rows { get; set; } = 1;
        public int Columns { get; set; } = 1;
    }
}
