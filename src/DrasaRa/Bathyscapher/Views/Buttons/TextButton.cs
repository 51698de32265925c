/*
 * A Unity UI button whose interactable state and label text are set through write-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Views.Buttons
{
    /// <summary>
    /// A button with a text label.
    /// </summary>
    public class TextButton : Button
    {
        [SerializeField]
        private Text label;

        public bool Pressable
        {
            // Pressable has no getter, so read Button.interactable to learn the state.
            set { interactable = value; }
        }

        public string Label
        {
            set { label.text = value; }
        }
    }
}
