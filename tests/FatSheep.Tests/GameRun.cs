using System.Reflection;
using FatSheep;
using FatSheepXboxGameLibrary;
using GameManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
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
        public readonly HashSet<string> ChecksRun = new HashSet<string>();

        /// <summary>
        /// The pad stays attached from one game to the next, as pad One.
        /// </summary>
        private static VirtualPad pad;

        private GameRun(Game game, string script, Dictionary<string, Action> checks)
            : base(game, Expand(script), pad)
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
                ChecksRun.Add(argument);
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

        public static Game1 Running;

        /// <summary>
        /// Finished games are kept: a collected one would unload the next game's shared state from
        /// the finalizer thread.
        /// </summary>
        private static readonly List<Game1> finished = new List<Game1>();

        /// <summary>
        /// SDL and OpenGL want every game of the process on one thread.
        /// </summary>
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> gameThread = StartGameThread();

        private static System.Collections.Concurrent.BlockingCollection<Action> StartGameThread()
        {
            var work = new System.Collections.Concurrent.BlockingCollection<Action>();
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            return work;
        }

        /// <summary>
        /// Plays the script from the game's start and checks that every check ran.
        /// </summary>
        public static GameRun Play(string script, params (string Name, Action Check)[] checks)
        {
            Reset();
            GameRun run = null;
            System.Runtime.ExceptionServices.ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                gameThread.Add(() =>
                {
                    try
                    {
                        Running = new Game1();
                        finished.Add(Running);
                        run = new GameRun(Running, script, checks.ToDictionary(c => c.Name, c => c.Check));
                        Running.Components.Add(run);
                        // Not disposed: MonoGame cannot start another game in this process after that.
                        Running.Run();
                    }
                    catch (Exception e)
                    {
                        failure = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
                    }
                    pad = run?.Pad ?? pad;
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
            Assert.Equal(checks.Select(c => c.Name).OrderBy(n => n), run.ChecksRun.OrderBy(n => n));
            return run;
        }

        /// <summary>
        /// Runs body inside a started game, where the content, the sound bank and the graphics
        /// device are up.
        /// </summary>
        public static void Inside(Action<ContentManager> body)
        {
            Play("wait 1\ncheck body", ("body", () => body(Running.Content)));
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

        public static Session Session
        {
            get { return global::GameManager.GameManager.session; }
        }

        public static Player Player
        {
            get { return Field<Player>(Session, "player"); }
        }

        public static World World
        {
            get { return Field<World>(Session, "world"); }
        }

        public static Level Level
        {
            get { return Field<Level>(Session, "level"); }
        }

        public static global::GameManager.GameManager Manager
        {
            get { return GameRun.Running.Components.OfType<global::GameManager.GameManager>().Single(); }
        }

        /// <summary>
        /// The screen of that type now shown, or null.
        /// </summary>
        public static T Shown<T>() where T : class, IScreen
        {
            return Screens.OfType<T>().LastOrDefault();
        }
    }
}
