/*
 * Defines the IMenuEntry contract shared by menu items, and the GameState values that screens
 * write to the global game state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    public interface IMenuEntry
    {
        string Name { get; set; }
        string CurrentValue { get; set; }
        bool IsHighlighted { get; set; }
        bool IsSelected { get; set; }
        Color Color { get; set; }
        void OnSelected();
    }

    public enum GameState{StartScreen, MainMenu, Session, Pause, ExitGame};
}
