/*
 * Checks parts of the GUI library that run without a game: colour parsing and hex output, save
 * blocks for single values and for objects of derived types, case-insensitive parsing of the names
 * scripts use for enum members, rich-text markup read into paragraphs of blocks, and linked
 * actions calling their delegates. Each test builds its own inputs, passes them through the
 * library and compares what comes back, so no test depends on another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.RichText;
using GuiCommons.RichText.XML.FormattingBlocks;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using Xunit;

namespace SOLBETIX.Tests
{
    public class GuiCommonsTests
    {
        [Fact]
        public void ColoursFromHexAndNamesAndBackToHex()
        {
            // Six hex digits give an opaque colour, alpha 255, and Value packs the channels as
            // AARRGGBB, so #FFE1AC reads as 0xFFFFE1AC; the opaque colour goes back to hex in six
            // digits, the half-transparent one below in eight.
            var opaque = ColorHelper.ConvertFromHexOrName("#FFE1AC");
            Assert.Equal((255, 255, 225, 172), (opaque.A, opaque.R, opaque.G, opaque.B));
            Assert.Equal(0xFFFFE1ACu, opaque.Value);
            Assert.Equal("#FFE1AC", ColorHelper.ConvertToHex(opaque));

            // Eight digits are read as AARRGGBB: 80 is the alpha, 128, ahead of red, green and
            // blue.
            var halfRed = ColorHelper.ConvertFromHex("#80FF0000");
            Assert.Equal((128, 255, 0, 0), (halfRed.A, halfRed.R, halfRed.G, halfRed.B));
            Assert.Equal("#80FF0000", ColorHelper.ConvertToHex(halfRed));

            // The string extension takes a colour name as well as hex.
            var named = "royalblue".ConvertFromHexOrName();
            Assert.Equal("#4169E1", ColorHelper.ConvertToHex(named));
        }

        /// <summary>
        /// A minimal block-serializable type: Serialize writes one child block per field, and
        /// Deserialize reads them back by position and returns how many children it used, so a
        /// subclass can go on from that index.
        /// </summary>
        private class SavedItem : IBlockSerializable
        {
            public string Name;

            public virtual SaveBlock Serialize()
            {
                var block = new SaveBlock();
                block.Childs.Add(Name.ToBlock());
                return block;
            }

            /// <summary>
            /// Returns 1, the children this level read; SavedRectangleItem starts reading its own
            /// fields at that index.
            /// </summary>
            public virtual int Deserialize(SaveBlock saveBlock)
            {
                Name = saveBlock.Childs[0].ToStr();
                return 1;
            }

            public void RestoreReferences()
            {
            }
        }

        /// <summary>
        /// Appends its three blocks after the base's, so the children run Name, Area, Border, Tint.
        /// </summary>
        private class SavedRectangleItem : SavedItem
        {
            public Rectangle Area;
            public Sides Border;
            public Color Tint;

            public override SaveBlock Serialize()
            {
                var block = base.Serialize();
                block.Childs.Add(Area.ToBlock());
                block.Childs.Add(Border.ToBlock());
                block.Childs.Add(Tint.ToBlock());
                return block;
            }

            public override int Deserialize(SaveBlock saveBlock)
            {
                // With count 1 from the base, Area is child 1, Border child 2 and Tint child 3,
                // and 4 is returned; reading in any order other than Serialize's would give fields
                // the wrong blocks.
                int count = base.Deserialize(saveBlock);
                Area = saveBlock.Childs[count].ToRectangle();
                Border = saveBlock.Childs[count + 1].ToSides();
                Tint = saveBlock.Childs[count + 2].ToColor();
                return count + 3;
            }
        }

        [Fact]
        public void GuiStateRoundTripsThroughSaveBlocks()
        {
            // Single values round-trip, and a null list or viewport comes back null, not empty.
            Assert.Equal(-12, (-12).ToBlock().ToInt());
            Assert.Equal(2.5f, 2.5f.ToBlock().ToFloat());
            Assert.True(true.ToBlock().ToBool());
            Assert.Equal(new List<string> { "a", "b" }, new List<string> { "a", "b" }.ToBlock().ToStringsList());
            Assert.Null(((List<string>)null).ToBlock().ToStringsList());
            Assert.Null(((ContainerViewport)null).ToBlock().ToContainerViewport());

            // A base item, a derived item and a null entry, so the read must bring back each
            // entry's own type and keep the null.
            var items = new Dictionary<string, SavedItem>
            {
                ["plain"] = new SavedItem { Name = "one" },
                ["framed"] = new SavedRectangleItem
                {
                    Name = "two",
                    Area = new Rectangle(1, 2, 30, 40),
                    Border = new Sides(1, 2, 3, 4),
                    Tint = ColorHelper.ConvertFromHex("#40102030")
                },
                ["missing"] = null
            };
            // Only the base type is named here, yet the asserts below expect the framed entry back
            // as SavedRectangleItem, so the concrete type has to survive the round trip.
            var read = items.ToBlock().ToIBlockSerializableStringsDictionary<SavedItem>();

            Assert.Equal("one", read["plain"].Name);
            Assert.Null(read["missing"]);
            var framed = Assert.IsType<SavedRectangleItem>(read["framed"]);
            Assert.Equal("two", framed.Name);
            Assert.Equal(new Rectangle(1, 2, 30, 40), framed.Area);
            Assert.Equal((1, 2, 3, 4), (framed.Border.Left, framed.Border.Top, framed.Border.Right, framed.Border.Bottom));
            // Compared as hex so the 40 alpha is checked along with the colour.
            Assert.Equal("#40102030", ColorHelper.ConvertToHex(framed.Tint));
        }

        [Fact]
        public void ScriptEnumNamesParseToTheirMembers()
        {
            // Enum.TryParse matches member names only, ignoring case here, and Assert.Equal
            // compares values, so each script spelling such as LEFT_TOP must be a member of its
            // own that shares the value of the member it is compared with.
            Assert.True(Enum.TryParse("LEFT_TOP", true, out EAnchorType anchor));
            Assert.Equal(EAnchorType.TopLeft, anchor);
            Assert.True(Enum.TryParse("rightbottom", true, out anchor));
            Assert.Equal(EAnchorType.BottomRight, anchor);
            Assert.True(Enum.TryParse("va_center", true, out EVerticalAlignment vertical));
            Assert.Equal(EVerticalAlignment.Middle, vertical);
            Assert.True(Enum.TryParse("solidColor", true, out EFaceDrawingMethod face));
            Assert.Equal(EFaceDrawingMethod.BuiltInColor, face);
            Assert.True(Enum.TryParse("TTF", true, out EFontType font));
            Assert.Equal(EFontType.EngineDynamic, font);
            Assert.True(Enum.TryParse("CustomDialogs", true, out ELayerCapability layer));
            Assert.Equal(ELayerCapability.Controls, layer);
            // A name that no member has fails to parse.
            Assert.False(Enum.TryParse("Sideways", true, out anchor));
        }

        [Fact]
        public void RichTextMarkupBecomesParagraphsOfBlocks()
        {
            // Two text runs, the first holding a &crlf; line break, then a horizontal spacer, an
            // image, the LineStart and BreakLine markers and a vertical spacer.
            const string markup = "<Text><DisplayText>Hello&crlf;world</DisplayText><Font>label</Font></Text>"
                + "<Text><DisplayText>link</DisplayText><ForeColor>#0000FF</ForeColor><LinkedAction>modules.sys.openUrl(\"x\")</LinkedAction>"
                + "<TooltipText>Open it</TooltipText><HoverColor>#FFEFD5</HoverColor></Text>"
                + "<SpacerH><Width>20</Width></SpacerH><Image><ResourceId>icons</ResourceId><Width>32</Width><Height>16</Height></Image>"
                + "<LineStart/><BreakLine/><SpacerV><Height>8</Height></SpacerV>";

            var paragraphs = RichTextParagraphsReader.ReadParagraphs(markup, "DEFAULT", "TOOLTIP", Color.White, Color.Black);

            var blocks = paragraphs.SelectMany(p => p.DataBlocks).ToList();
            // The &crlf; splits the first run into "Hello" and "world"; after the LineStart block
            // come two text blocks that hold only a newline, and then the vertical spacer.
            Assert.Equal(new[] { EBlockType.Text, EBlockType.Text, EBlockType.Text, EBlockType.SpacerH, EBlockType.Image,
                EBlockType.LineStart, EBlockType.Text, EBlockType.Text, EBlockType.SpacerV }, blocks.Select(b => b.BlockType));
            var texts = blocks.OfType<TextDataBlock>().ToList();
            Assert.Equal(new[] { "Hello", "world", "link", Environment.NewLine, Environment.NewLine }, texts.Select(t => t.TextValue));
            // Where the newline is "\n", no text may keep a '\r': the break becomes the platform's
            // newline, not a literal CR LF.
            Assert.DoesNotContain(texts, t => t.TextValue.Contains('\r') && Environment.NewLine == "\n");
            // each line break in a text starts a new paragraph: "Hello" | "world" ... first marker | second marker, spacer
            Assert.Equal(3, paragraphs.Count);
        }

        [Fact]
        public void LinkedActionsRunTheirDelegatesWithParameters()
        {
            // Writes each call as id, then the parameters as strings joined by commas, then the
            // caller, so one list shows the order and the arguments of every run.
            var calls = new List<string>();
            Action<object, string, List<SimpleValue>> record = (caller, id, parameters) =>
                calls.Add(id + ":" + string.Join(",", parameters.Select(p => p.GetAsString())) + ":" + caller);

            // The second action has no parameters and no caller, so its entry reads "second::";
            // the first keeps "button" as its caller.
            var first = LinkedAction.FromAction(record, new List<SimpleValue> { new SimpleValue(7), new SimpleValue("x") }, "first", "button");
            var second = LinkedAction.FromAction(record, new List<SimpleValue>(), "second");
            // A list action runs its actions in list order.
            LinkedAction.Evaluate(LinkedAction.FromList(new List<LinkedAction> { first, second }));
            // EvaluateSpecial runs the action with the given parameters in place of its own but
            // keeps its caller, giving "first:3:button".
            LinkedAction.EvaluateSpecial(first, new List<SimpleValue> { new SimpleValue(3) });

            Assert.Equal(new[] { "first:7,x:button", "second::", "first:3:button" }, calls);
            // On a list action, EvaluateSpecial throws instead of running anything.
            Assert.Throws<GuiCommons.Exceptions.OperationNotPermitedException>(() =>
                LinkedAction.EvaluateSpecial(LinkedAction.FromList(new List<LinkedAction> { first }), new List<SimpleValue>()));
        }
    }
}
