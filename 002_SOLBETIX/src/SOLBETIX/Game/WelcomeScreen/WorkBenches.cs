/*
 * Workbench id for the welcome screen, a value of its own.
 */
namespace SOLBETIX.Game.WelcomeScreen
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_WelcomeScreen";
   }
}
