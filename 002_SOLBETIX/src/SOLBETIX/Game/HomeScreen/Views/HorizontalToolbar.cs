/*
 * Static facade for the home screen's horizontal toolbar that forwards loading, clearing and each
 * handler call to the HorizontalToolbarBase held in Worker. The handlers keep the linked-action
 * signature of caller, identifier and parameter list, so they can be passed to
 * LinkedAction.FromAction the way Gallery.Controller.Begin is. Each one passes its arguments
 * through unchanged. Replacing Worker redirects every later call to the new instance.
 */
using System.Collections.Generic;

namespace SOLBETIX.Game.HomeScreen.Views
{
    public static class HorizontalToolbar
    {
        public static HorizontalToolbarBase Worker { get; set; } = new HorizontalToolbarBase();

        /// <summary>
        /// firstTime defaults to false and reaches the worker unchanged.
        /// </summary>
        public static void Load(bool firstTime = false)
        {
            Worker.Load(firstTime);
        }

        public static void UpdateExperiencePointsLabel(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.UpdateExperiencePointsLabel(caller, linkedActionIdentifier, parameters);
        }

        // BEGIN - SOUND AND MUSIC
        public static void MusicButton_OnClick(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.MusicButton_OnClick(caller, linkedActionIdentifier, parameters);
        }

        public static void UpdateMusicIcon(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.UpdateMusicIcon(caller, linkedActionIdentifier, parameters);
        }

        public static void SoundFXButton_OnClick(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.SoundFXButton_OnClick(caller, linkedActionIdentifier, parameters);
        }

        public static void UpdateSoundFXIcon(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.UpdateSoundFXIcon(caller, linkedActionIdentifier, parameters);
        }
        // END - SOUND AND MUSIC

        public static void Clear()
        {
            Worker.Clear();
        }
    }
}
