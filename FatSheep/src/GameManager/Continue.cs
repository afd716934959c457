/*
 * Menu entry that only records a choice: it starts highlighted in orange, and OnSelected marks it
 * as selected.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameManager
{
    class Continue : IMenuEntry
    {
        private string name = "Continue";
        private string currentValue = "";
        /// <summary>
        /// It starts highlighted, and this class never clears that or IsSelected, so other code has
        /// to reset them.
        /// </summary>
        private bool isHighlighted = true;
        private Color color = Color.Orange;
        private bool isSelected = false;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string CurrentValue
        {
            get { return currentValue; }
            set { currentValue = value; }
        }

        public bool IsHighlighted
        {
            get { return isHighlighted; }
            set { isHighlighted = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Screens read this flag through IsSelected to learn which entry was chosen.
        /// </summary>
        public void OnSelected()
        {
            isSelected = true;
        }

    }
}
