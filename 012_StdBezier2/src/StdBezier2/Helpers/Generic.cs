/*
 * Builds the in-memory cut description from imported data and writes it as indented JSON plus a
 * GZip copy. It also runs the external cwebp and ImageMagick tools for image conversion and moves
 * piece coordinates between two frames. Piece points are stored relative to each piece's export
 * offset. ExportCutsData shifts them to absolute positions just for serialization and shifts them
 * back afterwards, so the shift and unshift calls must stay paired.
 */
using Newtonsoft.Json;
using StdBezier2.AdvPuzzle;
using StdBezier2.Helpers.Path;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace StdBezier2.Helpers
{
    public static class Generic
    {
        /// <summary>
        /// Copies grid and texture data from the import and converts each piece's point arrays.
        /// Snap sizes come from the given image size and grid, not from the import: 1728 wide over
        /// 12 columns gives SnapWidth 144. A zero nColumns or nRows throws DivideByZeroException.
        /// </summary>
        public static JsPuzzleCut LoadFromData(Import.Root import, int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder, bool saveShared = false)
        {
            JsPuzzleCut jsPuzzleCut = new()
            {
                Columns = import.Columns,
                CutsTexture = import.CutsTexture,
                OriginalTextureHeight = import.OriginalTextureHeight,
                OriginalTextureWidth = import.OriginalTextureWidth,
                Rows = import.Rows,
                SnapWidth = nImageWidth / nColumns,
                SnapHeight = nImageHeight / nRows,
                ShadowsTexture = import.ShadowsTexture
            };
            List<JsPiece> pieces = new();

            for (int x = 0; x < import.Pieces.Length; x++)
            {
                JsPiece piece = new()
                {
                    ExportOffsetX = import.Pieces[x].ExportPositionX,
                    ExportOffsetY = import.Pieces[x].ExportPositionY,
                    IndexNo = import.Pieces[x].IndexNo,
                    SnappingRectangle = ToSystemDrawingPointFs(import.Pieces[x].SnappingRectangle),
                    ContourPoints = ToSystemDrawingPointFs(import.Pieces[x].ContourPoints),
                    DrawableArea = import.Pieces[x].DrawableArea,

                };
                pieces.Add(piece);
                AutoGenerate_DrawingRectangles(piece);
            }
            jsPuzzleCut.Pieces = pieces.ToArray();

            // Writing the JSON and GZip files is opt-in; with the default false the method only
            // builds and returns the object.
            if(saveShared)            
                ExportCutsData(jsPuzzleCut, nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);

            return jsPuzzleCut;
        }

        /// <summary>
        /// Copies X and Y point by point; an empty input gives an empty output.
        /// </summary>
        private static PointF[] ToSystemDrawingPointFs(SkiaSharp.SKPoint[] src)
        {
            var result = new PointF[src.Length];
            for (int x = 0; x < result.Length; x++)
                result[x] = new PointF(src[x].X, src[x].Y);
            return result;
        }

        /// <summary>
        /// Builds a two-point DrawingRectangle from DrawableArea expressed relative to the export
        /// offset. Area (110,60,40,30) with offset (100,50) gives (10,10) and (50,40).
        /// </summary>
        private static void AutoGenerate_DrawingRectangles(JsPiece piece)
        {
            PointF p1 = new(piece.DrawableArea.X - piece.ExportOffsetX, piece.DrawableArea.Y - piece.ExportOffsetY);
            PointF p2 = new(piece.DrawableArea.X - piece.ExportOffsetX + piece.DrawableArea.Width, piece.DrawableArea.Y - piece.ExportOffsetY + piece.DrawableArea.Height);
            float distSqr1 = (p1.X * p1.X) + (p1.Y * p1.Y);
            float distSqr2 = (p2.X * p2.X) + (p2.Y * p2.Y);
            // Orders the corners so the one nearer the origin by squared distance comes first;
            // this swaps them only when DrawableArea has a negative width or height that flips the
            // corners.
            if (distSqr1 > distSqr2)
            {
                //switch
                PointF tmp = p1;
                p1 = p2;
                p2 = tmp;
            }
            piece.DrawingRectangle = new PointF[] { p1, p2 };
        }

        /// <summary>
        /// Writes the cut data to the Main accessor's data file and then gzips it into the Z file.
        /// Between those steps, the piece coordinates are temporarily absolute.
        /// </summary>
        public static void ExportCutsData(JsPuzzleCut puzzleCut, int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            JsonSerializerSettings serializerConfig = new()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.Indented
            };
            // Converts the relative points to absolute ones for the serialized form; nulls are
            // omitted from the JSON.
            ShiftByExportOffet(puzzleCut);
            string json = JsonConvert.SerializeObject(puzzleCut, serializerConfig);
            string fileName = Path.Accessor.Main.DestinationFile__CutsDataFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);

            File.WriteAllText(fileName, json);

            string fileNameZ = Accessor.Main.DestinationFile__CutsDataZFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            ZipFile(fileName, fileNameZ);
            // Restores the relative coordinates, so the caller's object is the same after the call
            // as before it.
            UnshiftByExportOffet(puzzleCut);
        }

        /// <summary>
        /// Writes a GZip-compressed copy of textFile. CompressionLevel.Optimal favours size over
        /// speed.
        /// </summary>
        private static void ZipFile(string textFile, string zipFile)
        {
            using (FileStream sourceFile = new(textFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // FileMode.CreateNew throws when the file already exists, so an earlier output is
                // removed first.
                if (File.Exists(zipFile))
                    File.Delete(zipFile);
                using (FileStream destFile = new(zipFile, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                    using (GZipStream compression = new(destFile, CompressionLevel.Optimal))
                    {
                        sourceFile.CopyTo(compression);
                        destFile.Flush();
                        sourceFile.Close();
                        compression.Close();
                        destFile.Close();
                    }
            }
        }

        public static void ImageToWebp(string sourceName, string destinationName)
        {
            DoImageToWebp(sourceName, destinationName);
        }

        /// <summary>
        /// Puts the JPEG beside destinationName with its extension replaced: "dir/a.webp" becomes
        /// "dir/a.jpg".
        /// </summary>
        public static void ImageToJpg(string sourceName, string destinationName)
        {
            string fileName = System.IO.Path.GetFileNameWithoutExtension(destinationName);
            string newFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(destinationName), fileName + ".jpg");
            DoImageToJpg(sourceName, newFileName);
        }

        private static void DoImageToJpg(string sourceName, string destinationName)
        {
            // The tool is looked up in an ImageMagick folder next to the entry assembly, not on
            // the system path.
            var local = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "ImageMagick");
            using (Process magick = new())
            {
                magick.StartInfo.FileName = '"' + local + @"\magick.exe" + '"';
                // Flattens transparency onto a DimGray background, drops alpha, and encodes at
                // quality 75 with 4:2:2 chroma subsampling; the padded areas of a transparent
                // image therefore come out gray.
                magick.StartInfo.Arguments = string.Format("convert \"{0}\" -quiet -background {1} -flatten -alpha off -quality {2} -sampling-factor {3} \"{4}\"", sourceName, Color.DimGray.Name, 75, "4:2:2", destinationName);
                magick.StartInfo.UseShellExecute = false;
                magick.StartInfo.RedirectStandardOutput = true;
                magick.Start();
                // Blocks until the tool finishes, which lets the caller overwrite or delete the
                // input file right after this returns.
                magick.WaitForExit();
            }
        }

        private static void DoImageToWebp(string sourceName, string destinationName)
        {
            var local = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "webp");
            using (Process cwebp = new())
            {
                cwebp.StartInfo.FileName = '"' + local + @"\cwebp.exe" + '"';
                // Encodes at quality 75 to the named output; WaitForExit below makes the call
                // synchronous.
                cwebp.StartInfo.Arguments = string.Format("-q {0} \"{1}\" -o \"{2}\"", 75, sourceName, destinationName);
                cwebp.StartInfo.UseShellExecute = false;
                cwebp.StartInfo.RedirectStandardOutput = true;
                cwebp.Start();
                cwebp.WaitForExit();
            }
        }

        /// <summary>
        /// Adds each piece's export offset to the first two points of SnappingRectangle and
        /// DrawingRectangle and to every contour point. A non-empty rectangle array needs at least
        /// two entries.
        /// </summary>
        public static void ShiftByExportOffet(JsPuzzleCut puzzleCut)
        {
            foreach (JsPiece piece in puzzleCut.Pieces)
            {
                if (piece.SnappingRectangle.Length > 0)
                {
                    piece.SnappingRectangle[0].X = piece.SnappingRectangle[0].X + piece.ExportOffsetX;
                    piece.SnappingRectangle[0].Y = piece.SnappingRectangle[0].Y + piece.ExportOffsetY;
                    piece.SnappingRectangle[1].X = piece.SnappingRectangle[1].X + piece.ExportOffsetX;
                    piece.SnappingRectangle[1].Y = piece.SnappingRectangle[1].Y + piece.ExportOffsetY;
                }
                if (piece.DrawingRectangle.Length > 0)
                {
                    piece.DrawingRectangle[0].X = piece.DrawingRectangle[0].X + piece.ExportOffsetX;
                    piece.DrawingRectangle[0].Y = piece.DrawingRectangle[0].Y + piece.ExportOffsetY;
                    piece.DrawingRectangle[1].X = piece.DrawingRectangle[1].X + piece.ExportOffsetX;
                    piece.DrawingRectangle[1].Y = piece.DrawingRectangle[1].Y + piece.ExportOffsetY;
                }
                if (piece.ContourPoints.Length > 0)
                {
                    for (int x = 0; x < piece.ContourPoints.Length; x++)
                    {
                        // PointF is a struct, but an array element is modified in place through
                        // its index, so these updates persist.
                        piece.ContourPoints[x].X += piece.ExportOffsetX;
                        piece.ContourPoints[x].Y += piece.ExportOffsetY;
                    }
                }
            }
        }

        /// <summary>
        /// Exact inverse of ShiftByExportOffet; applying it after a shift returns every point to
        /// its relative value.
        /// </summary>
        public static void UnshiftByExportOffet(JsPuzzleCut puzzleCut)
        {
            foreach (JsPiece piece in puzzleCut.Pieces)
            {
                if (piece.SnappingRectangle.Length > 0)
                {
                    piece.SnappingRectangle[0].X = piece.SnappingRectangle[0].X - piece.ExportOffsetX;
                    piece.SnappingRectangle[0].Y = piece.SnappingRectangle[0].Y - piece.ExportOffsetY;
                    piece.SnappingRectangle[1].X = piece.SnappingRectangle[1].X - piece.ExportOffsetX;
                    piece.SnappingRectangle[1].Y = piece.SnappingRectangle[1].Y - piece.ExportOffsetY;
                }
                if (piece.DrawingRectangle.Length > 0)
                {
                    piece.DrawingRectangle[0].X = piece.DrawingRectangle[0].X - piece.ExportOffsetX;
                    piece.DrawingRectangle[0].Y = piece.DrawingRectangle[0].Y - piece.ExportOffsetY;
                    piece.DrawingRectangle[1].X = piece.DrawingRectangle[1].X - piece.ExportOffsetX;
                    piece.DrawingRectangle[1].Y = piece.DrawingRectangle[1].Y - piece.ExportOffsetY;
                }
                for (int x = 0; x < piece.ContourPoints.Length; x++)
                {
                    piece.ContourPoints[x].X -= piece.ExportOffsetX;
                    piece.ContourPoints[x].Y -= piece.ExportOffsetY;
                }
            }
        }

        /// <summary>
        /// Each component is truncated toward zero: (1.9, -1.9, 3.5, 2.2) becomes (1, -1, 3, 2).
        /// </summary>
        public static Rectangle ToRectangle(RectangleF rectangle)
        {
            return new Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
        }
    }
}
