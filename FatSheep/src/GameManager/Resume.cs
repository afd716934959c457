/*
 * Menu entry labelled "Resume" that starts highlighted and orange. OnSelected only raises
 * IsSelected, and nothing in the class lowers it again, so it stays set until a caller uses the
 * setter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    class Resume : IMenuEntry
    {
        #region fields
        private string name = "Resume";
        private string currentValue = "";
        /// <summary>
        /// Starts true, so this entry is highlighted as soon as it is created.
        /// </summary>
        private bool isHighlighted = true;
        private bool isSelected;
        private Color color = Color.Orange;
        #endregion

        #region properties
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
        #endregion

        #region methods
        public void OnSelected()
        {
            isSelected = true;
        }

        #endregion

    }
}
