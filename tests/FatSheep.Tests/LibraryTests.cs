/*
 * Tests two library types on their own: map numbers are checked against the tile kind, passability
 * and sprite each one builds. AnimationSheet is driven by fixed elapsed times, and its frame index
 * and completion flag are read after each step. Leftover time carries between updates, so each
 * expected frame follows from the running sum of steps.
 */
using FatSheepXboxGameLibrary;
using Microsoft.Xna.Framework;
using Xunit;

namespace FatSheep.Tests
{
    public class TileTests
    {
        [Fact]
        public void MapNumbersGiveTheirKindPassabilityAndSprite()
        {
            // From 66 upward the sprite is the number minus 66 (67 gives 1, 81 gives 15, 94 gives
            // 28), while lower numbers keep their own number as sprite; the table expects 82 to
            // stay passable ground with sprite 82.
            var expected = new (int Number, TileType Type, bool Passable, int Sprite)[]
            {
                (0, TileType.Hole, true, 0), (1, TileType.Ground, true, 1), (3, TileType.Wall, false, 3),
                (9, TileType.NorthCliff, true, 9), (12, TileType.Wall, false, 12), (14, TileType.NorthCliff, true, 14),
                (19, TileType.Hedge, false, 19), (20, TileType.Hole, true, 20), (24, TileType.Grass, true, 24),
                (25, TileType.Thorn_Hedge, false, 25), (28, TileType.Hole, true, 28), (33, TileType.Ground, true, 33),
                (37, TileType.Ground, true, 37), (31, TileType.Fence, false, 31), (42, TileType.Pin, true, 42),
                (63, TileType.Pin, true, 63), (64, TileType.Fence, false, 64), (65, TileType.Staff, true, 65),
                (66, TileType.Ground, false, 0), (67, TileType.Road, true, 1), (81, TileType.Road, true, 15),
                (83, TileType.Wall, false, 17), (84, TileType.Wall, false, 18), (85, TileType.Hole, false, 19),
                (87, TileType.LevelMarker, true, 21), (89, TileType.LevelMarker, true, 23), (93, TileType.Cave, false, 27),
                (94, TileType.RoadBlock, false, 28), (82, TileType.Ground, true, 82),
            };
            foreach (var e in expected)
            {
                Tile tile = new Tile(e.Number);
                // The number is in both tuples so that a failing assertion shows which map number
                // it was.
                Assert.Equal((e.Number, e.Type, e.Passable, e.Sprite), (e.Number, tile.Type, tile.IsPassable, tile.SpriteIndex));
            }
        }
    }

    public class AnimationSheetTests
    {
        static void Step(AnimationSheet sheet, double seconds)
        {
            sheet.UpdateAnimation(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds)));
        }

        [Fact]
        public void FramesStepOncePerPlaySpeedCarryLeftoverTimeAndAOneShotStopsOnItsLastFrame()
        {
            AnimationSheet sheet = new AnimationSheet("x", 100, 100);
            sheet.addAnimation("once", 0.1f, 2, 4, false);
            sheet.PlayAnimation("once");
            Assert.Equal(2, sheet.GetCurrentFrameIndex());
            // 0.25 s moves only one frame, to 3, and carries 0.15 s over.
            Step(sheet, 0.25);
            Assert.Equal(3, sheet.GetCurrentFrameIndex());
            // With no new time, the carried 0.15 s still covers a 0.1 s frame, so the sheet
            // reaches 4 and keeps 0.05 s.
            Step(sheet, 0.0);
            Assert.Equal(4, sheet.GetCurrentFrameIndex());
            Assert.False(sheet.IsCompleted());
            Step(sheet, 0.2);
            Assert.Equal(4, sheet.GetCurrentFrameIndex());
            Assert.True(sheet.IsCompleted());
        }

        [Fact]
        public void ALoopWaitsItsLoopDelayOnTheLastFrameThenStartsAgain()
        {
            AnimationSheet sheet = new AnimationSheet("x", 100, 100);
            sheet.addAnimation("loop", 0.1f, 0, 1, true, 0.5f);
            sheet.PlayAnimation("loop");
            Step(sheet, 0.11);
            Assert.Equal(1, sheet.GetCurrentFrameIndex());
            // The 0.01 s left from the step plus 0.3 s makes 0.31 s on the last frame, which is
            // under the 0.5 s loop delay, yet the loop already counts as completed.
            Step(sheet, 0.3);
            Assert.Equal(1, sheet.GetCurrentFrameIndex());
            Assert.True(sheet.IsCompleted());
            // Another 0.2 s makes 0.51 s, which is past the delay, so the loop restarts at frame
            // 0.
            Step(sheet, 0.2);
            Assert.Equal(0, sheet.GetCurrentFrameIndex());
        }

        [Fact]
        public void ANonInterruptableAnimationHoldsUntilItCompletesAndReplayingANameDoesNotRestartIt()
        {
            AnimationSheet sheet = new AnimationSheet("x", 100, 100);
            sheet.addAnimation("wave", 0.1f, 0, 1, false, 0f, true);
            sheet.addAnimation("walk", 0.1f, 4, 6, true);
            sheet.PlayAnimation("wave");
            // The seventh argument, true, makes wave refuse this switch until it completes.
            sheet.PlayAnimation("walk");
            Assert.Equal(0, sheet.GetCurrentFrameIndex());
            Step(sheet, 0.11);
            Step(sheet, 0.11);
            Assert.True(sheet.IsCompleted());
            sheet.PlayAnimation("walk");
            Assert.Equal(4, sheet.GetCurrentFrameIndex());
            Step(sheet, 0.11);
            // Asking for the animation that is already playing keeps its frame instead of going
            // back to 4.
            sheet.PlayAnimation("walk");
            Assert.Equal(5, sheet.GetCurrentFrameIndex());
        }
    }
}
