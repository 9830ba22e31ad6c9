/*
 * Forwards sprite, line and built-in texture drawing to the engine. Most methods go to
 * Engine3DMono.Helpers.Drawing.General, but DrawBuiltInGuiTexture goes to
 * Engine3DMono.Helpers.DrawingHelper, so changing one engine class does not affect every method
 * here. A texture is given either by content manager and id strings or as an untyped object, and
 * one DrawSprite overload adds rotation, sprite effects and layer depth. DrawLine is the only
 * method here that alters an argument before forwarding it: it clamps transparency into 0..1.
 * AdjustDrawingRectangles lets the engine rewrite a target and source rectangle pair for a
 * viewport.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers.Drawing
{
    public class General
    {
        /// <summary>
        /// Places a named built-in texture inside targetRectangle using the given alignments,
        /// margins and scale. The tint is required here, and there is no Color.White overload as
        /// there is in Face.
        /// </summary>
        public static void DrawBuiltInGuiTexture(string builtInGuiTexture,
                                                 float transparency,
                                                 Rectangle targetRectangle,
                                                 EHorizontalAlignment horizontalAlign,
                                                 EVerticalAlignment verticalAlign,
                                                 Sides margins,
                                                 double scale,
                                                 ContainerViewport containerViewport,
                                                 Color tintColor)
        {
            // This call targets Engine3DMono.Helpers.DrawingHelper, not the Drawing.General class
            // that the other methods in this file use.
            Engine3DMono.Helpers.DrawingHelper.DrawBuiltInGuiTexture(builtInGuiTexture,
                                                           transparency,
                                                           targetRectangle,
                                                           horizontalAlign,
                                                           verticalAlign,
                                                           margins,
                                                           scale,
                                                           containerViewport,
                                                           tintColor);
        }

        /// <summary>
        /// Draws the source region of the texture found by textureId in the named content manager
        /// into target. The argument order is tint, transparency, target, source, which differs
        /// from the order in the rotating overload below.
        /// </summary>
        public static void DrawSprite(string contentManager,
                                      string textureId,
                                      Color tintColor,
                                      float transparency,
                                      Rectangle target,
                                      Rectangle source,
                                      ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.General.DrawSprite(contentManager,
                                              textureId,
                                              tintColor,
                                              transparency,
                                              target,
                                              source,
                                              containerViewport);
        }

        /// <summary>
        /// Takes the texture itself as an object, so no content manager or id is passed. Nothing
        /// here checks the object's type before it reaches the engine.
        /// </summary>
        public static void DrawSprite(object texture2d,
                                      Color tintColor,
                                      float transparency,
                                      Rectangle target,
                                      Rectangle source,
                                      ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.General.DrawSprite(texture2d,
                                              tintColor,
                                              transparency,
                                              target,
                                              source,
                                              containerViewport);
        }

        /// <summary>
        /// Draws a line from (X1,Y1) to (X2,Y2). The coordinates and thickness pass unchanged, but
        /// transparency is clamped first.
        /// </summary>
        public static void DrawLine(int X1,
                                    int Y1,
                                    int X2,
                                    int Y2,
                                    Color tintColor,
                                    float thickness,
                                    float transparency,
                                    Rectangle destinationRectangle,
                                    ContainerViewport containerViewport)
        {
            // Upper clamp: 1.5 becomes 1, while 0.4 passes untouched. A NaN fails both comparisons
            // and reaches the engine as NaN.
            if (transparency > 1)
            {
                transparency = 1;
            }

            // Lower clamp: -0.2 becomes 0.
            if (transparency < 0)
            {
                transparency = 0;
            }

            // The engine receives the clamped value. The caller's own variable keeps its value
            // because transparency is a value parameter.
            Engine3DMono.Helpers.Drawing.General.DrawLine(X1,
                                            Y1,
                                            X2,
                                            Y2,
                                            tintColor,
                                            thickness,
                                            transparency,
                                            destinationRectangle,
                                            containerViewport);
        }

        /// <summary>
        /// Both rectangles are ref parameters. After the call, the caller's target and source hold
        /// whatever values the engine method wrote into them for this viewport.
        /// </summary>
        public static void AdjustDrawingRectangles(
                                                   ref Rectangle target,
                                                   ref Rectangle source,
                                                   ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.General.AdjustDrawingRectangles(ref target, ref source, containerViewport);
        }

        /// <summary>
        /// Extended sprite draw. Destination and source come before the tint, and rotation is given
        /// as an angle in radians plus center coordinates. spriteEffects is a plain int and
        /// layerDepth a float, and both are forwarded without a range check.
        /// </summary>
        public static void DrawSprite(string contentManager,
                                      string textureId,
                                      Rectangle destinationRectangle,
                                      Rectangle sourceRectangle,
                                      Color tintColor,
                                      float transparency,
                                      float rotationRadians,
                                      int rotationCenterX,
                                      int rotationCenterY,
                                      int spriteEffects,
                                      float layerDepth,
                                      ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.General.DrawSprite(contentManager,
                                              textureId,
                                              destinationRectangle,
                                              sourceRectangle,
                                              tintColor,
                                              transparency,
                                              rotationRadians,
                                              rotationCenterX,
                                              rotationCenterY,
                                              spriteEffects,
                                              layerDepth,
                                              containerViewport);
        }
    }
}
