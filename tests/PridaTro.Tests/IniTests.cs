/*
 * Runs INIOperationClass against temporary files. It checks defaults for a missing file, section
 * or key, names that differ only in case, values rewritten while other lines are kept, and a read
 * that overlaps a write. Each test makes its own file with Path.GetTempFileName and deletes it at
 * the end.
 */
using System;
using System.IO;
using galrelio;
using Xunit;

namespace PridaTro.Tests
{
    public class IniTests
    {
        [Fact]
        public void MissingFileOrKeyGivesTheDefault()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "[AppInfo]\r\nLanguage=0411\r\n");

            // Appending ".missing" names a file that does not exist, so File.Exists fails and the
            // default comes back before any read.
            Assert.Equal("0409", INIOperationClass.INIGetStringValue(file + ".missing", "AppInfo", "Language", "0409"));
            Assert.Equal("none", INIOperationClass.INIGetStringValue(file, "AppInfo", "Handle", "none"));
            Assert.Equal("none", INIOperationClass.INIGetStringValue(file, "AppLite", "Language", "none"));
            // isSame trims both names and ignores case, so lower-case names still find
            // Language=0411.
            Assert.Equal("0411", INIOperationClass.INIGetStringValue(file, "appinfo", "language", "0409"));
            File.Delete(file);
        }

        [Fact]
        public void WrittenValuesAreReadBackAndKeepTheRest()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "[AppInfo]\r\nLanguage=0409\r\n");

            // AppLite is absent, so its header and entry are appended after the two existing
            // lines.
            INIOperationClass.INIWriteValue(file, "AppLite", "Handle", "1234");
            // findKey sets nSectionEnd to the line after Handle=1234, so Other=x is inserted
            // there, at the end of AppLite.
            INIOperationClass.INIWriteValue(file, "AppLite", "Other", "x");
            // Handle now exists, so its line is replaced in place and no line is added.
            INIOperationClass.INIWriteValue(file, "AppLite", "Handle", "5678");

            Assert.Equal("5678", INIOperationClass.INIGetStringValue(file, "AppLite", "Handle", ""));
            Assert.Equal("x", INIOperationClass.INIGetStringValue(file, "AppLite", "Other", ""));
            Assert.Equal("0409", INIOperationClass.INIGetStringValue(file, "AppInfo", "Language", ""));
            // The five lines are [AppInfo], Language=0409, [AppLite], Handle=5678 and Other=x.
            Assert.Equal(5, File.ReadAllLines(file).Length);
            File.Delete(file);
        }

        [Fact]
        public void LanguageReadStartedBesideTheHandleWriteSeesTheWholeFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "[AppInfo]\r\nLanguage=0407\r\n");

            for (int i = 0; i < 300; i++)
            {
                // As MainWindow.init starts init_back, then MainWindow_Loaded calls initMsg.
                Func<string> read = () => INIOperationClass.INIGetStringValue(file, "AppInfo", "Language", "0409");
                // The read is queued on another thread before the write begins. Both take the
                // class lock, so the read sees the file either before or after the rewrite, and
                // Language is 0407 in both.
                IAsyncResult pending = read.BeginInvoke(null, null);
                INIOperationClass.INIWriteValue(file, "AppLite", "Handle", i.ToString());
                Assert.Equal("0407", read.EndInvoke(pending));
            }
            File.Delete(file);
        }
    }
}
