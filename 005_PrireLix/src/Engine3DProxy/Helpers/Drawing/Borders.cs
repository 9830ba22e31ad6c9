/*
 * Forwards frame-drawing requests for GUI controls to the matching static methods of
 * Engine3DMono.Helpers.Drawing.Borders, passing every argument through unchanged and in the same
 * order. It covers three kinds of frame: a button frame chosen by control state and color set, a
 * frame in a named GUI color, and a frame in an explicit Color value. The button and named-color
 * variants each come as a pair. The shorter overload of each pair supplies Color.White as the
 * tint, so it behaves exactly like calling the longer one with Color.White. No state is kept here
 * and no argument is checked, clamped or converted, so the engine method alone decides how ranges
 * and failures are handled.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers.Drawing
{
    /// <summary>
    /// Holds only static pass-through methods and no fields, so every call reaches the engine the
    /// same way, no matter where it comes from.
    /// </summary>
    public class Borders
    {
        /// <summary>
        /// Draws a button frame with Color.White as the tint. The position, the four border sizes
        /// and the inner width and height go through as given, including zero or negative values. A
        /// caller who wants another tint must use the overload that takes one.
        /// </summary>
        public static void DrawGUIButtonFrame(EControlState bottonState,
                                              float transparency,
                                              int X,
                                              int Y,
                                              int leftBorderW,
                                              int topBorderH,
                                              int rightBorderW,
                                              int bottomBorderH,
                                              int internalWidth,
                                              int internalHeight,
                                              ContainerViewport containerViewport,
                                              string colorSet)
        {
            // Color.White is the only value this method adds. Every other argument, including
            // bottonState and colorSet, is forwarded in its declared order.
            Engine3DMono.Helpers.Drawing.Borders.DrawGUIButtonFrame(bottonState,
                                                          transparency,
                                                          X,
                                                          Y,
                                                          leftBorderW,
                                                          topBorderH,
                                                          rightBorderW,
                                                          bottomBorderH,
                                                          internalWidth,
                                                          internalHeight,
                                                          containerViewport,
                                                          colorSet,
                                                          Color.White);
        }

        /// <summary>
        /// Tinted form of the button frame. The tint travels as the last argument, which is the
        /// only place where what the two overloads send differs.
        /// </summary>
        public static void DrawGUIButtonFrame(EControlState bottonState,
                                              float transparency,
                                              int X,
                                              int Y,
                                              int leftBorderW,
                                              int topBorderH,
                                              int rightBorderW,
                                              int bottomBorderH,
                                              int internalWidth,
                                              int internalHeight,
                                              ContainerViewport containerViewport,
                                              string colorSet,
                                              Color tint)
        {
            // Transparency is not limited to 0..1 here, unlike the clamping in General.DrawLine. A
            // value such as 1.5 therefore reaches the engine unchanged.
            Engine3DMono.Helpers.Drawing.Borders.DrawGUIButtonFrame(bottonState,
                                                          transparency,
                                                          X,
                                                          Y,
                                                          leftBorderW,
                                                          topBorderH,
                                                          rightBorderW,
                                                          bottomBorderH,
                                                          internalWidth,
                                                          internalHeight,
                                                          containerViewport,
                                                          colorSet,
                                                          tint);
        }

        /// <summary>
        /// Draws a frame in the color named by guiColor rather than in a button color set. No
        /// control state is passed, so this call cannot ask for a state-specific look.
        /// </summary>
        public static void DrawGUIColorFrame(string guiColor,
                                           float transparency,
                                           int X,
                                           int Y,
                                           int leftBorderW,
                                           int topBorderH,
                                           int rightBorderW,
                                           int bottomBorderH,
                                           int internalWidth,
                                           int internalHeight,
                                           ContainerViewport containerViewport)
        {
            // Supplies Color.White as the tint, so the engine call is the same twelve-argument
            // call that the tinted overload below makes.
            Engine3DMono.Helpers.Drawing.Borders.DrawGUIColorFrame(guiColor,
                                                         transparency,
                                                         X,
                                                         Y,
                                                         leftBorderW,
                                                         topBorderH,
                                                         rightBorderW,
                                                         bottomBorderH,
                                                         internalWidth,
                                                         internalHeight,
                                                         containerViewport,
                                                         Color.White);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses the tint, which goes in as the final
        /// argument.
        /// </summary>
        public static void DrawGUIColorFrame(string guiColor,
                                           float transparency,
                                           int X,
                                           int Y,
                                           int leftBorderW,
                                           int topBorderH,
                                           int rightBorderW,
                                           int bottomBorderH,
                                           int internalWidth,
                                           int internalHeight,
                                           ContainerViewport containerViewport,
                                           Color tint)
        {
            Engine3DMono.Helpers.Drawing.Borders.DrawGUIColorFrame(guiColor,
                                                         transparency,
                                                         X,
                                                         Y,
                                                         leftBorderW,
                                                         topBorderH,
                                                         rightBorderW,
                                                         bottomBorderH,
                                                         internalWidth,
                                                         internalHeight,
                                                         containerViewport,
                                                         tint);
        }

        /// <summary>
        /// Takes the frame color as a Color value instead of a name. There is no tint parameter and
        /// no tinted overload, so trueColor is the only color input.
        /// </summary>
        public static void DrawTrueColorFrame(Color trueColor,
                                              float transparency,
                                              int X,
                                              int Y,
                                              int leftBorderW,
                                              int topBorderH,
                                              int rightBorderW,
                                              int bottomBorderH,
                                              int internalWidth,
                                              int internalHeight,
                                              ContainerViewport containerViewport)
        {
            // Forwards eleven arguments, one fewer than the named-color call, because no tint is
            // passed on.
            Engine3DMono.Helpers.Drawing.Borders.DrawTrueColorFrame(trueColor,
                                                          transparency,
                                                          X,
                                                          Y,
                                                          leftBorderW,
                                                          topBorderH,
                                                          rightBorderW,
                                                          bottomBorderH,
                                                          internalWidth,
                                                          internalHeight,
                                                          containerViewport);
        }
    }
}
