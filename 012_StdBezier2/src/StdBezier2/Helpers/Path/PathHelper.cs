/*
 * Builds file names for the images and data derived from one picture by appending a suffix and
 * this instance's image extension to a base name. Names tied to a cut also embed the row and
 * column counts, image size and flatness, so each cut setting gets its own files, and the
 * DestinationFile methods join the name onto a working folder.
 */
using System.Globalization;

namespace StdBezier2.Helpers.Path
{
    /// <summary>
    /// Names the files made from one picture: the scaled images by their base name, the cuts, the cuts data
    /// and the shadows by the cut's settings too. The images take this helper's extension.
    /// </summary>
    public class PathHelper
    {
        /// <summary>
        /// The shared instance names images with the .png extension.
        /// </summary>
        public static PathHelper Instance { get; } = new PathHelper(".png");

        private readonly string _imageExtension;

        public PathHelper(string imageExtension)
        {
            _imageExtension = imageExtension;
        }

        /// <summary>
        /// A base name "cat" gives "cat_source.png" on the .png helper and "cat_source.webp" on the
        /// .webp one.
        /// </summary>
        public string GetFileName_Source(string baseName) => baseName + "_source" + _imageExtension;

        public string GetFileName_Solved(string baseName) => baseName + "_solved" + _imageExtension;

        public string GetFileName_OriginalSource(string baseName) => baseName + "_original" + _imageExtension;

        public string GetFileName_CroppedSource(string baseName) => baseName + "_cropped" + _imageExtension;

        public string GetFileName_Button_S(string baseName) => baseName + "_button_s" + _imageExtension;

        public string GetFileName_Button(string baseName) => baseName + "_button" + _imageExtension;

        public string GetFileName_Button_L(string baseName) => baseName + "_button_l" + _imageExtension;

        public string GetFileName_Button_XL(string baseName) => baseName + "_button_xl" + _imageExtension;

        public string GetFileName_Button_XXL(string baseName) => baseName + "_button_xxl" + _imageExtension;

        public string GenerateShadowsFileName(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return CutName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName) + "_shadows" + _imageExtension;
        }

        /// <summary>
        /// Same name as the shadows file name, rooted in the working folder through Path.Combine.
        /// </summary>
        public string DestinationFile__ShadowsFile(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return System.IO.Path.Combine(sWorkingFolder, GenerateShadowsFileName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName, sWorkingFolder));
        }

        public string DestinationFile__CutsTexturesFile(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return System.IO.Path.Combine(sWorkingFolder, CutName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName) + "_cuts" + _imageExtension);
        }

        /// <summary>
        /// This and the gzip variant below end in .json or .json.gz whatever image extension this
        /// helper holds.
        /// </summary>
        public string DestinationFile__CutsDataFile(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return System.IO.Path.Combine(sWorkingFolder, CutName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName) + "_cuts.json");
        }

        public string DestinationFile__CutsDataZFile(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return System.IO.Path.Combine(sWorkingFolder, CutName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName) + "_cuts.json.gz");
        }

        public string DestinationFile__CurrentlyNotUsed__IterimExportFile(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName, string sWorkingFolder)
        {
            return System.IO.Path.Combine(sWorkingFolder, CutName(nRows, nColumns, fFlatness, nImageWidth, nImageHeight, sBaseName) + "_export.json");
        }

        /// <summary>
        /// Base "cat", 4 rows, 6 columns, an 800x600 image and flatness 0.5 give
        /// "cat_4x6_800x600_f0.5", and the shadows name becomes "cat_4x6_800x600_f0.5_shadows.png"
        /// on the .png helper.
        /// </summary>
        private static string CutName(int nRows, int nColumns, float fFlatness, int nImageWidth, int nImageHeight, string sBaseName)
        {
            // The invariant culture keeps the flatness's decimal point a period under every
            // locale, so the same settings always give the same name.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}x{2}_{3}x{4}_f{5}", sBaseName, nRows, nColumns, nImageWidth, nImageHeight, fFlatness);
        }
    }
}
