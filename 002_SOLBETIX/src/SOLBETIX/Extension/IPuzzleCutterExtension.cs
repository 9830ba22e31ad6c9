using SOLBETIX.Configuration;
using SOLBETIX.Data.Serializable.GameDesignersData;
using SOLBETIX.Game.PuzzleBoard.Views;
using GameScriptHandler.Modules;

namespace SOLBETIX.Extension
{
   /// <summary>
   /// Only Init and GetShadowsFileId take arguments, so an implementer keeps the puzzle item and
   /// each step's result between calls.
   /// </summary>
   public interface IPuzzleCutterExtension
   { 
      float CutsImageSizeRatio { get; set; }
      float ShadowsImageSizeRatio { get; set; }

      void ReadSource();                                    // Read the given source.
      void CutPieces();                                     // Cut puzzle pieces from the given image.
      void CutsToStream();                                  // Cuts as json to stream.
      void CutsStreamToTexture();                           // Transform cut stream into a texture.
      void ShadowsToStream();                               // Shadows as json to stream.
      void ShadowsStreamToTexture();                        // Transform shadows stream into a texture.
      void WriteCutsDataJsonContent(out string cutsDataJsonContent);
      void Init(PuzzleItem puzzleItem);
      void DeleteTextures();

      string GetShadowsFileId(PuzzleItem puzzleItem);
   }
}
