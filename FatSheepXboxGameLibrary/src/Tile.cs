/*
 * Turns a tile number from a level layer into a tile type, a passability flag and the sprite index
 * used to draw it. The constructor switches on the number: most cases keep the number as the
 * sprite index, while the cases from 66 upward replace it. Level uses Type and IsPassable for
 * movement, the pin count and staff pickup, and uses SpriteIndex to pick the sheet cell.
 */
using System;

namespace FatSheepXboxGameLibrary
{
    class Tile
    {
        /// <summary>
        /// Left at the enum's default value when the number has no case.
        /// </summary>
        public TileType Type;
        /// <summary>
        /// Cell in the sprite sheet, counted row by row.
        /// </summary>
        public int SpriteIndex;
        /// <summary>
        /// Starts true, so numbers without a case are passable.
        /// </summary>
        public bool IsPassable = true;

        public Tile(int num)
        {
            SpriteIndex = num;

            switch (num)
            {
                // Holes are passable, so a sheep can step in and then fall; Level's directional
                // IsClear refuses them separately.
                case 0: // Hole
                    Type = TileType.Hole;
                    IsPassable = true;
                    break;
                case 1: // Ground
                    Type = TileType.Ground;
                    IsPassable = true;
                    break;
                case 2: // Wolf Den
                case 3: // Wall Tiles
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    // Numbers 2 to 8 and 10 to 13 are all Wall and block movement.
                    Type = TileType.Wall;
                    IsPassable = false;
                    break;
                // NorthCliff tiles are passable; Level limits only the directions in which they
                // can be crossed.
                case 9: // NorthCliff
                    Type = TileType.NorthCliff;
					IsPassable = true;
                    break;
                case 11:  // FLC , FRC, BLC, BRC Walls
                case 10:
                case 12: 
                case 13:
                    Type = TileType.Wall;
                    IsPassable = false;
                    break;
                case 17: // NorthCliff
                case 16:
                case 15:
                case 14:
                    Type = TileType.NorthCliff;
					IsPassable = true;
                    break;
                case 94: //RoadBlock
                    Type = TileType.RoadBlock;
                    IsPassable = false;
                    // Replaced by the number minus 66, the same offset every remapped case below
                    // uses, so 94 becomes 28.
                    SpriteIndex = 28;
                    break;
                case 19: // hedge
                    Type = TileType.Hedge;
                    IsPassable = false;
                    break;
                case 25: //thorn_hedge
                    Type = TileType.Thorn_Hedge;
                    IsPassable = false;
                    break;
                case 20: // water
                case 21:
                case 22:
                case 23:
                    // Water numbers count as Hole, so sheep fall in them just as in case 0.
                    Type = TileType.Hole;
                    IsPassable = true;
                    break;
                case 24: // grass
                    // Grass is an object that IsClearSheep eats and removes instead of letting the
                    // sheep enter.
                    Type = TileType.Grass;
                    IsPassable = true;
                    break;
                case 26: // water w/ blocks
                case 27:
                case 28:
                case 29:
                case 30:
                    Type = TileType.Hole;
                    IsPassable = true;
                    break;
                case 32: // ground
                // Several numbers share the Ground type; each keeps its own sprite index, so they
                // look different but behave alike.
                case 33:
                case 34:
                    Type = TileType.Ground;
                    IsPassable = true;
                    break;
                case 36: // ground w/ horizontal fence
                case 37:
                case 38:
                case 39:
                    Type = TileType.Ground;
                    IsPassable = true;
                    break;
                case 42:// Pin Tiles
                case 43:
                case 44:
                case 45:
                case 48:
                case 49:
                case 50:
                case 51:
                case 54:
                case 55:
                case 56:
                case 57:
                case 60:
                case 61:
                case 62:
                case 63:
                    // Level counts a living sheep on any of these numbers as penned.
                    Type = TileType.Pin;
                    IsPassable = true;
                    break;
                case 31:
                case 35:
                case 40: 
                case 41: 
                case 46: 
                case 47: 
                case 52: 
                case 53: 
                case 58: 
                case 59: 
                case 64:
                    // Fence blocks movement; only a big sheep can eat it, through IsClearSheep.
                    Type = TileType.Fence;
                    IsPassable = false;
                    break;
                case 65:  //Staff 
                    // Level records this tile's position on load and removes it when collected
                    // through IsStaffLocation.
                    Type = TileType.Staff;
                    IsPassable = true;
                    break;
                case 66:  // Road Start
                    Type = TileType.Ground;
                    // Ground type but impassable, and drawn with sprite 0.
                    IsPassable = false;
                    SpriteIndex = 0;
                    break;
                case 67: // Horizontal Road
                    Type = TileType.Road;
                    IsPassable = true;
                    // From here on the sprite index is the number minus 66: 67 becomes 1 and 75
                    // becomes 9.
                    SpriteIndex = 1;
                    break;
                case 68: // T-Intersection to West
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 2;
                    break;
                case 69: // T-Intersection to North
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 3;
                    break;
                case 70: //  T-Intersection to South 
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 4;
                    break;
                case 71: //  T-Intersection to East
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 5;
                    break;
                case 72: // T-Intersection to West
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 6;
                    break;
                case 73: //  T-Intersection to NorthSouth
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 7;
                    break;
                case 74: // T-Intersection to East 
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 8;
                    break;
                case 75: // NorthEast Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 9;
                    break;
                case 76: // NorthEast Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 10;
                    break;
                case 77: // NorthWest Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 11;
                    break;
                case 78: // NorthWest Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 12;
                    break;
                case 79: // SouthEast Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 13;
                    break;
                case 80: // SouthEast Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 14;
                    break;
                case 81: // Southwest Corner
                    Type = TileType.Road;
                    IsPassable = true;
                    SpriteIndex = 15;
                    break;
                case 83: // Wolf Knight house inner tile
                    // These Wall numbers are remapped to sprites 17 and 18.
                    Type = TileType.Wall;
                    IsPassable = false;
                    SpriteIndex = 17;
                    break;
                case 84:  // Wolf Knight house start tile
                    Type = TileType.Wall;
                    IsPassable = false;
                    SpriteIndex = 18;
                    break;
                case 85:  // Hole in the wall tile
                    Type = TileType.Hole;
                    // A Hole that is also impassable, so passability checks refuse it as a target.
                    IsPassable = false;
                    SpriteIndex = 19;
                    break;
                case 87: // Home tiles
                    // Level-type tiles are passable and drawn with sprites 21 to 23.
                    Type = TileType.Level;
                    IsPassable = true;
                    SpriteIndex = 21;
                    break;
                case 88:
                    Type = TileType.Level;
                    IsPassable = true;
                    SpriteIndex = 22;
                    break;
                case 89:
                    Type = TileType.Level;
                    IsPassable = true;
                    SpriteIndex = 23;
                    break;
                case 93: // cave
                    Type = TileType.Cave;
                    IsPassable = false;
                    SpriteIndex = 27;
                    break;
                // Other numbers keep their own sprite index, the default type and IsPassable true.
                default: // unused tiles
                    break;
            }
        }
    }
}
