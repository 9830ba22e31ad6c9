/*
 * Workbench id for cheats, the same value the gallery uses.
 */
namespace SOLBETIX.Game.Cheats
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_GalleryWindow";
   }
}
