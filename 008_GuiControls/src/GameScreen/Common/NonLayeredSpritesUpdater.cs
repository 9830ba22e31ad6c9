/*
 * Drives the per-frame update of visible sprites that have no layer assigned, under its own static
 * lock. Before input, each such sprite updates and gives up any pending tween action, which is
 * cleared so it fires once. The actions are then run after all sprites have updated, script
 * strings first and then LinkedAction objects. After input, slideshow sprites whose current show
 * is done run its action and are removed from the shared sprite dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.LinkableAction;
using GuiControls;
using GuiControls.SpriteStructures;

namespace GameScreen.Common
{
    static class NonLayeredSpritesUpdater
    {
        private static readonly object syncRoot = new();

        public static void UpdateBeforeInput()
        {
            lock (syncRoot)
            {
                // Keys are copied first, so the dictionary can change while it is walked.
                // TryGetValue skips sprites removed in the meantime.
                var allKeys = ScreenData.Instance.AllSprites.Sprites.Keys.ToArray();
                var linkedActions = new List<string>();
                var linkedActionAlts = new List<LinkedAction>();
                foreach (var ky in allKeys)
                {
                    if (ScreenData.Instance.AllSprites.Sprites.TryGetValue(ky, out var crtSprite) &&
                        crtSprite.Visible && string.IsNullOrEmpty(crtSprite.Layer))
                    {
                        crtSprite.Update();
                        var myMl = crtSprite.TweeningQueue.Cumulative;
                        if (!string.IsNullOrEmpty(myMl.LinkedAction))
                        {
                            linkedActions.Add(myMl.LinkedAction);
                            // Clearing the action on the cumulative tween state stops it from
                            // being collected again on the next frame.
                            myMl.LinkedAction = "";
                        }

                        if (myMl.LinkedActionAlt == null) continue;

                        linkedActionAlts.Add(myMl.LinkedActionAlt);
                        myMl.LinkedActionAlt = null;
                    }
                }

                foreach (var act in linkedActions)
                {
                    BrileDexManager.ScriptCaller.Instance.ExecuteInMainThread(act);
                }

                foreach (var act in linkedActionAlts)
                {
                    LinkedAction.Evaluate(act);
                }
            }
        }

        public static void UpdateAfterInput()
        {
            lock (syncRoot)
            {
                var processedSprites = new List<string>();
                var allKeys = ScreenData.Instance.AllSprites.Sprites.Keys.ToArray();
                foreach (var ky in allKeys)
                {
                    if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(ky, out var crtSprite)) continue;
                    if (!crtSprite.Visible || !string.IsNullOrEmpty(crtSprite.Layer)) continue;

                    switch (crtSprite.SpriteType)
                    {
                        case ESpriteType.SingleImage:
                            break;
                        case ESpriteType.SlideShow:
                            // A finished show runs its script string when it is non-blank and
                            // otherwise evaluates its LinkedAction object, so exactly one of the
                            // two runs per finished show.
                            if (crtSprite.SlideShow.CrtSlideShow is {Done: true})
                            {
                                var myMl = crtSprite.SlideShow.CrtSlideShow.LinkedAction;
                                if (!string.IsNullOrWhiteSpace(myMl))
                                {
                                    BrileDexManager.ScriptCaller.Instance.ExecuteInMainThread(myMl);
                                }
                                else
                                {
                                    LinkedAction.Evaluate(crtSprite.SlideShow.CrtSlideShow.LinkedActionAlt);
                                }

                                processedSprites.Add(ky);
                            }

                            break;
                        // Only SingleImage and SlideShow are handled; any other sprite type throws
                        // NotSupportedException.
                        default:
                            throw new NotSupportedException();
                    }
                }

                // Finished slideshow sprites are removed only after the scan, so each runs its
                // action once and leaves the dictionary.
                foreach (var ky in processedSprites)
                {
                    ScreenData.Instance.AllSprites.Sprites.TryRemove(ky, out _);
                }
            }
        }
    }
}
