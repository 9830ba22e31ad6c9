/*
 * Workbench id for the record times window, separate from the best-times value.
 */
namespace SOLBETIX.Game.RecordTimes
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_RecordTimesWindow";
   }
}
