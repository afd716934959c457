/*
 * A menu entry labelled Main Menu whose selection only sets IsSelected; it does not change screens
 * or game state itself.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace GameManager
{
    class ToMainMenu : IMenuEntry
    {
        string name = "Main Menu";
        string currentValue = "";
        bool isHighlighted = true;
        bool isSelected = false;
        Color color = Color.Orange;

        #region Properties

        public string Name { get { return name; } set { name = value; } }
        public string CurrentValue { get { return currentValue; } set { currentValue = value; } }
        public bool IsHighlighted { get { return isHighlighted; } set { isHighlighted = value; } }
        public bool IsSelected { get { return isSelected; } set { isSelected = value; } }
        public Color Color { get { return color; } set { color = value; } }
        #endregion

        public ToMainMenu()
        {
        }

        /// <summary>
        /// GameManager calls this on an A press while the entry is highlighted.
        /// </summary>
        public void OnSelected()
        {
            isSelected = true;
        }
    }
}
