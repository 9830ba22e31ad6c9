/*
 * Hands the URL unchanged to OpenUrl on the game held by the GUI singleton.
 */
using GameControls.Controls.CommonGui;

namespace GameScriptHandler.Modules.Sys
{
  public static class Web
  {
    public static void OpenUrl(string url)
    {
      GuiCommons.Singleton.Instance.Game.OpenUrl(url);
    }
  }
}
