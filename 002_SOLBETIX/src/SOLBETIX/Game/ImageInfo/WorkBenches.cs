/*
 * Workbench id for image info, again the gallery window's value.
 */
namespace SOLBETIX.Game.ImageInfo
{
   public static class WorkBenches
   {
      public const string WORK_BENCH_ID = "WORKBENCH_GalleryWindow";
   }
}
