/*
 * Runs each test inside GameRun.Inside, which hands it a content manager. The session tests start
 * from Manager.NewSession, then enter, end or leave levels and feed gamepad states, and read
 * private state through Peek. The trial tests switch Guide.IsTrialMode off partway through. The
 * screen tests load and update story and level summary screens directly.
 */
using FatSheepXboxGameLibrary;
using GameManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Manager = GameManager.GameManager;

namespace FatSheep.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// One frame at 60 frames per second, used wherever a level needs only a single update.
        /// </summary>
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        static GamePadState Pad(params Buttons[] buttons)
        {
            // Both sticks are at rest and both triggers are at zero, so only the listed buttons
            // count as pressed.
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        static bool InLevel
        {
            get { return Peek.Field<bool>(Peek.Session, "inLevel"); }
        }

        /// <summary>
        /// Puts the first count sheep of the level on its pin tiles (x 1-3, y 3-5 in the game's levels).
        /// </summary>
        static void Pen(int count)
        {
            // Sheep i goes to x = 150 + 100i at y 450, so Pen(3) uses 150, 250 and 350; the one
            // update lets the level act on the new positions.
            List<Sheep> sheep = Peek.Field<List<Sheep>>(Peek.Level, "sheep");
            for (int i = 0; i < count; i++)
                sheep[i].Position = new Vector2(150 + 100 * i, 450);
            Peek.Level.Update(Frame);
        }

        [Fact]
        public void TheUnpaidGameRefusesLevels12To999()
        {
            GameRun.Inside(content =>
            {
                Manager.NewSession();
                // In trial mode both ends of the locked range are refused and the session stays
                // out of a level, while 1000 is let in.
                Manager.session.EnterLevel(12);
                Manager.session.EnterLevel(999);
                Assert.False(InLevel);
                Manager.session.EnterLevel(1000);
                Assert.True(InLevel);
                Manager.session.LeaveLevel();
                Guide.IsTrialMode = false;
                // Out of trial mode, level 12 is attempted and fails while loading content, which
                // shows that the earlier refusal came from the trial check.
                Assert.Throws<ContentLoadException>(() => Manager.session.EnterLevel(12));
            });
        }

        [Fact]
        public void TheUnpaidGameKeepsRoadBlocks5And6Shut()
        {
            GameRun.Inside(content =>
            {
                Manager.NewSession();
                Session session = Manager.session;
                for (int i = 0; i < 6; i++)
                    Peek.World.SetRescuedNumAtLevel(i, 3);
                Peek.Player.totalSheep = 20;
                foreach (int block in new[] { 5, 6 })
                {
                    // Block 5 is at tile (13, 9) and block 6 at (15, 9); the player stands 20
                    // pixels into the 75-pixel tile to its left, (920, 695) for block 5, so
                    // pressing right faces the block.
                    Point at = new Point(13 + 2 * (block - 5), 9);
                    Peek.Player.Position = new Vector2((at.X - 1) * 75 + 20, at.Y * 75 + 20);
                    session.HandleInput(Pad(Buttons.DPadRight), Pad());
                    session.HandleInput(Pad(Buttons.X), Pad());
                    Assert.Equal(block, Peek.Field<int>(session, "roadBlockIndex"));
                    Assert.Equal(block, Peek.World.GetRoadBlockAt(at));
                    Assert.True(Guide.IsTrialMode);
                }
                Guide.IsTrialMode = false;
                // With trial mode off, the player left of block 6 needs only a right press for the
                // block at (15, 9) to be cleared.
                session.HandleInput(Pad(Buttons.DPadRight), Pad());
                Assert.Equal(-1, Peek.World.GetRoadBlockAt(new Point(15, 9)));
            });
        }

        [Fact]
        public void LeavingALevelAddsItsRescuedSheepClearsAFullTripAndAutosaves()
        {
            GameRun.Inside(content =>
            {
                Manager.NewSession();
                Session session = Manager.session;
                session.EnterLevel(0);
                Pen(3);
                // Penning all three sheep of level 0 counts the level toward levels complete, and
                // the autosave leaves the sign-in message in infoText.
                session.LeaveLevel();
                Assert.False(InLevel);
                Assert.Equal(3, Peek.Player.totalSheep);
                Assert.Equal(1, Peek.World.GetLevelsComplete());
                Assert.Equal("Try again after signing in.", Manager.storage.infoText);

                session.EnterLevel(1);
                Pen(1);
                // A single sheep from level 1 adds to the total but does not complete the level.
                session.LeaveLevel();
                Assert.Equal(4, Peek.Player.totalSheep);
                Assert.Equal(1, Peek.World.GetLevelsComplete());
                Assert.True(Manager.storage.isSuccessful);
                DStorage saved = new DStorage();
                saved.LoadGame(PlayerIndex.One);
                Assert.Equal(4, saved.saveData.totalSheepRescued);
                Assert.Equal(new[] { 3, 1, 0, 0, 0, 0 }, saved.saveData.rescuedInLevels);

                session.EnterLevel(1000);
                // Level 1000 adds its three sheep to the total without any penning and leaves the
                // six per-level counts unchanged.
                session.LeaveLevel();
                Assert.Equal(7, Peek.Player.totalSheep);
                Assert.Equal(new[] { 3, 1, 0, 0, 0, 0 }, Peek.World.GetRescuedInLevels());
            });
        }

        [Fact]
        public void EndingALevelScoresPennedSheepOrInABattleTheSurvivors()
        {
            GameRun.Inside(content =>
            {
                Func<LevelEndScreen, (int, int)> score = s => (Peek.Field<int>(s, "sheepInPin"), Peek.Field<int>(s, "sheepInLevel"));
                Manager.NewSession();
                Session session = Manager.session;
                session.EnterLevel(0);
                Pen(1);
                // Ending early scores the penned sheep out of all sheep in the level and pauses
                // the game.
                session.EndLevel();
                Assert.Equal((1, 3), score(Peek.Shown<LevelEndScreen>()));
                Assert.Equal(GameState.Pause, Manager.gameState);
                // With every sheep penned the level ends by itself.
                Pen(3);
                session.HandleInput(Pad(), Pad());
                Assert.Equal((3, 3), score(Peek.Shown<LevelEndScreen>()));

                session.LeaveLevel();
                session.EnterLevel(1000);
                // In level 1000 the score is the sheep not eaten, so one eaten out of three leaves
                // 2.
                Peek.Field<List<Sheep>>(Peek.Level, "sheep")[0].GetEaten();
                session.EndLevel();
                Assert.Equal((2, 3), score(Peek.Shown<LevelEndScreen>()));
            });
        }
    }

    public class ScreenTests
    {
        static GameTime Elapsed(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void TheStoriesEndByThemselvesOnceTheirLastLineHasScrolledOff()
        {
            GameRun.Inside(content =>
            {
                SpriteFont font = content.Load<SpriteFont>("Font1");
                SpriteBatch batch = new SpriteBatch(GameRun.Running.GraphicsDevice);
                Viewport view = GameRun.Running.GraphicsDevice.Viewport;
                foreach (IScreen story in new IScreen[] { new GameBeginningScreen(), new GameEndingScreen() })
                {
                    story.LoadContent(content);
                    story.ScreenState = ScreenState.Active;
                    // Two 30-second updates, each after a draw, leave the story active.
                    for (int half = 0; half < 2; half++)
                    {
                        batch.Begin();
                        story.DrawScreen(batch, view, font);
                        batch.End();
                        story.Update(Elapsed(30));
                        Assert.Equal(ScreenState.Active, story.ScreenState);
                    }
                    batch.Begin();
                    story.DrawScreen(batch, view, font);
                    batch.End();
                    // Even with zero elapsed time, this update ends the story after 60 s of
                    // scrolling.
                    story.Update(Elapsed(0));
                    Assert.Equal(ScreenState.TransitionOff, story.ScreenState);
                }
            });
        }

        [Fact]
        public void TheLevelSummaryCountsTheTotalUpOneSheepPerTick()
        {
            GameRun.Inside(content =>
            {
                LevelEndScreen end = new LevelEndScreen(2, 3, 10, "Meadow");
                end.LoadContent(content);
                // After 0.2 s the total still shows the 10 passed in; by 0.3 s it has gained one
                // sheep.
                end.Update(Elapsed(0.2));
                Assert.Equal(10, Peek.Field<int>(end, "currentTotal"));
                end.Update(Elapsed(0.1));
                Assert.Equal(11, Peek.Field<int>(end, "currentTotal"));
                // A further 0.9 s stops at 12, which is the 10 plus the 2 passed first.
                for (int i = 0; i < 3; i++)
                    end.Update(Elapsed(0.3));
                Assert.Equal(12, Peek.Field<int>(end, "currentTotal"));
            });
        }
    }
}
