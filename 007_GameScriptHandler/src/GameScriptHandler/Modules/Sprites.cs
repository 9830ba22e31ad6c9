/*
 * Script-facing wrappers over SpritesManager, addressed by sprite id. A sprite is built from an
 * image or as a slide show. Sheets, frames and slides are added to it, and it can be played,
 * tweened, tinted, moved and removed. Calls that create, remove, reorder by z-index or change
 * persistence call SpritesManager.RebuildZIndexed right after. Offset, scale, tint, transparency
 * and tween calls do not.
 */
using RalveTra;
using BrileDexManager;
using System.Collections.Generic;
using GameScriptHandler.BrileDexHandlers;
using GuiCommons.Types;
using GuiControls;
using GuiCommons.LinkableAction;
using GameFacade.Facades.Managers;

namespace GameScriptHandler.Modules
{
    public static class Sprites
    {
        /// <summary>
        /// The rebuild follows creation so the new sprite takes its place in the z-ordered set at
        /// once.
        /// </summary>
        public static void CreateSlideShowSprite(string spriteId, int top, int left, float scale, int zindex)
        {
            SpritesManager.CreateSlideShowSprite(spriteId, top, left, scale, zindex);
            SpritesManager.RebuildZIndexed();
        }

        public static void AddSpriteSheet(string spriteId, string spriteSheetId, string cmName, string textureId, int textureRows, int textureColumns)
        {
            SpritesManager.AddSpriteSheet(spriteId, spriteSheetId, cmName, textureId, textureRows, textureColumns);
        }

        /// <summary>
        /// Returns the int from SpritesManager.DefineFrame unchanged.
        /// </summary>
        public static int DefineFrame(string spriteId, string spriteSheetId, int spriteNo, int duration)
        {
            return SpritesManager.DefineFrame(spriteId, spriteSheetId, spriteNo, duration);
        }

        public static void AddSlide(string spriteId, string slideShowId, int frameId)
        {
            SpritesManager.AddSlide(spriteId, slideShowId, frameId);
        }

        /// <summary>
        /// Takes frame ids as one string and passes 0 as the last argument, where AddSlideByPos
        /// passes -1. Apart from that one argument the two overloads are the same.
        /// </summary>
        public static void AddSlide(string spriteId, string slideShowId, string frameIds)
        {
            SpritesManager.AddSlide(spriteId, slideShowId, frameIds, 0);
        }

        public static void AddSlideByPos(string spriteId, string slideShowId, string frameIds)
        {
            SpritesManager.AddSlide(spriteId, slideShowId, frameIds, -1);
        }

        /// <summary>
        /// The string and LinkedAction overloads differ only in how the linked action is given.
        /// Loops, extra frames, speed and hide-when-done are forwarded unchanged.
        /// </summary>
        public static void PlaySlideShow(string spriteId, string slideShowId, string linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            SpritesManager.PlaySlideShow(spriteId, slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
        }

        public static void PlaySlideShow(string spriteId, string slideShowId, LinkedAction linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone)
        {
            SpritesManager.PlaySlideShow(spriteId, slideShowId, linkedAction, fullLoops, extraFrames, speed, hideWhenDone);
        }

        public static void PauseSlideShow(string spriteId, bool paused)
        {
            SpritesManager.PauseSlideShow(spriteId, paused);
        }

        public static void SetVisible(string spriteId, bool visible)
        {
            SpritesManager.SetVisible(spriteId, visible);
        }

        public static void Layer(string spriteId, string layerName)
        {
            SpritesManager.SetLayer(spriteId, layerName);
        }

        public static void Scale(string spriteId, float scaleW, float scaleH)
        {
            SpritesManager.SetScale(spriteId, scaleW, scaleH);
        }

        /// <summary>
        /// Builds the sprite from the given rectangle of a texture in a named content manager, then
        /// rebuilds the z order.
        /// </summary>
        public static void FromScaledImage(string spriteId, string cmName, string textureId, Rectangle rectangle, float scale)
        {
            SpritesManager.FromScaled(spriteId, cmName, textureId, rectangle, scale);
            SpritesManager.RebuildZIndexed();
        }

        public static void QueueTween(string spriteId, string queueName, int units, int xShift, int yShift, float xScale, float yScale, int rotation, float transparency
            , string linkedAction, int red, int green, int blue, float hue, float saturation, float value)
        {
            SpritesManager.QueueTween(spriteId, queueName, units, xShift, yShift, xScale, yScale, rotation, transparency, linkedAction
                , red, green, blue, hue, saturation, value);
        }

        /// <summary>
        /// The overloads without color arguments pass 0 for red, green, blue, hue, saturation and
        /// value. For example, QueueTween(id, q, 10, 5, 0, 1f, 1f, 0, 0f, action) forwards (…,
        /// action, 0, 0, 0, 0, 0, 0).
        /// </summary>
        public static void QueueTween(string spriteId, string queueName, int units, int xShift, int yShift, float xScale, float yScale, int rotation, float transparency
            , string linkedAction)
        {
            SpritesManager.QueueTween(spriteId, queueName, units, xShift, yShift, xScale, yScale, rotation, transparency, linkedAction, 0, 0, 0, 0, 0, 0);
        }

        public static void QueueTween(string spriteId, string queueName, int units, int xShift, int yShift, float xScale, float yScale, int rotation, float transparency
            , LinkedAction linkedAction, int red, int green, int blue, float hue, float saturation, float value)
        {
            SpritesManager.QueueTween(spriteId, queueName, units, xShift, yShift, xScale, yScale, rotation, transparency, linkedAction
                , red, green, blue, hue, saturation, value);
        }

        public static void QueueTween(string spriteId, string queueName, int units, int xShift, int yShift, float xScale, float yScale, int rotation, float transparency
            , LinkedAction linkedAction)
        {
            SpritesManager.QueueTween(spriteId, queueName, units, xShift, yShift, xScale, yScale, rotation, transparency, linkedAction
                , 0, 0, 0, 0, 0, 0);
        }

        public static void ClearAllQueueTweens(string spriteId)
        {
            SpritesManager.ClearAllQueueTweens(spriteId);
        }


        public static void ClearAllQueueTweenEffects(string spriteId)
        {
            SpritesManager.ClearAllQueueTweenEffects(spriteId);
        }

        /// <summary>
        /// Forwards to SpritesManager.EmptyQueue, so the name here differs from the one on the
        /// manager.
        /// </summary>
        public static void ClearQueueTweens(string spriteId, string queueKey)
        {
            SpritesManager.EmptyQueue(spriteId, queueKey);
        }

        public static void ClearQueueEffects(string spriteId, string queueKey)
        {
            SpritesManager.ClearQueueEffects(spriteId, queueKey);
        }

        public static void SetTransparency(string spriteId, float transparency)
        {
            SpritesManager.SetTransparency(spriteId, transparency);
        }

        /// <summary>
        /// The color name goes through Enums.Parse_Color before the tint is set; the Color overload
        /// skips that step.
        /// </summary>
        public static void SetTint(string spriteId, string colorName)
        {
            Color colorNameParsed = BrileDexHandlers.Helpers.Enums.Parse_Color(colorName);
            SpritesManager.SetTint(spriteId, colorNameParsed);
        }

        public static void SetTint(string spriteId, Color color)
        {
            SpritesManager.SetTint(spriteId, color);
        }

        /// <summary>
        /// Uses Rectangle.Empty as the source rectangle and makes the sprite visible. No offset is
        /// set here.
        /// </summary>
        public static void FromStretchedImage(string spriteId, string cmName, string textureId, int width, int height)
        {
            SpritesManager.FromStretched(spriteId, cmName, textureId, Rectangle.Empty, width, height, true);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// SetOffset comes after FromStretched, so it moves the sprite just built. The rebuild runs
        /// last, after both.
        /// </summary>
        public static void FromStretchedImage(string spriteId, string cmName, string textureId, int width, int height, int left, int top)
        {
            SpritesManager.FromStretched(spriteId, cmName, textureId, Rectangle.Empty, width, height, true);
            SpritesManager.SetOffset(spriteId, left, top);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// Same as the previous overload, but visibility is taken from the caller instead of being
        /// forced on.
        /// </summary>
        public static void FromStretchedImage(string spriteId, string cmName, string textureId, int width, int height, int left, int top, bool visible)
        {
            SpritesManager.FromStretched(spriteId, cmName, textureId, Rectangle.Empty, width, height, visible);
            SpritesManager.SetOffset(spriteId, left, top);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// The only stretched overload that takes a source rectangle; the others pass
        /// Rectangle.Empty.
        /// </summary>
        public static void FromStretchedImage(string spriteId, string cmName, string textureId, Rectangle rectangle, int width, int height, int left, int top, bool visible)
        {
            SpritesManager.FromStretched(spriteId, cmName, textureId, rectangle, width, height, visible);
            SpritesManager.SetOffset(spriteId, left, top);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// A new z-index only takes effect in ordering after RebuildZIndexed, which is why it
        /// follows at once.
        /// </summary>
        public static void SetZIndex(string spriteId, int zIndex)
        {
            SpritesManager.SetZIndex(spriteId, zIndex);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// Persistence is followed by a rebuild, like the calls that change the set of sprites.
        /// </summary>
        public static void MakePersistent(string spriteId, bool persistent)
        {
            SpritesManager.MakePersistent(spriteId, persistent);
            SpritesManager.RebuildZIndexed();
        }

        public static void SetRotationOrigin(string spriteId, int x, int y)
        {
            SpritesManager.SetRotationOrigin(spriteId, x, y);
        }

        /// <summary>
        /// Unlike FromStretchedImage, this does not rebuild the z order, because the offset does
        /// not change it.
        /// </summary>
        public static void SetOffset(string spriteId, int left, int top)
        {
            SpritesManager.SetOffset(spriteId, left, top);
        }

        public static void Remove(string spriteId)
        {
            SpritesManager.Remove(spriteId);
            SpritesManager.RebuildZIndexed();
        }

        /// <summary>
        /// Rebuilds right after clearing, so the z-ordered set is refreshed on the spot.
        /// </summary>
        public  static void RemoveAll()
        {
            SpritesManager.RemoveAll();
            SpritesManager.RebuildZIndexed();
        }
    }
}
