using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    /// <summary>
    /// Tints every graphic of a vessel view with one colour.
    /// </summary>
    public class BathyscapheColorizer : MonoBehaviour
    {
        [SerializeField]
        private List<Graphic> graphics = new List<Graphic>();

        public Color Color
        {
            set
            {
                foreach (Graphic graphic in graphics)
                {
                    graphic.color = value;
                }
            }
        }
    }
}
