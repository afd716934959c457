/*
 * Exercises the game's Level, World, Sheep and Wolf types with xUnit facts, each run inside
 * GameRun.Inside, which hands the body a ContentManager for loading. Levels and the world are
 * built in memory from tile-number arrays and loaded. They are then stepped with GameTime values
 * of 1/60 second, or queried through methods such as IsClear and IsClearSheep. The tests check
 * movement rules, grazing, falling, wolf attacks, herding counts, level completion, road blocks
 * and patrols. Every fact builds its own level, world or character, so only Manager.soundBank and
 * the running game are shared between them.
 */
using FatSheepXboxGameLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Manager = GameManager.GameManager;

namespace FatSheep.Tests
{
    /// <summary>
    /// Level facts use tiny hand-drawn maps, so a tile's coordinates can be read straight off the
    /// row strings.
    /// </summary>
    public class LevelTests
    {
        /// <summary>
        /// A level of 100-px tiles from rows of characters: base '.' ground, '#' wall, 'p' pin,
        /// 'o' hole, 'w' water, 'c' north cliff; objects 'g' grass, 'h' hedge, 'f' fence, 's' staff.
        /// </summary>
        static Level MakeLevel(ContentManager content, string[] rows, string[] objects, Point[] sheep, Point[] wolves, bool battle = false)
        {
            // Both maps turn one character into one tile number; a character missing from a map
            // makes the indexer throw KeyNotFoundException, so the row strings may use only these
            // keys.
            Dictionary<char, int> baseNumbers = new Dictionary<char, int> { { '.', 1 }, { '#', 3 }, { 'p', 42 }, { 'o', 0 }, { 'w', 20 }, { 'c', 9 } };
            Dictionary<char, int> objectNumbers = new Dictionary<char, int> { { '.', 0 }, { 'g', 24 }, { 'h', 19 }, { 'f', 31 }, { 's', 65 } };
            // MapSize takes its width from the first row and its height from the row count, and
            // the layers are the rows joined in row-major order, so every row and object row must
            // have the same length. For example, rows "....", ".#c." give a 4x2 map with '#' at
            // index 1*4+1 = 5. Each wolf's patrol target is its own starting tile.
            Level level = new Level
            {
                Name = "test", IsBattleLevel = battle, MapSize = new Point(rows[0].Length, rows.Length), TileSize = new Point(100, 100),
                SpriteSheetFilePath = "levelTiles",
                BaseLayer = string.Concat(rows).Select(c => baseNumbers[c]).ToArray(),
                ObjectLayer = string.Concat(objects).Select(c => objectNumbers[c]).ToArray(),
                wolves = wolves.Select(p => new Wolf { TilePos = p, PatrolPos = p, PatrolDelay = 1 }).ToList(),
                SheepLocations = sheep,
            };
            // Load runs after every layer and list is assigned, so each test receives a level
            // already loaded with the shared sound bank.
            level.Load(content, Manager.soundBank);
            return level;
        }

        /// <summary>
        /// Tests supply only SheepLocations, so they reach the Sheep objects through the level's
        /// field named sheep, read by Peek.Field.
        /// </summary>
        static List<Sheep> SheepOf(Level level)
        {
            return Peek.Field<List<Sheep>>(level, "sheep");
        }

        /// <summary>
        /// Each frame has zero total time and 1/60 s elapsed, so 60 frames make one second of
        /// elapsed game time while the total time never advances.
        /// </summary>
        static void Run(Level level, int frames)
        {
            for (int i = 0; i < frames; i++)
                level.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
        }

        /// <summary>
        /// IsClear is given the tile being entered and the direction of the move, as the
        /// out-of-bounds and cliff cases below show.
        /// </summary>
        [Fact]
        public void ThePlayerWalksOnlyOntoClearTiles()
        {
            GameRun.Inside(content =>
            {
                Level level = MakeLevel(content,
                    new[] { "....", ".#c.", "..o.", "...." },
                    new[] { "....", "....", "....", "hf.." },
                    new Point[0], new[] { new Point(3, 3) });
                Assert.True(level.IsClear(new Point(0, 0), Direction.DOWN));
                // Tiles just off the 4x4 map on the right, left and bottom all count as blocked.
                Assert.False(level.IsClear(new Point(4, 0), Direction.RIGHT));
                Assert.False(level.IsClear(new Point(-1, 0), Direction.LEFT));
                Assert.False(level.IsClear(new Point(0, 4), Direction.DOWN));
                // (1,1) is the '#' wall and (2,2) the 'o' hole.
                Assert.False(level.IsClear(new Point(1, 1), Direction.DOWN));
                Assert.False(level.IsClear(new Point(2, 2), Direction.RIGHT));
                // The hedge at (0,3), the fence at (1,3) and the wolf standing on (3,3) each block
                // the player.
                Assert.False(level.IsClear(new Point(0, 3), Direction.DOWN));
                Assert.False(level.IsClear(new Point(1, 3), Direction.DOWN));
                Assert.False(level.IsClear(new Point(3, 3), Direction.DOWN));
                // A north cliff is climbed neither from below nor walked down onto.
                Assert.False(level.IsClear(new Point(2, 0), Direction.UP));
                Assert.True(level.IsClear(new Point(2, 0), Direction.RIGHT));
                Assert.False(level.IsClear(new Point(2, 1), Direction.DOWN));
                Assert.True(level.IsClear(new Point(2, 1), Direction.LEFT));
            });
        }

        /// <summary>
        /// IsClearSheep has side effects: a refused move onto food is a bite that removes the food,
        /// so asking again about the same tile succeeds.
        /// </summary>
        [Fact]
        public void SheepGrazeGrassGrowAfterFiveBitesAndThenEatHedgesAndFences()
        {
            GameRun.Inside(content =>
            {
                Level level = MakeLevel(content,
                    new[] { "........", "........" },
                    new[] { ".ggggg..", "hf......" },
                    new[] { new Point(0, 0) }, new Point[0]);
                Sheep sheep = SheepOf(level)[0];
                // A small sheep is refused the hedge twice in a row, so it cannot eat hedges yet.
                Assert.False(level.IsClearSheep(new Point(0, 1), Direction.DOWN, sheep));
                Assert.False(level.IsClearSheep(new Point(0, 1), Direction.DOWN, sheep));
                // Each grass tile (1,0) to (5,0) is refused once, which is the bite, and then
                // found clear; before each bite the sheep is still small.
                for (int x = 1; x <= 5; x++)
                {
                    Assert.False(sheep.isBig);
                    Assert.False(level.IsClearSheep(new Point(x, 0), Direction.RIGHT, sheep));
                    Assert.True(level.IsClearSheep(new Point(x, 0), Direction.RIGHT, sheep));
                }
                // Five grass bites make the sheep big; after that the hedge at (0,1) and the fence
                // at (1,1) each go the same refuse-then-clear way.
                Assert.True(sheep.isBig);
                foreach (Point food in new[] { new Point(0, 1), new Point(1, 1) })
                {
                    Assert.False(level.IsClearSheep(food, Direction.DOWN, sheep));
                    Assert.True(level.IsClearSheep(food, Direction.DOWN, sheep));
                }
            });
        }

        [Fact]
        public void ASheepOnAHoleOrWaterFallsAndIsGone()
        {
            GameRun.Inside(content =>
            {
                // The first sheep starts on the hole and the second on the water.
                Level level = MakeLevel(content, new[] { "ow." }, new[] { "..." }, new[] { new Point(0, 0), new Point(1, 0) }, new Point[0]);
                foreach (Sheep sheep in SheepOf(level))
                {
                    // The destination (2,0) is plain ground, yet the check fails for both sheep
                    // and starts their fall, so each sheep's own tile decides the result.
                    Assert.False(level.IsClearSheep(new Point(2, 0), Direction.RIGHT, sheep));
                    Assert.True(sheep.isFalling);
                    // Sheep are updated directly here, not through the level. After 60 frames the
                    // sheep is still alive, and after 120 frames it is gone, so the fall ends
                    // between one and two seconds.
                    for (int i = 0; i < 60; i++)
                        sheep.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)), Manager.soundBank);
                    Assert.True(sheep.isAlive);
                    for (int i = 0; i < 60; i++)
                        sheep.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)), Manager.soundBank);
                    Assert.False(sheep.isAlive);
                }
            });
        }

        [Fact]
        public void WolvesEatSheepAndInABattleDieDoingIt()
        {
            GameRun.Inside(content =>
            {
                // The same setup runs once as a normal level and once as a battle level.
                foreach (bool battle in new[] { false, true })
                {
                    Level level = MakeLevel(content, new[] { "...", "..." }, new[] { "...", "..." },
                        new[] { new Point(0, 0), new Point(2, 1) }, new[] { new Point(1, 0), new Point(2, 1) }, battle);
                    Sheep walker = SheepOf(level)[0], sitter = SheepOf(level)[1];
                    // The walker is refused the wolf's tile and never moves, yet one update leaves
                    // both sheep dead.
                    Assert.False(level.IsClearSheep(new Point(1, 0), Direction.RIGHT, walker));
                    Run(level, 1);
                    Assert.False(walker.isAlive);
                    Assert.False(sitter.isAlive);
                    // In a normal level both wolves survive; in a battle level both die, including
                    // the one the walker only tried to reach.
                    Assert.Equal(!battle, level.wolves[0].GetAlive());
                    Assert.Equal(!battle, level.wolves[1].GetAlive());
                }
            });
        }

        [Fact]
        public void CalledSheepWalkToTheShepherdAndCountWhileOnPinTiles()
        {
            GameRun.Inside(content =>
            {
                // Pins cover x 0 to 2 in both rows, and with 100-px tiles that is pixels 0 to 299
                // across; the sheep start at tiles (0,0), (4,0) and (6,1).
                Level level = MakeLevel(content, new[] { "ppp....", "ppp...." }, new[] { ".......", "......." },
                    new[] { new Point(0, 0), new Point(4, 0), new Point(6, 1) }, new Point[0]);
                List<Sheep> sheep = SheepOf(level);
                // The pen count is taken on update, so a frame runs before each count; here only
                // the first sheep is on a pin.
                Run(level, 1);
                Assert.Equal(1, level.GetSheepInPin());
                // The call reaches the first two sheep and not the one at (6,1), as the wasCalled
                // values show.
                level.CallSheep(new Vector2(150, 100), 320);
                Run(level, 1);
                Assert.Equal(new[] { true, true, false }, sheep.Select(s => s.wasCalled));
                // After 120 frames the second sheep is within 22 px of its destination, which lies
                // on a pin.
                Run(level, 120);
                Assert.InRange((sheep[1].Destination - sheep[1].Position).Length(), 0, 22);
                Assert.Equal(2, level.GetSheepInPin());
                // (450,150) falls in tile (4,1), since 450/100 = 4, and column 4 is not a pin, so
                // the count drops back to 1.
                sheep[0].Position = new Vector2(450, 150);
                Run(level, 1);
                Assert.Equal(1, level.GetSheepInPin());
            });
        }

        [Fact]
        public void ALevelIsCompleteWhenAllSheepArePennedOrAllWolvesDieOrNoSheepLive()
        {
            GameRun.Inside(content =>
            {
                // The sheep at (3,0) is off the pins, with a wolf at (2,0) between them.
                Level herding = MakeLevel(content, new[] { "pp.." }, new[] { "...." }, new[] { new Point(0, 0), new Point(3, 0) }, new[] { new Point(2, 0) });
                Run(herding, 1);
                Assert.False(herding.IsComplete());
                // (150,50) lies in tile (1,0), a pin, so every living sheep is now penned.
                SheepOf(herding)[1].Position = new Vector2(150, 50);
                Run(herding, 1);
                Assert.True(herding.IsComplete());
                // With every sheep eaten the level is still complete, as no sheep live.
                SheepOf(herding).ForEach(s => s.GetEaten());
                Run(herding, 1);
                Assert.True(herding.IsComplete());
                // One sheep is penned and the other eaten, and that is enough to complete the
                // level.
                Level oneEaten = MakeLevel(content, new[] { "pp.." }, new[] { "...." }, new[] { new Point(0, 0), new Point(3, 0) }, new Point[0]);
                SheepOf(oneEaten)[1].GetEaten();
                Run(oneEaten, 1);
                Assert.True(oneEaten.IsComplete());

                // In a battle level the sheep's place does not finish it; only the death of every
                // wolf does.
                Level battle = MakeLevel(content, new[] { "...." }, new[] { "...." }, new[] { new Point(0, 0) }, new[] { new Point(3, 0) }, true);
                Run(battle, 1);
                Assert.False(battle.IsComplete());
                battle.wolves[0].Kill();
                Run(battle, 1);
                Assert.True(battle.IsComplete());
                battle = MakeLevel(content, new[] { "...." }, new[] { "...." }, new[] { new Point(0, 0) }, new[] { new Point(3, 0) }, true);
                // No frame runs before this check, so IsComplete sees the eaten sheep at once.
                SheepOf(battle)[0].GetEaten();
                Assert.True(battle.IsComplete());
            });
        }

        [Fact]
        public void TheStaffIsTakenOnceAndASwingHitsWolvesOnTheShepherdsTileOrTheTileFaced()
        {
            GameRun.Inside(content =>
            {
                // The staff lies at (1,1), with wolves on that tile and to its right, left and
                // below.
                Level level = MakeLevel(content, new[] { "...", "...", "..." }, new[] { "...", ".s.", "..." }, new Point[0],
                    new[] { new Point(1, 1), new Point(2, 1), new Point(0, 1), new Point(1, 2) });
                // The first check takes the staff, so a second check on the same tile returns
                // false.
                Assert.True(level.IsStaffLocation(new Point(1, 1)));
                Assert.False(level.IsStaffLocation(new Point(1, 1)));
                // (150,150) is the centre of tile (1,1); facing right, the swing kills the wolves
                // on that tile and on (2,1) within 40 frames, and GetWolvesHit counts those 2.
                level.PlayerAttack(new Vector2(150, 150), Direction.RIGHT);
                Run(level, 40);
                Assert.Equal(new[] { false, false, true, true }, level.wolves.Select(w => w.GetAlive()));
                Assert.Equal(2, level.GetWolvesHit());
                // With Direction.NONE the wolf below at (1,2) dies while the one on the left at
                // (0,1) survives.
                level.PlayerAttack(new Vector2(150, 150), Direction.NONE);
                Run(level, 40);
                Assert.False(level.wolves[3].GetAlive());
                Assert.True(level.wolves[2].GetAlive());
            });
        }
    }

    /// <summary>
    /// World facts share one small map built fresh by MakeWorld for each test.
    /// </summary>
    public class WorldTests
    {
        /// <summary>
        /// A 6x3 world of 75-px tiles: roads (1), off-road (0) and a wall (17); level markers at
        /// (2,0) and (1,2), road blocks at (4,0) and (3,2); a wolf at (1,1).
        /// </summary>
        static World MakeWorld(ContentManager content)
        {
            // Layer index is y*6+x, so index 13 is tile (1,2) and index 15 is tile (3,2).
            // SheepInLevel and the two road-block requirement arrays are indexed by the level or
            // road-block numbers that Load assigns.
            World world = new World
            {
                Name = "test", MapSize = new Point(6, 3), TileSize = new Point(75, 75), SpriteSheetFilePath = "worldTiles",
                BaseLayer = new[] { 0, 1, 1, 1, 1, 17, 0, 1, 0, 0, 1, 0, 0, 1, 1, 1, 1, 0 },
                ObjectLayer = new[] { 0, 0, 21, 0, 28, 0, 0, 0, 0, 0, 0, 0, 0, 21, 0, 28, 0, 0 },
                SheepInLevel = new[] { 2, 3 },
                RoadBlockLevelRequirements = new[] { 1, 0 },
                RoadBlockSheepRequirements = new[] { 0, 4 },
                Wolves = new List<Wolf> { new Wolf { TilePos = new Point(1, 1), PatrolPos = new Point(1, 1), PatrolDelay = 1 } },
            };
            world.Load(content);
            return world;
        }

        [Fact]
        public void RoadsAreClearAndRoadBlocksStopTheShepherdAndSayWhich()
        {
            GameRun.Inside(content =>
            {
                World world = MakeWorld(content);
                // (1,1) is road, while (0,0) is off-road, (5,0) is the wall, and (-1,1) and (1,3)
                // are off the map.
                Assert.True(world.IsClear(new Point(1, 1), Direction.DOWN));
                Assert.False(world.IsClear(new Point(0, 0), Direction.LEFT));
                Assert.False(world.IsClear(new Point(5, 0), Direction.RIGHT));
                Assert.False(world.IsClear(new Point(-1, 1), Direction.LEFT));
                Assert.False(world.IsClear(new Point(1, 3), Direction.DOWN));
                // IsClear records the road block it meets: the block at (3,2) is number 1, the
                // second in scan order.
                Assert.False(world.IsClear(new Point(3, 2), Direction.RIGHT));
                Assert.True(world.GetMovingIntoRoadBlock());
                Assert.Equal(1, world.GetRoadBlockInPath());
                // A clear move resets the road-block flag.
                Assert.True(world.IsClear(new Point(2, 2), Direction.LEFT));
                Assert.False(world.GetMovingIntoRoadBlock());
            });
        }

        [Fact]
        public void RoadBlocksAreNumberedInScanOrderWithTheirRequirementsAndOpenWhenKilled()
        {
            GameRun.Inside(content =>
            {
                World world = MakeWorld(content);
                // Numbers follow row-major scan order, so (4,0) in row 0 is block 0 and (3,2) is
                // block 1; a tile with no block gives -1.
                Assert.Equal((0, 1), (world.GetRoadBlockAt(new Point(4, 0)), world.GetRoadBlockAt(new Point(3, 2))));
                Assert.Equal(-1, world.GetRoadBlockAt(new Point(2, 0)));
                Assert.Equal((1, 0), (world.GetRoadBlockLevelReq(0), world.GetRoadBlockSheepReq(0)));
                Assert.Equal((0, 4), (world.GetRoadBlockLevelReq(1), world.GetRoadBlockSheepReq(1)));
                // KillRoadBlockAt takes the block number, not a tile; afterwards only block 1 is
                // gone and block 0 still stops the shepherd.
                world.KillRoadBlockAt(1);
                Assert.Equal(-1, world.GetRoadBlockAt(new Point(3, 2)));
                Assert.True(world.IsClear(new Point(3, 2), Direction.RIGHT));
                Assert.False(world.IsClear(new Point(4, 0), Direction.RIGHT));
            });
        }

        [Fact]
        public void ALevelIsClearedOnceWhenAllItsSheepAreRescuedInOneTrip()
        {
            GameRun.Inside(content =>
            {
                World world = MakeWorld(content);
                // Levels are numbered in scan order too: (2,0) is level 0 and (1,2) is level 1.
                Assert.Equal((0, 1), (world.GetLevelAt(new Point(2, 0)), world.GetLevelAt(new Point(1, 2))));
                Assert.Equal(TileType.LevelMarker, world.GetTileTypeAt(new Point(1, 2)));
                // Rescue counts do not add up: 2 then 1 leaves 2 stored, below level 1's need of
                // 3, so nothing is complete.
                world.SetRescuedNumAtLevel(1, 2);
                world.SetRescuedNumAtLevel(1, 1);
                Assert.Equal(2, world.GetRescuedNumAtLevel(new Point(1, 2)));
                Assert.Equal(0, world.GetLevelsComplete());
                // Reaching 3 completes level 1, and repeating the same rescue still counts it only
                // once; its tile stays a level marker.
                world.SetRescuedNumAtLevel(1, 3);
                world.SetRescuedNumAtLevel(1, 3);
                Assert.Equal(1, world.GetLevelsComplete());
                Assert.Equal(TileType.LevelMarker, world.GetTileTypeAt(new Point(1, 2)));
                Assert.False(world.AllLevelsComplete());
                // Level 0 needs 2 sheep, so this finishes every level; the stored counts come back
                // as {2, 3}.
                world.SetRescuedNumAtLevel(0, 2);
                Assert.True(world.AllLevelsComplete());
                Assert.Equal(new[] { 2, 3 }, world.GetRescuedInLevels());
            });
        }

        [Fact]
        public void AWolfIsFoundOnItsTileUntilKilled()
        {
            GameRun.Inside(content =>
            {
                World world = MakeWorld(content);
                // GetWolfAt returns the wolf's index in Wolves, or -1 for a tile without a live
                // wolf.
                Assert.Equal(0, world.GetWolfAt(new Point(1, 1)));
                Assert.Equal(-1, world.GetWolfAt(new Point(1, 0)));
                world.KillWolfAt(new Point(1, 1));
                Assert.Equal(-1, world.GetWolfAt(new Point(1, 1)));
                Assert.False(world.Wolves[0].GetAlive());
            });
        }

        [Fact]
        public void ObjectsDrawOverTheGroundInEveryRow()
        {
            GameRun.Inside(content =>
            {
                World world = MakeWorld(content);
                GraphicsDevice device = GameRun.Running.GraphicsDevice;
                // The target is 450x225, exactly the 6x3 map at 75 px a tile.
                using (RenderTarget2D target = new RenderTarget2D(device, 450, 225))
                using (SpriteBatch batch = new SpriteBatch(device))
                {
                    device.SetRenderTarget(target);
                    // BackToFront orders sprites by their layer depth, so which sprite ends on top
                    // depends on the depths Draw assigns.
                    batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                    world.Draw(batch, new GameTime());
                    batch.End();
                    device.SetRenderTarget(null);
                    Color[] pixels = new Color[450 * 225];
                    target.GetData(pixels);
                    // Samples the pixel at a tile's centre; for tile (1,2) that is row 2*75+37 =
                    // 187, column 112, index 187*450+112 = 84262.
                    Func<int, int, Color> middleOf = (x, y) => pixels[(y * 75 + 37) * 450 + x * 75 + 37];
                    // (1,0) is bare road while (1,2) holds a level marker, so their centres
                    // differ; the same marker on (2,0) in row 0 must look identical.
                    Assert.NotEqual(middleOf(1, 0), middleOf(1, 2));
                    Assert.Equal(middleOf(1, 2), middleOf(2, 0));
                }
            });
        }
    }

    public class SheepAndWolfTests
    {
        /// <summary>
        /// One shared frame of 1/60 s, the same step the level tests use.
        /// </summary>
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        [Fact]
        public void ASheepIgnoresACallNearItsCurrentDestination()
        {
            GameRun.Inside(content =>
            {
                Sheep sheep = new Sheep();
                sheep.Load(content);
                sheep.CalledTo(new Vector2(500, 500));
                Assert.True(sheep.wasCalled);
                // The destination lands within 71 px of the called point.
                Assert.InRange((sheep.Destination - new Vector2(500, 500)).Length(), 0, 71);
                // The flag is cleared by hand, so the next asserts show only whether each new call
                // was taken.
                sheep.wasCalled = false;
                // A call 90 px from the current destination is ignored, while one 200 px away is
                // taken, so the cut-off lies between the two.
                sheep.CalledTo(sheep.Destination + new Vector2(90, 0));
                Assert.False(sheep.wasCalled);
                sheep.CalledTo(sheep.Destination + new Vector2(200, 0));
                Assert.True(sheep.wasCalled);
            });
        }

        [Fact]
        public void AWolfWaitsThenWalksItsPatrolAndTurnsBack()
        {
            GameRun.Inside(content =>
            {
                Wolf wolf = new Wolf { TilePos = new Point(0, 0), PatrolPos = new Point(2, 0), PatrolDelay = 1 };
                wolf.Load(content);
                // SavePatrol stores the starting state and ResetPatrol returns to it, as the last
                // check of this wolf shows.
                wolf.SavePatrol();
                wolf.ResetPatrol();
                Vector2 start = wolf.Position;
                // Still in place after 55 frames but moved right by frame 65, so the wait ends in
                // between.
                for (int i = 0; i < 55; i++) wolf.Update(Frame);
                Assert.Equal(start, wolf.Position);
                for (int i = 0; i < 10; i++) wolf.Update(Frame);
                Assert.True(wolf.Position.X > start.X);
                for (int i = 0; i < 60; i++) wolf.Update(Frame);
                // At the end of the walk TilePos and PatrolPos have swapped, so the wolf now heads
                // back to (0,0).
                Assert.Equal((new Point(2, 0), new Point(0, 0)), (wolf.TilePos, wolf.PatrolPos));
                Assert.InRange(wolf.Position.X, 230, 270);
                wolf.ResetPatrol();
                Assert.Equal((new Point(0, 0), start), (wolf.TilePos, wolf.Position));

                Wolf small = new Wolf { TilePos = new Point(0, 0), PatrolPos = new Point(2, 0), PatrolDelay = 1 };
                small.Load(content);
                // At half scale the wolf still completes the same patrol within 120 frames.
                small.SetScale(0.5f);
                small.SavePatrol();
                small.ResetPatrol();
                for (int i = 0; i < 120; i++) small.Update(Frame);
                Assert.Equal((new Point(2, 0), new Point(0, 0)), (small.TilePos, small.PatrolPos));
            });
        }

        [Fact]
        public void AHitWolfDiesAfterItsHitButABitingWolfCannotBeHit()
        {
            GameRun.Inside(content =>
            {
                Wolf wolf = new Wolf { TilePos = new Point(0, 0), PatrolPos = new Point(0, 0) };
                wolf.Load(content);
                // A wolf that is eating ignores a hit and keeps its EATING action.
                wolf.Eat();
                wolf.Hit();
                Assert.Equal(CharacterAction.EATING, wolf.CurrentAction);
                for (int i = 0; i < 30; i++) wolf.Update(Frame);
                Assert.True(wolf.GetAlive());
                // After 30 frames a second hit takes effect; the squished wolf lives past 20
                // frames and is dead by 40.
                wolf.Hit();
                Assert.Equal(CharacterAction.SQUISHED, wolf.CurrentAction);
                for (int i = 0; i < 20; i++) wolf.Update(Frame);
                Assert.True(wolf.GetAlive());
                for (int i = 0; i < 20; i++) wolf.Update(Frame);
                Assert.False(wolf.GetAlive());
            });
        }
    }
}
