/*
 * Forwards rectangle-filling requests to Engine3DMono.Helpers.Drawing.Face, keeping the argument
 * order: button faces, named built-in colors, explicit colors and named GUI textures. Unlike
 * Borders, each call takes a single Rectangle target instead of separate position and size values.
 * Where a method has an overload without a tint, that overload passes Color.White, so the pair is
 * equivalent for that value. DrawTrueColor takes no tint at all, and nothing is validated or
 * stored here.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers.Drawing
{
    public class Face
    {
        /// <summary>
        /// Draws a button face with Color.White as the tint. bottonState and colorSet go through
        /// untouched.
        /// </summary>
        public static void DrawButtonFace(EControlState bottonState,
                                          float transparency,
                                          Rectangle target,
                                          ContainerViewport containerViewport,
                                          string colorSet)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawButtonFace(bottonState,
                                                   transparency,
                                                   target,
                                                   containerViewport,
                                                   colorSet,
                                                   Color.White);
        }

        /// <summary>
        /// Tinted button face. It calls the same engine method as the overload above, with the
        /// caller's tint in last place.
        /// </summary>
        public static void DrawButtonFace(EControlState bottonState,
                                          float transparency,
                                          Rectangle target,
                                          ContainerViewport containerViewport,
                                          string colorSet,
                                          Color tint)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawButtonFace(bottonState,
                                                   transparency,
                                                   target,
                                                   containerViewport,
                                                   colorSet,
                                                   tint);
        }

        /// <summary>
        /// Fills target with the built-in color named by guiColor and tints it with Color.White.
        /// </summary>
        public static void DrawBuildInColor(string guiColor, float transparency, Rectangle target,
            ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawBuildInColor(guiColor,
                                                     transparency,
                                                     target,
                                                     containerViewport,
                                                     Color.White);
        }

        /// <summary>
        /// Tinted form of DrawBuildInColor. The tint is the only extra argument sent to the engine.
        /// </summary>
        public static void DrawBuildInColor(string guiColor, float transparency, Rectangle target,
            ContainerViewport containerViewport, Color tint)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawBuildInColor(guiColor,
                                                     transparency,
                                                     target,
                                                     containerViewport,
                                                     tint);
        }

        /// <summary>
        /// Fills target with an explicit Color. The engine call receives four arguments and no
        /// tint.
        /// </summary>
        public static void DrawTrueColor(Color trueColor, float transparency, Rectangle target, ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawTrueColor(trueColor,
                                                  transparency,
                                                  target,
                                                  containerViewport);
        }

        /// <summary>
        /// Draws the GUI texture named by guiNamedTexture into target with Color.White as the tint.
        /// General has a separate DrawBuiltInGuiTexture that also takes alignment, margins and
        /// scale.
        /// </summary>
        public static void DrawBuiltInGuiTexture(string guiNamedTexture, float transparency, Rectangle target, ContainerViewport containerViewport)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawBuiltInGuiTexture(guiNamedTexture,
                                                          transparency,
                                                          target,
                                                          containerViewport,
                                                          Color.White);
        }

        /// <summary>
        /// Tinted form of the texture overload above.
        /// </summary>
        public static void DrawBuiltInGuiTexture(string guiNamedTexture, float transparency, Rectangle target, ContainerViewport containerViewport, Color tint)
        {
            Engine3DMono.Helpers.Drawing.Face.DrawBuiltInGuiTexture(guiNamedTexture,
                                                          transparency,
                                                          target,
                                                          containerViewport,
                                                          tint);
        }
    }
}
