/*
 * Tests for Ini that write INI text to a temporary file, load it, and check the values read back,
 * often after a Save and reload. xUnit makes a new instance for each test, so every test gets its
 * own file, and Dispose deletes it.
 */
using System;
using System.IO;
using XML_InterFace.Exceptions;
using Xunit;

namespace XML_InterFace.Tests
{
    public class IniTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name, and Load overwrites its
        /// contents.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(path);
        }

        private Ini Load(string text)
        {
            File.WriteAllText(path, text);
            return new Ini(path);
        }

        [Fact]
        public void Parse_ReadsBaseValuesSectionsAndComments_AndSaveKeepsThem()
        {
            // The text mixes a full-line comment, a trailing comment after a value, an indented
            // key and a section header with a note after it. All of them must survive Save and
            // reload, and Mutual must belong only to Other.
            Ini ini = Load("; a comment\nVersion = 2 ; trailing\n[GW]\n  TraceNo=000005\n[Other] ; note\nMutual=true\n");
            ini.Save(path);
            Ini saved = new Ini(path);
            Assert.Equal("2", saved.GetBaseValue("Version"));
            Assert.Equal("000005", saved.GetValue("GW", "TraceNo"));
            Assert.Equal("true", saved.GetValue("Other", "Mutual"));
            Assert.False(saved.ValueExists("GW", "Mutual"));
        }

        [Fact]
        public void GetValue_WithDefault_SavesTheDefaultIntoTheKey()
        {
            Ini ini = Load("[GW]\nMutual=yes\n");
            // Here "yes" reads as true. Asking for a missing key with a default returns the
            // default and stores it (Name in GW, and Count in a new New section), and that sets
            // Changed.
            Assert.True(ini.GetValue("GW", "Mutual", false));
            Assert.Equal("x", ini.GetValue("GW", "Name", "x"));
            Assert.Equal(7, ini.GetValue("New", "Count", 7));
            Assert.True(ini.Changed);
            ini.Save(path);
            Ini saved = new Ini(path);
            Assert.Equal("x", saved.GetValue("GW", "Name"));
            Assert.Equal(7, saved.GetValue("New", "Count", 0));
        }

        [Fact]
        public void GetValue_ThrowsForMissingKeyOrValue()
        {
            Ini ini = Load("[GW]\nTraceNo=1\n");
            Assert.Throws<KeyDoesntExistException>(() => ini.GetValue("None", "TraceNo"));
            Assert.Throws<ValueDoesntExistException>(() => ini.GetValue("GW", "None"));
        }

        /// <summary>
        /// Each case must throw while the file is parsed in the constructor: a line with no equals
        /// sign, and a section header with no closing bracket.
        /// </summary>
        [Theory]
        [InlineData("[GW]\nno equals sign\n")]
        [InlineData("[GW\nTraceNo=1\n")]
        public void Parse_ThrowsForInvalidLine(string text)
        {
            Assert.Throws<InvalidInputException>(() => Load(text));
        }
    }
}
