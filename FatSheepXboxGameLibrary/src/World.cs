/*
 * Holds a tile map loaded from flat integer layers plus an object overlay. Load scans the overlay
 * in row-major order to find level entrances and road blocks, giving each one an id and pairing it
 * with the next entry of SheepInLevel or of the road-block requirement arrays. Movement code calls
 * IsClear with a direction; that call records whether a road block was in the way, which
 * GetMovingIntoRoadBlock and GetRoadBlockInPath then report, so they are only meaningful after
 * that call. Rescue counts per level are kept as high-water marks, and a completed level's overlay
 * tile is replaced. The world also owns the wolves, maps them to tiles by pixel position, and
 * draws tiles, overlays, wolves and the road-block break effect.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// A uniform grid of tiles with an object overlay, levels, road blocks and wolves.
    /// </summary>
    public class World
    {
        public String Name;
        public int Number;
        public Point MapSize;
        public Point TileSize;
        public String SpriteSheetFilePath;
        /// <summary>
        /// Row-major: the entry for column c and row r is at r × MapSize.X + c, and the array must
        /// hold MapSize.X × MapSize.Y values. ObjectLayer uses the same layout.
        /// </summary>
        public int[] BaseLayer;
        // Physical structure of the level.
        private Tile[,] tiles;
        public int[] ObjectLayer;
        // Object overlay drawn above the base layer.
        private Tile[,] objects;
        public int[] SheepInLevel;
        /// <summary>
        /// Indexed by level id; holds the highest count reported through SetRescuedNumAtLevel.
        /// </summary>
        private int[] rescuedInLevel;
        public int[] RoadBlockLevelRequirements;
        public int[] RoadBlockSheepRequirements;
        private List<RoadBlock> roadBlocks;
        /// <summary>
        /// Written only by the directional IsClear, together with movingIntoRoadBlockAt.
        /// </summary>
        private Boolean movingIntoRoadBlock;
        public Point PlayerSpawn;

        private SpriteSheet spriteSheet;

        public List<Wolf> Wolves;
        
        private List<LevelStruct> levels;
        private int levelsComplete, wolfBattlesComplete;
        private Texture2D woodTex;
        private Effect roadblockDestroy;
        
        public void Load(ContentManager content)
        {
            if (content != null)
            {
                spriteSheet = new SpriteSheet(SpriteSheetFilePath, TileSize.X, TileSize.Y);
                spriteSheet.Load(content);

                tiles = new Tile[MapSize.X, MapSize.Y];
                objects = new Tile[MapSize.X, MapSize.Y];
                levels = new List<LevelStruct>();
                roadBlocks = new List<RoadBlock>();
                int index = 0;
                for (int row = 0; row < MapSize.Y; row++)
                {
                    for (int col = 0; col < MapSize.X; col++)
                    {
                        // Every layer value is shifted by 66 before it becomes a Tile. The level
                        // and road-block tests below use the unshifted value.
                        tiles[col, row] = new Tile(BaseLayer[index] + 66);
                        if (ObjectLayer[index] > 0)
                        {
                            objects[col, row] = new Tile(ObjectLayer[index] + 66);
                            // Ids follow scan order: the first 21 found (rows top to bottom,
                            // columns left to right) gets id 0 and SheepInLevel[0]. SheepInLevel
                            // must have at least as many entries as there are such tiles.
                            if (ObjectLayer[index] == 21)
                            {
                                LevelStruct temp;
                                temp.location = new Point(col, row);
                                temp.id = levels.Count;
                                temp.maxSheep = SheepInLevel[levels.Count];
                                temp.sheepRescued = 0;
                                levels.Add(temp);
                            }
                            // Numbered the same way; both requirement arrays need one entry per
                            // road-block tile.
                            if (ObjectLayer[index] == 28)
                            {
                                RoadBlock temp;
                                temp.location = new Point(col, row);
                                temp.id = roadBlocks.Count;
                                temp.requiredLevels = RoadBlockLevelRequirements[roadBlocks.Count];
                                temp.requiredSheep = RoadBlockSheepRequirements[roadBlocks.Count];
                                roadBlocks.Add(temp);
                            }
                        }
                        else
                        {
                            // Null means no overlay; GetTileTypeAt, GetRoadBlockAt, the
                            // directional IsClear and Draw all test for it.
                            objects[col, row] = null;
                        }
                        index++;
                    }
                }
                // set up wolves
                foreach (Wolf wolf in Wolves) 
                {
                    wolf.Load(content);
                    // This places the wolf at the unscaled tile centre, but ResetPatrol then
                    // recomputes Position with Scale 0.75. For TilePos (2, 3) and 100-pixel tiles,
                    // (250, 350) becomes (187.5, 262.5). SavePatrol does nothing here if
                    // WolfReader already saved.
                    wolf.Spawn(new Vector2(wolf.TilePos.X*TileSize.X+(TileSize.X/2),
                        wolf.TilePos.Y * TileSize.Y + (TileSize.Y / 2)));
                    wolf.SetScale(0.75f);
                    wolf.SavePatrol();
                    wolf.ResetPatrol();
                }

                rescuedInLevel = new int[levels.Count];
                for (int i = 0; i < levels.Count; i++)
                {
                    rescuedInLevel[i] = 0;
                }

                // Clears any road-block query left from a previous load.
                movingIntoRoadBlock = false;
                movingIntoRoadBlockAt = Point.Zero;

                levelsComplete = wolfBattlesComplete = 0;

                woodTex = content.Load<Texture2D>("Textures\\wood");
                roadblockDestroy = null;
            }
        }

        /// <summary>
        /// Checks only bounds and base-tile passability; overlays and cliffs are not considered.
        /// </summary>
        public Boolean IsClear(Point tileLocation)
        {
            if (tileLocation.X >= MapSize.X || tileLocation.Y >= MapSize.Y ||
                tileLocation.X < 0 || tileLocation.Y < 0)
            {
                return false;
            }
            if (tiles[tileLocation.X, tileLocation.Y].IsPassable)
            {
                return true;
            }
            return false;
        }

        public Boolean IsClear(Point tileLocation, Direction moving)
        {
            // Reset on every call, so the flag describes only the most recent query.
            movingIntoRoadBlock = false;
            if (tileLocation.X >= MapSize.X || tileLocation.Y >= MapSize.Y ||
                tileLocation.X < 0 || tileLocation.Y < 0)
            {
                return false;
            }
            // Moving UP into a tile whose southern neighbour is a NorthCliff is refused. The Y + 1
            // bound check keeps the bottom row from indexing past the map.
            if (moving == Direction.UP && tileLocation.Y + 1 < MapSize.Y && tiles[tileLocation.X, tileLocation.Y + 1].Type == TileType.NorthCliff)
            {
                return false;
            }
            // Moving DOWN into a NorthCliff is refused, so these tiles cannot be crossed
            // vertically in either direction.
            if (tiles[tileLocation.X, tileLocation.Y].Type == TileType.NorthCliff && moving == Direction.DOWN)
            {
                return false;
            }
            // A road block blocks movement but records where it is, for GetRoadBlockInPath.
            if (objects[tileLocation.X, tileLocation.Y] != null &&
                objects[tileLocation.X, tileLocation.Y].Type == TileType.RoadBlock)
            {
                movingIntoRoadBlock = true;
                movingIntoRoadBlockAt = new Point(tileLocation.X, tileLocation.Y);
                return false;
            }
            if (tiles[tileLocation.X, tileLocation.Y].IsPassable)
            {
                return true;
            }
            return false;
        }

        private Point movingIntoRoadBlockAt = Point.Zero;

        /// <summary>
        /// Reports only the overlay type, and Road when there is no overlay. The location must lie
        /// inside the map.
        /// </summary>
        public TileType GetTileTypeAt(Point location)
        {
            if (objects[location.X, location.Y] != null)
            {
                return objects[location.X, location.Y].Type;
            }
            else
            {
                return TileType.Road;
            }
        }

        /// <summary>
        /// Linear search by tile; −1 when no level entrance is there.
        /// </summary>
        public int GetLevelAt(Point location)
        {
            foreach (LevelStruct level in levels)
            {
                if (level.location == location)
                {
                    return level.id;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns −1 once the block's overlay is cleared, even though its entry stays in
        /// roadBlocks.
        /// </summary>
        public int GetRoadBlockAt(Point location)
        {
            if (objects[location.X,location.Y] != null && 
                objects[location.X, location.Y].Type == TileType.RoadBlock)
            {
                foreach (RoadBlock block in roadBlocks)
                {
                    if (block.location == location)
                    {
                        return block.id;
                    }
                }
            }
            return -1;
        }

        public Boolean GetMovingIntoRoadBlock()
        {
            return movingIntoRoadBlock;
        }
        /// <summary>
        /// Resolves the tile saved by the last IsClear that hit a road block.
        /// </summary>
        public int GetRoadBlockInPath()
        {
            return GetRoadBlockAt(movingIntoRoadBlockAt);
        }

        /// <summary>
        /// Returns 0, meaning no requirement, for an unknown id.
        /// </summary>
        public int GetRoadBlockLevelReq(int index)
        {
            foreach (RoadBlock block in roadBlocks)
            {
                if (block.id == index)
                {
                    return block.requiredLevels;
                }
            }
            return 0;
        }

        public int GetRoadBlockSheepReq(int index)
        {
            foreach (RoadBlock block in roadBlocks)
            {
                if (block.id == index)
                {
                    return block.requiredSheep;
                }
            }
            return 0;
        }

        /// <summary>
        /// The index is a position in roadBlocks, which equals the id because ids were assigned
        /// from the list count. Clearing the overlay lets IsClear pass and makes GetRoadBlockAt
        /// return −1. The new break effect at the tile centre replaces any earlier one.
        /// </summary>
        public void KillRoadBlockAt(int index)
        {
            if (objects[roadBlocks[index].location.X, roadBlocks[index].location.Y] != null)
            {
                objects[roadBlocks[index].location.X, roadBlocks[index].location.Y] = null;
            }
            roadblockDestroy = new Effect(EffectType.wood, woodTex, new Vector2(
                roadBlocks[index].location.X*TileSize.X + (TileSize.X*0.5f),
                roadBlocks[index].location.Y*TileSize.Y + (TileSize.Y*0.5f)
                ));
        }
        
        /// <summary>
        /// Keeps the maximum: with 3 stored, a call with 2 leaves 3 and a call with 5 stores 5.
        /// Completion is reached when the stored count is at least SheepInLevel for that level.
        /// </summary>
        public void SetRescuedNumAtLevel(int levelNumber, int maxAtOnce)
        {
            if (rescuedInLevel[levelNumber] < maxAtOnce)
            {
                rescuedInLevel[levelNumber] = maxAtOnce;
            }
            if (rescuedInLevel[levelNumber] >= SheepInLevel[levelNumber])
            {
                // Returns before counting when the overlay already has SpriteIndex 23.
                if (objects[levels[levelNumber].location.X, levels[levelNumber].location.Y].SpriteIndex == 23)
                {
                    return;
                }
                // mark the level as complete with the sign tile
                objects[levels[levelNumber].location.X, levels[levelNumber].location.Y] = new Tile(89);
                levelsComplete++;
            }
        }

        public Boolean AllLevelsComplete()
        {
            if (levelsComplete >= levels.Count)
            {
                return true;
            }
            return false;
        }
        public int GetLevelsComplete()
        {
            return levelsComplete;
        }
       
        public int GetRescuedNumAtLevel(Point location)
        {
            foreach (LevelStruct level in levels)
            { 
                if (level.location == location)
                {
                    return rescuedInLevel[level.id];
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the live array itself, so writes by the caller change the world's counts.
        /// </summary>
        public int[] GetRescuedInLevels()
        {
            return rescuedInLevel;
        }
        public int GetMaxNumAtLevel(Point location)
        {
            foreach (LevelStruct level in levels)
            {
                if (level.location == location)
                {
                    return level.maxSheep;
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps a living wolf to a tile by dividing its pixel position by the unscaled TileSize. A
        /// wolf at (187.5, 262.5) with 100-pixel tiles maps to (1, 2). Returns the first match, or
        /// −1.
        /// </summary>
        public int GetWolfAt(Point location)
        {
            for (int i = 0; i < Wolves.Count; i++)
            {
                if (Wolves[i].GetAlive() && 
                    (int)(Wolves[i].Position.X / TileSize.X) == location.X &&
                    (int)(Wolves[i].Position.Y / TileSize.Y) == location.Y)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A living wolf must be on that tile; otherwise the −1 index makes List.RemoveAt throw.
        /// Removing shifts the indices of later wolves.
        /// </summary>
        public void RemoveWolfAt(Point location)
        {
            Wolves.RemoveAt(GetWolfAt(location));
            Wolves.TrimExcess();
        }
        /// <summary>
        /// Same precondition. The wolf stays in the list but is dead, so Update, GetWolfAt and its
        /// own Draw skip it.
        /// </summary>
        public void KillWolfAt(Point location)
        {
            Wolves[GetWolfAt(location)].Kill();
            wolfBattlesComplete++;
        }

        /// <summary>
        /// Only living wolves advance, so a dead wolf's timers and animation stop.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (Wolf wolf in Wolves)
            {
                if (wolf.GetAlive())
                {
                    wolf.Update(gameTime);
                }
            }
            if (roadblockDestroy != null)
            {
                roadblockDestroy.Update(gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Draw the tiles.
            for (int y = 0; y < MapSize.Y; ++y)
            {
                for (int x = 0; x < MapSize.X; ++x)
                {
                    // The row index is multiplied by the tile height and the column index by the
                    // tile width.
                    int textureRow = tiles[x, y].SpriteIndex / spriteSheet.ColumnCount * TileSize.Y;
                    // With 10 columns, index 23 and 100-pixel tiles, the source is row 2 × 100 =
                    // 200, column 3 × 100 = 300.
                    int textureCol = (tiles[x, y].SpriteIndex % spriteSheet.ColumnCount) * TileSize.X;
                    // Base tiles use depth 1.0.
                    spriteBatch.Draw(spriteSheet.Texture,
                        new Rectangle(x*TileSize.X, y*TileSize.Y, TileSize.X, TileSize.Y),
                        new Rectangle(textureCol, textureRow, TileSize.X, TileSize.Y), Color.White, 0, Vector2.Zero, SpriteEffects.None, 1.0f);
                    if (objects[x, y] != null)
                    {
                        // Draw dynamic overlays on top
                        textureRow = objects[x, y].SpriteIndex / spriteSheet.ColumnCount * TileSize.Y;
                        textureCol = (objects[x, y].SpriteIndex % spriteSheet.ColumnCount) * TileSize.X;
                        // Overlay depth is 1/(y*TileSize.Y), so objects lower on the map sort like
                        // sprites at that height. Row 0 sorts as half a tile down, which keeps its
                        // depth inside the valid range.
                        spriteBatch.Draw(spriteSheet.Texture,
                            new Rectangle(x * TileSize.X, y * TileSize.Y, TileSize.X, TileSize.Y),
                            new Rectangle(textureCol, textureRow, TileSize.X, TileSize.Y), Color.White, 0, Vector2.Zero, SpriteEffects.None, 1.0f / Math.Max(y*TileSize.Y, TileSize.Y * 0.5f));
                    }
                }
            }
            // Every wolf is passed to Draw; Wolf.Draw itself skips dead ones.
            foreach (Wolf wolf in Wolves)
            {
                wolf.Draw(spriteBatch, gameTime);
            }

            // Stays non-null after the first road block breaks, so the latest effect keeps being
            // drawn.
            if (roadblockDestroy != null)
            {
                roadblockDestroy.Draw(spriteBatch, gameTime);
            }
        }
    }
}
