/*
 * Workbench id for the home screen, a value of its own.
 */
namespace SOLBETIX.Game.HomeScreen
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_HomeScreen";
   }
}
