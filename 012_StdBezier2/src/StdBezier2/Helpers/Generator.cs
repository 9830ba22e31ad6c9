/*
 * Produces and manages the image files for one puzzle image in a working folder. It writes PNG
 * copies of the source, a solved image fitted inside 1728x1016 and five button images fitted and
 * centered in fixed boxes. When asked, each is also converted to WebP and JPEG by external tools
 * through Generic. EmulatePregenerateSolved computes the solved size with the same arithmetic as
 * ScaleImage, which gives the width and height GenerateScaledImages can take for its solved image.
 * File names come from the Path.Accessor helpers keyed by the base name; DeteleScaledImages and
 * DeleteFiles remove them, and CheckHasScaledImages and CheckHasFiles return a number telling how
 * far through a fixed list of expected files the folder goes before the first missing one.
 */
using SkiaSharp;
using System;
using System.Drawing;
using System.IO;
using StdBezier2.AdvPuzzle;
using StdBezier2.Helpers.Path;

namespace StdBezier2.Helpers
{
    public static class Generator
    {
        #region Constants
        /// <summary>
        /// Bounds for the solved image. ScaleImage keeps the aspect ratio, so one side lands on its
        /// bound, less any truncation: a 3000x2000 source gives ratios 0.576 and 0.508, the smaller
        /// wins, and the result is 1524x1016.
        /// </summary>
        private const int IMAGE__SOLVED__MAX_WIDTH = 1728;
        private const int IMAGE__SOLVED__MAX_HEIGHT = 1016;

        /// <summary>
        /// Button boxes, each close to 16:9. An image is first fitted inside a box by ScaleImage
        /// and then centered on a transparent canvas of exactly that size by CanvasImage.
        /// </summary>
        public const int IMAGE__BUTTON_S__WIDTH = 288;
        public const int IMAGE__BUTTON_S__HEIGHT = 162;

        public const int IMAGE__BUTTON__WIDTH = 346;
        public const int IMAGE__BUTTON__HEIGHT = 194;

        public const int IMAGE__BUTTON_L__WIDTH = 518;
        public const int IMAGE__BUTTON_L__HEIGHT = 291;

        public const int IMAGE__BUTTON_XL__WIDTH = 576;
        public const int IMAGE__BUTTON_XL__HEIGHT = 324;

        public const int IMAGE__BUTTON_XXL__WIDTH = 690;
        public const int IMAGE__BUTTON_XXL__HEIGHT = 388;
        #endregion
        #region Local data
        /// <summary>
        /// Shared by ScaleImage and CanvasImage, so any change here alters every image they draw.
        /// The high filter quality governs resampling whenever a bitmap is drawn into a rectangle
        /// of another size.
        /// </summary>
        private static readonly SKPaint _paint = new()
        {
            IsAntialias = true,
            Color = SKColors.Black,
            FilterQuality = SKFilterQuality.High
        };
        #endregion

        /// <summary>
        /// Reports the solved image size without writing any file, decoding the whole source only
        /// to read its dimensions. A 1000x500 source gives ratios 1.728 and 2.032, so the out
        /// values are 1728x864; small sources come out enlarged.
        /// </summary>
        public static string EmulatePregenerateSolved(string sourceFileName, string baseName, string workingFolder, out int nImageWidth, out int nImageHeight)
        {
            // Only the bare name from the accessor is returned; unlike in GenerateScaledImages, it
            // is not joined with workingFolder here.
            string fileNameSolved = Path.Accessor.Png.GetFileName_Solved(baseName);

            using (SKBitmap image = LoadImage(sourceFileName))
                EmulateScaleImage(image, IMAGE__SOLVED__MAX_WIDTH, IMAGE__SOLVED__MAX_HEIGHT, out nImageWidth, out nImageHeight);
            return fileNameSolved;
        }

        /// <summary>
        /// With generateScaled false, only the source PNG and the solved PNG are written. With
        /// true, it also writes WebP and JPEG versions of these and all five button sizes.
        /// imageWidth and imageHeight are bounds handed to ScaleImage, not a forced size, so the
        /// aspect ratio is kept.
        /// </summary>
        public static void GenerateScaledImages(string sourceFileName, string baseName, string workingFolder, bool generateScaled, int imageWidth, int imageHeight)
        {
            //Obtain source file names
            string fileNameSource = Path.Accessor.Png.GetFileName_Source(baseName);
            string fileNameSolved = Path.Accessor.Png.GetFileName_Solved(baseName);
            string fileNameButtonS = Path.Accessor.Png.GetFileName_Button_S(baseName);
            string fileNameButton = Path.Accessor.Png.GetFileName_Button(baseName);
            string fileNameButtonL = Path.Accessor.Png.GetFileName_Button_L(baseName);
            string fileNameButtonXL = Path.Accessor.Png.GetFileName_Button_XL(baseName);
            string fileNameButtonXXL = Path.Accessor.Png.GetFileName_Button_XXL(baseName);

            //Obtain webp file names
            string fileNameSourceWebp = Path.Accessor.Webp.GetFileName_Source(baseName);
            string fileNameSolvedWebp = Path.Accessor.Webp.GetFileName_Solved(baseName);
            string fileNameButtonSWebp = Path.Accessor.Webp.GetFileName_Button_S(baseName);
            string fileNameButtonWebp = Path.Accessor.Webp.GetFileName_Button(baseName);
            string fileNameButtonLWebp = Path.Accessor.Webp.GetFileName_Button_L(baseName);
            string fileNameButtonXLWebp = Path.Accessor.Webp.GetFileName_Button_XL(baseName);
            string fileNameButtonXXLWebp = Path.Accessor.Webp.GetFileName_Button_XXL(baseName);

            //Combine target paths
            fileNameSource = System.IO.Path.Combine(workingFolder, fileNameSource);
            fileNameSolved = System.IO.Path.Combine(workingFolder, fileNameSolved);
            fileNameButtonS = System.IO.Path.Combine(workingFolder, fileNameButtonS);
            fileNameButton = System.IO.Path.Combine(workingFolder, fileNameButton);
            fileNameButtonL = System.IO.Path.Combine(workingFolder, fileNameButtonL);
            fileNameButtonXL = System.IO.Path.Combine(workingFolder, fileNameButtonXL);
            fileNameButtonXXL = System.IO.Path.Combine(workingFolder, fileNameButtonXXL);
            fileNameSourceWebp = System.IO.Path.Combine(workingFolder, fileNameSourceWebp);
            fileNameSolvedWebp = System.IO.Path.Combine(workingFolder, fileNameSolvedWebp);
            fileNameButtonSWebp = System.IO.Path.Combine(workingFolder, fileNameButtonSWebp);
            fileNameButtonWebp = System.IO.Path.Combine(workingFolder, fileNameButtonWebp);
            fileNameButtonLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonLWebp);
            fileNameButtonXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXLWebp);
            fileNameButtonXXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXXLWebp);
            //Temp file name
            string fileNameTmp = System.IO.Path.Combine(workingFolder, Guid.NewGuid().ToString());

            //Source
            using (SKBitmap image = LoadImage(sourceFileName))
            {
                // The source is always re-encoded as PNG, whatever its input format, so the
                // external converters read a PNG.
                SaveImage(image, fileNameSource);
                if (generateScaled)
                    Generic.ImageToWebp(fileNameSource, fileNameSourceWebp);

                //Scaled
                using (SKBitmap scaled = ScaleImage(image, imageWidth, imageHeight))
                {
                    // Uses the caller's bounds, not the IMAGE__SOLVED constants, so the solved
                    // size here depends entirely on the arguments.
                    SaveImage(scaled, fileNameSolved);
                    if (generateScaled)
                    {
                        Generic.ImageToWebp(fileNameSolved, fileNameSolvedWebp);
                        SaveImage(scaled, fileNameTmp);
                        // ImageToJpg swaps the extension of the WebP name for .jpg, so the JPEG
                        // lands beside the WebP file under the same base name.
                        Generic.ImageToJpg(fileNameTmp, fileNameSolvedWebp);
                    }
                }

                //Button
                if (generateScaled)
                {
                    // Fit first, then pad. A 1600x800 source gives min(346/1600, 194/800) =
                    // 0.21625, which makes a 346x173 bitmap; CanvasImage then places it at y =
                    // (194-173)/2 = 10.
                    using (SKBitmap scaled = ScaleImage(image, IMAGE__BUTTON__WIDTH, IMAGE__BUTTON__HEIGHT))
                    {
                        using (SKBitmap canvas = CanvasImage(scaled, IMAGE__BUTTON__WIDTH, IMAGE__BUTTON__HEIGHT))
                        {
                            // The PNG and the WebP get the padded, exact-size canvas.
                            SaveImage(canvas, fileNameButton);
                            Generic.ImageToWebp(fileNameButton, fileNameButtonWebp);
                        }
                        // The JPEG is made from the unpadded scaled bitmap, so it can be smaller
                        // than the box on one side.
                        SaveImage(scaled, fileNameTmp);
                        Generic.ImageToJpg(fileNameTmp, fileNameButtonWebp);
                    }
                }

                //Button large
                if (generateScaled)
                {
                    using (SKBitmap scaled = ScaleImage(image, IMAGE__BUTTON_L__WIDTH, IMAGE__BUTTON_L__HEIGHT))
                    {
                        using (SKBitmap canvas = CanvasImage(scaled, IMAGE__BUTTON_L__WIDTH, IMAGE__BUTTON_L__HEIGHT))
                        {
                            SaveImage(canvas, fileNameButtonL);
                            Generic.ImageToWebp(fileNameButtonL, fileNameButtonLWebp);
                        }
                        SaveImage(scaled, fileNameTmp);
                        Generic.ImageToJpg(fileNameTmp, fileNameButtonLWebp);
                    }
                }

                //Button extra large
                if (generateScaled)
                {
                    using (SKBitmap scaled = ScaleImage(image, IMAGE__BUTTON_XL__WIDTH, IMAGE__BUTTON_XL__HEIGHT))
                    {
                        using (SKBitmap canvas = CanvasImage(scaled, IMAGE__BUTTON_XL__WIDTH, IMAGE__BUTTON_XL__HEIGHT))
                        {
                            SaveImage(canvas, fileNameButtonXL);
                            Generic.ImageToWebp(fileNameButtonXL, fileNameButtonXLWebp);
                        }
                        SaveImage(scaled, fileNameTmp);
                        Generic.ImageToJpg(fileNameTmp, fileNameButtonXLWebp);
                    }
                }

                //Button extra, extra large
                if (generateScaled)
                {
                    using (SKBitmap scaled = ScaleImage(image, IMAGE__BUTTON_XXL__WIDTH, IMAGE__BUTTON_XXL__HEIGHT))
                    {
                        using (SKBitmap canvas = CanvasImage(scaled, IMAGE__BUTTON_XXL__WIDTH, IMAGE__BUTTON_XXL__HEIGHT))
                        {
                            SaveImage(canvas, fileNameButtonXXL);
                            Generic.ImageToWebp(fileNameButtonXXL, fileNameButtonXXLWebp);
                            // Here the temp file is written while the canvas is still open. The
                            // output matches the other blocks because only the scaled bitmap is
                            // saved.
                            SaveImage(scaled, fileNameTmp);
                            Generic.ImageToJpg(fileNameTmp, fileNameButtonXXLWebp);
                        }
                    }
                }

                //Button small
                if (generateScaled)
                {
                    // The small button is produced last even though its size is declared first.
                    // Each block reads only the decoded source, so the order of blocks does not
                    // change any output.
                    using (SKBitmap scaled = ScaleImage(image, IMAGE__BUTTON_S__WIDTH, IMAGE__BUTTON_S__HEIGHT))
                    {
                        using (SKBitmap canvas = CanvasImage(scaled, IMAGE__BUTTON_S__WIDTH, IMAGE__BUTTON_S__HEIGHT))
                        {
                            SaveImage(canvas, fileNameButtonS);
                            Generic.ImageToWebp(fileNameButtonS, fileNameButtonSWebp);
                        }
                        SaveImage(scaled, fileNameTmp);
                        Generic.ImageToJpg(fileNameTmp, fileNameButtonSWebp);
                    }
                }
                // Deleted only after every conversion, because each converter call waits for its
                // process to exit before returning. When generateScaled is false the temp file was
                // never created, and File.Delete does not throw for a missing file.
                File.Delete(fileNameTmp);
            }
        }

        /// <summary>
        /// Removes every per-image file derived from baseName, including the original and cropped
        /// sources that GenerateScaledImages does not write. Absent files are skipped by
        /// File.Delete without error, but a missing workingFolder raises an exception.
        /// </summary>
        public static void DeteleScaledImages(string baseName, string workingFolder)
        {
            //Obtain source file names
            string fileNameOriginalSource = Path.Accessor.Png.GetFileName_OriginalSource(baseName);
            string fileNameCroppedSource = Path.Accessor.Png.GetFileName_CroppedSource(baseName);
            string fileNameSource = Path.Accessor.Png.GetFileName_Source(baseName);
            string fileNameSolved = Path.Accessor.Png.GetFileName_Solved(baseName);
            string fileNameButtonS = Path.Accessor.Png.GetFileName_Button_S(baseName);
            string fileNameButton = Path.Accessor.Png.GetFileName_Button(baseName);
            string fileNameButtonL = Path.Accessor.Png.GetFileName_Button_L(baseName);
            string fileNameButtonXL = Path.Accessor.Png.GetFileName_Button_XL(baseName);
            string fileNameButtonXXL = Path.Accessor.Png.GetFileName_Button_XXL(baseName);

            //Obtain webp file names
            string fileNameSourceWebp = Path.Accessor.Webp.GetFileName_Source(baseName);
            string fileNameSolvedWebp = Path.Accessor.Webp.GetFileName_Solved(baseName);
            string fileNameButtonSWebp = Path.Accessor.Webp.GetFileName_Button_S(baseName);
            string fileNameButtonWebp = Path.Accessor.Webp.GetFileName_Button(baseName);
            string fileNameButtonLWebp = Path.Accessor.Webp.GetFileName_Button_L(baseName);
            string fileNameButtonXLWebp = Path.Accessor.Webp.GetFileName_Button_XL(baseName);
            string fileNameButtonXXLWebp = Path.Accessor.Webp.GetFileName_Button_XXL(baseName);

            //Combine target paths
            fileNameOriginalSource = System.IO.Path.Combine(workingFolder, fileNameOriginalSource);
            fileNameCroppedSource = System.IO.Path.Combine(workingFolder, fileNameCroppedSource);
            fileNameSource = System.IO.Path.Combine(workingFolder, fileNameSource);
            fileNameSolved = System.IO.Path.Combine(workingFolder, fileNameSolved);
            fileNameButtonS = System.IO.Path.Combine(workingFolder, fileNameButtonS);
            fileNameButton = System.IO.Path.Combine(workingFolder, fileNameButton);
            fileNameButtonL = System.IO.Path.Combine(workingFolder, fileNameButtonL);
            fileNameButtonXL = System.IO.Path.Combine(workingFolder, fileNameButtonXL);
            fileNameButtonXXL = System.IO.Path.Combine(workingFolder, fileNameButtonXXL);
            fileNameSourceWebp = System.IO.Path.Combine(workingFolder, fileNameSourceWebp);
            fileNameSolvedWebp = System.IO.Path.Combine(workingFolder, fileNameSolvedWebp);
            fileNameButtonSWebp = System.IO.Path.Combine(workingFolder, fileNameButtonSWebp);
            fileNameButtonWebp = System.IO.Path.Combine(workingFolder, fileNameButtonWebp);
            fileNameButtonLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonLWebp);
            fileNameButtonXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXLWebp);
            fileNameButtonXXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXXLWebp);

            //Delete files
            File.Delete(fileNameOriginalSource);
            File.Delete(fileNameCroppedSource);
            File.Delete(fileNameSource);
            File.Delete(fileNameSolved);
            File.Delete(fileNameButtonS);
            File.Delete(fileNameButton);
            File.Delete(fileNameButtonL);
            File.Delete(fileNameButtonXL);
            File.Delete(fileNameButtonXXL);
            File.Delete(fileNameSourceWebp);
            File.Delete(fileNameSolvedWebp);
            File.Delete(fileNameButtonSWebp);
            File.Delete(fileNameButtonWebp);
            File.Delete(fileNameButtonLWebp);
            File.Delete(fileNameButtonXLWebp);
            File.Delete(fileNameButtonXXLWebp);
        }

        /// <summary>
        /// Returns the position of the first missing file in a fixed order, from 0 for the original
        /// source through 15. It returns 16 only when every checked file exists, and CheckHasFiles
        /// relies on that value.
        /// </summary>
        public static int CheckHasScaledImages(string baseName, string workingFolder)
        {
            //Obtain source file names
            string fileNameOriginalSource = Path.Accessor.Png.GetFileName_OriginalSource(baseName);
            string fileNameCroppedSource = Path.Accessor.Png.GetFileName_CroppedSource(baseName);
            string fileNameSource = Path.Accessor.Png.GetFileName_Source(baseName);
            string fileNameSolved = Path.Accessor.Png.GetFileName_Solved(baseName);
            string fileNameButtonS = Path.Accessor.Png.GetFileName_Button_S(baseName);
            string fileNameButton = Path.Accessor.Png.GetFileName_Button(baseName);
            string fileNameButtonL = Path.Accessor.Png.GetFileName_Button_L(baseName);
            string fileNameButtonXL = Path.Accessor.Png.GetFileName_Button_XL(baseName);
            string fileNameButtonXXL = Path.Accessor.Png.GetFileName_Button_XXL(baseName);

            //Obtain png file names again
            string fileNameSourceWebp = Path.Accessor.Png.GetFileName_Source(baseName);
            string fileNameSolvedWebp = Path.Accessor.Png.GetFileName_Solved(baseName);
            string fileNameButtonSWebp = Path.Accessor.Png.GetFileName_Button_S(baseName);
            string fileNameButtonWebp = Path.Accessor.Png.GetFileName_Button(baseName);
            string fileNameButtonLWebp = Path.Accessor.Png.GetFileName_Button_L(baseName);
            string fileNameButtonXLWebp = Path.Accessor.Png.GetFileName_Button_XL(baseName);
            string fileNameButtonXXLWebp = Path.Accessor.Png.GetFileName_Button_XXL(baseName);

            //Combine target paths
            fileNameOriginalSource = System.IO.Path.Combine(workingFolder, fileNameOriginalSource);
            fileNameCroppedSource = System.IO.Path.Combine(workingFolder, fileNameCroppedSource);
            fileNameSource = System.IO.Path.Combine(workingFolder, fileNameSource);
            fileNameSolved = System.IO.Path.Combine(workingFolder, fileNameSolved);
            fileNameButtonS = System.IO.Path.Combine(workingFolder, fileNameButtonS);
            fileNameButton = System.IO.Path.Combine(workingFolder, fileNameButton);
            fileNameButtonL = System.IO.Path.Combine(workingFolder, fileNameButtonL);
            fileNameButtonXL = System.IO.Path.Combine(workingFolder, fileNameButtonXL);
            fileNameButtonXXL = System.IO.Path.Combine(workingFolder, fileNameButtonXXL);
            fileNameSourceWebp = System.IO.Path.Combine(workingFolder, fileNameSourceWebp);
            fileNameSolvedWebp = System.IO.Path.Combine(workingFolder, fileNameSolvedWebp);
            fileNameButtonSWebp = System.IO.Path.Combine(workingFolder, fileNameButtonSWebp);
            fileNameButtonWebp = System.IO.Path.Combine(workingFolder, fileNameButtonWebp);
            fileNameButtonLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonLWebp);
            fileNameButtonXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXLWebp);
            fileNameButtonXXLWebp = System.IO.Path.Combine(workingFolder, fileNameButtonXXLWebp);

            //Check files exists
            if (!File.Exists(fileNameOriginalSource)) return 0;
            if (!File.Exists(fileNameCroppedSource)) return 1;
            if (!File.Exists(fileNameSource)) return 2;
            if (!File.Exists(fileNameSourceWebp)) return 3;
            if (!File.Exists(fileNameSolved)) return 4;
            if (!File.Exists(fileNameSolvedWebp)) return 5;
            if (!File.Exists(fileNameButtonS)) return 6;
            if (!File.Exists(fileNameButtonSWebp)) return 7;
            if (!File.Exists(fileNameButton)) return 8;
            if (!File.Exists(fileNameButtonWebp)) return 9;
            if (!File.Exists(fileNameButtonL)) return 10;
            if (!File.Exists(fileNameButtonLWebp)) return 11;
            if (!File.Exists(fileNameButtonXL)) return 12;
            if (!File.Exists(fileNameButtonXLWebp)) return 13;
            if (!File.Exists(fileNameButtonXXL)) return 14;
            if (!File.Exists(fileNameButtonXXLWebp)) return 15;
            return 16;
        }

        /// <summary>
        /// Deletes the scaled images first and then the cut, data and shadow files whose names
        /// depend on the grid size, flatness and image size. Callers must pass the same values used
        /// when those files were made, or different names are computed.
        /// </summary>
        public static void DeleteFiles(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            //delete scaled images
            DeteleScaledImages(sBaseName, sWorkingFolder);

            //Obtain destination file name
            string fileNameCutsTexturesFile = Path.Accessor.Png.DestinationFile__CutsTexturesFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameCutsTexturesFileWebp = Path.Accessor.Webp.DestinationFile__CutsTexturesFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameCutsDataFile = Path.Accessor.Png.DestinationFile__CutsDataFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameCutsDataZFile = Path.Accessor.Png.DestinationFile__CutsDataZFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameShadowsFile = Path.Accessor.Png.DestinationFile__ShadowsFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameShadowsFileWebp = Path.Accessor.Webp.DestinationFile__ShadowsFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            //Delete files
            File.Delete(fileNameCutsTexturesFile);
            File.Delete(fileNameCutsTexturesFileWebp);
            File.Delete(fileNameCutsDataFile);
            File.Delete(fileNameCutsDataZFile);
            File.Delete(fileNameShadowsFile);
            File.Delete(fileNameShadowsFileWebp);
        }

        /// <summary>
        /// Returns the code from CheckHasScaledImages when it is below 16. Otherwise it returns 16,
        /// 18 or 20 for the first missing textures, data or shadows file, and 22 when all are
        /// present.
        /// </summary>
        public static int CheckHasFiles(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            //check scale files
            int nResult = CheckHasScaledImages(sBaseName,sWorkingFolder);
            if (nResult != 16)
                return nResult;
            //Obtain destination file name
            string fileNameCutsTexturesFile = Path.Accessor.Png.DestinationFile__CutsTexturesFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameCutsDataFile = Path.Accessor.Png.DestinationFile__CutsDataFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);
            string fileNameShadowsFile = Path.Accessor.Png.DestinationFile__ShadowsFile(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder);

            //Check files exists
            if (!File.Exists(fileNameCutsTexturesFile)) return 16;
            if (!File.Exists(fileNameCutsDataFile)) return 18;
            if (!File.Exists(fileNameShadowsFile)) return 20;
            return 22;
        }

        /// <summary>
        /// Fits the image inside maxWidth x maxHeight using the smaller of the two ratios and
        /// truncates the result to int. A ratio above 1 enlarges the image. Example: 1920x1080 into
        /// 518x291 gives ratios 0.2698 and 0.2694, which makes 517x290.
        /// </summary>
        public static SKBitmap ScaleImage(SKBitmap image, int maxWidth, int maxHeight)
        {
            double ratioX = (double)maxWidth / image.Width;
            double ratioY = (double)maxHeight / image.Height;
            double ratio = Math.Min(ratioX, ratioY);

            int newWidth = (int)(image.Width * ratio);
            int newHeight = (int)(image.Height * ratio);

            // Clear fills the new bitmap with transparent pixels before drawing, so it does not
            // start with leftover contents.
            SKBitmap scaled = new(newWidth, newHeight);
            SKRect rect = new(0, 0, newWidth, newHeight);

            using (SKCanvas canvas = new(scaled))
            {
                canvas.Clear();
                // The whole source is stretched into rect. Both sides use the same ratio, so the
                // shape is kept apart from rounding.
                canvas.DrawBitmap(image, rect, _paint);
            }
            return scaled;
        }

        /// <summary>
        /// Must stay in step with ScaleImage, since its out values are used as the real solved
        /// size; any change to one calculation needs the same change in the other.
        /// </summary>
        public static void EmulateScaleImage(SKBitmap image, int maxWidth, int maxHeight, out int nImageWidth, out int nImageHeight)
        {
            double ratioX = (double)maxWidth / image.Width;
            double ratioY = (double)maxHeight / image.Height;
            double ratio = Math.Min(ratioX, ratioY);

            nImageWidth = (int)(image.Width * ratio);
            nImageHeight = (int)(image.Height * ratio);
        }

        /// <summary>
        /// Centers an already fitted bitmap on a transparent maxWidth x maxHeight canvas. If the
        /// image were larger than the box, x or y would go negative and the overflow would be cut
        /// off; ScaleImage with the same bounds keeps it inside.
        /// </summary>
        public static SKBitmap CanvasImage(SKBitmap image, int maxWidth, int maxHeight)
        {
            // Integer division leaves any odd spare pixel on the right or bottom: a 345-wide image
            // in a 346 box gets x = 0.
            int x = (maxWidth - image.Width) / 2;
            int y = (maxHeight - image.Height) / 2;

            SKRect rectangle = new(x, y, x + image.Width, y + image.Height);
            // The source rectangle is the whole image and the destination is the same size, offset
            // by x and y, so there is no scaling here, only placement.
            SKRect rect = new(0, 0, image.Width, image.Height);

            SKBitmap canvased = new(maxWidth, maxHeight);

            using (SKCanvas canvas = new(canvased))
            {
                canvas.Clear();
                canvas.DrawBitmap(image, rect, rectangle, _paint);
            }
            return canvased;
        }

        /// <summary>
        /// Encodes to PNG in memory and then copies the bytes to disk. FileMode.Create replaces any
        /// existing file, which lets the temp file be reused.
        /// </summary>
        public static void SaveImage(SKBitmap image, string fileName)
        {
            using (Stream stream = new MemoryStream())
            {
                image.Encode(stream, SKEncodedImageFormat.Png, 100);
                stream.Position = 0;
                using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    stream.CopyTo(fileStream);
                stream.Position = 0;
            }
        }

        /// <summary>
        /// Decodes from a file path; callers use the result directly in a using block and read its
        /// size.
        /// </summary>
        public static SKBitmap LoadImage(string fileName)
        {
            return SKBitmap.Decode(fileName);
        }
    }
}
