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
    }
}
