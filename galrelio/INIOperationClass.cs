using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace galrelio
{
    /// <summary>
    /// Reads and writes ini files such as IShadow.ini in managed code, so it behaves the same
    /// under Mono. Section and key names match without regard to case or surrounding spaces, and
    /// lines starting with ';' are comments.
    /// </summary>
    class INIOperationClass
    {
        /// <summary>
        /// A missing file, section or key gives sDefault. Reads and writes hold the same lock
        /// (Synchronized on a static method locks the class), so a read never sees a file that a
        /// write is rewriting.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string INIGetStringValue(string sFile, string sSection, string sKey, string sDefault)
        {
            if (!File.Exists(sFile)) return sDefault;

            string[] lines = File.ReadAllLines(sFile);
            int nSectionEnd;
            int nLine = findKey(lines, sSection, sKey, out nSectionEnd);
            if (nLine < 0) return sDefault;

            string line = lines[nLine];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's value, or adds the key at the end of its section, adding the section
        /// at the end of the file when it is missing. Every other line is kept as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void INIWriteValue(string sFile, string sSection, string sKey, string sValue)
        {
            List<string> lines = new List<string>();
            if (File.Exists(sFile)) lines.AddRange(File.ReadAllLines(sFile));

            int nSectionEnd;
            int nLine = findKey(lines.ToArray(), sSection, sKey, out nSectionEnd);
            string sEntry = sKey + "=" + sValue;
            if (nLine >= 0)
            {
                lines[nLine] = sEntry;
            }
            else if (nSectionEnd >= 0)
            {
                lines.Insert(nSectionEnd, sEntry);
            }
            else
            {
                lines.Add("[" + sSection + "]");
                lines.Add(sEntry);
            }
            File.WriteAllLines(sFile, lines.ToArray());
        }

        /// <summary>
        /// Returns the line of the key in the section, or -1. nSectionEnd is the line just after
        /// the section's last entry (or its header), or -1 when the section is missing.
        /// </summary>
        private static int findKey(string[] lines, string sSection, string sKey, out int nSectionEnd)
        {
            nSectionEnd = -1;
            bool bInSection = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    bInSection = isSame(line.Substring(1, line.Length - 2), sSection);
                    if (bInSection) nSectionEnd = i + 1;
                    continue;
                }
                if (!bInSection || line == "" || line.StartsWith(";")) continue;

                nSectionEnd = i + 1;
                int nEqual = line.IndexOf('=');
                if (nEqual > 0 && isSame(line.Substring(0, nEqual), sKey)) return i;
            }
            return -1;
        }

        private static bool isSame(string sName, string sWanted)
        {
            return string.Compare(sName.Trim(), sWanted.Trim(), true) == 0;
        }
    }
}
