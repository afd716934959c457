/*
 * A menu entry for starting a new game, placed first in the main menu's list. It starts orange and
 * highlighted. OnSelected only sets IsSelected, which MainMenu.OnHide checks at index 0 before
 * calling GameManager.NewSession.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    internal class NewGame : IMenuEntry
    {
        private string name = "New Game";
        private string currentValue = "";
        /// <summary>
        /// Starts true, unlike isSelected.
        /// </summary>
        private bool isHighlighted = true;
        private Color color = Color.Orange;
        private bool isSelected = false;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
            }
        }
        public bool IsHighlighted
        {
            get
            {
                return isHighlighted;
            }
            set
            {
                isHighlighted = value;
            }
        }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }



        public NewGame()
        {



        }
        public void OnSelected()
        {
            // Never reset in the code shown, so the flag stays set once selected.
            isSelected = true;
        }

    }
}
