/*
 * Opens a full-screen oups window as the top of the inherited modal stack. Under the windows, it
 * draws and updates the sprites of ScreenData's oups collection.
 */
using System.Linq;
using GameControls.Common.Blocks.Dialogs;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// The "oups" view: a full-screen window that the player clicks away, over the oups sprites.
    /// </summary>
    public class OupsSpritesLayer : ModalDialogsLayer, IOupsDialogLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public OupsSpritesLayer()
        {
        }

        public OupsSpritesLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            _name = "OupsSprites";
        }

        public void CreateOupsView(string linkedAction, int width, int height)
        {
            // The window gets this layer's click and tooltip sinks and the linked action it runs.
            AddTopWindow(OupsViewWindow.Create(ParentScreen, Sink_Click_Hnd, Sink_TooltipAvailable_Hnd, linkedAction, width, height));
        }

        public void CloseOupsWindow()
        {
            // Closes whatever window is on top of the stack.
            RemoveTopWindow();
        }

        public override void Draw()
        {
            // Visible oups sprites are drawn in ascending ZIndex, before the windows, so the
            // windows cover them. They are drawn even when the layer is not Visible.
            foreach (var sprite in ScreenData.Instance.AllOupsSprites.Sprites.Values.Where(x => x.Visible).OrderBy(x => x.ZIndex))
            {
                sprite.Draw();
            }
            base.Draw();
        }

        public override void UpdateBeforeInput()
        {
            // Every oups sprite is updated, hidden ones too. The array copy lets an update change
            // the collection.
            foreach (var sprite in ScreenData.Instance.AllOupsSprites.Sprites.Values.ToArray())
            {
                sprite.Update();
            }
            base.UpdateBeforeInput();
        }
    }
}
