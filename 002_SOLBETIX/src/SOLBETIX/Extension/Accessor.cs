/*
 * Static slot for the puzzle cutter extension, null until Program.CreateGame assigns it.
 */
namespace SOLBETIX.Extension
{
    public static class Accessor
    {
        #region Properties

        public static IPuzzleCutterExtension PuzzleCutterExtension { get; set; }

        #endregion
    }
}
