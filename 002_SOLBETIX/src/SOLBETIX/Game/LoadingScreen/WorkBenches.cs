/*
 * Workbench id for the loading screen, a value of its own.
 */
namespace SOLBETIX.Game.LoadingScreen
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_LoadingScreen";
   }
}
