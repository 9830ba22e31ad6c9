/*
 * Static entry point that hands gallery loading to the replaceable GalleryWindowBase instance held
 * in Worker.
 */
namespace SOLBETIX.Game.Gallery.Views
{
    public static class GalleryWindow
    {
        public static GalleryWindowBase Worker { get; set; } = new GalleryWindowBase();


        public static void Load()
        {
            Worker.Load();
        }
    }
}
