/*
 * Runs one tile-based level. Load builds the base and object tile grids from flat layer arrays,
 * spawns wolves and sheep at tile centres and prepares a five-slot ring of particle effects.
 * Between frames the caller records a sheep call or an attack through CallSheep or PlayerAttack;
 * Update applies each once and clears it, moves called sheep through IsClearSheep, resolves wolf
 * and sheep meetings, and recounts dead wolves and penned sheep for IsComplete. IsClearSheep
 * shares IsClear's map, object and wolf checks, but also eats grass, hedges and fences, starts
 * falls and feeds sheep to wolves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xna = Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FatSheepXboxGameLibrary
{
    public class Level
    {
        #region Fields
        public string Name;
        public int Number;
        public bool IsBattleLevel;
        public Point MapSize;
        public Point TileSize;

        public string SpriteSheetFilePath;
        public int[] BaseLayer;
        Tile[,] tiles;

        public List<Wolf> wolves;
        public Point[] SheepLocations;
        List<Sheep> sheep;
        public Point PinPoint;
        public float PinRadius;
        public Point PlayerSpawn;

        public int[] ObjectLayer;
        Tile[,] objects;

        SpriteSheet spriteSheet;
        /// <summary>
        /// Tile of the staff found in the object layer; Point.Zero means none was recorded.
        /// </summary>
        Point staffLocation = Point.Zero;

        Vector2 playerPosition = Vector2.Zero;
        /// <summary>
        /// Set by CallSheep and cleared at the end of the next Update, so a call lasts one frame.
        /// </summary>
        bool callingSheep;
        float callRadius;

        /// <summary>
        /// Recomputed by every Update; read by GetSheepInPin and IsComplete.
        /// </summary>
        int sheepInPin;
        /// <summary>
        /// The tile the attacking player stands on and the adjacent tile they face; both are hit in
        /// the next Update.
        /// </summary>
        Point playerAtkPos = Point.Zero;
        Point playerDamagePos = Point.Zero;
        bool isPlayerAttacking;
        /// <summary>
        /// Holds the number of wolves that are not alive, recounted from zero in each Update.
        /// </summary>
        int wolvesHit;

        SoundBank soundBank = null;
        /// <summary>
        /// The last attack sound played, kept so a new one waits until it has finished.
        /// </summary>
        Cue swing = null;

        /// <summary>
        /// Fixed ring of five effects: effectIndex names the slot for the next effect and wraps
        /// from 4 back to 0, so a sixth effect replaces the first.
        /// </summary>
        Effect[] effects = null;
        int effectIndex;
        Texture2D leafTex;
        Texture2D woodTex;
        Texture2D woolTex;

        private static Random random = new Random();
        #endregion

        #region Methods
        public void Load(ContentManager content, SoundBank sndBank)
        {
            if (content != null)
            {
                spriteSheet = new SpriteSheet(SpriteSheetFilePath, TileSize.X, TileSize.Y);
                spriteSheet.Load(content);

                tiles = new Tile[MapSize.X, MapSize.Y];
                objects = new Tile[MapSize.X, MapSize.Y];

                // The flat layers are read row by row: with MapSize.X of 10, the cell at (3,2)
                // comes from index 23.
                int index = 0;
                for (int y = 0; y < MapSize.Y; y++)
                {
                    for (int x = 0; x < MapSize.X; x++)
                    {
                        tiles[x, y] = new Tile(BaseLayer[index]);
                        // Object number 0 means an empty cell, so it is stored as null rather than
                        // as a Hole tile.
                        if (ObjectLayer[index] > 0)
                        {
                            objects[x, y] = new Tile(ObjectLayer[index]);
                            if (objects[x, y].Type == TileType.Staff)
                            {
                                staffLocation = new Point(x, y);
                            }
                        }
                        else
                        {
                            objects[x, y] = null;
                        }
                        ++index;
                    }
                }

                foreach (Wolf wolf in wolves)
                {
                    wolf.Load(content);
                    // Tile positions become pixel centres: with 100-pixel tiles, tile (2,3) spawns
                    // at (250,350).
                    wolf.Spawn(new Vector2(wolf.TilePos.X * TileSize.X + TileSize.X / 2, wolf.TilePos.Y * TileSize.Y + TileSize.Y / 2));
                    wolf.SavePatrol();
                    wolf.ResetPatrol();
                }
                // A fresh sheep list is built on each load, so sheep from an earlier play are
                // discarded.
                sheep = new List<Sheep>();
                for (int i = 0; i < SheepLocations.Length; i++)
                {
                    Sheep s = new Sheep();
                    s.Load(content);
                    s.Spawn(new Vector2(SheepLocations[i].X * TileSize.X + TileSize.X / 2, SheepLocations[i].Y * TileSize.Y + TileSize.Y / 2));
                    sheep.Add(s);
                }

                sheepInPin = 0;
                wolvesHit = 0;
            }

            // IsStaffLocation removes the staff object when it is collected, so this puts it back
            // at the recorded tile.
            if (staffLocation != Point.Zero)
            {
                objects[staffLocation.X, staffLocation.Y] = new Tile(65); // 65 = index of staff tile
            }

            soundBank = sndBank;

            leafTex = content.Load<Texture2D>("Textures\\leaf");
            woodTex = content.Load<Texture2D>("Textures\\wood");
            woolTex = content.Load<Texture2D>("Textures\\wool");

            // All five effect slots start empty; Update and Draw skip null slots.
            effects = new Effect[5];
            effectIndex = 0;
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i] = null;
            }
        }

        /// <summary>
        /// Only resets the counters; the grids, sheep and effects stay until the next Load replaces
        /// them.
        /// </summary>
        public void Unload()
        {
            sheepInPin = 0;
            wolvesHit = 0;
        }

        /// <summary>
        /// Checks only the upper map bounds and the base tile's passability; objects, wolves and
        /// cliffs are not consulted.
        /// </summary>
        public bool IsClear(Point tileLocation)
        {
            if (tileLocation.X >= MapSize.X || tileLocation.Y >= MapSize.Y) // outside of the map
            {
                return false;
            }

            if (tiles[tileLocation.X, tileLocation.Y].IsPassable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether a mover may enter a tile, refusing in turn: cells off the map, hedge,
        /// thorn hedge and fence objects, an upward move with a NorthCliff just below, a Hole, a
        /// tile holding a live wolf, and a downward move into a NorthCliff; otherwise the base
        /// tile's passability decides.
        /// </summary>
        public bool IsClear(Point tileLocation, Direction moving)
        {
            if (tileLocation.X >= MapSize.X || tileLocation.Y >= MapSize.Y)  // outside of the map
            {
                return false;
            }
            else if (tileLocation.X < 0 || tileLocation.Y < 0)  // outside of the map
            {
                return false;
            }

            if (objects[tileLocation.X, tileLocation.Y] != null)
            {
                if (objects[tileLocation.X, tileLocation.Y].Type == TileType.Hedge ||
                    objects[tileLocation.X, tileLocation.Y].Type == TileType.Thorn_Hedge ||
                    objects[tileLocation.X, tileLocation.Y].Type == TileType.Fence)
                {
                    return false;
                }
            }

            // Moving up means leaving the tile below, so a NorthCliff there refuses the move; the
            // Y + 1 test avoids reading past the last row.
            if (moving == Direction.UP)
            {
                if (tileLocation.Y + 1 < MapSize.Y)
                {
                    if (tiles[tileLocation.X, tileLocation.Y + 1].Type == TileType.NorthCliff)
                    {
                        return false;
                    }
                }
            }
            
            if (tiles[tileLocation.X, tileLocation.Y].Type == TileType.Hole)
            {
                return false;
            }

            foreach (Wolf wolf in wolves)
            {
                // A wolf's tile comes from truncating its pixel position: at X 250 with 100-pixel
                // tiles it is in column 2.
                if (wolf.GetAlive() && (int)(wolf.Position.X / TileSize.X) == tileLocation.X && (int)(wolf.Position.Y / TileSize.Y) == tileLocation.Y)
                {
                    return false;
                }
            }

            // Together with the upward check, a NorthCliff can be neither entered moving down nor
            // left moving up.
            if (tiles[tileLocation.X, tileLocation.Y].Type == TileType.NorthCliff && moving == Direction.DOWN)
            {
                return false;
            }

            if (tiles[tileLocation.X, tileLocation.Y].IsPassable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like IsClear with a direction, but acts on the sheep and returns false whenever it
        /// should not step this frame. It starts a fall when the sheep already stands on a Hole,
        /// eats grass (or, for a big sheep, a hedge or fence) in the target, and feeds the sheep to
        /// a live wolf there. Holes are not refused as targets, so a sheep can walk onto one and
        /// fall on its next check.
        /// </summary>
        public bool IsClearSheep(Point tileLocation, Direction moving, Sheep s)
        {
            // This is the sheep's current tile, not the target, and it is tested before the bounds
            // check.
            Point sheepPos = new Point((int)s.Position.X / TileSize.X, (int)s.Position.Y / TileSize.Y);

            if (tiles[sheepPos.X, sheepPos.Y].Type == TileType.Hole)
            {
                // The sound plays only while isFalling is false, but Fall is called on every check
                // that finds the sheep on a hole.
                if (!s.isFalling)
                {
                    Cue fall = soundBank.GetCue("falling4");
                    fall.Play();
                }

                s.Fall();
                return false;
            }

            if (tileLocation.X >= MapSize.X || tileLocation.Y >= MapSize.Y)  // outside of the map
            {
                return false;
            }
            else if (tileLocation.X < 0 || tileLocation.Y < 0)  // outside of the map
            {
                return false;
            }

            if (objects[tileLocation.X, tileLocation.Y] != null)
            {
                // Eating removes the object, leaves an effect at the tile centre and returns
                // false, so the sheep stays put this frame and can enter the emptied tile on a
                // later check.
                if (objects[tileLocation.X, tileLocation.Y].Type == TileType.Grass)
                {
                    s.Eat(soundBank);
                    objects[tileLocation.X, tileLocation.Y] = null;
                    // Stores the effect in the current ring slot and advances the slot, wrapping
                    // from 4 back to 0.
                    effects[effectIndex] = new Effect(EffectType.grass, leafTex, new Vector2(tileLocation.X * TileSize.X + TileSize.X * 0.5f, tileLocation.Y * TileSize.Y + TileSize.Y * 0.5f));
                    if (effectIndex < effects.Length - 1)
                    {
                        effectIndex++;
                    }
                    else
                    {
                        effectIndex = 0;
                    }
                    return false;
                }
                else if (objects[tileLocation.X, tileLocation.Y].Type == TileType.Hedge && s.isBig)
                {
                    // Reached only for a big sheep; a small sheep facing a hedge or fence falls
                    // through to the blocking case below, and a thorn hedge always blocks.
                    s.Eat(soundBank);
                    objects[tileLocation.X, tileLocation.Y] = null;
                    effects[effectIndex] = new Effect(EffectType.grass, leafTex, new Vector2(tileLocation.X * TileSize.X + TileSize.X * 0.5f, tileLocation.Y * TileSize.Y + TileSize.Y * 0.5f));
                    if (effectIndex < effects.Length - 1)
                    {
                        effectIndex++;
                    }
                    else
                    {
                        effectIndex = 0;
                    }
                    return false;
                }
                else if (objects[tileLocation.X, tileLocation.Y].Type == TileType.Fence && s.isBig)
                {
                    s.Eat(soundBank);
                    objects[tileLocation.X, tileLocation.Y] = null;
                    effects[effectIndex] = new Effect(EffectType.wood, woodTex, new Vector2(tileLocation.X * TileSize.X + TileSize.X * 0.5f, tileLocation.Y * TileSize.Y + TileSize.Y * 0.5f));
                    if (effectIndex < effects.Length - 1)
                    {
                        effectIndex++;
                    }
                    else
                    {
                        effectIndex = 0;
                    }
                    return false;
                }
                else if (objects[tileLocation.X, tileLocation.Y].Type == TileType.Hedge ||
                        objects[tileLocation.X, tileLocation.Y].Type == TileType.Thorn_Hedge ||
                        objects[tileLocation.X, tileLocation.Y].Type == TileType.Fence)
                {
                    return false;
                }
            }

            if (moving == Direction.UP)
            {
                if (tileLocation.Y + 1 < MapSize.Y)
                {
                    if (tiles[tileLocation.X, tileLocation.Y + 1].Type == TileType.NorthCliff)
                    {
                        return false;
                    }
                }
            }

            // A live wolf on the target tile eats the sheep; on a battle level the wolf dies too,
            // and the wool effect appears at the wolf's position.
            foreach (Wolf wolf in wolves)
            {
                if (wolf.GetAlive() && (int)(wolf.Position.X / TileSize.X) == tileLocation.X && (int)(wolf.Position.Y / TileSize.Y) == tileLocation.Y)
                {
                    s.GetEaten();
                    wolf.Eat();
                    Cue chomp = soundBank.GetCue("chomp");
                    chomp.Play();
                    if (IsBattleLevel)
                    {
                        wolf.SetAlive(false);
                    }
                    effects[effectIndex] = new Effect(EffectType.wool, woolTex, wolf.Position);
                    if (effectIndex < effects.Length - 1)
                    {
                        effectIndex++;
                    }
                    else
                    {
                        effectIndex = 0;
                    }
                    return false;
                }
            }

            if (tiles[tileLocation.X, tileLocation.Y].Type == TileType.NorthCliff && moving == Direction.DOWN)
            {
                return false;
            }

            if (tiles[tileLocation.X, tileLocation.Y].IsPassable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only records the call; the next Update pulls every living sheep within callRadius pixels
        /// of playerPos toward it.
        /// </summary>
        public void CallSheep(Vector2 playerPos, float callRadius)
        {
            callingSheep = true;
            playerPosition = playerPos;
            this.callRadius = callRadius;
        }

        public int GetSheepInPin()
        {
            return sheepInPin;
        }

        public int GetSheepAlive()
        {
            int sheepAlive = 0;

            foreach (Sheep s in sheep)
            {
                if (s.isAlive)
                {
                    ++sheepAlive;
                }
            }
            return sheepAlive;
        }

        /// <summary>
        /// Returns true at most once per staff, because a hit also removes the staff object; the
        /// location must lie inside the map.
        /// </summary>
        public bool IsStaffLocation(Point location)
        {
            if (objects[location.X, location.Y]!=null&&objects[location.X, location.Y].Type == TileType.Staff)
            {
                objects[location.X, location.Y] = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the player's pixel position to a tile and picks the neighbour in the facing
        /// direction: at (250,130) with 100-pixel tiles facing UP_LEFT, the player is on (2,1) and
        /// the damage tile is (1,0).
        /// </summary>
        public void PlayerAttack(Vector2 playerPos, Direction playerDir)
        {
            playerAtkPos = new Point((int)playerPos.X / TileSize.X, (int)playerPos.Y / TileSize.Y);

            switch (playerDir)
            {
                case Direction.UP:
                    playerDamagePos = new Point(playerAtkPos.X, playerAtkPos.Y - 1);
                    break;
                case Direction.UP_LEFT:
                    playerDamagePos = new Point(playerAtkPos.X - 1, playerAtkPos.Y - 1);
                    break;
                case Direction.UP_RIGHT:
                    playerDamagePos = new Point(playerAtkPos.X + 1, playerAtkPos.Y - 1);
                    break;
                case Direction.DOWN:
                case Direction.NONE: // default dir is down
                    playerDamagePos = new Point(playerAtkPos.X, playerAtkPos.Y + 1);
                    break;
                case Direction.DOWN_LEFT:
                    playerDamagePos = new Point(playerAtkPos.X - 1, playerAtkPos.Y + 1);
                    break;
                case Direction.DOWN_RIGHT:
                    playerDamagePos = new Point(playerAtkPos.X + 1, playerAtkPos.Y + 1);
                    break;
                case Direction.LEFT:
                    playerDamagePos = new Point(playerAtkPos.X - 1, playerAtkPos.Y);
                    break;
                case Direction.RIGHT:
                    playerDamagePos = new Point(playerAtkPos.X + 1, playerAtkPos.Y);
                    break;
            }
            isPlayerAttacking = true;
        }

        public int GetWolvesHit()
        {
            return wolvesHit;
        }

        /// <summary>
        /// Uses counts from the last Update. A battle level ends when no wolf is left alive or no
        /// sheep is; any other level ends when every living sheep stands in the pin or none live,
        /// so 3 alive with 3 penned returns true.
        /// </summary>
        public bool IsComplete()
        {
            if (IsBattleLevel)
            {
                if (wolvesHit >= wolves.Count || GetSheepAlive() < 1)
                {
                    return true;
                }
            }
            else
            {
                if (sheepInPin == GetSheepAlive() || GetSheepAlive() < 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: wolves are hit and updated first, then the attack flag is cleared, then
        /// sheep move, meet wolves and are counted in the pin, the call flag is cleared, and
        /// finally the effects advance.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Counts every wolf that is not alive, so after the loop it equals the number of
            // defeated wolves.
            wolvesHit = 0;
            foreach (Wolf wolf in wolves)
            {
                if (wolf.GetAlive())
                {
                    if (isPlayerAttacking)
                    {
                        // The first attack fetches the cue and plays it. Later attacks play a
                        // new pop only if the previous one has finished.
                        if (swing != null)
                        {
                            if (!swing.IsPlaying)
                            {
                                swing = soundBank.GetCue("pop");
                                swing.Play();
                            }
                        }
                        else
                        {
                            swing = soundBank.GetCue("pop");
                            swing.Play();
                        }

                        // Both the player's own tile and the faced tile are hit.
                        Point wolfPos = new Point((int)wolf.Position.X / TileSize.X, (int)wolf.Position.Y / TileSize.Y);
                        if (wolfPos == playerAtkPos || wolfPos == playerDamagePos)
                        {
                            string fileName;
                            // Next(1, 4) returns 1, 2 or 3, so squeal4 plays two times in three
                            // and squeal5 one time in three.
                            if (random.Next(1, 4) < 3)
                            {
                                fileName = "squeal4";

                            }
                            else
                            {
                                fileName = "squeal5";
                            }
                            Cue cue = soundBank.GetCue(fileName);
                            cue.Play();
                            wolf.Hit();
                        }
                    }
                    // Dead wolves are neither updated nor hit.
                    wolf.Update(gameTime);
                }
                else
                {
                    wolvesHit++;
                }
            }

            if (isPlayerAttacking)
            {
                isPlayerAttacking = false;
            }

            // Reset before the loop so the count holds only sheep on pin tiles this frame.
            sheepInPin = 0;
            foreach (Sheep s in sheep)
            {
                if (s.isAlive)
                {
                    s.CurrentAction = CharacterAction.IDLE;
                    if (callingSheep)
                    {
                        // Distance is measured in pixels between the player and the sheep.
                        if ((playerPosition - s.Position).Length() < callRadius)
                        {
                            s.CalledTo(playerPosition);
                        }
                    }
                    if (s.wasCalled)
                    {
                        // A called sheep moves only when its destination is more than 15 pixels
                        // away on an axis; both axes are handled in one frame, so it can move
                        // diagonally.
                        if (s.Destination.Y - s.Position.Y < -15)
                        {
                            if (IsClearSheep(new Point((int)s.Position.X / TileSize.X, (int)s.Position.Y / TileSize.Y - 1), Direction.UP, s))
                            {
                                s.MoveUp();
                            }
                            else
                            {
                                // With the next tile up refused, the sheep may still move up
                                // inside its own tile while its offset from the tile top exceeds
                                // 30: with 100-pixel tiles, Y 240 (offset 40) moves and Y 225
                                // (offset 25) stops.
                                if (s.Position.Y % TileSize.Y > 30)
                                {
                                    s.MoveUp();
                                }
                            }
                        }
                        else if (s.Destination.Y - s.Position.Y > 15)
                        {
                            if (IsClearSheep(new Point((int)s.Position.X / TileSize.X, (int)s.Position.Y / TileSize.Y + 1), Direction.DOWN, s))
                            {
                                s.MoveDown();
                            }
                            else
                            {
                                // Mirrors the upward case: when blocked below, the sheep keeps
                                // moving while its offset inside the tile is under 70.
                                if (s.Position.Y % TileSize.Y < 70)
                                {
                                    s.MoveDown();
                                }
                            }
                        }

                        if (s.Destination.X - s.Position.X < -15)
                        {
                            // IsClearSheep can eat objects, start a fall or feed the sheep to a
                            // wolf, so each of these checks changes the level as well as testing
                            // it.
                            if (IsClearSheep(new Point((int)s.Position.X / TileSize.X - 1, (int)s.Position.Y / TileSize.Y), Direction.LEFT, s))
                            {
                                s.MoveLeft();
                            }
                            else
                            {
                                // Horizontal versions of the same in-tile limits: 30 on the left
                                // and 70 on the right.
                                if (s.Position.X % TileSize.X > 30)
                                {
                                    s.MoveLeft();
                                }
                            }
                        }
                        else if (s.Destination.X - s.Position.X > 15)
                        {
                            if (IsClearSheep(new Point((int)s.Position.X / TileSize.X + 1, (int)s.Position.Y / TileSize.Y), Direction.RIGHT, s))
                            {
                                s.MoveRight();
                            }
                            else
                            {
                                if (s.Position.X % TileSize.X < 70)
                                {
                                    s.MoveRight();
                                }
                            }
                        }
                    }

                    // The tile is taken after moving, so a sheep that has just stepped onto a
                    // wolf's tile is eaten this frame.
                    Point sheepPos = new Point((int)s.Position.X / TileSize.X, (int)s.Position.Y / TileSize.Y);
                    foreach (Wolf wolf in wolves)
                    {
                        if (wolf.GetAlive())
                        {
                            Point wolfPos = new Point((int)wolf.Position.X / TileSize.X, (int)wolf.Position.Y / TileSize.Y);
                            if (wolfPos == sheepPos)
                            {
                                s.GetEaten();
                                wolf.Eat();
                                Cue chomp = soundBank.GetCue("chomp");
                                chomp.Play();
                                // The same eat handling as in IsClearSheep, for a wolf and a sheep
                                // already sharing a tile.
                                effects[effectIndex] = new Effect(EffectType.wool, woolTex, wolf.Position);
                                if (effectIndex < effects.Length - 1)
                                {
                                    effectIndex++;
                                }
                                else
                                {
                                    effectIndex = 0;
                                }
                                if (IsBattleLevel)
                                {
                                    wolf.SetAlive(false);
                                }
                            }
                        }
                    }

                    // This runs for every sheep that was alive at the start of its iteration,
                    // including one eaten just above.
                    if (tiles[sheepPos.X, sheepPos.Y].Type == TileType.Pin)
                    {
                        s.inPin = true;
                        sheepInPin++;
                    }
                    else
                    {
                        s.inPin = false;
                    }

                    s.Update(gameTime, soundBank);
                }
            }
            // Cleared after all sheep are processed, so one CallSheep affects one frame.
            callingSheep = false;

            // Finished effects stay in their slots until replaced; they stop updating and drawing
            // themselves.
            for (int i = 0; i < effects.Length; ++i)
            {
                if (effects[i] != null)
                    effects[i].Update(gameTime);
            }
        }


        /// <summary>
        /// Draws tiles, objects, sheep, wolves and effects in that order; the layer depths passed
        /// here decide overlap only when the caller's SpriteBatch sorts by depth.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            for (int y = 0; y < MapSize.Y; y++)
            {
                for (int x = 0; x < MapSize.X; x++)
                {
                    // The row index is multiplied by the tile height and the column index by the
                    // tile width. For example, with 5 columns and 100-pixel tiles, sprite 7 is read
                    // from (200,100).
                    int textureRow = tiles[x, y].SpriteIndex / spriteSheet.ColumnCount * TileSize.Y;
                    int textureCol = (tiles[x, y].SpriteIndex % spriteSheet.ColumnCount) * TileSize.X;
                    // Base tiles use layer depth 1.0.
                    spriteBatch.Draw(spriteSheet.Texture, new Rectangle(x * TileSize.X, y * TileSize.Y, TileSize.X, TileSize.Y),
                        new Rectangle(textureCol, textureRow, TileSize.X, TileSize.Y), Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1.0f);
                    if (objects[x, y] != null)
                    {
                        textureRow = objects[x, y].SpriteIndex / spriteSheet.ColumnCount * TileSize.Y;
                        textureCol = (objects[x, y].SpriteIndex % spriteSheet.ColumnCount) * TileSize.X;
                        // Objects get 1 over their row's pixel centre: row 2 with 100-pixel tiles
                        // gives 1/250 = 0.004, and lower rows get smaller values, matching the
                        // particles in Effect.
                        spriteBatch.Draw(spriteSheet.Texture, new Rectangle(x * TileSize.X, y * TileSize.Y, TileSize.X, TileSize.Y),
                            new Rectangle(textureCol, textureRow, TileSize.X, TileSize.Y), Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1f / ((y * TileSize.Y) + (TileSize.Y * 0.5f)));
                    }
                }
            }

            foreach (Sheep s in sheep)
            {
                s.Draw(spriteBatch, gameTime);
            }

            foreach (Wolf wolf in wolves)
            {
                wolf.Draw(spriteBatch, gameTime);
            }

            for (int i = 0; i < effects.Length; ++i)
            {
                if (effects[i] != null)
                    effects[i].Draw(spriteBatch, gameTime);
            }
        }
        #endregion
    }
}
