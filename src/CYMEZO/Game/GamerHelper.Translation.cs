using System;
using System.Xml.Serialization;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class TranslationHelper
    {
        /// <summary>
        /// Returns the text of the first entry with the tag, or an empty string when there is none.
        /// </summary>
        public static string LoadText(this ILanguage data, string tag)
        {
            var text = data.TextList.Find(t => t.Tag == tag);
            return text != null ? text.Text : String.Empty;
        }

        public static void SaveText(this ILanguage data, string tag, string text)
        {
            // Updates the first entry with the tag, or adds a new one when the tag is missing.
            var textItem = data.TextList.Find(t => t.Tag == tag);
            if (textItem != null) textItem.Text = text;
            else data.TextList.Add(new TagText { Tag = tag, Text = text });
        }
    }
}
