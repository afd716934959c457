/*
 * Holds one menu item labelled "Exit Game", orange and highlighted by default, exposed through
 * IMenuEntry. Its properties are plain field wrappers, and OnSelected only marks the item as
 * selected. Any exit behaviour depends on code that reads IsSelected, so reset that flag before
 * the item is used again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    class ExitGame : IMenuEntry
    {
        private string name = "Exit Game";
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

        public ExitGame()
        {
        }

        public void OnSelected()
        {
            isSelected = true;
        }
  
    }
}
