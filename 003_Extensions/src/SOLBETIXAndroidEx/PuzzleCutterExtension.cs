/*
 * Turns a puzzle's solved image into piece and shadow sprite sheets, loads both into the engine as
 * textures and serializes the cut data to JSON. The caller drives it in steps. Init stores the
 * item, and ReadSource decodes the image into a bitmap. CutPieces computes the cuts and both
 * sprite sheets. Each sheet then goes through a ToStream step, which PNG-encodes it into the
 * shared _activeStream field, and a StreamToTexture step, which loads and disposes that stream.
 * Since that one field is reused, each ToStream call must be followed by its matching
 * StreamToTexture call before the next ToStream. Each step first sends a translated status line to
 * the loading-screen controller.
 */
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Serializable.GameDesignersData;
using SOLBETIX.Extension;
using SOLBETIX.Game.LoadingScreen;
using Engine3DMono.StreamReaders;
using Newtonsoft.Json;
using SkiaSharp;
using AdvPuzzle = StdBezier2.AdvPuzzle;
using Bezier = StdBezier2.Bezier;
using Import = StdBezier2.Import;
using StdBezier2.Helpers;
using System;
using System.IO;
using Path = System.IO.Path;

namespace SOLBETIXAndroidEx
{
    public class PuzzleCutterExtension : IPuzzleCutterExtension
    {
        /// <summary>
        /// Engine texture key for the cuts sheet, set by CutsStreamToTexture and read by
        /// DeleteTextures.
        /// </summary>
        string _cutsImage;
        string _shadowsImage;
        SKBitmap piecesSpriteSheet;
        SKBitmap shadowsSpriteSheet;
        AdvPuzzle.JsPuzzleCut puzzleCuts;
        SKBitmap sourceBitmap;
        PuzzleItem puzzleItem;
        Stream _activeStream;
        /// <summary>
        /// Both ratios are passed straight to CreateJigsawPuzzle when it builds the piece and
        /// shadow sprite sheets.
        /// </summary>
        public float CutsImageSizeRatio { get; set; } = 1;
        public float ShadowsImageSizeRatio { get; set; } = 0.5f;
        public void Init(PuzzleItem puzzleItem)
        {
            this.puzzleItem = puzzleItem;
        }
        public void ReadSource()
        {
            // Requires Init to have run, since the path comes from the stored item's folder and
            // file names.
            string path = Path.Combine(SysConfig.Main.DataFolder, Graphics.GAME_IMAGES_FOLDER, puzzleItem.ImageFolder, puzzleItem.SolvedImage);
            path = path.Replace('/', '\\');
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.ReadingLargeFile.Detail"));
            // When an .xnb copy exists the method stops here. Otherwise the out extension is
            // appended to the path to form the file actually read.
            if (Readers.Accessor.ExistsAsXNB(path, out string extension))
            {
                throw new NotImplementedException("Puzzle piece generation from .xnb files is not implemented");
            }
            string pathWithExtension = path + extension;
            string formatExtension = Path.GetExtension(pathWithExtension).ToLowerInvariant();
            Stream stream;
            // Only .webp data goes through the platform-specific decoder before SkiaSharp decodes
            // it. Other formats are handed to SKBitmap.Decode unchanged.
            if (formatExtension == ".webp")
            {
                stream = Readers.DecodePlatformSpecific(Readers.Accessor.Read(pathWithExtension), formatExtension);
            }
            else
            {
                stream = Readers.Accessor.Read(pathWithExtension);
            }
            sourceBitmap = SKBitmap.Decode(stream);
        }
        public void CutPieces()
        {
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.CalculatingCuts.Detail"));
            Import.Root root;
            int backgroundSpriteDiameters;
            // Needs sourceBitmap from ReadSource. Fills both sprite-sheet fields through out
            // parameters, which the ToStream steps later consume.
            root = Bezier.PuzzleMaker.CreateJigsawPuzzle(sourceBitmap, puzzleItem.GetRows(), puzzleItem.GetColumns(), puzzleItem.Flatness, puzzleItem.BoardWidth, puzzleItem.BoardHeight, out piecesSpriteSheet, out shadowsSpriteSheet, out backgroundSpriteDiameters, CutsImageSizeRatio, ShadowsImageSizeRatio);
            puzzleCuts = Generic.LoadFromData(root, puzzleItem.GetRows(), puzzleItem.GetColumns(), puzzleItem.Flatness, puzzleItem.BoardWidth, puzzleItem.BoardHeight, puzzleItem.Key, puzzleItem.ImageFolder);
        }
        public void CutsToStream()
        {
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.CutsToStream.Detail"));
            _activeStream = BitmapToStream(piecesSpriteSheet, "cuts");
            // The bitmap is disposed once encoded, so this step can run only once per CutPieces
            // call.
            piecesSpriteSheet.Dispose();
        }
        public void CutsStreamToTexture()
        {
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.CutsStreamToTexture.Detail"));
            _cutsImage = Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleItem.ImageFolder, puzzleItem.CutsImage);
            _cutsImage = _cutsImage.Replace('/', '\\');
            Engine3DProxy.Singleton.Instance.CreateTextureFromStream(SysConfig.Main.MainCM, _cutsImage, _activeStream);
            // The stream is disposed after the texture is created, so a later ShadowsToStream call
            // can safely replace _activeStream.
            _activeStream.Dispose();
        }
        public void ShadowsToStream()
        {
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.ShadowsToStream.Detail"));
            _activeStream = BitmapToStream(shadowsSpriteSheet, "cuts");
            shadowsSpriteSheet.Dispose();
        }
        public void ShadowsStreamToTexture()
        {
            Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.ShadowsStreamToTexture.Detail"));
            string shadowsFileName = StdBezier2.Helpers.Path.Accessor.Png.GenerateShadowsFileName(puzzleItem.GetRows(), puzzleItem.GetColumns(), puzzleItem.Flatness, puzzleItem.BoardWidth, puzzleItem.BoardHeight, puzzleItem.Key, puzzleItem.ImageFolder);
            _shadowsImage = Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleItem.ImageFolder, shadowsFileName);
            _shadowsImage = _shadowsImage.Replace('/', '\\');
            Engine3DProxy.Singleton.Instance.CreateTextureFromStream(SysConfig.Main.MainCM, _shadowsImage, _activeStream);
            _activeStream.Dispose();
            // The cut data stores only the bare shadows file name, while the texture key above
            // also carries the images folder.
            puzzleCuts.ShadowsTexture = shadowsFileName;
        }
        public void WriteCutsDataJsonContent(out string cutsDataJsonContent)
        {
            // Needs puzzleCuts from CutPieces. ShiftByExportOffet is applied to that object right
            // before serializing, so the JSON reflects whatever it changes.
            Generic.ShiftByExportOffet(puzzleCuts);
            cutsDataJsonContent = JsonConvert.SerializeObject(puzzleCuts);
        }
        private Stream BitmapToStream(SKBitmap bitmap, string filenameSufix)
        {
            Stream stream = new MemoryStream();
            bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
            // Rewinds to the start so the texture loader reads the PNG from its first byte rather
            // than from the end of what was written.
            stream.Position = 0;
            return stream;
        }
        public void DeleteTextures()
        {
            // Both keys are set only by the StreamToTexture steps, so those steps need to have run
            // before this one.
            Engine3DProxy.Singleton.Instance.UnloadTexture(SysConfig.Main.MainCM, _cutsImage);
            Engine3DProxy.Singleton.Instance.UnloadTexture(SysConfig.Main.MainCM, _shadowsImage);
        }
        public string GetShadowsFileId(PuzzleItem puzzleItem)
        {
            // Builds the same key that ShadowsStreamToTexture uses, but from the item passed in
            // rather than the stored one.
            string shadowsFileName = StdBezier2.Helpers.Path.Accessor.Png.GenerateShadowsFileName(puzzleItem.GetRows(), puzzleItem.GetColumns(), puzzleItem.Flatness, puzzleItem.BoardWidth, puzzleItem.BoardHeight, puzzleItem.Key, puzzleItem.ImageFolder);
            return Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleItem.ImageFolder, shadowsFileName).Replace('/', '\\');
        }
    }
}
