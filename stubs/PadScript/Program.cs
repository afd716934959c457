// Stand-in for a player with a gamepad: starts the game as its Program does, with a virtual pad
// that plays the script of presses named on the command line (see ScriptPlayer).
using System.IO;
using FatSheep;

namespace PadScript
{
    static class Program
    {
        private static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new ScriptPlayer(game, File.ReadAllLines(args[0])));
                game.Run();
            }
        }
    }
}
