/*
 * Looks up one key in one section of an .ini file by scanning every line on each call. Section and
 * key match without regard to case, and the first match's trimmed value is returned; "" comes back
 * when nothing matches.
 */
using System;
using System.IO;

namespace Ini
{
    /// <summary>
    /// Reads a value of an .ini file, or "" when the file, section or key is missing.
    /// </summary>
    public class IniFile
    {
        readonly string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public string IniReadValue(string Section, string Key)
        {
            // Backslashes become the platform separator, so a Windows-style path still finds the
            // file elsewhere.
            string file = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(file))
                return "";
            // Stays null until the first header, so keys written before any [section] never match.
            string section = null;
            foreach (string line in File.ReadAllLines(file))
            {
                string text = line.Trim();
                // Requiring eq > 0 skips lines such as "=x" that have no key name.
                int eq = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                    section = text.Substring(1, text.Length - 2).Trim();
                else if (eq > 0 && string.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(text.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return text.Substring(eq + 1).Trim();
            }
            return "";
        }
    }
}
