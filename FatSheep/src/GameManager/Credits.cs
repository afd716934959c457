/*
 * Holds one menu item labelled "Credits", drawn in orange and highlighted from the start, which a
 * screen can list through the IMenuEntry interface. Each property simply reads or writes its own
 * field, and the item has no action of its own: choosing it only raises a flag for other code to
 * read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    class Credits : IMenuEntry
    {
        private string name = "Credits";
        private string currentValue = "";
        private bool isHighlighted = true;
        private bool isSelected;
        private Color color = Color.Orange;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public string CurrentValue
        {
            set { currentValue = value; }
            get { return currentValue; }
        }

        public bool IsHighlighted
        {
            set { isHighlighted = value; }
            get { return isHighlighted; }
        }

        public bool IsSelected
        {
            set { isSelected = value; }
            get { return isSelected; }
        }

        public Color Color
        {
            set { color = value; }
            get { return color; }
        }

        public Credits()
        {
        }

        public void OnSelected()
        {
            // The flag stays true until a caller clears it through the IsSelected setter.
            isSelected = true;
        }
  
    }
}
