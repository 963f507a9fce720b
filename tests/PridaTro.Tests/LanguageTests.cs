/*
 * Loads language files through dataXml_mui and checks the captions it fills. The shipped 0409.xml
 * is loaded, and small files written into the MUI folder cover the product and version check, the
 * \n escape and a language with no file. MuiFolder is computed once, and every test reads and
 * writes there.
 */
using System;
using System.IO;
using galrelio;
using Xunit;

namespace PridaTro.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The folder that the code's BaseDirectory + "MUI\\" names. Under Mono the test runner's
        /// domain base has no trailing separator, so that folder lies beside the output folder
        /// rather than in it; the shipped files are then copied there first.
        /// </summary>
        private static readonly string MuiFolder = PrepareMuiFolder();

        private static string PrepareMuiFolder()
        {
            // Plain concatenation, as the code under test uses. With a base of "/out" it gives
            // "/outMUI/", while Path.Combine below gives "/out/MUI/".
            string folder = AppDomain.CurrentDomain.BaseDirectory + "MUI" + Path.DirectorySeparatorChar;
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MUI") + Path.DirectorySeparatorChar;
            // When the base ends in a separator the two paths are equal and nothing is copied.
            // Otherwise each shipped file is copied over any older copy.
            if (shipped != folder)
            {
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(shipped))
                    File.Copy(file, folder + Path.GetFileName(file), true);
            }
            return folder;
        }

        private static void WriteLanguage(string name, string header, string body)
        {
            // Each test file is a bare mui_def root, so the test controls the version and product
            // attributes and the sections inside.
            File.WriteAllText(MuiFolder + name + ".xml", "<mui_def " + header + ">" + body + "</mui_def>");
        }

        [Fact]
        public void ShippedDefaultLanguageFillsTheCaptions()
        {
            // Fails early if PrepareMuiFolder did not put the shipped default file where loadXML
            // looks.
            Assert.True(File.Exists(MuiFolder + "0409.xml"));
            dataXml_mui mui = new dataXml_mui();

            Assert.True(mui.loadXML("0409"));
            Assert.Equal("OK", mui.m_w_message_box_OK.Text);
            Assert.Equal("Cancel", mui.m_w_message_box_Cancel.Text);
            Assert.Equal("Yes", mui.m_w_message_box_Yes.Text);
            Assert.Equal("No", mui.m_w_message_box_No.Text);
            // The format prompt must keep its %1 placeholder.
            Assert.Contains("%1", mui.m_w_format_drive_Click_Format_to_.Text);
            Assert.Equal("Format", mui.m_w_format_drive_Format.Text);
            Assert.Equal("Skip", mui.m_w_format_drive_Skip.Text);
            Assert.NotEqual("", mui.m_w_format_drive_Formatting_will_erase_.Text);
            Assert.Equal("Close", mui.m_tooltip_close.Text);
            // WARNING is a static caption, so loading a language also changes it for every window.
            Assert.Equal("Warning", global_string.WARNING);
            Assert.Equal("English", dataXml_mui.getText("0409"));
            // The static reader must report the same font family that loadXML stored on the
            // instance.
            Assert.Equal(mui.m_mui.FontFamily, dataXml_mui.getFontFamily("0409"));
            Assert.NotEqual("", mui.m_mui.FontFamily);
        }

        [Fact]
        public void FileOfAnotherProductOrVersionIsRejectedBeforeAnyCaption()
        {
            const string body = "<w_message_box><OK Text=\"Changed\" /></w_message_box>";
            // The product differs from "bunez". The next file has the right product but version
            // "4.0" instead of "4".
            WriteLanguage("test_product", "version=\"4\" product=\"other\"", body);
            WriteLanguage("test_version", "version=\"4.0\" product=\"bunez\"", body);
            dataXml_mui mui = new dataXml_mui();

            Assert.False(mui.loadXML("test_product"));
            Assert.False(mui.loadXML("test_version"));
            // Rejection happens before any caption is written, so OK stays empty.
            Assert.Equal("", mui.m_w_message_box_OK.Text);
            // The rejected file's version is still left in m_mui.
            Assert.Equal("4.0", mui.m_mui.version);
        }

        [Fact]
        public void BackslashNInAnAttributeBecomesALineBreak()
        {
            // The C# literal puts a backslash followed by n into the file. loadXML must turn that
            // into a real line break.
            WriteLanguage("test_newline", "version=\"4\" product=\"bunez\"",
                "<w_format_drive><Formatting_will_erase_ Text=\"Line one\\nLine two\" /></w_format_drive>");
            dataXml_mui mui = new dataXml_mui();

            Assert.True(mui.loadXML("test_newline"));
            Assert.Equal("Line one\nLine two", mui.m_w_format_drive_Formatting_will_erase_.Text);
        }

        [Fact]
        public void LanguageWithoutAFileGivesFalseAndEmptyText()
        {
            // A missing file gives false from loadXML and empty strings from the static readers.
            Assert.False(new dataXml_mui().loadXML("no_such_language"));
            Assert.Equal("", dataXml_mui.getText("no_such_language"));
            Assert.Equal("", dataXml_mui.getFontFamily("no_such_language"));
        }
    }
}
