/*
 * Tests the base-32 helpers, the serial check, and reading entries out of an archive file that the
 * test writes itself in the header layout the reader expects.
 */
using System;
using System.IO;
using System.Text;
using AlvavioBase;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so engine-wide state such as the
    /// stream accessor is not shared across running tests.
    /// </summary>
    [Collection("Engine")]
    public class AlvavioBaseTests
    {
        [Fact]
        public void B32EncodesAndDecodes()
        {
            // The first assertion checks one fixed value, and the second checks that an int
            // survives a round trip.
            Assert.Equal("10", B32.FromInt(32));
            Assert.Equal(123456789, B32.ToInt(B32.FromInt(123456789)));
        }

        // As AlvavioReader.ReadHeader does: a false answer or a failure both keep the archive closed.
        private static bool Refused(string serial)
        {
            try
            {
                return !Tools.Check(serial, "SOLBETIX", "1");
            }
            catch (Exception)
            {
                // A thrown exception counts as a refusal, just like a false answer.
                return true;
            }
        }

        [Fact]
        public void AccessCodeCheckRefusesEmptyAndWrongSerials()
        {
            // Both the empty string and a well-formed but wrong serial must be refused.
            Assert.True(Refused(""));
            Assert.True(Refused("ABCD-EFGH-1"));
        }

        /// <summary>
        /// An archive file in the layout AlvavioReader.ReadHeader reads: the header's texts, no access code, the table of
        /// contents (name, start from the archive's start, length), then the entries' bytes.
        /// </summary>
        private static void WriteArchive(string path, params (string Name, byte[] Bytes)[] entries)
        {
            // Builds the header in the order the texts are read. Each name gets its start and
            // length as 8-byte longs, and each start is the previous start plus the previous
            // length.
            byte[] Header(long dataStart)
            {
                using var header = new MemoryStream();
                using var writer = new BinaryWriter(header, Encoding.UTF8);
                foreach (string text in new[] { "1", "SOLBETIX" })
                {
                    writer.Write(text);
                }
                // An int written between the two groups of header texts, as the reader expects.
                writer.Write(1);
                foreach (string text in new[] { "author", "contacts", "licence", "", "SOLBETIX", "1" })
                {
                    writer.Write(text);
                }
                // The false flag means no access code follows.
                writer.Write(false);
                writer.Write(entries.Length);
                foreach (var (name, bytes) in entries)
                {
                    writer.Write(name);
                    writer.Write(dataStart);
                    writer.Write((long)bytes.Length);
                    dataStart += bytes.Length;
                }
                writer.Flush();
                return header.ToArray();
            }

            using var file = File.Create(path);
            // The header's length does not depend on the start offset, because the offsets are
            // fixed-size longs. So a first pass with 0 measures it, and the second pass writes the
            // real offset. For example, a 120-byte header puts the first entry at 120 and the
            // second at 120 plus the JSON's length.
            file.Write(Header(Header(0).Length));
            foreach (var (_, bytes) in entries)
            {
                file.Write(bytes);
            }
        }

        [Fact]
        public void AnArchiveFileHandsOutTheEntriesOfItsTableOfContentsAndNoOthers()
        {
            // A fresh folder under the temp path, with a random name, so runs cannot collide.
            string folder = Path.Combine(Path.GetTempPath(), "solbetix-archive-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string archive = Path.Combine(folder, "pack.alvavio");
            byte[] json = Encoding.UTF8.GetBytes("{\"rows\":3}"), picture = { 1, 2, 3, 4, 5, 6, 7 };
            WriteArchive(archive, ("data/level.json", json), ("pics/tile.png", picture));
            try
            {
                // Sets the stream accessor before it is fetched from
                // Engine3DMono.StreamReaders.Readers.
                GameHarness.SetStreamAccessor();
                var accessor = Engine3DMono.StreamReaders.Readers.Accessor;
                foreach (var (name, bytes) in new[] { ("data/level.json", json), ("pics/tile.png", picture) })
                {
                    // An entry is addressed as the archive's path followed by "/" and the entry's
                    // name.
                    Assert.True(accessor.Exists(archive + "/" + name));
                    using var read = new MemoryStream();
                    accessor.Read(archive + "/" + name).CopyTo(read);
                    Assert.Equal(bytes, read.ToArray());
                }
                // A name missing from the table of contents must not exist, even though its folder
                // part matches a stored entry.
                Assert.False(accessor.Exists(archive + "/data/missing.json"));
            }
            finally
            {
                // Removes the archive and its folder whether or not the assertions pass.
                Directory.Delete(folder, true);
            }
        }
    }
}
