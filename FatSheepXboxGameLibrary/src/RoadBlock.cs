using Microsoft.Xna.Framework;

namespace FatSheepXboxGameLibrary
{
    public struct RoadBlock
    {
        /// <summary>
        /// Position of the road block in world coordinate
        /// </summary>
        public Point location;

        /// <summary>
        /// ID number of the road block
        /// </summary>
        public int id;

        /// <summary>
        /// Both fields hold numbers that are compared with progress elsewhere.
        /// </summary>
        public int requiredLevels;
        public int requiredSheep;
    }
}
