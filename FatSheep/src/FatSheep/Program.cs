#region Using Statements
#endregion

namespace FatSheep
{
#if WINDOWS || XBOX
    static class Program
    {
        private static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
