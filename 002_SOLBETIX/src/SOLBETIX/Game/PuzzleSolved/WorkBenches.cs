/*
 * Workbench id for the puzzle-solved screen, a value of its own.
 */
namespace SOLBETIX.Game.PuzzleSolved
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_PuzzleSolved";
   }
}
