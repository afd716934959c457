using Microsoft.Xna.Framework;

namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// A value type, so changing sheepRescued on a copy leaves the stored entry unchanged.
    /// </summary>
    public struct LevelStruct
    {
        /// <summary>
        /// Position of the level in world coordinate
        /// </summary>
        public Point location;

        /// <summary>
        /// ID number of the level
        /// </summary>
        public int id;

        /// <summary>
        /// Total number of sheep in this level
        /// </summary>
        public int maxSheep;

        /// <summary>
        /// Total number of sheep rescued in this level
        /// </summary>
        public int sheepRescued;
    }
}
