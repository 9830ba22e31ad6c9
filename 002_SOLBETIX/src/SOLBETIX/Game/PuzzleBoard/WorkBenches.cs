/*
 * Workbench id for the puzzle game board, a value of its own.
 */
namespace SOLBETIX.Game.PuzzleBoard
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_PuzzleGame";
   }
}
