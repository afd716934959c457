/*
 * Plays the game from its start on a virtual pad through GameRun.Play, one test for each job of
 * the game: title screen, pad claim, menus, story, walking the world map, road blocks, levels,
 * herding, wolf battles, pausing, continuing, credits, exit and the ending. Scripts are built from
 * the prefix constants, which reach a point of play by fixed counts of updates and button holds,
 * so a change in speed, map layout or timing shifts every script built on them. Each check runs
 * inside the game's Update and reads private state through Peek.
 */
using FatSheepXboxGameLibrary;
using GameManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using PadScript;
using Xunit;
using Manager = GameManager.GameManager;

namespace FatSheep.Tests
{
    /// <summary>
    /// One test a job of the game, each from the game's start, played on the pad stand-in.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Five updates in, Start on pad One leaves the title screen, and 60 more updates let the
        /// main menu settle.
        /// </summary>
        const string ToMenu = "wait 5\ntap Start\nwait 60\n";
        /// <summary>
        /// A on the first menu entry starts a new game. After 120 updates of story, A makes it
        /// skippable and B leaves it for the world intro popup.
        /// </summary>
        const string NewGame = ToMenu + "tap A\nwait 120\ntap A\ntap B\nwait 60\n";
        /// <summary>
        /// B closes the world intro popup, which leaves the shepherd on the map at (150, 450).
        /// </summary>
        const string OnWorldMap = NewGame + "tap B\nwait 5\n";
        /// <summary>
        /// Holding Right for 34 updates from the start of the map brings the shepherd onto the
        /// first level marker.
        /// </summary>
        const string OnLevelMarker = OnWorldMap + "hold Right\nwait 34\nrelease Right\nwait 3\n";
        /// <summary>
        /// X enters level 0, and B closes its intro popup.
        /// </summary>
        const string InLevel0 = OnLevelMarker + "tap X\nwait 20\ntap B\nwait 5\n";
        /// <summary>
        /// Walks right 49 updates and up 12 to the first wolf and waits 150 updates for its intro
        /// popup. B then closes the popup and X enters the battle.
        /// </summary>
        const string InBattle = OnWorldMap + "hold Right\nwait 49\nrelease Right\nhold Up\nwait 12\nrelease Up\nwait 150\ntap B\nwait 3\ntap X\nwait 20\n";
        /// <summary>
        /// Waves with A to call the nearby sheep, lets them follow, walks left 50 updates and waves
        /// again; the waving test shows that this pens two of level 0's three sheep.
        /// </summary>
        const string HerdTwoIntoThePen = "hold A\nwait 30\nrelease A\nwait 90\nhold Left\nwait 50\nrelease Left\nhold A\nwait 30\nrelease A\nwait 150\n";

        static string Music
        {
            // The name of the music cue now playing, read from the manager's private static bgCue.
            get { return Peek.Static<Cue>(typeof(Manager), "bgCue").Name; }
        }

        static List<Sheep> LevelSheep
        {
            // The current level's private sheep list, in the level's own order.
            get { return Peek.Field<List<Sheep>>(Peek.Level, "sheep"); }
        }

        [Fact]
        public void StartShowsTheTitleScreen()
        {
            // After 30 updates the title screen is the only screen, in a 1280x720 viewport, with
            // bgSoft2 playing.
            GameRun.Play("wait 30\ncheck title", ("title", () =>
            {
                Viewport view = GameRun.Running.GraphicsDevice.Viewport;
                Assert.Equal((1280, 720), (view.Width, view.Height));
                Assert.Equal(GameState.StartScreen, Manager.gameState);
                Assert.IsType<StartScreen>(Assert.Single(Peek.Screens));
                Assert.Equal("bgSoft2", Music);
                Assert.True(Peek.Field<Vector2>(Peek.Manager, "cloudPos").X < 0);
            }));
        }

        [Fact]
        public void StartOnAnyPadClaimsItForAllLaterInput()
        {
            // A second pad attached from inside the game becomes PlayerIndex.Two, while the
            // script's own pad stays One.
            VirtualPad two = null;
            // Start on pad Two must claim it and open the menu. The A tapped on pad One must then
            // leave the menu Active, and A held on pad Two selects entry 0. The release check runs
            // twice and lets go of both buttons each time.
            GameRun.Play("wait 5\ncheck attach\nwait 5\ncheck start\nwait 3\ncheck release\nwait 60\ncheck claimed\n" +
                         "tap A\nwait 10\ncheck ignored\ncheck a\nwait 3\ncheck release\nwait 5\ncheck selected",
                ("attach", () => two = new VirtualPad()),
                ("start", () => two.Set("Start", true)),
                ("release", () => { two.Set("Start", false); two.Set("A", false); }),
                ("claimed", () =>
                {
                    Assert.Equal(PlayerIndex.Two, Manager.pIndex);
                    Assert.Equal(GameState.MainMenu, Manager.gameState);
                    Assert.Equal(ScreenState.Active, Peek.Shown<MainMenu>().ScreenState);
                }),
                ("ignored", () => Assert.Equal(ScreenState.Active, Peek.Shown<MainMenu>().ScreenState)),
                ("a", () => two.Set("A", true)),
                ("selected", () => Assert.True(Peek.Shown<MainMenu>().MenuEntries[0].IsSelected)));
        }

        [Fact]
        public void MainMenuSelectorWrapsBothWaysAndASelects()
        {
            // Reads the index of the highlighted entry from the manager's private menu selector.
            Func<int> selected = () => Peek.Field<Selector>(Peek.Manager, "menuSelector").valueInt;
            // Starting at entry 0, Up wraps to 3, the last of the four entries. Down wraps back to
            // 0, and a second Down reaches 1, so A picks the second entry.
            GameRun.Play(ToMenu + "check first\ntap Up\nwait 15\ncheck up\ntap Down\nwait 15\ncheck down\ntap Down\nwait 15\ncheck second\ntap A\nwait 3\ncheck chosen",
                ("first", () => Assert.Equal(0, selected())),
                ("up", () => Assert.Equal(3, selected())),
                ("down", () => Assert.Equal(0, selected())),
                ("second", () => Assert.Equal(1, selected())),
                ("chosen", () =>
                {
                    MainMenu menu = Peek.Shown<MainMenu>();
                    // Choosing an entry starts the menu's transition off, with only the second
                    // entry marked.
                    Assert.Equal(ScreenState.TransitionOff, menu.ScreenState);
                    Assert.Equal(new[] { false, true, false, false }, menu.MenuEntries.Select(e => e.IsSelected));
                }));
        }

        [Fact]
        public void NewGameTellsTheStoryThenOpensTheWorldMap()
        {
            // The story is not yet skippable after 120 updates. One A makes it skippable, and B
            // then closes it for the world intro popup, which pauses the game.
            GameRun.Play(ToMenu + "tap A\nwait 120\ncheck story\ntap A\ncheck skippable\ntap B\nwait 60\ncheck world",
                ("story", () =>
                {
                    GameBeginningScreen story = Peek.Shown<GameBeginningScreen>();
                    Assert.Equal(ScreenState.Active, story.ScreenState);
                    Assert.False(story.IsSkippable);
                    Assert.NotNull(Manager.session);
                    Assert.Equal("bgSoft", Music);
                }),
                ("skippable", () => Assert.True(Peek.Shown<GameBeginningScreen>().IsSkippable)),
                ("world", () =>
                {
                    // The story screen is gone once B closes it.
                    Assert.Null(Peek.Shown<GameBeginningScreen>());
                    Assert.NotNull(Peek.Shown<WorldIntroPopUp>());
                    Assert.Equal(GameState.Pause, Manager.gameState);
                }));
        }

        [Fact]
        public void TheShepherdWalksTheRoadsOnly()
        {
            // Holding Right for 19 updates moves the shepherd from (150, 450) to (250, 450).
            // Holding Up there leaves him in place, and 60 updates of Left end at the map's left
            // edge, with X in 0..10.
            GameRun.Play(NewGame + "tap B\nwait 5\ncheck closed\nhold Right\nwait 19\nrelease Right\nwait 2\ncheck walked\n" +
                         "hold Up\nwait 20\nrelease Up\nwait 2\ncheck cliff\nhold Left\nwait 60\nrelease Left\nwait 2\ncheck edge",
                ("closed", () =>
                {
                    Assert.Equal(GameState.Session, Manager.gameState);
                    Assert.Null(Peek.Shown<WorldIntroPopUp>());
                    Assert.Equal(new Vector2(150, 450), Peek.Player.Position);
                }),
                ("walked", () => Assert.Equal(new Vector2(250, 450), Peek.Player.Position)),
                ("cliff", () => Assert.Equal(new Vector2(250, 450), Peek.Player.Position)),
                ("edge", () => Assert.InRange(Peek.Player.Position.X, 0, 10)));
        }

        [Fact]
        public void ARoadBlockOpensOnceItsLevelsAreCleared()
        {
            // 90 updates of Right end at road block 0 on tile (8, 6). B closes its popup and opens
            // the game goal popup, and a second B returns to play.
            GameRun.Play(OnWorldMap + "hold Right\nwait 90\nrelease Right\nwait 3\ncheck popup\ntap B\nwait 3\ncheck goal\ntap B\nwait 3\n" +
                         "check shut\nhold Right\nwait 30\nrelease Right\nwait 3\ncheck open",
                ("popup", () =>
                {
                    Assert.NotNull(Peek.Shown<RoadBlockIntroPopUp>());
                    Assert.Equal(GameState.Pause, Manager.gameState);
                }),
                ("goal", () => Assert.NotNull(Peek.Shown<GameGoalPopUp>())),
                ("shut", () =>
                {
                    Assert.Equal(GameState.Session, Manager.gameState);
                    Assert.Equal(0, Peek.Field<int>(Peek.Session, "roadBlockIndex"));
                    Assert.Equal(0, Peek.World.GetRoadBlockAt(new Point(8, 6)));
                    // Tiles are 75 pixels wide, so X / 75 = 7 keeps the shepherd on the tile left
                    // of the block at column 8 (X 600).
                    Assert.Equal(7, (int)Peek.Player.Position.X / 75);
                    // Rescuing 3 sheep in level 0 and 2 in level 1 here is enough for the next
                    // walk right to find the block reading -1 and pass X = 600.
                    Peek.World.SetRescuedNumAtLevel(0, 3);
                    Peek.World.SetRescuedNumAtLevel(1, 2);
                }),
                ("open", () =>
                {
                    Assert.Equal(-1, Peek.World.GetRoadBlockAt(new Point(8, 6)));
                    Assert.True(Peek.Player.Position.X > 8 * 75);
                    Assert.Null(Peek.Shown<RoadBlockIntroPopUp>());
                }));
        }

        [Fact]
        public void XOnALevelMarkerEntersTheLevel()
        {
            // On the marker the level prompt shows. X then enters level 0 at (500, 400), with
            // bgWorld playing and the level's intro popup shown.
            GameRun.Play(OnLevelMarker + "check prompt\ntap X\nwait 20\ncheck level",
                ("prompt", () =>
                {
                    Assert.True(Peek.Field<bool>(Peek.Session, "showLevelPrompt"));
                    Assert.False(Peek.Field<bool>(Peek.Session, "inLevel"));
                }),
                ("level", () =>
                {
                    Assert.True(Peek.Field<bool>(Peek.Session, "inLevel"));
                    Assert.Equal(0, Peek.Level.Number);
                    Assert.NotNull(Peek.Shown<LevelIntroPopUp>());
                    Assert.Equal("bgWorld", Music);
                    Assert.Equal(new Vector2(500, 400), Peek.Player.Position);
                }));
        }

        [Fact]
        public void WavingCallsNearbySheepIntoThePen()
        {
            // 30 updates of A call only the first two sheep. After 90 updates both are within 100
            // pixels of the shepherd, and walking left and waving again pens them.
            GameRun.Play(InLevel0 + "hold A\nwait 30\nrelease A\ncheck called\nwait 90\ncheck followed\n" +
                         "hold Left\nwait 50\nrelease Left\nhold A\nwait 30\nrelease A\nwait 150\ncheck penned",
                ("called", () => Assert.Equal(new[] { true, true, false }, LevelSheep.Select(s => s.wasCalled))),
                ("followed", () => Assert.All(LevelSheep.Take(2), s => Assert.InRange((s.Position - Peek.Player.Position).Length(), 0, 100))),
                ("penned", () =>
                {
                    // The level's count of penned sheep and the HUD's 2 of 3 must agree.
                    Assert.Equal(2, Peek.Level.GetSheepInPin());
                    object hud = Peek.Field<object>(Peek.Session, "hud");
                    Assert.Equal((2, 3), (Peek.Field<int>(hud, "sheepInPin"), Peek.Field<int>(hud, "sheepInLevel")));
                }));
        }

        [Fact]
        public void TheStaffIsPickedUpAndItsSwingKillsAWolf()
        {
            // In the battle, walking right 70 updates picks up the staff, and one B swing kills
            // the battle's wolf, which ends the level with its summary screen.
            GameRun.Play(InBattle + "tap B\nwait 5\nhold Right\nwait 70\nrelease Right\ncheck staff\nhold B\nwait 10\nrelease B\nwait 40\ncheck hit",
                ("staff", () =>
                {
                    Assert.True(Peek.Player.hasStaff);
                    Assert.True(Peek.Level.wolves[0].GetAlive());
                }),
                ("hit", () =>
                {
                    Assert.False(Peek.Level.wolves[0].GetAlive());
                    Assert.NotNull(Peek.Shown<LevelEndScreen>());
                    // The world map's wolf dies with the battle's wolf.
                    Assert.False(Peek.World.Wolves[0].GetAlive());
                }));
        }

        [Fact]
        public void LeavingALevelShowsTheSummaryAndReturnsToTheMap()
        {
            // Walking left 40 updates from the start of level 0 reaches the exit prompt. X shows
            // the summary, which pauses the game, and B returns the shepherd to the map at (325,
            // 450).
            GameRun.Play(InLevel0 + "hold Left\nwait 40\nrelease Left\nwait 2\ncheck prompt\ntap X\nwait 5\ncheck summary\nwait 20\ntap B\nwait 70\ncheck world",
                ("prompt", () => Assert.True(Peek.Field<bool>(Peek.Session, "showLevelPrompt"))),
                ("summary", () =>
                {
                    Assert.NotNull(Peek.Shown<LevelEndScreen>());
                    Assert.Equal(GameState.Pause, Manager.gameState);
                }),
                ("world", () =>
                {
                    Assert.Equal(GameState.Session, Manager.gameState);
                    Assert.False(Peek.Field<bool>(Peek.Session, "inLevel"));
                    Assert.Equal(new Vector2(325, 450), Peek.Player.Position);
                    Assert.Equal(0, Peek.World.GetLevelsComplete());
                    // Leaving the level called the storage with nobody signed in, so it shows the
                    // sign-in message.
                    Assert.Equal("Try again after signing in.", Manager.storage.infoText);
                    Assert.Equal("bgSoft2", Music);
                }));
        }

        [Fact]
        public void NearAWolfXStartsAWolfBattle()
        {
            // Walking to the wolf shows its popup, and X at the prompt enters battle level 1000.
            // Walking up 45 updates and pressing X then leaves the battle.
            GameRun.Play(OnWorldMap + "hold Right\nwait 49\nrelease Right\nhold Up\nwait 12\nrelease Up\nwait 150\ncheck popup\ntap B\nwait 3\ncheck prompt\n" +
                         "tap X\nwait 20\ncheck battle\ntap B\nwait 5\nhold Up\nwait 45\nrelease Up\nwait 2\ntap X\nwait 10\ntap B\nwait 70\ncheck back",
                ("popup", () => Assert.NotNull(Peek.Shown<WolfIntroPopUp>())),
                ("prompt", () => Assert.Equal(0, Peek.Field<int>(Peek.Session, "wolfIndex"))),
                ("battle", () =>
                {
                    Assert.Equal(1000, Peek.Level.Number);
                    Assert.True(Peek.Level.IsBattleLevel);
                    Assert.NotNull(Peek.Shown<BattleIntroPopUp>());
                    Assert.Equal("bgWolf", Music);
                }),
                ("back", () =>
                {
                    Assert.False(Peek.Field<bool>(Peek.Session, "inLevel"));
                    // Leaving the battle without a fight keeps the shepherd's 3 sheep and the wolf
                    // alive.
                    Assert.Equal(3, Peek.Player.totalSheep);
                    Assert.True(Peek.World.Wolves[0].GetAlive());
                }));
        }

        [Fact]
        public void HoldingStartPausesAndTheMenuResumesOrQuits()
        {
            // Holding Start for 5 updates pauses the game, and A on the first entry resumes.
            // Pausing again, Down and A ask to confirm quitting, and A on the confirm goes back to
            // the pause menu. The last Down, A, Down, A path quits to the title screen.
            GameRun.Play(OnWorldMap + "hold Start\nwait 5\nrelease Start\nwait 3\ncheck paused\ntap A\nwait 3\ncheck resumed\n" +
                         "hold Start\nwait 5\nrelease Start\nwait 3\ntap Down\nwait 15\ntap A\nwait 3\ncheck confirm\ntap A\nwait 3\ncheck again\n" +
                         "tap Down\nwait 15\ntap A\nwait 3\ntap Down\nwait 15\ntap A\nwait 3\ncheck title",
                ("paused", () =>
                {
                    Assert.NotNull(Peek.Shown<PauseMenu>());
                    Assert.Equal(GameState.Pause, Manager.gameState);
                }),
                ("resumed", () =>
                {
                    Assert.Null(Peek.Shown<PauseMenu>());
                    Assert.Equal(GameState.Session, Manager.gameState);
                }),
                ("confirm", () => Assert.NotNull(Peek.Shown<ExitGameConfirm>())),
                ("again", () =>
                {
                    Assert.Null(Peek.Shown<ExitGameConfirm>());
                    Assert.NotNull(Peek.Shown<PauseMenu>());
                }),
                ("title", () =>
                {
                    Assert.NotNull(Peek.Shown<StartScreen>());
                    Assert.Equal(GameState.StartScreen, Manager.gameState);
                }));
        }

        [Fact]
        public void ContinueLoadsTheSaveOrSaysThereIsNone()
        {
            // Down to the second menu entry, A, then 120 updates for the load screen to come up.
            const string Continue = "tap Down\nwait 15\ntap A\nwait 120\n";
            // The first try gives the sign-in message and the second finds no save. After the menu
            // check saves 5 sheep straight through the storage, the third try loads them into
            // play.
            GameRun.Play(ToMenu + Continue + "check signin\ntap B\nwait 120\n" + Continue + "check nosave\ntap B\nwait 120\ncheck menu\n" + Continue + "check loaded",
                ("signin", () => Assert.Equal("Try again after signing in.", Manager.storage.infoText)),
                ("nosave", () =>
                {
                    Assert.Equal("No save found.", Manager.storage.infoText);
                    Assert.True(Peek.Shown<LoadScreen>().IsSkippable);
                }),
                ("menu", () =>
                {
                    Assert.NotNull(Peek.Shown<MainMenu>());
                    Manager.storage.SaveGame(new SaveGameData { totalSheepRescued = 5, rescuedInLevels = new[] { 3, 2, 0, 0, 0, 0 }, showWorldIntro = true }, PlayerIndex.One);
                }),
                ("loaded", () =>
                {
                    Assert.Equal(GameState.Session, Manager.gameState);
                    Assert.Equal(5, Peek.Player.totalSheep);
                    // The saved levels {3, 2, 0, 0, 0, 0} come back as two completed levels.
                    Assert.Equal(2, Peek.World.GetLevelsComplete());
                    Assert.Null(Peek.Shown<WorldIntroPopUp>());
                }));
        }

        [Fact]
        public void CreditsReturnToTheMainMenu()
        {
            // Two Downs reach the third entry, the credits. A on the credits returns to the main
            // menu after 120 updates.
            GameRun.Play(ToMenu + "tap Down\nwait 15\ntap Down\nwait 15\ntap A\nwait 120\ncheck credits\ntap A\nwait 120\ncheck menu",
                ("credits", () => Assert.Equal(ScreenState.Active, Peek.Shown<CreditsScreen>().ScreenState)),
                ("menu", () =>
                {
                    Assert.Null(Peek.Shown<CreditsScreen>());
                    Assert.NotNull(Peek.Shown<MainMenu>());
                    Assert.Equal(GameState.MainMenu, Manager.gameState);
                }));
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            // Up from entry 0 wraps to the last entry, Exit. No checks are given, so Play expects
            // none to run.
            GameRun run = GameRun.Play(ToMenu + "tap Up\nwait 15\ntap A\nwait 600");
            Assert.Equal(GameState.ExitGame, Manager.gameState);
            // The script would take more than 600 updates, so a Frame of at most 400 shows that
            // the game ended itself.
            Assert.InRange(run.Frame, 0, 400);
        }

        [Fact]
        public void ClearingTheLastLevelCompletesTheGame()
        {
            HashSet<Color> titleColors = new HashSet<Color>();
            // Samples the complete screen's title colour. The three samples, 7 updates apart, must
            // together have seen exactly orange and black.
            Action flash = () => titleColors.Add(Peek.Field<Color>(Peek.Shown<GameCompleteScreen>(), "titleColor"));
            // A save with levels {3, 2, 3, 2, 3, 0}, 13 sheep in all, is written before the menu,
            // and Continue loads it. 213 updates of Right reach the marker of level 5, and penning
            // two sheep there clears the last level.
            GameRun.Play("wait 2\ncheck save\n" + ToMenu + "tap Down\nwait 15\ntap A\nwait 120\nhold Right\nwait 213\nrelease Right\nwait 3\ntap X\nwait 20\ncheck grass\ntap B\nwait 5\n" +
                         HerdTwoIntoThePen + "check summary\ntap B\nwait 70\ncheck complete\nwait 7\ncheck flash\nwait 7\ncheck flash\ntap B\nwait 60\ncheck ending\ntap A\ntap B\nwait 60\ncheck title",
                ("save", () =>
                {
                    // Pad One is signed in first, so this save is written.
                    Guide.ShowSignIn(1, false);
                    Manager.storage.SaveGame(new SaveGameData { playerPosition = new Vector2(150, 450), totalSheepRescued = 13, rescuedInLevels = new[] { 3, 2, 3, 2, 3, 0 }, showWorldIntro = true, showLevelIntro = true, showRoadBlockIntro = true }, PlayerIndex.One);
                }),
                ("grass", () =>
                {
                    Assert.Equal(5, Peek.Level.Number);
                    Assert.NotNull(Peek.Shown<GrassIntroPopUp>());
                }),
                ("summary", () => Assert.NotNull(Peek.Shown<LevelEndScreen>())),
                ("complete", () =>
                {
                    // With level 5 cleared, every level counts as complete and the game complete
                    // screen shows.
                    Assert.True(Peek.World.AllLevelsComplete());
                    Assert.NotNull(Peek.Shown<GameCompleteScreen>());
                    flash();
                }),
                ("flash", flash),
                ("ending", () =>
                {
                    // B on the complete screen moves to the ending screen only after both title
                    // colours have been seen.
                    Assert.Equal(new HashSet<Color> { Color.Orange, Color.Black }, titleColors);
                    Assert.NotNull(Peek.Shown<GameEndingScreen>());
                }),
                ("title", () =>
                {
                    Assert.NotNull(Peek.Shown<StartScreen>());
                    Assert.Equal(GameState.StartScreen, Manager.gameState);
                }));
        }
    }
}
