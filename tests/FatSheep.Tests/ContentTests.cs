/*
 * Loads the world map, level 0 and battle level 1000 inside a started game, then checks that each
 * wolf read in gets back its start and patrol tiles after a reset.
 */
using FatSheepXboxGameLibrary;
using Microsoft.Xna.Framework;
using Xunit;

namespace FatSheep.Tests
{
    public class ContentTests
    {
        [Fact]
        public void WolvesOfTheWorldAndTheLevelsComeThroughWolfReader()
        {
            GameRun.Inside(content =>
            {
                World world = content.Load<World>("world1");
                Level level = content.Load<Level>("Levels/0");
                Level battle = content.Load<Level>("Levels/1000");
                // Every world wolf must come with a patrol tile other than Point.Zero.
                Assert.Equal(world.Wolves.Count, world.Wolves.Count(w => w.PatrolPos != Point.Zero));
                foreach (Wolf wolf in world.Wolves.Concat(level.wolves).Concat(battle.wolves))
                {
                    // The reader saved the starting patrol, so a reset brings it back.
                    Point start = wolf.TilePos, patrol = wolf.PatrolPos;
                    wolf.Load(content);
                    // Both tiles are moved to (-9, -9), so a passing assert shows that ResetPatrol
                    // put back the values read.
                    wolf.TilePos = wolf.PatrolPos = new Point(-9, -9);
                    wolf.ResetPatrol();
                    Assert.Equal((start, patrol), (wolf.TilePos, wolf.PatrolPos));
                }
            });
        }
    }
}
