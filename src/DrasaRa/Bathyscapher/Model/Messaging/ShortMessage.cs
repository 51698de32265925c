using System;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Messaging
{
    /// <summary>
    /// A short notice: its type, what a tap does, an optional quantity, and the sprite and
    /// localization keys it is drawn with.
    /// </summary>
    [Serializable]
    public class ShortMessage
    {
        public ShortMessageType type;
        public Block onClick;
        public string quantity;
        public string spriteName;
        public string quantityIconSpriteName;
        public string titleKey;
        public string textKey;
    }
}
