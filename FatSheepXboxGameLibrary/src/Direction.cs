namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// NONE comes after the eight real directions.
    /// </summary>
    public enum Direction
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        UP_LEFT,
        UP_RIGHT,
        DOWN_LEFT,
        DOWN_RIGHT,
        NONE,

        // The game's names for the same directions. Back faces away from the viewer (up),
        // Forward faces the viewer (down).
        Up = UP,
        Down = DOWN,
        Left = LEFT,
        Right = RIGHT,
        LeftBack = UP_LEFT,
        RightBack = UP_RIGHT,
        LeftForward = DOWN_LEFT,
        RightForward = DOWN_RIGHT,
        North = UP,
        South = DOWN,
        West = LEFT,
        NorthEast = UP_RIGHT,
        NorthWest = UP_LEFT,
        SouthWest = DOWN_LEFT,
    }
}
