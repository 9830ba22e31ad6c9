/*
 * Describes a whole cut puzzle for JSON: its pieces, grid size, source texture size, snap size and
 * texture names. Newtonsoft.Json skips CutsTexture, and the grid and snap sizes default to 1.
 */
using System;

using Newtonsoft.Json;

using StdBezier2.Import;

namespace StdBezier2.AdvPuzzle
{
    public class JsPuzzleCut
    {
        public JsPiece[] Pieces { get; set; } = Array.Empty<JsPiece>();

        public int Rows { get; set; } = 1;
        public int Columns { get; set; } = 1;
        public int OriginalTextureWidth { get; set; }
        public int OriginalTextureHeight { get; set; }
        public int SnapWidth { get; set; } = 1;
        public int SnapHeight { get; set; } = 1;

        [JsonIgnore]
        public string CutsTexture { get; set; }
        public string ShadowsTexture { get; set; }
    }
}
