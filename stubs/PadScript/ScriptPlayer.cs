// Part of the gamepad stand-in: plays a script of presses on a virtual pad, one step per call of
// the game's Update, and saves pictures of the frame. It presses buttons and takes pictures only.
//   hold NAME      hold a button (A B X Y Start Back Up Down Left Right) or StickUp/Down/Left/Right
//   release NAME   let it go
//   wait N         let N more game updates pass
//   shot FILE.png  save the next drawn frame as a PNG
// Blank lines and lines starting with # are skipped; the game ends when the script ends.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PadScript
{
    public class ScriptPlayer : DrawableGameComponent
    {
        private readonly IList<string> lines;
        private int next;
        private int waiting;
        private string shot;

        public VirtualPad Pad { get; private set; }

        /// <summary>
        /// The game's updates seen so far.
        /// </summary>
        public int Frame { get; private set; }

        /// <summary>
        /// Plays lines on pad, or on a new virtual pad when pad is null.
        /// </summary>
        public ScriptPlayer(Game game, IList<string> lines, VirtualPad pad = null) : base(game)
        {
            this.lines = lines;
            Pad = pad;
            // Drawn after everything else, so a picture holds the whole frame.
            DrawOrder = int.MaxValue;
            UpdateOrder = int.MaxValue;
        }

        public override void Initialize()
        {
            if (Pad == null)
                Pad = new VirtualPad();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            if (waiting > 0)
            {
                waiting--;
                return;
            }
            while (waiting == 0 && next < lines.Count)
            {
                string line = lines[next++].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                Run(parts[0], parts.Length > 1 ? parts[1].Trim() : "");
            }
            if (waiting == 0 && next >= lines.Count && shot == null)
                Game.Exit();
        }

        /// <summary>
        /// Runs one line of the script.
        /// </summary>
        protected virtual void Run(string verb, string argument)
        {
            switch (verb.ToLowerInvariant())
            {
                case "hold":
                    Pad.Set(argument, true);
                    break;
                case "release":
                    Pad.Set(argument, false);
                    break;
                case "wait":
                    waiting = int.Parse(argument);
                    break;
                case "shot":
                    shot = argument;
                    waiting = 1;
                    break;
                default:
                    throw new InvalidDataException("Unknown script line: " + verb + " " + argument);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (shot != null)
            {
                PresentationParameters pp = GraphicsDevice.PresentationParameters;
                Color[] pixels = new Color[pp.BackBufferWidth * pp.BackBufferHeight];
                GraphicsDevice.GetBackBufferData(pixels);
                using (Texture2D picture = new Texture2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight))
                using (Stream file = File.Create(shot))
                {
                    picture.SetData(pixels);
                    picture.SaveAsPng(file, picture.Width, picture.Height);
                }
                shot = null;
            }
        }
    }
}
