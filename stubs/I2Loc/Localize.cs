// Stand-in for I2.Loc's Localize: puts the translation of its term (with parameters and modifier) into the Text on its GameObject.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public enum TermModification { DontModify, ToUpper }

        [SerializeField]
        private string mTerm = "";

        public TermModification PrimaryTermModifier = TermModification.DontModify;

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        /// <summary>Writes the translation into the Text; an unknown term leaves the text as it is.</summary>
        public void OnLocalize()
        {
            var text = GetComponent<Text>();
            var translation = LocalizationManager.GetTranslation(mTerm);
            if (text == null || translation == null) return;
            var paramsManager = GetComponent<LocalizationParamsManager>();
            if (paramsManager != null) translation = LocalizationManager.ApplyParameters(translation, paramsManager.parameters);
            if (PrimaryTermModifier == TermModification.ToUpper) translation = translation.ToUpperInvariant();
            text.text = translation;
        }

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(mTerm)) OnLocalize();
        }
    }
}
