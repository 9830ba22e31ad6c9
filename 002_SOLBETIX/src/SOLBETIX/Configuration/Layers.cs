/*
 * String identifiers for the drawing layers, kept as constants so every caller names a layer the
 * same way. The best-times dialog is shown and hidden on Dialogs, and the paginator removes its
 * panel from Gui.
 */
namespace SOLBETIX.Configuration
{
   public static class Layers
   {
      public const string CursorAndTooltip = "cursor_and_tooltip";
      public const string OutputInfo = "debug";
      public const string DeveloperInfo = "developer";
      public const string TipsAndFlyers = "tips_and_flyers";
      public const string SystemDialogs = "system_dialogs";
      public const string TopmostDialogs = "top_dialogs";
      public const string OupsSprites = "oups_sprites";
      public const string TopmostGui = "top_gui";
      public const string OverGuiSprites = "top_sprites";
      public const string Dialogs = "dialogs";
      public const string Gui = "gui";
      public const string UnderGuiSprites = "sprites";
      public const string Background = "background_sprites";
   }
}
