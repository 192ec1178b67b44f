// Stand-in for I2 Localization (I2.Loc): the terms' texts come from the plain table Resources/I2Languages.csv
// shipped with the game (header "Key,<language>,..."; one row a term). A term's text is the one in the
// current language's column, else in the first language's; a term not in the table gives the term itself.
// The language chosen is kept in PlayerPrefs under "I2 Language", as I2 keeps it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string PrefsKey = "I2 Language";
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string current;

        public static string CurrentLanguage
        {
            get
            {
                if (current == null)
                {
                    Load();
                    current = PlayerPrefs.GetString(PrefsKey, "");
                    if (current == "") current = languages.Count > 0 ? languages[0] : "English";
                }
                return current;
            }
            set
            {
                current = value;
                PlayerPrefs.SetString(PrefsKey, value);
            }
        }

        internal static string GetTranslation(string term)
        {
            Load();
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts)) return term;
            int column = languages.IndexOf(CurrentLanguage);
            if (column >= 0 && column < texts.Length && texts[column] != "") return texts[column];
            return texts.Length > 0 && texts[0] != "" ? texts[0] : term;
        }

        static void Load()
        {
            if (terms != null) return;
            terms = new Dictionary<string, string[]>();
            languages = new List<string>();
            var table = Resources.Load<TextAsset>("I2Languages");
            if (table == null) return;
            var rows = ParseCsv(table.text);
            if (rows.Count == 0) return;
            languages.AddRange(rows[0].GetRange(1, rows[0].Count - 1));
            for (int i = 1; i < rows.Count; i++)
                if (rows[i].Count > 1 && rows[i][0] != "") terms[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
        }

        /// <summary>Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.</summary>
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Clear();
                    rows.Add(row); row = new List<string>();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.GetTranslation(term); }
    }
}
