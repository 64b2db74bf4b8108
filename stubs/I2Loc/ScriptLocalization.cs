// Stand-in for the I2 Localization package: English texts read from the game's Localization.csv (Key,English).
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> _texts;

        // A term with no text gives null, as the package does.
        public static string Get(string pTerm)
        {
            if (_texts == null)
            {
                // Texts are read once, on the first call, from the CSV in the program's base
                // directory. The package reads them from its language sources instead.
                _texts = Load(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
            }
            return _texts.TryGetValue(pTerm, out string text) ? text : null;
        }

        private static Dictionary<string, string> Load(string pPath)
        {
            var texts = new Dictionary<string, string>();
            string[] lines = File.ReadAllLines(pPath);
            for (int i = 1; i < lines.Length; i++)
            {
                int comma = lines[i].IndexOf(',');
                if (comma < 0)
                {
                    continue;
                }
                string text = lines[i].Substring(comma + 1);
                if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
                {
                    text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
                }
                texts[lines[i].Substring(0, comma)] = text;
            }
            return texts;
        }
    }
}
