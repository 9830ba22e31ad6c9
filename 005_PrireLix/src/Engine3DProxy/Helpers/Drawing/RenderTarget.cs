/*
 * Forwards the creation, activation, disposal of and drawing on render targets to
 * Engine3DMono.Helpers.Drawing.RenderTarget. Targets cross this layer as plain object values:
 * Create returns one, SetActive takes one and returns the engine's result, and Dispose takes one
 * back.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers.Drawing
{
    public class RenderTarget
    {
        public static object CreateRenderTarget(int width, int height)
        {
            return Engine3DMono.Helpers.Drawing.RenderTarget.CreateRenderTarget(width, height);
        }

        public static object SetActiveRenderTarget(object renderTarget)
        {
            return Engine3DMono.Helpers.Drawing.RenderTarget.SetActiveRenderTarget(renderTarget);
        }

        public static void DisposeRenderTarget(object renderTarget)
        {
            Engine3DMono.Helpers.Drawing.RenderTarget.DisposeRenderTarget(renderTarget);
        }

        public static void BeginDrawOnRenderTarget()
        {
            Engine3DMono.Helpers.Drawing.RenderTarget.BeginDrawOnRenderTarget();
        }

        public static void EndDrawOnRenderTarget()
        {
            Engine3DMono.Helpers.Drawing.RenderTarget.EndDrawOnRenderTarget();
        }

        public static void DrawLine(int X1, int Y1, int X2, int Y2, Color tintColor, float thickness, float transparency)
        {
            // Unlike General.DrawLine, this method does not clamp transparency and passes no
            // viewport or destination rectangle.
            Engine3DMono.Helpers.Drawing.RenderTarget.DrawLine(X1, Y1, X2, Y2, tintColor, thickness, transparency);
        }
    }
}
