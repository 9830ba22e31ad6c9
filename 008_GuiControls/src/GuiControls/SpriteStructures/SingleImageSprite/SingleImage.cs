/*
 * Draws one image or one grid cell of a texture. SingleImage holds placement (Left/Top, Scale,
 * stretch target, optional SourceRectangle) and hands it to a SingleImagePainter, which must be
 * created by SetPainter and loaded by LoadContent before Draw. The painter treats the texture as a
 * grid of TextureRows by TextureColumns equal cells. Its Draw overloads chain from frame number to
 * row and column to source rectangle, then build the destination rectangle and pass both to the
 * engine's sprite drawing.
 */
using Engine3DProxy;
using GuiCommons.Serialization;
using GuiCommons.Types;
using GuiCommons.Serialization.Extensions;

namespace GuiControls.SpriteStructures.SingleImageSprite {
    public class SingleImage  {

        public string CMName { get; set; }
        public string TextureId { get; set; }
        public bool IsStretch { get; set; }

        public SingleImagePainter Painter { get; set; }

        public float Scale { get; set; } = 1;
        public int StretchToWidth { get; set; } = 1;
        public int StretchToHeight { get; set; } = 1;
        public int Top { get; set; }
        public int Left { get; set; }

        public Rectangle SourceRectangle { get; set; } = Rectangle.Empty;

        public void Draw(int offsetX, int offsetY, float scaleW, float scaleH, float rotationDegrees, int rotationCenterX, int rotationCenterY, float transparency, Color tintColor, ContainerViewport containerViewport) {
            // An empty SourceRectangle means the grid cell at row 0, column 0, which is the whole
            // texture when the grid is 1 by 1.
            if (SourceRectangle.IsEmpty) {
                Painter.Draw(0, 0, Left, Top, Scale, IsStretch, StretchToWidth, StretchToHeight, offsetX, offsetY, scaleW, scaleH, rotationDegrees, rotationCenterX, rotationCenterY, transparency, tintColor, containerViewport);
            }
            else {
                Painter.Draw(this.SourceRectangle, Left, Top, Scale, IsStretch, StretchToWidth, StretchToHeight, offsetX, offsetY, scaleW, scaleH, rotationDegrees, rotationCenterX, rotationCenterY, transparency, tintColor, containerViewport);
            }
        }

        public void SetPainter() {
            Painter = new SingleImagePainter();
        }

        public void LoadContent() {
            Painter.CMName = this.CMName;
            Painter.TextureId = this.TextureId;
            Painter.LoadContent();
        }


        public void Update() {
        }

    }

    public class SingleImagePainter  {
        /// <summary>
        /// Degrees-to-radians factor, applied to rotationDegrees just before the engine call.
        /// </summary>
        private const float OneRad = 0.017453292f;

        //design - constant base vals - ptr a permite stretch

        public string CMName { get; set; }
        public string TextureId { get; set; }
        /// <summary>
        /// Defaults of 1 make the whole texture a single cell and keep the cell-size divisions from
        /// dividing by zero.
        /// </summary>
        public int TextureColumns { get; set; } = 1;
        public int TextureRows { get; set; } = 1;
        public Rectangle TextureDetails { get; set; }

        public void Draw(Rectangle sourceRectangle, int drawLeft, int drawTop, float drawScale, bool isStretch, int drawStretchWidth, int drawStretchHeight, int drawExtraOffsetX, int drawExtraOffsetY, float drawExtraScaleW, float drawExtraScaleH, float rotationDegrees, int rotationCenterX, int rotationCenterY, float transparency, Color tintColor, ContainerViewport containerViewport) {
            //requires: OffsetX/Y - offset dat de controlul parinte si scaleX/Y dat de acesta, rotatia (dat de control), si culoarea (cu transparenta).
            int xWidth = TextureDetails.Width / TextureColumns;
            int xHeight = TextureDetails.Height / TextureRows;

            Rectangle xDestination;
            // Stretched size is the stretch target times the extra scale and ignores cell size and
            // drawScale. Otherwise size is cell size times drawScale times extra scale: a
            // 256-pixel texture with 4 columns gives 64, and times 2 and 1 gives 128. Even with an
            // explicit source rectangle, the unstretched size comes from the grid cell.
            if (isStretch) {
                xDestination = new Rectangle(drawExtraOffsetX + drawLeft, drawExtraOffsetY + drawTop, (int)(drawStretchWidth * drawExtraScaleW), (int)(drawExtraScaleH * drawStretchHeight));
            }
            else {
                xDestination = new Rectangle(drawExtraOffsetX + drawLeft, drawExtraOffsetY + drawTop, (int)(drawExtraScaleW * xWidth * drawScale), (int)(drawExtraScaleH * xHeight * drawScale));
            }

            Engine3DProxy.Helpers.Drawing.General.DrawSprite(CMName, TextureId, xDestination, sourceRectangle, tintColor, transparency, OneRad * rotationDegrees, rotationCenterX, rotationCenterY, 0, 0, containerViewport);
        }

        public void Draw(int row, int column, int drawLeft, int drawTop, float drawScale, bool isStretch, int drawStretchWidth, int drawStretchHeight, int drawExtraOffsetX, int drawExtraOffsetY, float drawExtraScaleW, float drawExtraScaleH, float rotationDegrees, int rotationCenterX, int rotationCenterY, float transparency, Color tintColor, ContainerViewport containerViewport) {
            //requires: OffsetX/Y - offset dat de controlul parinte si scaleX/Y dat de acesta, rotatia (dat de control), si culoarea (cu transparenta).

            int xWidth = TextureDetails.Width / TextureColumns;
            int xHeight = TextureDetails.Height / TextureRows;
            // Cell origin is cell size times index: with 64-pixel cells, column 2 starts at x 128.
            Rectangle xSource = new Rectangle(xWidth * column, xHeight * row, xWidth, xHeight);

            this.Draw(xSource, drawLeft, drawTop, drawScale, isStretch, drawStretchWidth, drawStretchHeight, drawExtraOffsetX, drawExtraOffsetY, drawExtraScaleW, drawExtraScaleH, rotationDegrees, rotationCenterX, rotationCenterY, transparency, tintColor, containerViewport);
        }

        public void Draw(int frameNo, int drawLeft, int drawTop, float drawScale, bool isStretch, int drawStretchWidth, int drawStretchHeight, int drawExtraOffsetX, int drawExtraOffsetY, float drawExtraScaleW, float drawExtraScaleH, float rotationDegrees, int rotationCenterX, int rotationCenterY, float transparency, Color tintColor, ContainerViewport containerViewport) {
            //requires: OffsetX/Y - offset dat de controlul parinte si scaleX/Y dat de acesta, rotatia (dat de control), si culoarea (cu transparenta).

            int xRow = 0;
            int xColumn = 0;
            // A 1 by 1 grid skips the division and always draws cell 0,0.
            if (TextureRows != 1 || TextureColumns != 1) {
                //optim - daca e frame 1, nu se executa impartiri
                xRow = (int)(frameNo / (float)TextureColumns);
                xColumn = frameNo % TextureColumns;

                // design - validate ranges
                if (xRow > TextureRows - 1) {
                    xRow = 0;
                }

                if (xColumn > TextureColumns - 1) {
                    xColumn = 0;
                }
            }

            this.Draw(xRow, xColumn, drawLeft, drawTop, drawScale, isStretch, drawStretchWidth, drawStretchHeight, drawExtraOffsetX, drawExtraOffsetY, drawExtraScaleW, drawExtraScaleH, rotationDegrees, rotationCenterX, rotationCenterY, transparency, tintColor, containerViewport);
        }

        /// <summary>
        /// Must run before any Draw, since cell sizes are derived from the TextureDetails read here
        /// after the texture is loaded.
        /// </summary>
        public void LoadContent() {
            Singleton.Instance.LoadTexture(CMName, TextureId);
            TextureDetails = Singleton.Instance.GetTextureDetails(CMName, TextureId);
        }
    }
}
