/*
 * Static entry point for creating, animating and removing sprites held in
 * ScreenData.Instance.AllSprites.Sprites, a concurrent dictionary keyed by sprite id. Every method
 * that touches that dictionary takes the one static lock, looks the sprite up by id and returns
 * quietly, returns 0 or returns an empty string when the id is unknown. Completion actions can be
 * given either as a string name or as a LinkedAction object; each kind is stored in its own field
 * on the tween or passed to SpriteHelper. Sprites can be marked persistent so that RemoveAll
 * leaves them in place. Frame lists for slide shows can be written as ranges and repeats, which
 * RangeToFrames and IntervalToFrames expand into single AddSlide calls.
 */
using System.Collections.Concurrent;
using System.Linq;
using System;
using GuiCommons.LinkableAction;
using GuiCommons.Types.LayerTypes;
using GameFacade.Facades.SpriteCommons;
using GuiControls;
using GuiControls.SpriteStructures;
using GuiCommons.Types;
using Engine3DProxy;

namespace GameFacade.Facades.Managers
{
    public static class SpritesManager
    {
        /// <summary>
        /// One lock for all methods of this class, separate from the one in OupsSpritesManager.
        /// </summary>
        private static readonly object syncRoot = new object();
        #region Effects
        /// <summary>
        /// Overrides the pre set tweening to ellicit the needed effect
        /// </summary>
        public static void QueueTween
                (string spriteId, string queueName, int units, float xShift, float yShift, float xScale, float yScale, float rotation, float transparency, string linkedAction, int red, int green, int blue, float hue, float saturation, float value)
        {
            // Builds a tween with every target value passed in and Steps set to units, then adds
            // it to the sprite's queue named queueName. An unknown spriteId queues nothing.
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                var tween = new SpriteContinuousTransformation { Steps = units };
                tween.TargetTransformation.Rotation = rotation;
                tween.TargetTransformation.ScaleW = xScale;
                tween.TargetTransformation.ScaleH = yScale;
                tween.TargetTransformation.OffsetX = xShift;
                tween.TargetTransformation.OffsetY = yShift;
                tween.TargetTransformation.Transparency = transparency;
                tween.TargetTransformation.TintRed = red;
                tween.TargetTransformation.TintGreen = green;
                tween.TargetTransformation.TintBlue = blue;
                tween.TargetTransformation.TintHue = hue;
                tween.TargetTransformation.TintSaturation = saturation;
                tween.TargetTransformation.TintValue = value;
                tween.LinkedAction = linkedAction;
                // LinkedActionAlt is cleared so that only the string action is attached to this
                // tween.
                tween.LinkedActionAlt = null;
                sprite.TweeningQueue.Add(queueName, tween);
            }
        }
        /// <summary>
        /// Overrides the pre set tweening to ellicit the needed effect
        /// </summary>
        public static void QueueTween
                (string spriteId, string queueName, int units, float xShift, float yShift, float xScale, float yScale, float rotation, float transparency, LinkedAction linkedAction,int red,int green,int blue,float hue,float saturation,float value)
        {
            // Same as the string overload, except that the action object goes into
            // LinkedActionAlt.
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                var tween = new SpriteContinuousTransformation { Steps = units };
                tween.TargetTransformation.Rotation = rotation;
                tween.TargetTransformation.ScaleW = xScale;
                tween.TargetTransformation.ScaleH = yScale;
                tween.TargetTransformation.OffsetX = xShift;
                tween.TargetTransformation.OffsetY = yShift;
                tween.TargetTransformation.Transparency = transparency;
                tween.TargetTransformation.TintRed = red;
                tween.TargetTransformation.TintGreen = green;
                tween.TargetTransformation.TintBlue = blue;
                tween.TargetTransformation.TintHue = hue;
                tween.TargetTransformation.TintSaturation = saturation;
                tween.TargetTransformation.TintValue = value;
                // The string slot is emptied so this tween carries only the object action.
                tween.LinkedAction = "";// unable to serialize Delegates... keep the action in alternative attribute
                tween.LinkedActionAlt = linkedAction;
                sprite.TweeningQueue.Add(queueName, tween);
            }
        }
        public static void ClearAllQueueTweens(string spriteId)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                // Empties all of the sprite's named queues. The Effects variants below call the
                // queue's effect-clearing methods instead.
                sprite.TweeningQueue.EmptyAllQueues();
            }
        }

        public static void ClearAllQueueTweenEffects(string spriteId)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                sprite.TweeningQueue.ClearAllEffects();
            }
        }

        public static void EmptyQueue(string spriteId, string queueKey)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                sprite.TweeningQueue.EmptyQueue(queueKey);
            }
        }

        public static void ClearQueueEffects(string spriteId, string queueKey)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                sprite.TweeningQueue.ClearQueueEffects(queueKey);
            }
        }
        #endregion Effects
        #region Dynamic Operations
        public static void FromStretched(string id, string cmName, string textureId, Rectangle rectangle, int width, int height, bool visible)
        {
            // The texture is loaded before the lock is taken. Unlike OupsSpritesManager, this
            // class has no overload without a rectangle.
            EnsureTextureLoaded(cmName, textureId);

            lock (syncRoot)
            {
                var sprite = SpriteHelper.SingleImageFromStretchedTexture(id, cmName, textureId, rectangle,
                    0, 0, width, height, 0);
                sprite.Visible = visible;
                // Visibility is set before insertion. TryAdd keeps an existing sprite with the
                // same id and discards the new one.
                ScreenData.Instance.AllSprites.Sprites.TryAdd(sprite.Id, sprite);
            }
        }
        public static void FromScaled(string id, string cmName, string textureId, Rectangle rectangle, float scale)
        {
            EnsureTextureLoaded(cmName, textureId);

            lock (syncRoot)
            {
                var sprite = SpriteHelper.FromScaledTexture(id, cmName, textureId, rectangle,
                                      0, 0, scale, 0);
                ScreenData.Instance.AllSprites.Sprites.TryAdd(sprite.Id, sprite);
            }
        }
        public static void CreateSlideShowSprite(string id, int top, int left, float scale, int zindex)
        {
            lock (syncRoot)
            {
                // Loads no texture. Frames come later through AddSpriteSheet, DefineFrame and
                // AddSlide.
                var sprite = SpriteHelper.CreateSlideShowSprite(id, top, left, scale, zindex);
                ScreenData.Instance.AllSprites.Sprites.TryAdd(sprite.Id, sprite);
            }
        }

        static void EnsureTextureLoaded(string cmName, string textureId)
        {
            Singleton.Instance.LoadTexture(cmName, textureId);
        }
        public static void AddSpriteSheet(string spriteId, string spriteSheetId, string cmName, string textureId, int textureRows, int textureColumns)
        {
            // Runs before the id lookup, so the texture is loaded even when the sprite does not
            // exist.
            EnsureTextureLoaded(cmName, textureId);

            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                SpriteHelper.AddSpriteSheet(sprite, spriteSheetId, cmName, textureId, textureRows, textureColumns);
            }
        }

        public static int DefineFrame(string spriteId, string spriteSheetId, int spriteNo, int duration)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                // Returns 0 for an unknown sprite. Otherwise it returns SpriteHelper's frame id
                // for later AddSlide calls.
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return 0;

                return SpriteHelper.DefineFrame(sprite, spriteSheetId, spriteNo, duration);
            }
        }

        public static void AddSlide(string spriteId, string slideShowId, int frameId)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                // Adds exactly the given frame id, with no shift applied.
                SpriteHelper.AddSlide(sprite, slideShowId, frameId);
            }
        }



        /// <remarks>frameIds sequence can contain "-", "x" and ",".<br />
        /// Given First-Last will add every frame between First and Last (both included),<br />
        /// Given 3*5 or 3x5 will add 3 five times,<br />
        /// Given a comma separated list of frame Ids, will yield each one of them.</remarks>
        public static void AddSlide(string spriteId, string slideShowId, string frameIds,int frameShift)
        {
            // Each comma-separated part is expanded on its own, in order, and frameShift is added
            // to every frame id. Parts are not trimmed here, but int.TryParse accepts leading and
            // trailing spaces, so " 3 - 5" parses.
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                foreach (var range in frameIds.Split(','))
                {
                    RangeToFrames(sprite, slideShowId, range,frameShift);
                }
            }
        }
        private static void RangeToFrames(SpriteStructure sprite, string slideShowId, string range,int frameShift)
        {
            // Parts without a dash are either a repeat or a single frame. Once a dash is present,
            // x and * are not looked at, so "3x2-5" adds nothing because "3x2" does not parse.
            if (!range.Contains("-"))
            {
                if (range.Contains("x"))
                    range = range.Replace('x', '*');
                if (range.Contains("*"))
                {
                    // Only the first two pieces are used: "3*5*2" repeats frame 3 five times and
                    // ignores the rest. If either piece fails to parse, or times is 0 or less,
                    // nothing is added.
                    var value = range.Split('*');
                    int frame, times;
                    if (int.TryParse(value[0], out frame) && int.TryParse(value[1], out times))
                    {
                        for (var t = 0; t < times; t++)
                        {
                            // Example: "3x5" with frameShift 10 becomes "3*5" and adds frame 13
                            // five times. Control then falls through to the dash split below,
                            // which gives one element, so that loop runs zero times.
                            SpriteHelper.AddSlide(sprite, slideShowId, frame+frameShift);
                        }
                    }
                }
                else
                {
                    int frameId;
                    // The parse result is not checked. A part that does not parse, such as an
                    // empty string, leaves frameId at 0, so frame 0 + frameShift is added.
                    int.TryParse(range, out frameId);
                    SpriteHelper.AddSlide(sprite, slideShowId, frameId+frameShift);
                    return;
                }
            }
            // A chain of dashes is walked as neighbouring pairs. Only the first pair keeps its
            // left end, so shared endpoints are not added twice. Example: "2-5-3" gives the pairs
            // 2..5 and 5..3 and adds 2,3,4,5,4,3. A leading dash, as in "-3", makes an empty first
            // piece that fails to parse, so negative frame ids cannot be written.
            var rg = range.Split('-');
            for (var r = 0; r < rg.Length - 1; r++)
            {
                int left, right;
                if (int.TryParse(rg[r], out left) && int.TryParse(rg[r + 1],out right))
                {
                    IntervalToFrames(sprite, slideShowId, left + frameShift, right + frameShift, r == 0);
                }
            }
        }

        private static void IntervalToFrames(SpriteStructure sprite, string slideShowId, int left, int right, bool includeLeft)
        {
            // threshold skips the left end when includeLeft is false. It is +1 when counting up
            // and -1 when counting down.
            var threshold = 0;
            if (left == right)
            {
                // An equal pair always adds its frame once, even when includeLeft is false, so
                // "2-4-4" adds 2,3,4,4.
                SpriteHelper.AddSlide(sprite, slideShowId, left);
                return;
            }
            if (left < right)
            {
                if (!includeLeft) threshold = 1;
                // Ascending, right end included. With left 2, right 5 and includeLeft false, this
                // adds 3,4,5.
                for (var i = left + threshold; i <= right; i++)
                {
                    SpriteHelper.AddSlide(sprite, slideShowId, i);
                }
                return;
            }
            if (!includeLeft) threshold = -1;
            // Descending, right end included. With left 5, right 3 and includeLeft false, it
            // starts at 4 and adds 4,3.
            for (var i = left + threshold; i >= right; i--)
            {
                SpriteHelper.AddSlide(sprite, slideShowId, i);
            }
        }

        public static void PlaySlideShow(string spriteId, string slideShowId, string linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                // String-named completion action. Loop counts, speed and hiding are left to
                // SpriteHelper.
                SpriteHelper.PlaySlideShow(sprite, slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
            }
        }
        public static void PlaySlideShow(string spriteId, string slideShowId, LinkedAction linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                // Same as above, but the completion action is passed as a LinkedAction object.
                SpriteHelper.PlaySlideShow(sprite, slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
            }
        }

        public static void PauseSlideShow(string spriteId, bool paused)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(spriteId, out sprite))
                    return;

                // Only sets the flag on the sprite's slide show. Frames and loop position are left
                // as they are.
                sprite.SlideShow.Paused = paused;
            }
        }
        public static void RemoveAll()
        {
            lock (syncRoot)
            {
                // The keys are copied to an array first, so the removals below do not run while
                // the dictionary's keys are being enumerated.
                var sprites = ScreenData.Instance.AllSprites.Sprites;
                var keys = sprites.Keys.ToArray();
                foreach (var key in keys)
                {
                    // Persistent sprites are kept. Every other sprite is removed.
                    if (sprites.ContainsKey(key) && !sprites[key].Persistent)
                    {
                        SpriteStructure item;
                        sprites.TryRemove(key, out item);
                    }
                }
            }
        }
        public static void Remove(string id)
        {
            lock (syncRoot)
            {
                SpriteStructure item;
                // Removes the sprite even when it is marked persistent, so only RemoveAll honours
                // persistence.
                ScreenData.Instance.AllSprites.Sprites.TryRemove(id, out item);
            }
        }
        public static void SetVisible(string id, bool visible)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.Visible = visible;
            }
        }
        public static void SetLayer(string id, string layer)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.Layer = layer;
            }
        }
        public static string GetLayer(string id)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                // Returns string.Empty for an unknown id, so callers cannot tell a missing sprite
                // from one with an empty layer name.
                return ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite) ? sprite.Layer : string.Empty;
            }
        }
        public static void SetZIndex(string id, int zIndex)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                // ZIndexedSprites is not reordered here. Call RebuildZIndexed after changing
                // z-indexes.
                sprite.ZIndex = zIndex;
            }
        }
        public static void MakePersistent(string id, bool persistence)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                // Persistent sprites survive RemoveAll but not Remove.
                sprite.Persistent = persistence;
            }
        }

        public static void SetRotationOrigin(string id, int originX, int originY)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.RotationOriginX = originX;
                sprite.RotationOriginY = originY;
            }
        }
        public static void SetOffset(string id, int x, int y)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                // Overwrites the offset in the sprite's base transformation. Tweens already queued
                // keep their own target values.
                sprite.Transformation.OffsetX = x;
                sprite.Transformation.OffsetY = y;
            }
        }
        public static void SetTransparency(string id, float transparency)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.Transformation.Transparency = transparency;
            }
        }
        public static void SetTint(string id, Color tint)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.Transformation.TintColor = tint;
            }
        }
        public static void SetScale(string id, float scaleW, float scaleH)
        {
            lock (syncRoot)
            {
                SpriteStructure sprite;
                if (!ScreenData.Instance.AllSprites.Sprites.TryGetValue(id, out sprite))
                    return;

                sprite.Transformation.ScaleW = scaleW;
                sprite.Transformation.ScaleH = scaleH;
            }
        }

        public static void RebuildZIndexed()
        {
            lock (syncRoot)
            {
                // Replaces ZIndexedSprites with a new list sorted by ascending ZIndex. OrderBy is
                // stable, so ties keep the dictionary's enumeration order. Later additions,
                // removals and z-index changes only show up in the list after another rebuild.
                ScreenData.Instance.AllSprites.ZIndexedSprites = ScreenData.Instance.AllSprites.Sprites.Values.OrderBy(x => x.ZIndex).ToList();
            }
        }
        #endregion Dynamic Operations
    }
}
