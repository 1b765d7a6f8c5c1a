// Stand-in for I2 Localization (I2.Loc): terms read from Resources/Localization.csv in the current language, which is
// kept in PlayerPrefs as the plug-in keeps it, so a new start shows the language picked last.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string LanguageKey = "I2 Language";

        public static string CurrentLanguage
        {
            get { return PlayerPrefs.GetString(LanguageKey, "English"); }
            set { PlayerPrefs.SetString(LanguageKey, value); }
        }
    }

    public static class ScriptLocalization
    {
        private static List<string> _languages;
        private static Dictionary<string, List<string>> _terms;

        /// <summary>
        /// The text of the term in CurrentLanguage (or overrideLanguage), else its English text (the
        /// first language); a missing term returns the term itself. The right-to-left and parameter
        /// options do not apply.
        /// </summary>
        public static string Get(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            if (_terms == null)
            {
                Load();
            }
            List<string> row;
            if (_terms == null || term == null || !_terms.TryGetValue(term, out row))
            {
                return term;
            }
            int column = _languages.IndexOf(overrideLanguage ?? LocalizationManager.CurrentLanguage) + 1;
            return column > 0 && column < row.Count && row[column].Length > 0 ? row[column] : row[1];
        }

        private static void Load()
        {
            TextAsset csv = Resources.Load<TextAsset>("Localization");
            if (csv == null)
            {
                return;
            }
            List<List<string>> rows = ParseCsv(csv.text);
            if (rows.Count == 0)
            {
                return;
            }
            _languages = rows[0].GetRange(1, rows[0].Count - 1);
            Dictionary<string, List<string>> terms = new Dictionary<string, List<string>>();
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i][0].Length > 0)
                {
                    terms[rows[i][0]] = rows[i];
                }
            }
            _terms = terms;
        }

        /// <summary>
        /// Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.
        /// </summary>
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
