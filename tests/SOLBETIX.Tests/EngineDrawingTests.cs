/*
 * Checks the engine's loading, sound, sprite, font, face, border and rich-text drawing by
 * rendering into an off-screen render target and reading back its pixels. Each test builds its
 * asset files in memory, such as generated PNGs, a silent WAV or a font's bytes. OnEngine installs
 * a stream accessor that serves those files by path and runs the test on the game's thread,
 * putting the harness's accessor back afterwards. Draw wraps the drawing calls in the
 * render-target begin/end sequence and returns a Pixels grid. Pixel checks use AssertColor's small
 * tolerance, or test the alpha channel for 0 where nothing should have been drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Engine3DProxy.Helpers;
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.RichText;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;
using SkiaSharp;
using Xunit;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The engine (004/005) under Xvfb: loading through the content managers, drawing into a render target and reading its pixels.
    /// </summary>
    [Collection("Engine")]
    public class EngineDrawingTests
    {
        /// <summary>
        /// Content manager id used by the first test, which registers it with "data" as its root
        /// before it loads anything under it.
        /// </summary>
        private const string CM = "enginetest";

        // The DejaVu Sans that content/ ships under each font name the game loads.
        private static readonly string DejaVuSans = Path.Combine(AppContext.BaseDirectory, "content", "load_xxx.alvavio", "fonts", "NotoSans-SemiBold.ttf");

        [Fact]
        public void TextureAndSoundLoadThroughTheContentManagersAndTheTextureDrawsScaled()
        {
            // A 2×1 texture, red on the left and blue on the right, so that a scaled draw puts
            // each colour on one half of the destination.
            var files = new Dictionary<string, byte[]>
            {
                ["pics/two.png"] = Png(2, 1, (x, y) => x == 0 ? SKColors.Red : SKColors.Blue),
                ["sounds/silence.wav"] = SilentWav()
            };
            OnEngine(files, engine =>
            {
                engine.RegisterContentManager(CM, "data");
                engine.LoadTexture(CM, "pics/two.png");
                engine.LoadSound(CM, "sounds/silence.wav");
                // GetTextureDetails reports the loaded texture's size as a rectangle at the
                // origin.
                Assert.Equal(new Rectangle(0, 0, 2, 1), engine.GetTextureDetails(CM, "pics/two.png"));

                // A channel playing without looping is not ended until it is stopped; after
                // TryForceStop it reports ended.
                engine.AdvSound_Play("enginetest-channel", CM, "sounds/silence.wav", 1f, false);
                Assert.False(engine.AdvSound_IsEnded("enginetest-channel"));
                engine.AdvSound_TryForceStop("enginetest-channel");
                Assert.True(engine.AdvSound_IsEnded("enginetest-channel"));

                // The 2×1 source is scaled into a 32×16 destination at (8, 8), so red covers x
                // 8–23 and blue covers x 24–39 over rows 8–23.
                var pixels = Draw(64, 32, () => General.DrawSprite(CM, "pics/two.png", Color.White, 0f,
                    new Rectangle(8, 8, 32, 16), new Rectangle(0, 0, 2, 1), Whole(64, 32)));
                AssertColor(pixels.At(12, 16), 255, 0, 0);
                AssertColor(pixels.At(36, 16), 0, 0, 255);
                // Points outside the destination, above-left at (4, 4) and to the right at (44,
                // 16), keep the render target's transparent clear.
                Assert.Equal(0, pixels.At(4, 4).A);
                Assert.Equal(0, pixels.At(44, 16).A);
            });
        }

        [Fact]
        public void TrueTypeFontMeasuresAndDrawsAndFontKindsAreToldApart()
        {
            // These checks expect the font type names to be aliases of three values: TTF, Dynamic,
            // DynamicFont and EngineDynamic are one; Bitmap, ContentFont and
            // EngineMonogameExtended are another; Sprite, SpriteFont and EngineMonogame are a
            // third.
            Assert.True(EFontType.TTF == EFontType.Dynamic && EFontType.DynamicFont == EFontType.EngineDynamic);
            Assert.True(EFontType.Bitmap == EFontType.ContentFont && EFontType.ContentFont == EFontType.EngineMonogameExtended);
            Assert.True(EFontType.Sprite == EFontType.SpriteFont && EFontType.SpriteFont == EFontType.EngineMonogame);
            Assert.Equal(3, new[] { EFontType.Sprite, EFontType.Bitmap, EFontType.Dynamic }.Distinct().Count());

            var files = new Dictionary<string, byte[]>
            {
                ["fonts/DejaVuSans.ttf"] = File.ReadAllBytes(DejaVuSans)
            };
            OnEngine(files, engine =>
            {
                // The font is registered at size 24, which is the line height checked next.
                engine.SetFont("TEST_TTF", "fonts/DejaVuSans.ttf", 24, 1f, " ", false, EFontType.TTF);

                Assert.Equal(24, TextHelper.GetLineHeight("TEST_TTF"));

                var ttf = Read("WWW", "TEST_TTF");
                int narrow = TextHelper.PrepareLines(Read("iii", "TEST_TTF"), 1000, EHorizontalAlignment.Left).Width;
                int wide = TextHelper.PrepareLines(ttf, 1000, EHorizontalAlignment.Left).Width;
                // Both strings are measured with a 1000 px limit, so neither wraps; the wide
                // glyphs must measure more than twice the narrow ones.
                Assert.True(narrow > 0 && wide > 2 * narrow, $"iii {narrow}, WWW {wide}");

                var pixels = Draw(1920, 1080, () => DrawText(ttf, 100, 100, 1000));
                // White text drawn at (100, 100) must light up at least one near-white pixel
                // inside its measured width and a 30 px high band.
                Assert.Contains(pixels.In(new Rectangle(100, 100, wide, 30)), c => c.R > 200 && c.G > 200 && c.B > 200);
                // Nothing may be drawn in a band starting 4 px past the measured width, which
                // keeps the measurement from undercounting what is drawn.
                Assert.DoesNotContain(pixels.In(new Rectangle(100 + wide + 4, 90, 100, 40)), c => c.A > 0);
            });
        }

        [Fact]
        public void FacesBordersAndColorSetsDrawWhereAndInTheColorTheCallSays()
        {
            var files = new Dictionary<string, byte[]>
            {
                // a colour set 6 x 6: corners green, edges blue, middle yellow
                ["gui/colorset.png"] = Png(6, 6, (x, y) =>
                {
                    // A pixel is on an x edge when it is in the outer two columns, and on a y edge
                    // when it is in the outer two rows; a corner is both.
                    bool xEdge = x < 2 || x > 3, yEdge = y < 2 || y > 3;
                    return xEdge && yEdge ? SKColors.Lime : xEdge || yEdge ? SKColors.Blue : SKColors.Yellow;
                }),
                ["gui/colors.png"] = Png(4, 4, (x, y) => SKColors.Magenta)
            };
            OnEngine(files, engine =>
            {
                // The colour set part is registered as 6×6 with 2 px borders on each side,
                // matching the 2 px corners and edges of the generated image.
                ButtonRectangles.Instance.RegisterColorSetPart("enginetest-sets", "enginetest-set", ButtonRectangles.STATE_NORMAL_UNPRESSED, 0, 0, 6, 6, 2, 2);
                TextureRectangles.Instance.RegisterTexture("enginetest-colors", "enginetest-magenta", 0, 0, 4, 4);
                engine.SetColorsetSheet("enginetest-sets", "gui/colorset.png");
                engine.SetTexturesSheet("enginetest-colors", "gui/colors.png");

                var pixels = Draw(64, 64, () =>
                {
                    // The 30 px wide red face is clipped by a viewport only 20 px wide, so (5, 5)
                    // is red and (25, 5) stays empty.
                    Face.DrawTrueColor(Color.Red, 0f, new Rectangle(0, 0, 30, 10), new ContainerViewport { Viewport = new Rectangle(0, 0, 20, 64) });
                    Face.DrawBuildInColor("enginetest-magenta", 0f, new Rectangle(0, 12, 10, 6), Whole(64, 64));
                    // The assertions expect the frame to span 20–43 on both axes, with corners
                    // taken from the green corners of the colour set and sides from its blue
                    // edges.
                    Borders.DrawGUIButtonFrame(EControlState.Normal, 0f, 20, 20, 2, 2, 2, 2, 20, 20, Whole(64, 64), "enginetest-set");
                    // The face fills the inside of the frame, 22–41, with the yellow middle of the
                    // colour set.
                    Face.DrawButtonFace(EControlState.Normal, 0f, new Rectangle(22, 22, 20, 20), Whole(64, 64), "enginetest-set");
                    // The 4×4 magenta texture is drawn at scale 1.0 and centred in a 20×16 box at
                    // (0, 48), so it lands at x 8–11, y 54–57; (9, 55) is magenta and (3, 55) is
                    // empty.
                    General.DrawBuiltInGuiTexture("enginetest-magenta", 0f, new Rectangle(0, 48, 20, 16), EHorizontalAlignment.Center,
                        EVerticalAlignment.Middle, new Sides(0), 1.0, Whole(64, 64), Color.White);
                });

                AssertColor(pixels.At(5, 5), 255, 0, 0);
                Assert.Equal(0, pixels.At(25, 5).A);
                AssertColor(pixels.At(5, 15), 255, 0, 255);
                AssertColor(pixels.At(20, 20), 0, 255, 0);
                AssertColor(pixels.At(43, 43), 0, 255, 0);
                AssertColor(pixels.At(30, 20), 0, 0, 255);
                AssertColor(pixels.At(20, 30), 0, 0, 255);
                AssertColor(pixels.At(31, 31), 255, 255, 0);
                Assert.Equal(0, pixels.At(45, 30).A);
                AssertColor(pixels.At(9, 55), 255, 0, 255);
                Assert.Equal(0, pixels.At(3, 55).A);
            });
        }

        [Fact]
        public void RichTextWrapsInsideTheWidthAndDrawsTheLinkInItsColor()
        {
            var files = new Dictionary<string, byte[]>
            {
                ["fonts/DejaVuSans.ttf"] = File.ReadAllBytes(DejaVuSans)
            };
            OnEngine(files, engine =>
            {
                // The trailing '?' argument is passed in this test only; the font is registered as
                // Dynamic at size 24.
                engine.SetFont("TEST_TEXT", "fonts/DejaVuSans.ttf", 24, 1f, " ", false, EFontType.Dynamic, '?');
                // The text is long enough to need several lines at 200 px, and the trailing Text
                // element adds a red drawable carrying the linked action "open".
                var paragraphs = Read("one two three four five six seven eight nine ten " +
                    "<Text><ForeColor>#FF0000</ForeColor><LinkedAction>open</LinkedAction><DisplayText>link</DisplayText></Text>", "TEST_TEXT");

                var size = TextHelper.PrepareLines(paragraphs, 200, EHorizontalAlignment.Left);
                // Lines without drawables are left out, so only lines that actually hold text are
                // counted.
                var lines = paragraphs.SelectMany(p => p.Lines).Where(l => l.Drawables.Count > 0).ToList();
                Assert.True(lines.Count > 2, $"{lines.Count} lines");
                Assert.True(size.Width <= 200, $"width {size.Width}");
                // Each drawable's left edge plus its width must stay within the 200 px wrap width.
                Assert.All(lines.SelectMany(l => l.Drawables), d => Assert.True(d.Left + d.Width <= 200));

                var pixels = Draw(1920, 1080, () => DrawText(paragraphs, 100, 100, 200));
                var link = lines.SelectMany(l => l.Drawables).Single(d => d.LinkedAction == "open").DrawingRectangle;
                Func<XnaColor, bool> red = c => c.R > 200 && c.G < 80 && c.B < 80;
                Assert.Contains(pixels.In(link), c => red(c));
                // The red pixels in the whole target must equal those inside the link's rectangle,
                // so the red colour reaches only the link and is drawn where its rectangle says.
                Assert.Equal(pixels.In(new Rectangle(0, 0, 1920, 1080)).Count(red), pixels.In(link).Count(red));
                Assert.Contains(pixels.In(new Rectangle(100, 100, 200, size.Height)), c => c.R > 200 && c.G > 200 && c.B > 200);
                // Nothing may be drawn from x = 304, 4 px past the 200 px column that starts at x
                // = 100.
                Assert.DoesNotContain(pixels.In(new Rectangle(304, 90, 200, size.Height + 20)), c => c.A > 0);
            });
        }

        // ---------------------------------------------------------------------------------------------------------

        private static List<Paragraph> Read(string text, string fontName)
        {
            // The font is passed twice, and white is used for both colour arguments.
            return RichTextParagraphsReader.ReadParagraphs(text, fontName, fontName, Color.White, Color.White);
        }

        private static void DrawText(List<Paragraph> paragraphs, int x, int y, int width)
        {
            var viewport = Whole(1920, 1080);
            // CheckDrawables runs before DrawRichText with the same position, size and viewport,
            // so the drawables are laid out for the place where they are then drawn.
            TextHelper.CheckDrawables(paragraphs, x, y, width, 500, EVerticalAlignment.Top, viewport, 0);
            TextHelper.DrawRichText(paragraphs, x, y, width, 500, EVerticalAlignment.Top, viewport, 0);
        }

        private static ContainerViewport Whole(int width, int height)
        {
            return new ContainerViewport { Viewport = new Rectangle(0, 0, width, height) };
        }

        internal static void AssertColor(XnaColor color, int r, int g, int b)
        {
            // Each channel may differ from the expected value by at most 7, and alpha must be
            // above 247, so the pixel has to be essentially opaque.
            Assert.True(Math.Abs(color.R - r) < 8 && Math.Abs(color.G - g) < 8 && Math.Abs(color.B - b) < 8 && color.A > 247,
                $"expected {r},{g},{b} but got {color}");
        }

        /// <summary>
        /// Draws into a new render target the way the engine does and returns its pixels.
        /// </summary>
        internal static Pixels Draw(int width, int height, Action draw)
        {
            // The target is cast to RenderTarget2D so that its pixels can be read back with
            // GetData after drawing.
            var target = (RenderTarget2D)RenderTarget.CreateRenderTarget(width, height);
            RenderTarget.SetActiveRenderTarget(target);
            // The scissor is set to the whole target so that no clip rectangle left over from
            // earlier drawing cuts into this one.
            target.GraphicsDevice.ScissorRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, width, height);
            RenderTarget.BeginDrawOnRenderTarget();
            draw();
            RenderTarget.EndDrawOnRenderTarget();
            // The target is made inactive before its data is read, and it is disposed only after
            // the copy into the array.
            RenderTarget.SetActiveRenderTarget(null);
            var data = new XnaColor[width * height];
            target.GetData(data);
            RenderTarget.DisposeRenderTarget(target);
            return new Pixels(data, width);
        }

        internal sealed class Pixels
        {
            private readonly XnaColor[] _data;
            private readonly int _width;

            public Pixels(XnaColor[] data, int width)
            {
                _data = data;
                _width = width;
            }

            /// <summary>
            /// The data is row-major: (x, y) is at y * width + x, so at width 64 the point (12, 16)
            /// is index 1036. A point outside the target throws from the array index.
            /// </summary>
            public XnaColor At(int x, int y) => _data[y * _width + x];

            public IEnumerable<XnaColor> In(Rectangle r)
            {
                // Rectangles are half-open: Right and Bottom are excluded, so a 200×10 rectangle
                // yields 2000 pixels.
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    for (int x = r.Left; x < r.Right; x++)
                    {
                        yield return At(x, y);
                    }
                }
            }
        }

        private static byte[] Png(int width, int height, Func<int, int, SKColor> color)
        {
            using var bitmap = new SKBitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    bitmap.SetPixel(x, y, color(x, y));
                }
            }
            // The bitmap is encoded as PNG at quality 100 and returned as bytes, so tests can
            // serve it as a file.
            return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }

        // one second of 16-bit mono silence
        private static byte[] SilentWav()
        {
            // At 22050 samples per second and 2 bytes per 16-bit mono sample, one second of data
            // is 44100 bytes.
            const int rate = 22050, bytes = rate * 2;
            using var stream = new MemoryStream();
            using var w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts everything after this field: 36 header bytes plus the data.
            w.Write(36 + bytes);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // A 16-byte fmt chunk: PCM format 1, one channel, the sample rate, a byte rate of rate
            // × 2, a block align of 2 and 16 bits per sample.
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(bytes);
            // All-zero samples make the data silent.
            w.Write(new byte[bytes]);
            return stream.ToArray();
        }

        /// <summary>
        /// Files by their path below the data folder, whichever separator the engine asks with.
        /// </summary>
        private sealed class MemoryAccessor : IOBase.IStreamAccessor
        {
            private readonly Dictionary<string, byte[]> _files;

            public MemoryAccessor(Dictionary<string, byte[]> files)
            {
                _files = files;
            }

            private byte[] Find(string assetName)
            {
                var path = assetName.Replace('\\', '/');
                // Backslashes become slashes, then a name matches a key exactly or ends with "/"
                // plus the key, so "data/pics/two.png" finds "pics/two.png". With no match,
                // FirstOrDefault gives the default pair, whose Value is null.
                return _files.FirstOrDefault(f => path == f.Key || path.EndsWith("/" + f.Key)).Value;
            }

            /// <summary>
            /// A missing file throws FileNotFoundException, while Exists reports false for the same
            /// name.
            /// </summary>
            public Stream Read(string assetName) => new MemoryStream(Find(assetName) ?? throw new FileNotFoundException(assetName));

            public bool Exists(string assetName) => Find(assetName) != null;

            public bool ExistsAsXNB(string assetName, out string addedExtension)
            {
                addedExtension = "";
                // No XNB variant is ever reported, so the engine never gets a compiled-content
                // path from this accessor.
                return false;
            }
        }

        /// <summary>
        /// Runs the test on the game's thread with the engine reading the given files (under names of the test's own).
        /// </summary>
        internal static void OnEngine(Dictionary<string, byte[]> files, Action<Engine3DProxy.Singleton> test)
        {
            GameHarness.Run(game =>
            {
                // The accessor is installed inside the game-thread call, so every engine read in
                // the test goes through the in-memory files.
                Engine3DProxy.StreamReaders.Readers.SetStreamAccessor(new MemoryAccessor(files));
                try
                {
                    test(Engine3DProxy.Singleton.Instance);
                }
                finally
                {
                    // The finally block restores the harness's accessor even when an assertion
                    // fails, so later tests read their real content.
                    GameHarness.SetStreamAccessor();
                }
            });
        }
    }
}
