/*
 * Drives the loading-screen sprites: a full-screen low-resolution background and a vertical bar
 * that sweeps across it in an endless loop. QueueSwiperCreation queues a motionless tween on the
 * background, and its completion calls PrepareStartup_SwipeLeftToRight. That method dispatches on
 * the linked-action identifier. Each branch queues a tween whose completion calls the method again
 * with the next identifier, so the chain runs create, V3.SwipeLeft, V3.Wait, V3.JumpRight and back
 * to V3.SwipeLeft. Clear removes the sprites by ID.
 */
using GameScriptHandler.Modules;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Translators;
using GuiCommons.LinkableAction;
using SOLBETIX.Game.WelcomeScreen.Views;
using SOLBETIX.Game.LoadingScreen.Views;

namespace SOLBETIX.Game.LoadingScreen.Views;

public static class Animation
{
    private const string SPRITEID_PRELIMINARY_BACKGROUND = "BASIC_BACKGROUND";
    private const string SPRITEID_BACKGROUND = "BACKGROUND";
    private const string SPRITEID_SWIPING_BAR = "SWIPING_BAR";

    private static string LabelTitleID;
    private static string LabelProgressID;

    public static void SetLoRezBackground()
    {
        // Stretched to 1920x1080 at the origin; z-index 10 keeps it below the swipe bar's 15.
        Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, SOLBETIX.Configuration.Graphics.LOW_REZ_BACKGROUND_1, 1920, 1080, 0, 0);
        Sprites.SetZIndex(SPRITEID_BACKGROUND, 10);
        Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
    }

    public static void QueueSwiperCreation()
    {
        // After few start-ups, it seems that loading the background takes long, so the swiper is going
        // to be left waiting for the background, hence the time counter starts only after that.
        Sprites.QueueTween(SPRITEID_BACKGROUND, "", 60, 0, 0, 0, 0, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.SwipeLeftToRight"));
    }
    /// <summary>
    /// Step dispatcher for the swipe chain; at most one branch matches a given identifier, and each
    /// step schedules the next through its tween's completion action.
    /// </summary>
    public static void PrepareStartup_SwipeLeftToRight(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
    {
        if (linkedActionIdentifier == "PrepareStartup.SwipeLeftToRight")
        {
            {
                string spriteId = SPRITEID_SWIPING_BAR;
                // A 100-wide bar placed at x = -100 starts fully off the left edge of the
                // 1920-wide screen.
                Sprites.FromStretchedImage(spriteId, SysConfig.Main.MainCM, SOLBETIX.Configuration.Graphics.PIXEL_WHITE, 100, 1080, -100, 0);
                Sprites.SetTint(spriteId, SOLBETIX.Configuration.Colors.LoadingScreenSwipeBar);
                Sprites.SetZIndex(spriteId, 15);
                // A 1-long tween with no movement hands control to the V3 loop once the bar
                // exists.
                Sprites.QueueTween(spriteId, "", 1, 0, 0, 0, 0, 0, 0, LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V3.SwipeLeft"));
                Sprites.Layer(spriteId, "top_sprites");
            }
        }
        if (linkedActionIdentifier == "PrepareStartup.V1.SwipeLeft")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            Sprites.QueueTween(spriteId, "", 45, 2020, 0, 0, 0, 0, 0, "");
        }
        if (linkedActionIdentifier == "PrepareStartup.V2.SwipeLeft")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            Sprites.QueueTween(spriteId, "", 45, 2020, 0, 0, 0, 0, 0,
                LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V2.SwipeRight"));
        }
        if (linkedActionIdentifier == "PrepareStartup.V2.SwipeRight")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            Sprites.QueueTween(spriteId, "", 45, -2020, 0, 0, 0, 0, 0,
              LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V2.SwipeLeft"));
        }
        if (linkedActionIdentifier == "PrepareStartup.V3.SwipeLeft")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            // Moves the bar 2020 over 45: from -100 it reaches 1920, just past the right edge.
            Sprites.QueueTween(spriteId, "", 45, 2020, 0, 0, 0, 0, 0,
             LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V3.Wait"));
        }
        if (linkedActionIdentifier == "PrepareStartup.V3.Wait")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            // Zero movement over 45 holds the bar off-screen as a pause before the jump.
            Sprites.QueueTween(spriteId, "", 45, 0, 0, 0, 0, 0, 0,
              LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V3.JumpRight"));
        }
        if (linkedActionIdentifier == "PrepareStartup.V3.JumpRight")
        {
            string spriteId = SPRITEID_SWIPING_BAR;
            // Duration 0 moves it back by 2020 at once (1920 to -100), and the next sweep starts.
            Sprites.QueueTween(spriteId, "", 0, -2020, 0, 0, 0, 0, 0,
              LinkedAction.FromAction(PrepareStartup_SwipeLeftToRight, null, "PrepareStartup.V3.SwipeLeft"));
        }
    }


    public static void Clear()
    {
        Sprites.Remove(SPRITEID_PRELIMINARY_BACKGROUND);
        Sprites.Remove(SPRITEID_BACKGROUND);
        Sprites.Remove(SPRITEID_SWIPING_BAR);
    }
}
