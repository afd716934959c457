// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have.
// Only the members the game calls. There is no marketplace and no online service here: the game
// stays in trial mode (unpaid) and signing in makes a local profile for a pad.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Stand-in for the component that ran the gamer services; here it is a plain game component.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    /// <summary>
    /// Stand-in for the system guide.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// The game is unpaid, so it runs as a trial. Only a test may set it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// No guide is ever shown over the game.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// There is no marketplace: nothing is bought and the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Signs in a local profile on each of the first paneCount pads.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int i = 0; i < paneCount; i++)
            {
                if (!SignedInGamer.SignedInGamers.Exists(g => g.PlayerIndex == (PlayerIndex)i))
                {
                    SignedInGamer.SignedInGamers.Add(new SignedInGamer((PlayerIndex)i));
                }
            }
        }
    }

    /// <summary>
    /// Stand-in for a profile signed in on a pad.
    /// </summary>
    public class SignedInGamer
    {
        public static readonly List<SignedInGamer> SignedInGamers = new List<SignedInGamer>();

        public PlayerIndex PlayerIndex { get; private set; }

        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }
    }
}
