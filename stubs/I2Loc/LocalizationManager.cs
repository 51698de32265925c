// Stand-in for I2.Loc's LocalizationManager: English terms read from the JSON object in Resources "I2Languages" (term -> text).
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>Resources name of the strings file: src/Resources/I2Languages.json, a JSON object of term -> English text.</summary>
        public const string TermsResource = "I2Languages";

        static Dictionary<string, string> terms;

        /// <summary>The text of the term, or null when the term is unknown.</summary>
        public static string GetTranslation(string term)
        {
            string text;
            return term != null && Terms.TryGetValue(term, out text) ? text : null;
        }

        static Dictionary<string, string> Terms
        {
            get
            {
                if (terms != null) return terms;
                terms = new Dictionary<string, string>();
                var asset = Resources.Load<TextAsset>(TermsResource);
                if (asset == null)
                {
                    Debug.LogWarning("I2.Loc: no " + TermsResource + " in Resources");
                    return terms;
                }
                var root = JSON.Parse(asset.text);
                foreach (var key in root.Keys) terms[key] = root[key].Value;
                return terms;
            }
        }

        /// <summary>Replaces every {[name]} in the text with its parameter value.</summary>
        internal static string ApplyParameters(string text, IDictionary<string, string> parameters)
        {
            if (text == null || parameters == null) return text;
            foreach (var p in parameters) text = text.Replace("{[" + p.Key + "]}", p.Value);
            return text;
        }
    }
}
