namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// Road blocks and level entrances are map tiles.
    /// </summary>
    public enum TileType
    {
        Ground,
        Hole,
        Wall,
        Fence,
        NorthCliff,
        Hedge,
        Thorn_Hedge,
        Grass,
        Road,
        Level,
        Cave,
        Staff,
        RoadBlock,
        Pin,

        LevelMarker = Level, // the game's name for a level entrance
    }
}
