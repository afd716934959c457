using System.Reflection;
using FatSheep;
using GameManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using PadScript;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FatSheep.Tests
{
    /// <summary>
    /// Runs the game as Program does, with the pad stand-in playing a script. "tap NAME" presses and
    /// lets go of a button; "check NAME" runs the test's check of that name inside the game's Update.
    /// </summary>
    class GameRun : ScriptPlayer
    {
        private readonly Dictionary<string, Action> checks;
        public int ChecksRun;

        private GameRun(Game game, string script, Dictionary<string, Action> checks)
            : base(game, Expand(script))
        {
            this.checks = checks;
        }

        private static string[] Expand(string script)
        {
            return script.Split('\n').Select(l => l.Trim()).SelectMany(l => l.StartsWith("tap ")
                ? new[] { "hold " + l.Substring(4), "wait 2", "release " + l.Substring(4), "wait 2" }
                : new[] { l }).ToArray();
        }

        protected override void Run(string verb, string argument)
        {
            if (verb == "check")
            {
                checks[argument]();
                ChecksRun++;
            }
            else
                base.Run(verb, argument);
        }

        /// <summary>
        /// A fresh start: title screen, no profile signed in, unpaid, and an empty save folder.
        /// </summary>
        public static string Reset()
        {
            global::GameManager.GameManager.gameState = GameState.StartScreen;
            global::GameManager.GameManager.pIndex = PlayerIndex.One;
            SignedInGamer.SignedInGamers.Clear();
            Guide.IsTrialMode = true;
            string home = Path.Combine(Path.GetTempPath(), "fatsheep-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            return home;
        }

        /// <summary>
        /// Plays the script from the game's start and checks that every check ran.
        /// </summary>
        public static void Play(string script, params (string Name, Action Check)[] checks)
        {
            Reset();
            using (Game1 game = new Game1())
            {
                GameRun run = new GameRun(game, script, checks.ToDictionary(c => c.Name, c => c.Check));
                game.Components.Add(run);
                game.Run();
                Assert.Equal(checks.Length, run.ChecksRun);
            }
        }

        /// <summary>
        /// Runs body inside a started game, where the content and the graphics device are up.
        /// </summary>
        public static void Inside(Action body)
        {
            Play("wait 1\ncheck body", ("body", body));
        }
    }

    /// <summary>
    /// Reads the game's private state.
    /// </summary>
    static class Peek
    {
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static T Static<T>(Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        public static List<IScreen> Screens
        {
            get { return Static<List<IScreen>>(typeof(global::GameManager.GameManager), "currentScreens"); }
        }

        public static Player Player
        {
            get { return Field<Player>(global::GameManager.GameManager.session, "player"); }
        }
    }
}
