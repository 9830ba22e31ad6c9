/*
 * Cuts a source bitmap into a grid of jigsaw pieces and packs them into a pieces sprite sheet, a
 * shadows sprite sheet and an export object. CreateJigsawPuzzle runs the steps in a fixed order:
 * it checks the input, sizes the cells, builds each piece's outline and clipped picture, takes the
 * largest piece bounds as a common slot size, centres every piece in its slot, draws both sheets,
 * then strips drawing-only data for export. The list of Import.Piece objects is the shared state
 * that every step reads and writes. The export step disposes the piece pictures, so it must run
 * last. The public Save and Serialize methods write the resulting bitmaps and export object to
 * files named by the path helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SkiaSharp;
using StdBezier2.Helpers;
using StdBezier2.Helpers.Path;

namespace StdBezier2.Bezier
{
    public static class PuzzleMaker
    {
        /// <summary>
        /// These paints are static and reused on every call. Shadows fill the piece outlines with
        /// the semi-transparent DROP_SHADOW_COLOR.
        /// </summary>
        private static readonly SKPaint _paintShadow = new SKPaint { IsAntialias = true, Color = PuzzleSettings.DROP_SHADOW_COLOR };
        private static readonly SKPaint _paintCutsSprites = new SKPaint { IsAntialias = true, Color = SKColors.Orange };
        /// <summary>
        /// The outline pens and the eraser fill are used only when
        /// PuzzleSettings.DRAW_PIECE_OUTLINE is true. The dark stroke is drawn offset by (3,3) and
        /// the light one by a net (1,1).
        /// </summary>
        private static readonly SKPaint penDarkenedBorder = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = new SKColor(85, 85, 85), StrokeWidth = 2.0F, StrokeCap = SKStrokeCap.Round };
        private static readonly SKPaint _penLightedBorder = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = new SKColor(190, 190, 190), StrokeWidth = 2.0F, StrokeCap = SKStrokeCap.Round };
        private static readonly SKPaint _penOutlineEraser = new SKPaint { IsAntialias = true, Color = SKColors.DimGray };
        private static readonly SKPaint _penPieceImage = new SKPaint { IsAntialias = true, Color = SKColors.Black };
        /// <summary>
        /// This gap in pixels follows every slot in both sprite sheets. With 4 columns and
        /// 100-pixel slots the sheet is (100+40)*4 = 560 pixels wide.
        /// </summary>
        private const int CELL_SPACER = 40;

        /// <summary>
        /// Returns the export object. Both sprite sheets come back through out parameters, already
        /// scaled by their ratios. countourPiecesCount gets the largest number of corner points any
        /// piece collected: 9 when there are at least two rows, 8 for a single row.
        /// </summary>
        public static Import.Root CreateJigsawPuzzle(SKBitmap sourcePicture, 
                                                     int nRows, 
                                                     int nColumns,
                                                     float fFlatness,
                                                     int nImageWidth,
                                                     int nImageHeight,
                                                     out SKBitmap piecesSpriteSheet,
                                                     out SKBitmap shadowsSpriteSheet,
                                                     out int countourPiecesCount,
                                                     float cutsImageSizeRatio,
                                                     float shadowsImageSizeRatio)
        {
            // This runs before CalculatePieceSizes, which divides by nRows and nColumns, so a zero
            // count throws here instead of dividing by zero.
            ValidateInput(sourcePicture, nRows, nColumns, fFlatness, nImageWidth, nImageHeight);

            //measure the size of each cut
            int pieceHeight, pieceWidth, lastRowPieceHeight, lastColumnPieceWidth;
            CalculatePieceSizes(sourcePicture, nRows, nColumns, fFlatness, nImageWidth, nImageHeight, out pieceWidth, out pieceHeight, out lastColumnPieceWidth, out lastRowPieceHeight);

            //create the pieces from the original image
            List<Import.Piece> pieces;
            SKMatrix matrix;
            // Cell coordinates come from nImageWidth and nImageHeight, not from the bitmap's own
            // size, yet the pixels are read from sourcePicture at those coordinates.
            CreatePieces(sourcePicture, nRows, nColumns, fFlatness, nImageWidth, nImageHeight, pieceWidth, pieceHeight, lastColumnPieceWidth, lastRowPieceHeight, out pieces, out matrix, out countourPiecesCount);

            // this is incase a piece has a spine and a fins on the edges, getting the based figures would cause pieces to have different sizes.

            GetPieceImageSlotSize(pieces, nRows, nColumns, fFlatness, out int slotWidth, out int slotHeight);


            // Needs the slot size from the previous step. The positions written here are read by
            // both sprite sheet generators.
            GetExportPositions(pieces, nRows, nColumns, fFlatness, slotWidth, slotHeight);


            //generates sprite sheet with extra padding
            int boardWidth;
            int boardHeight;
            // Also yields the unscaled board size, which the shadows sheet reuses so that both
            // sheets share one layout before scaling.
            GenerateSpritesBitmap(out piecesSpriteSheet, pieces, nRows, nColumns, fFlatness, slotWidth, slotHeight, out boardWidth, out boardHeight, cutsImageSizeRatio);

            //go through the cuts and output shadows
            GenerateShadowsBitmap(out shadowsSpriteSheet, pieces, nRows, nColumns, fFlatness, boardWidth, boardHeight, shadowsImageSizeRatio);


            //create export
            int sourcePictureWidth = sourcePicture.Width;
            int sourcePictureHeight = sourcePicture.Height;

            // Must come after both sheets are drawn, because it nulls the piece paths and disposes
            // the piece pictures they draw from.
            return ExportCutsJson(pieces, nRows, nColumns, fFlatness, sourcePictureWidth, sourcePictureHeight);
        }

        /// <summary>
        /// Writes the export object as indented JSON. The grid and image parameters only build the
        /// output file name. Null members, such as those ExportCutsJson clears, are left out of the
        /// output.
        /// </summary>
        public static void SerializeExport(Import.Root exported,
                                           int nRows,
                                           int nColumns,
                                           float fFlatness,
                                           int nImageWidth,
                                           int nImageHeight,
                                           string sBaseName,
                                           string sWorkingFolder)
        {
            JsonSerializer serializer = new JsonSerializer();
            serializer.NullValueHandling = NullValueHandling.Ignore;
            serializer.Formatting = Formatting.Indented;

            using (StreamWriter sw = new StreamWriter(PathHelper.Instance.DestinationFile__CurrentlyNotUsed__IterimExportFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder)))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, exported);
            }
        }

        /// <summary>
        /// The PNG is always written. The WebP copy is converted from that PNG file and is skipped
        /// when minimalist is true.
        /// </summary>
        public static void SaveShadowsBitmap(SKBitmap shadowsSpriteSheet,
                                             int nRows, 
                                             int nColumns,
                                             float fFlatness,
                                             int nImageWidth,
                                             int nImageHeight,
                                             string sBaseName,
                                             string sWorkingFolder,
                                             bool minimalist)
        {
            string fileOfShadows = Accessor.Png.DestinationFile__ShadowsFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            Generator.SaveImage(shadowsSpriteSheet, fileOfShadows);

            string shadowsTextureFile = Accessor.Webp.DestinationFile__ShadowsFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);

            if (!minimalist)
            {
                Generic.ImageToWebp(fileOfShadows, shadowsTextureFile);
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveShadowsBitmap for the pieces sheet: the PNG is always
        /// written, and the WebP copy is made from it unless minimalist is true.
        /// </summary>
        public static void SaveSpritesBitmap(SKBitmap piecesSpriteSheet,
                                             int nRows, 
                                             int nColumns,
                                             float fFlatness,
                                             int nImageWidth,
                                             int nImageHeight,
                                             string sBaseName,
                                             string sWorkingFolder,
                                             bool minimalist)
        {
            string fileOfSprite = Accessor.Png.DestinationFile__CutsTexturesFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            Generator.SaveImage(piecesSpriteSheet, fileOfSprite);

            string textureFile = Accessor.Webp.DestinationFile__CutsTexturesFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);

            if (!minimalist)
            {
                Generic.ImageToWebp(fileOfSprite, textureFile);
            }
        }

        /// <summary>
        /// Wraps the pieces in an Import.Root with empty texture names and removes drawing-only
        /// data from each piece.
        /// </summary>
        private static Import.Root ExportCutsJson(List<Import.Piece> pieces,
            int nRows,
            int nColumns,
            float fFlatness,
            int originalTextureWidth,
            int originalTextureHeight)
        {
            Import.Root cuts = new Import.Root { Columns = nColumns, CutsTexture = "", OriginalTextureHeight = originalTextureHeight, OriginalTextureWidth = originalTextureWidth, Pieces = pieces.ToArray(), Rows = nRows, ShadowsTexture = "" };

            for (int i = 0; i < cuts.Pieces.Length; i++)
            {
                // SerializeExport's NullValueHandling.Ignore omits these nulled members from the
                // JSON.
                cuts.Pieces[i].BezierPoints = null;
                cuts.Pieces[i].MovableFigure = null;
                cuts.Pieces[i].MovableFigureAsPath = null;
                // The picture bitmap is disposed here, so nothing may draw from a piece picture
                // after the export.
                cuts.Pieces[i].Picture?.Dispose();
                cuts.Pieces[i].Picture = null;
            }
            return cuts;
        }

        /// <summary>
        /// Copies the points into a new list, so translating the copy leaves the original list
        /// untouched.
        /// </summary>
        private static List<SKPoint> Clone(List<SKPoint> list)
        {
            List<SKPoint> clones = new List<SKPoint>();
            for (int i = 0; i < list.Count; i++)
            {
                clones.Add(new SKPoint(list[i].X, list[i].Y));
            }
            return clones;
        }

        /// <summary>
        /// Fills every piece outline with the shadow paint, at the same export position its picture
        /// has in the pieces sheet. It then scales the sheet by shadowsImageSizeRatio.
        /// </summary>
        private static void GenerateShadowsBitmap(out SKBitmap shadowsSpriteSheet,
                                                    List<Import.Piece> pieces,
                                                    int nRows,
                                                    int nColumns,
                                                    float fFlatness,
                                                    int boardWidth,
                                                    int boardHeight,
                                                    float shadowsImageSizeRatio)
        {
            shadowsSpriteSheet = new SKBitmap(boardWidth, boardHeight, false);
            using (SKCanvas canvas = new SKCanvas(shadowsSpriteSheet))
            {
                // Pieces are stored row by row, so a running index walks them in step with r and
                // c.
                int i = 0;
                for (int r = 0; r < nRows; r++)
                {
                    for (int c = 0; c < nColumns; c++)
                    {
                        Import.Piece piece = pieces[i];
                        i++;
                        // The stored path is copied so that the translation below does not move
                        // the piece's own MovableFigureAsPath.
                        SKPath path = new SKPath(piece.MovableFigureAsPath);
                        SKMatrix matrix = SKMatrix.CreateTranslation(piece.ExportPositionX, piece.ExportPositionY);
                        path.Transform(matrix);
                        canvas.DrawPath(path, _paintShadow);
                    }
                }
            }

            // The scaled size is truncated to int: a 560x420 board at ratio 0.5 becomes 280x210.
            SKImageInfo info = new SKImageInfo((int)(boardWidth * shadowsImageSizeRatio), (int)(boardHeight * shadowsImageSizeRatio));
            // Resize returns a new bitmap, which replaces the out value.
            shadowsSpriteSheet = shadowsSpriteSheet.Resize(info, SKFilterQuality.High);
        }

        /// <summary>
        /// Sizes the board from the slot grid and copies each piece picture onto it at its export
        /// position. It records IndexNo, BezierPoints and DrawableArea on each piece before scaling
        /// the sheet by cutsImageSizeRatio.
        /// </summary>
        private static void GenerateSpritesBitmap(out SKBitmap piecesSpriteSheet,
                                                  List<Import.Piece> pieces,
                                                  int nRows,
                                                  int nColumns,
                                                  float fFlatness,
                                                  int slotWidth,
                                                  int slotHeight,
                                                  out int boardWidth,
                                                  out int boardHeight,
                                                  float cutsImageSizeRatio)
        {
            // The board size is taken before scaling and handed back, so the shadows sheet gets
            // the same layout.
            boardWidth = (slotWidth + CELL_SPACER) * nColumns;
            boardHeight = (slotHeight + CELL_SPACER) * nRows;
            piecesSpriteSheet = new SKBitmap(boardWidth, boardHeight, false);

           
            using (SKCanvas canvas = new SKCanvas(piecesSpriteSheet))
            {
                int i = 0;
                for (int r = 0; r < nRows; r++)
                {
                    for (int c = 0; c < nColumns; c++)
                    {
                        Import.Piece piece = pieces[i];
                        // IndexNo is the row-major position: in a 3-column grid, row 1 column 2
                        // gets 1*3+2 = 5.
                        piece.IndexNo = i;

                        piece.BezierPoints = piece.MovableFigure.ToArray();
                        // DrawableArea is measured in unscaled sheet pixels. It uses the picture
                        // size, which includes the 2-pixel margin CreatePieces adds on each side.
                        piece.DrawableArea = new System.Drawing.Rectangle(piece.ExportPositionX, piece.ExportPositionY, piece.Picture.Width, piece.Picture.Height);

                        // Pictures are drawn in place, so a picture only needs its slot position;
                        // nothing on the board is cleared first.
                        canvas.DrawBitmap(piece.Picture, new SKPoint(piece.ExportPositionX, piece.ExportPositionY), _paintCutsSprites);
                        i++;
                    }
                }
            }

            SKImageInfo info = new SKImageInfo((int)(boardWidth * cutsImageSizeRatio), (int)(boardHeight * cutsImageSizeRatio));
            piecesSpriteSheet = piecesSpriteSheet.Resize(info, SKFilterQuality.High);
        }
        
        /// <summary>
        /// Places each piece picture centred in its grid slot, with CELL_SPACER pixels between
        /// slots.
        /// </summary>
        private static void GetExportPositions (List<Import.Piece> pieces, 
                                                int nRows,
                                                int nColumns,
                                                float fFlatness,
                                                int slotWidth,
                                                int slotHeight)
        {
            int i = 0;

            int pwServerMargin;
            int phServerMargin;
            int columnIndex;
            int rowIndex;
            for (int r = 0; r < nRows; r++)
            {
                for (int c = 0; c < nColumns; c++)
                {
                    // Walks the pieces in the same row-major order that CreatePieces added them.
                    Import.Piece piece = pieces[i];

                    // The margin is half the slack between slot and picture, truncated toward
                    // zero. A picture is its bounds plus 4 pixels while the slot is the floored
                    // largest bounds, so the margin can be negative: slot 100 and picture 104 give
                    // -2.
                    pwServerMargin = (slotWidth - piece.Picture.Info.Width) / 2;
                    phServerMargin = (slotHeight - piece.Picture.Info.Height) / 2;

                    columnIndex = (c * slotWidth);
                    rowIndex = (r * slotHeight);

                    // Example: slotWidth 120, a 104-pixel picture (margin 8) and column 2 give
                    // 2*120 + 8 + 40*2 = 328.
                    piece.ExportPositionX = columnIndex + pwServerMargin + CELL_SPACER * c;
                    piece.ExportPositionY = rowIndex + phServerMargin + CELL_SPACER * r;

                    i++;
                }
            }
        }

        /// <summary>
        /// Finds the largest floored bounds width and height over all pieces, so every piece fits
        /// one common slot. Widths of 110.7 and 124.2 give a slot width of 124.
        /// </summary>
        private static void GetPieceImageSlotSize(List<Import.Piece> pieces, int nRows, int nColumns, float fFlatness, out int slotWidth, out int slotHeight)
        {
            int i = 0;
            slotWidth = 0;
            slotHeight = 0;
            
            for (int r = 0; r < nRows; r++)
            {
                for (int c = 0; c < nColumns; c++)
                {
                    // These are the shifted outline bounds, so width and height are the full
                    // extent including any tabs.
                    SKRect bounds = GetBounds(pieces[i].MovableFigureAsPath);
                    int bWidth = (int)Math.Floor(bounds.Width);
                    int bHeight = (int)Math.Floor(bounds.Height);
                    if (bWidth > slotWidth)
                    {
                        slotWidth = bWidth;
                    }
                    if (bHeight > slotHeight)
                    {
                        slotHeight = bHeight;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Builds one Import.Piece per cell, row by row. Each outline is traced as the top edge
        /// left to right, then the right, bottom and left edges. Border edges are straight lines
        /// and inner edges are two-part Bezier tabs. The outline is then shifted so its bounds
        /// start at 0,0 and is used to clip the piece picture out of the source.
        /// </summary>
        private static void CreatePieces(SKBitmap sourcePicture,
                                         int nRows, 
                                         int nColumns, 
                                         float fFlatness,
                                         int nImageWidth,
                                         int nImageHeight,
                                         int pieceWidth,
                                         int pieceHeight,
                                         int lastColPieceWidth,
                                         int lastRowPieceHeight, out List<Import.Piece> pieces,
                                         out SKMatrix matrix,
                                         out int countourPiecesCount)
        {
            
            // This two-point list is reused for every piece and holds the cell's top-left and
            // bottom-right corners. ToArray snapshots it into each piece's SnappingRectangle.
            List<SKPoint> corners = new List<SKPoint>();

            List<SKPoint> pointsList;
            int maxContourPointsCount = 0;
            int countourPointsCount = 0;

            corners.Add(new SKPoint(0, 0));
            corners.Add(new SKPoint(0, 0));

            int lastRowIdx = nRows - 1;
            int lastColIdx = nColumns - 1;
            pieces = new List<Import.Piece>();

            matrix = new SKMatrix();

            int pieceIdx = 0;

            for (int r = 0; r < nRows; r++)
            {
                //select whether to mirror curve vertically if curve is on the top or bottom
                //we trust that the first piece uses outward curve and next vertical piece alters curve type
                //the same happens on other axis
                bool topIsInwards = ((r % 2) == 0);
                // Both flags are toggled once per column below, so for cell (r,c) topIsInwards
                // ends true when r+c is odd and bottomIsInwards when r+c is even. For example,
                // (0,0) gives top false and bottom true.
                bool bottomIsInwards = ((r % 2) != 0);

                for (int c = 0; c < nColumns; c++)
                {
                    SKPath fig1 = new SKPath();
                    SKPath fig2 = new SKPath();
                    SKPath fig3 = new SKPath();
                    SKPath fig4 = new SKPath();

                    pointsList = new List<SKPoint>();

                    //all odd on X axis are inward curves on left and outwards for others
                    bool leftIsInwards = ((c % 2) != 0);
                    // After the even-row override below, leftIsInwards is true when r+c is even
                    // and rightIsInwards when r+c is odd.
                    bool rightIsInwards = ((c % 2) == 0);



                    if ((r % 2) == 0)//even rows (starts from 0)
                    {
                        leftIsInwards = ((c % 2) == 0);
                        rightIsInwards = ((c % 2) != 0);
                    }

                    topIsInwards = !topIsInwards;
                    bottomIsInwards = !bottomIsInwards;


                    //before creating a centered path, we go boundaries to measure the piece width and height, which allows us to create a centered overall figure.
                    SKPath whole = new SKPath();
                    // This is the cell origin in image pixels. Every cell is offset by the regular
                    // pieceWidth and pieceHeight, so with pieceWidth 142 column 3 starts at x 426.
                    int px = c * pieceWidth;
                    int py = (r * pieceHeight);

                    // Only the last column and row take the last-cell sizes, which
                    // CalculatePieceSizes sets equal to the regular sizes.
                    int thisColumnPieceWidth = (c == lastColIdx) ? lastColPieceWidth : pieceWidth;
                    int thisColumnPieceHeight = (r == lastRowIdx) ? lastRowPieceHeight : pieceHeight;

                    // The snapping corners are the cell's unshifted rectangle, always a full
                    // pieceWidth by pieceHeight.
                    corners[0] = new SKPoint(px, py);
                    corners[1] = new SKPoint(px + pieceWidth, py + pieceHeight);


                    //add top segment, larger figure for first horizontal piece
                    if (r == 0)
                    {
                        // First row: the top border is straight, and the path starts at the cell's
                        // top-left corner.
                        int t0x = px;
                        int t0y = py;
                        int t1x = px + thisColumnPieceWidth;
                        int t1y = py;

                        whole.MoveTo(t0x, t0y);
                        whole.LineTo(t1x, t1y);

                        fig2.MoveTo(t0x, t0y);
                        fig2.LineTo(t1x, t1y);

                        pointsList.Add(new SKPoint(t0x, t0y));
                        pointsList.Add(new SKPoint(t1x, t1y));

                    }
                    else
                    {
                        //add normal subpath
                        BezierCurve topBezier = BezierCurve.CreateHorizontal(thisColumnPieceWidth);
                        if (topIsInwards)
                        {
                            topBezier.FlipVertical();
                        }
                        // The curve is built at the origin and then moved onto the cell. Points 0,
                        // 3 and 6 are the segment ends, and 1, 2, 4 and 5 are the control points
                        // of the two cubics.
                        topBezier.Translate(px, py);

                        // Only the curve's end and middle points go into the corner list, so an
                        // inner top edge adds three points and every other edge adds two.
                        pointsList.Add(new SKPoint((float)topBezier.Points[0].X, (float)topBezier.Points[0].Y));
                        pointsList.Add(new SKPoint((float)topBezier.Points[3].X, (float)topBezier.Points[3].Y));
                        pointsList.Add(new SKPoint((float)topBezier.Points[6].X, (float)topBezier.Points[6].Y));

                        whole.MoveTo((float)topBezier.Points[0].X, (float)topBezier.Points[0].Y);
                        whole.CubicTo((float)topBezier.Points[1].X, (float)topBezier.Points[1].Y, (float)topBezier.Points[2].X, (float)topBezier.Points[2].Y, (float)topBezier.Points[3].X, (float)topBezier.Points[3].Y);
                        whole.CubicTo((float)topBezier.Points[4].X, (float)topBezier.Points[4].Y, (float)topBezier.Points[5].X, (float)topBezier.Points[5].Y, (float)topBezier.Points[6].X, (float)topBezier.Points[6].Y);

                        fig2.MoveTo((float)topBezier.Points[0].X, (float)topBezier.Points[0].Y);
                        fig2.CubicTo((float)topBezier.Points[1].X, (float)topBezier.Points[1].Y, (float)topBezier.Points[2].X, (float)topBezier.Points[2].Y, (float)topBezier.Points[3].X, (float)topBezier.Points[3].Y);
                        fig2.CubicTo((float)topBezier.Points[4].X, (float)topBezier.Points[4].Y, (float)topBezier.Points[5].X, (float)topBezier.Points[5].Y, (float)topBezier.Points[6].X, (float)topBezier.Points[6].Y);
                    }

                    //add right segment outward type, larger figure for last vertical piece piece
                    if (c == lastColIdx)
                    {
                        // Last column: the right border is a straight line at px +
                        // lastColPieceWidth.
                        int r0x = px + lastColPieceWidth;
                        int r0y = py;
                        int r1x = px + lastColPieceWidth;
                        int r1y = py + thisColumnPieceHeight;

                        whole.LineTo(r0x, r0y);
                        whole.LineTo(r1x, r1y);

                        fig3.MoveTo(r0x, r0y);
                        fig3.LineTo(r1x, r1y);

                        pointsList.Add(new SKPoint(r0x, r0y));
                        pointsList.Add(new SKPoint(r1x, r1y));
                    }
                    else
                    {
                        // An inner right edge continues the path from where the top edge ended, so
                        // its Points[0] goes into neither the path nor the corner list.
                        BezierCurve rightBezier = BezierCurve.CreateVertical(thisColumnPieceHeight);
                        if (rightIsInwards)
                        {
                            rightBezier.FlipHorizontal();
                        }
                        rightBezier.Translate(px + pieceWidth, py);

                        pointsList.Add(new SKPoint((float)rightBezier.Points[3].X, (float)rightBezier.Points[3].Y));
                        pointsList.Add(new SKPoint((float)rightBezier.Points[6].X, (float)rightBezier.Points[6].Y));


                        whole.CubicTo((float)rightBezier.Points[1].X, (float)rightBezier.Points[1].Y, (float)rightBezier.Points[2].X, (float)rightBezier.Points[2].Y, (float)rightBezier.Points[3].X, (float)rightBezier.Points[3].Y);
                        whole.CubicTo((float)rightBezier.Points[4].X, (float)rightBezier.Points[4].Y, (float)rightBezier.Points[5].X, (float)rightBezier.Points[5].Y, (float)rightBezier.Points[6].X, (float)rightBezier.Points[6].Y);

                        fig3.MoveTo((float)rightBezier.Points[0].X, (float)rightBezier.Points[0].Y);
                        fig3.CubicTo((float)rightBezier.Points[1].X, (float)rightBezier.Points[1].Y, (float)rightBezier.Points[2].X, (float)rightBezier.Points[2].Y, (float)rightBezier.Points[3].X, (float)rightBezier.Points[3].Y);
                        fig3.CubicTo((float)rightBezier.Points[4].X, (float)rightBezier.Points[4].Y, (float)rightBezier.Points[5].X, (float)rightBezier.Points[5].Y, (float)rightBezier.Points[6].X, (float)rightBezier.Points[6].Y);
                    }

                    //add bottom segment, larger figure for last horizontal row
                    if (r == lastRowIdx)
                    {
                        // Last row: a straight bottom border, drawn by one LineTo to the cell's
                        // bottom-left corner.
                        int d0x = px;
                        int d0y = py + lastRowPieceHeight;
                        int d1x = px + thisColumnPieceWidth;
                        int d1y = py + lastRowPieceHeight;

                        whole.LineTo(d0x, d0y);

                        fig4.MoveTo(d0x, d0y);
                        fig4.LineTo(d1x, d1y);

                        pointsList.Add(new SKPoint(d0x, d0y));
                        pointsList.Add(new SKPoint(d1x, d1y));
                    }
                    else
                    {
                        BezierCurve botBezier = BezierCurve.CreateHorizontal(thisColumnPieceWidth);
                        // Mirroring the curve and anchoring it at the bottom-right corner makes it
                        // run right to left, continuing the outline.
                        botBezier.FlipHorizontal();
                        if (bottomIsInwards)
                        {
                            botBezier.FlipVertical();
                        }

                        botBezier.Translate(px + thisColumnPieceWidth, py + pieceHeight);

                        pointsList.Add(new SKPoint((float)botBezier.Points[3].X, (float)botBezier.Points[3].Y));
                        pointsList.Add(new SKPoint((float)botBezier.Points[6].X, (float)botBezier.Points[6].Y));

                        whole.CubicTo((float)botBezier.Points[1].X, (float)botBezier.Points[1].Y, (float)botBezier.Points[2].X, (float)botBezier.Points[2].Y, (float)botBezier.Points[3].X, (float)botBezier.Points[3].Y);
                        whole.CubicTo((float)botBezier.Points[4].X, (float)botBezier.Points[4].Y, (float)botBezier.Points[5].X, (float)botBezier.Points[5].Y, (float)botBezier.Points[6].X, (float)botBezier.Points[6].Y);

                        fig4.MoveTo((float)botBezier.Points[0].X, (float)botBezier.Points[0].Y);
                        fig4.CubicTo((float)botBezier.Points[1].X, (float)botBezier.Points[1].Y, (float)botBezier.Points[2].X, (float)botBezier.Points[2].Y, (float)botBezier.Points[3].X, (float)botBezier.Points[3].Y);
                        fig4.CubicTo((float)botBezier.Points[4].X, (float)botBezier.Points[4].Y, (float)botBezier.Points[5].X, (float)botBezier.Points[5].Y, (float)botBezier.Points[6].X, (float)botBezier.Points[6].Y);
                    }

                    //add left segment, larger figure for first vertical column
                    if (c == 0)
                    {
                        int l0x = px;
                        int l0y = py;
                        int l1x = px;
                        int l1y = py + thisColumnPieceHeight;

                        whole.LineTo(l0x, l0y);
                        whole.LineTo(l1x, l1y);

                        fig1.MoveTo(l0x, l0y);
                        fig1.LineTo(l1x, l1y);

                        pointsList.Add(new SKPoint(l0x, l0y));
                        pointsList.Add(new SKPoint(l1x, l1y));
                    }
                    else
                    {
                        BezierCurve leftBezier = BezierCurve.CreateVertical(thisColumnPieceHeight);
                        // Mirroring the curve and anchoring it at the bottom-left corner makes it
                        // run upward, back toward the start of the outline.
                        leftBezier.FlipVertical();
                        if (leftIsInwards)
                        {
                            leftBezier.FlipHorizontal();
                        }

                        leftBezier.Translate(px, py + thisColumnPieceHeight);

                        pointsList.Add(new SKPoint((float)leftBezier.Points[3].X, (float)leftBezier.Points[3].Y));
                        pointsList.Add(new SKPoint((float)leftBezier.Points[6].X, (float)leftBezier.Points[6].Y));

                        whole.CubicTo((float)leftBezier.Points[1].X, (float)leftBezier.Points[1].Y, (float)leftBezier.Points[2].X, (float)leftBezier.Points[2].Y, (float)leftBezier.Points[3].X, (float)leftBezier.Points[3].Y);
                        whole.CubicTo((float)leftBezier.Points[4].X, (float)leftBezier.Points[4].Y, (float)leftBezier.Points[5].X, (float)leftBezier.Points[5].Y, (float)leftBezier.Points[6].X, (float)leftBezier.Points[6].Y);

                        fig1.MoveTo((float)leftBezier.Points[0].X, (float)leftBezier.Points[0].Y);
                        fig1.CubicTo((float)leftBezier.Points[1].X, (float)leftBezier.Points[1].Y, (float)leftBezier.Points[2].X, (float)leftBezier.Points[2].Y, (float)leftBezier.Points[3].X, (float)leftBezier.Points[3].Y);
                        fig1.CubicTo((float)leftBezier.Points[4].X, (float)leftBezier.Points[4].Y, (float)leftBezier.Points[5].X, (float)leftBezier.Points[5].Y, (float)leftBezier.Points[6].X, (float)leftBezier.Points[6].Y);
                    }

                    // The bounds are taken before the shift, in source-image coordinates, so the
                    // same rectangle later selects the source pixels to copy.
                    SKRect movableFigureRect = GetBounds(whole);
                    List<SKPoint> movableFigureVirtualCorners = Clone(pointsList);

                    //moves left by offset if figure has a spine within path
                    float horizontalOffset = 0f - movableFigureRect.Left;
                    // The offsets move the bounds' top-left to 0,0. For example, a cell at x 200
                    // whose left tab reaches x 185 gets an offset of -185, which puts the cell's
                    // own edge at x 15.
                    float verticalOffset = 0f - movableFigureRect.Top;
                    Translate(movableFigureVirtualCorners, horizontalOffset, verticalOffset);

                    SKMatrix transform = SKMatrix.CreateTranslation(horizontalOffset, verticalOffset);

                    // The whole outline and the four edge paths get the same shift, so they stay
                    // aligned.
                    whole.Transform(transform);
                    fig1.Transform(transform);
                    fig2.Transform(transform);
                    fig3.Transform(transform);
                    fig4.Transform(transform);

                    // The corners are shifted by the same amount, so SnappingRectangle is relative
                    // to the piece's own bounds.
                    corners[0] = new SKPoint(corners[0].X - movableFigureRect.Left, corners[0].Y - movableFigureRect.Top);
                    corners[1] = new SKPoint(corners[1].X - movableFigureRect.Left, corners[1].Y - movableFigureRect.Top);

                    // The picture is 4 pixels larger than the truncated bounds, leaving a 2-pixel
                    // margin on each side for the clip and the outline strokes.
                    SKBitmap cutPicture = new SKBitmap((int)movableFigureRect.Width + 4, (int)movableFigureRect.Height + 4, false);
                    using (SKCanvas cutSprite = new SKCanvas(cutPicture))
                    {
                        // Cleared so that pixels outside the clip stay fully transparent.
                        cutSprite.Clear(SKColors.Transparent);

                        // Dark strokes go at (3,3) and light strokes at a net (1,1). The outline
                        // is then filled gray at (3,3) before the picture is clipped over it. The
                        // edge paths stay moved, but they are not used after this block.
                        if (PuzzleSettings.DRAW_PIECE_OUTLINE)
                        {
                            //3D effect, border
                            transform = SKMatrix.CreateTranslation(3, 3);
                            fig1.Transform(transform);
                            fig2.Transform(transform);
                            fig3.Transform(transform);
                            fig4.Transform(transform);

                            cutSprite.DrawPath(fig1, penDarkenedBorder);
                            cutSprite.DrawPath(fig2, penDarkenedBorder);
                            cutSprite.DrawPath(fig3, penDarkenedBorder);
                            cutSprite.DrawPath(fig4, penDarkenedBorder);

                            transform = SKMatrix.CreateTranslation(-2, -2);
                            fig1.Transform(transform);
                            fig2.Transform(transform);
                            fig3.Transform(transform);
                            fig4.Transform(transform);

                            cutSprite.DrawPath(fig1, _penLightedBorder);
                            cutSprite.DrawPath(fig2, _penLightedBorder);
                            cutSprite.DrawPath(fig3, _penLightedBorder);
                            cutSprite.DrawPath(fig4, _penLightedBorder);

                            //erases gray spots where image is a light color
                            SKPath eraser = new SKPath(whole);
                            transform = SKMatrix.CreateTranslation(3, 3);
                            eraser.Transform(transform);
                            cutSprite.DrawPath(eraser, _penOutlineEraser);
                        }

                        // The clip uses a copy of the outline shifted by the 2-pixel margin, which
                        // leaves whole itself unshifted for the stored path and the contour.
                        SKPath clip = new SKPath(whole);
                        transform = SKMatrix.CreateTranslation(2, 2);
                        clip.Transform(transform);
                        cutSprite.ClipPath(clip, SKClipOperation.Intersect, true);

                        // The source rectangle is the unshifted bounds in source pixels. It maps
                        // one-to-one onto a same-sized area inside the margin.
                        cutSprite.DrawBitmap(sourcePicture,
                                             new SKRect(movableFigureRect.Left,
                                                        movableFigureRect.Top,
                                                        movableFigureRect.Left + movableFigureRect.Width,
                                                        movableFigureRect.Top + movableFigureRect.Height),
                                             new SKRect(2, 2, movableFigureRect.Width + 2, movableFigureRect.Height + 2),
                                             _penPieceImage);
                    }


                    // The contour is a copy of the outline made by CloneWithTransform with an
                    // identity point mapping, passed fFlatness*4 as its first argument.
                    float capacity = fFlatness * 4f;

                    SKPath contourFigure = whole.CloneWithTransform(capacity, pt => new SKPoint(pt.X, pt.Y));

                    // Keeps the largest number of corner points any piece has collected; the
                    // result is returned through countourPiecesCount.
                    countourPointsCount = pointsList.Count;
                    if (countourPointsCount > maxContourPointsCount)
                    {
                        maxContourPointsCount = countourPointsCount;
                    }

                    // MovableFigure holds the shifted corner points and MovableFigureAsPath a copy
                    // of the shifted outline. Picture stays with the piece until ExportCutsJson
                    // disposes it.
                    Import.Piece piece = new Import.Piece
                    {
                        MovableFigure = Clone(movableFigureVirtualCorners),
                        MovableFigureAsPath = new SKPath(whole),
                        Picture = cutPicture,
                        SnappingRectangle = corners.ToArray(),
                        ContourPoints = contourFigure.Points,
                    };


                    pieces.Add(piece);
                    
                    pieceIdx++;
                }
            }

            countourPiecesCount = maxContourPointsCount;
        }

        /// <summary>
        /// Shifts every point in place. Each point is read, offset and written back, because
        /// SKPoint is a struct and the list indexer returns a copy.
        /// </summary>
        private static void Translate(List<SKPoint> points, float x, float y)
        {
            for (int i = 0; i < points.Count; i++)
            {
                SKPoint p = points[i];
                SKPoint p1 = new SKPoint(p.X + x, p.Y + y);
                points[i] = p1;
            }
        }

        private static SKRect GetBounds(List<SKPoint> points)
        {
            float minx = float.MaxValue;
            float maxx = float.MinValue;
            float miny = float.MaxValue;
            float maxy = float.MinValue;
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].X < minx)
                {
                    minx = points[i].X;
                }
                if (points[i].Y < miny)
                {
                    miny = points[i].Y;
                }
                if (points[i].X > maxx)
                {
                    maxx = points[i].X;
                }
                if (points[i].Y > maxy)
                {
                    maxy = points[i].Y;
                }
            }
            return new SKRect(minx, miny, maxx, maxy);
        }

        /// <summary>
        /// SKPath.Bounds spans all the path's points, Bezier control points included, so it can be
        /// larger than the drawn outline.
        /// </summary>
        private static SKRect GetBounds(SKPath path)
        {
            return path.Bounds;
        }


        /// <summary>
        /// Throws on a null picture or on a non-positive row or column count. The other parameters
        /// are not checked here.
        /// </summary>
        private static void ValidateInput(SKBitmap sourcePicture, int nRows, int nColumns, float fFlatness, int imageWidth, int imageHeight)
        {
            if (sourcePicture == null)
            {
                throw new Exception("Please provide source picture.");
            }

            if (nRows <= 0 || nColumns <= 0)
            {
                throw new Exception("Invalid rows/columns number!");
            }
        }

        /// <summary>
        /// Divides the target size with integer division and rejects cells below the PuzzleSettings
        /// minimums. For example, 1000 pixels over 7 columns gives 142; the last column keeps that
        /// width, so the final 6 pixels lie outside every cell.
        /// </summary>
        public static void CalculatePieceSizes(SKBitmap sourcePicture,
                                                int nRows,
                                                int nColumns,
                                                float fFlatness,
                                                int imageWidth,
                                                int imageHeight, 
                                                out int pieceWidth,
                                                out int pieceHeight,
                                                out int lastColPieceWidth,
                                                out int lastRowPieceHeight)
        {
            pieceWidth = imageWidth / nColumns;
            pieceHeight = imageHeight / nRows;

            if (pieceWidth < PuzzleSettings.MIN_PIECE_WIDTH || pieceHeight < PuzzleSettings.MIN_PIECE_HEIGHT)
            {
                throw new Exception("source picture is too small!");
            }

            lastColPieceWidth = pieceWidth;
            lastRowPieceHeight = pieceHeight;
        }
    }
}
