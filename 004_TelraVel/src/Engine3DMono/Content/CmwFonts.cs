/*
 * Keeps named fonts loaded through an XNBContentManager, with a scale and a space string per font
 * and a table of name redirects. LoadFont builds a MonoGame sprite font, a MonoGame.Extended
 * bitmap font or a SpriteFontPlus dynamic font and redirects the name to itself, and
 * RegisterRedirect points other names at it. Each lookup upper-cases the name and follows the
 * redirects to the end of the chain. It falls back to the configured default font when the name is
 * unknown or its target is not loaded.
 */
using System.Collections.Concurrent;
using System.IO;
using GuiCommons;
using GuiCommons.Exceptions;
using Engine3DMono.StreamReaders;
using Engine3DMono.Types;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using MonoGame.Extended.BitmapFonts;
using SpriteFontPlus;

namespace Engine3DMono.Content
{
   internal class CmwFonts
   {
      /// <summary>
      /// Loaded fonts keyed by upper-case name; a lookup succeeds only when its final redirect
      /// target is a key here.
      /// </summary>
      private readonly ConcurrentDictionary<string, ICgFont> _fonts = new ConcurrentDictionary<string, ICgFont>();
      private readonly ConcurrentDictionary<string, float> _fontScales = new ConcurrentDictionary<string, float>();
      private readonly ConcurrentDictionary<string, string> _fontSpace = new ConcurrentDictionary<string, string>();
      /// <summary>
      /// Maps an upper-case name to the name it stands for; loaded names map to themselves, which
      /// ends chain walks.
      /// </summary>
      private readonly ConcurrentDictionary<string, string> _fontRedirects = new ConcurrentDictionary<string, string>();

      internal void LoadFont(string fontName, string file, int size, float scale, string space, bool mustSimulateOutline, EFontType fontType, int defaultCharacter, XNBContentManager contentManager)
      {
         file = file.Replace('/', '\\');
         fontName = fontName.ToUpperInvariant();
         ICgFont addedFont;
         // An already loaded name is reloaded in place: the new font, scale and space overwrite
         // the old entries, and its redirect entry is kept.
         if (_fonts.ContainsKey(fontName))
         {
            SpriteFont spriteFont;
            BitmapFont bitmapFont;
            switch (fontType)
            {
               case EFontType.EngineMonogame:
                  spriteFont = contentManager.Load<SpriteFont>(file);
                  addedFont = new CgSpriteFont
                  {
                     Name = fontName,
                     MustSimulateOutline = mustSimulateOutline,
                     FontType = fontType,
                     SpriteFont = spriteFont
                  };
                  break;
               case EFontType.EngineMonogameExtended:
                  bitmapFont = contentManager.Load<BitmapFont>(file);
                   addedFont = new CgBitmapFont
                      {
                         Name = fontName,
                         FontType = fontType,
                         MustSimulateOutline = mustSimulateOutline,
                         BitmapFont = bitmapFont
                      };
                 break;
               // A dynamic font is extended, not replaced. The TTF data is added to the existing
               // entry's DynamicFont, so several files feed one name, and size and default
               // character are ignored in this branch.
               case EFontType.EngineDynamic:
                 string rootDir = Path.Combine(contentManager.RootDirectory, file);
                 using (Stream stream = Readers.Accessor.Read(rootDir))
                 {
                    addedFont = _fonts[fontName];
                    addedFont.DynamicFont.AddTtf(stream);
                 }
                 break;
               default:
                  throw UnknowEnumMemberException.Create(fontType);
            }
            _fonts[fontName] = addedFont;
            _fontScales[fontName] = scale;
            _fontSpace[fontName] = space;
            return;
         }
         SpriteFont font;
         BitmapFont bFont;
         DynamicSpriteFont dynFont;
         switch (fontType)
         {
            case EFontType.EngineMonogame:
               font = contentManager.Load<SpriteFont>(file);
               addedFont = new CgSpriteFont
               {
                  Name = fontName,
                  MustSimulateOutline = mustSimulateOutline,
                  FontType = fontType,
                  SpriteFont = font
               };
               break;
            case EFontType.EngineMonogameExtended:
               bFont = contentManager.Load<BitmapFont>(file);
               addedFont = new CgBitmapFont
               {
                  Name = fontName,
                  FontType = fontType,
                  MustSimulateOutline = mustSimulateOutline,
                  BitmapFont = bFont
               };
               break;
            case EFontType.EngineDynamic:
               string rootDir = Path.Combine(contentManager.RootDirectory, file);
               using (Stream stream = Readers.Accessor.Read(rootDir))
               {
                  dynFont = DynamicSpriteFont.FromTtf(stream, size, 1024, 1024, 0, 0);
               }
               addedFont = new CgDynamicFont()
               {
                  Name = fontName,
                  FontType = fontType,
                  MustSimulateOutline = mustSimulateOutline,
                  DynamicFont = dynFont
               };
               addedFont.DynamicFont.DefaultCharacter = defaultCharacter;
               break;
            default:
               throw UnknowEnumMemberException.Create(fontType);
         }

         // Drops any leftover scale for this name, because TryAdd would otherwise keep the old
         // value and ignore the new one.
         if (_fontScales.ContainsKey(fontName))
         {
            float lokalScale;
            _fontScales.TryRemove(fontName, out lokalScale);
         }

         _fonts.TryAdd(fontName, addedFont);
         _fontScales.TryAdd(fontName, scale);
         _fontSpace.TryAdd(fontName, space);
         RegisterRedirect(fontName, fontName); //fontnames redirect to themself ... otherwise accidental adding of a basefont name could have influnce on other fonts already using it as base
      }

      /// <summary>
      /// Points fontName at baseName, replacing any earlier target; doing this for a loaded font's
      /// own name detaches that name from its font.
      /// </summary>
      internal void RegisterRedirect(string fontName, string baseName)
      {
         fontName = fontName.ToUpperInvariant();
         baseName = baseName.ToUpperInvariant();
         if (_fontRedirects.ContainsKey(fontName))
         {
            _fontRedirects[fontName] = baseName;
            return;
         }
         _fontRedirects.TryAdd(fontName, baseName);
      }

      /// <summary>
      /// Names with no redirect entry resolve straight to the configured default font name.
      /// Example: with A→B and B→B registered, A resolves to B, while an unregistered Z resolves to
      /// the default.
      /// </summary>
      private string GetRedirected(string fontName)
      {
         fontName = fontName.ToUpperInvariant();
         if (!_fontRedirects.ContainsKey(fontName))
         {
            return SysConfig.Gui.Common.DefaultFont;
         }

         string nameRedirect = _fontRedirects[fontName];
         return GetRecursive(nameRedirect);
      }

      /// <summary>
      /// Follows the chain until a name has no entry or maps to itself, and returns that name: with
      /// A→B, B→C and C→C, GetRecursive("A") returns C. A loop of distinct names such as A→B, B→A
      /// would recurse without end.
      /// </summary>
      private string GetRecursive(string key)
      {
         if (!_fontRedirects.ContainsKey(key)) return key;
         string redirectKey = _fontRedirects[key];
         if (redirectKey == key) return key;
         redirectKey = GetRecursive(redirectKey);
         return key != redirectKey ? redirectKey : key;
      }

      internal float GetFontScale(string fontName)
      {
         if (string.IsNullOrEmpty(fontName)) return 1.0f;
         fontName = fontName.ToUpperInvariant();
         fontName = GetRedirected(fontName);
         // An unloaded target falls back to the default font's scale, then to 1.0.
         if (!_fonts.ContainsKey(fontName)) return _fontScales.TryGetValue(SysConfig.Gui.Common.DefaultFont, out var returnValue) ? returnValue : 1.0f;

         return _fontScales[fontName];
      }

      internal string GetFontSpace(string fontName)
      {
         if (string.IsNullOrEmpty(fontName)) return " ";
         fontName = fontName.ToUpperInvariant();
         fontName = GetRedirected(fontName);
         if (!_fonts.ContainsKey(fontName)) return _fontSpace.TryGetValue(SysConfig.Gui.Common.DefaultFont, out var returnValue) ? returnValue : " ";

         return _fontSpace[fontName];
      }

      internal ICgFont GetFont(string fontName)
      {
         // A null or empty name skips redirects and uses the default font; null comes back when
         // even that font is not loaded.
         if (string.IsNullOrEmpty(fontName))
         {
            if (!_fonts.TryGetValue(SysConfig.Gui.Common.DefaultFont, out var defaultReturnValue))
            {
               return null;
            }
            return defaultReturnValue;
         }
         fontName = fontName.ToUpperInvariant();
         fontName = GetRedirected(fontName);
         if (!_fonts.ContainsKey(fontName))
         {
            if (!_fonts.TryGetValue(SysConfig.Gui.Common.DefaultFont, out var returnValue))
            {
               return null;
            }            return returnValue;
         }
         return _fonts[fontName];
      }

      /// <summary>
      /// Only clears the registries and does not dispose the fonts; redirects must be registered
      /// again after fonts are reloaded.
      /// </summary>
      internal void Unload()
      {
         _fonts.Clear();
         _fontScales.Clear();
         _fontSpace.Clear();
         _fontRedirects.Clear();
      }
   }
}
