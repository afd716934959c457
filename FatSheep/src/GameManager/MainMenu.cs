/*
 * Builds and draws the main menu. LoadContent fills the entry list with four entries in a fixed
 * order, then Initialize sets TransitionOn, plays a background track by name and sets the color's
 * alpha to 0. DrawScreen right-aligns the title in the title-safe area and lists the entries
 * beneath it with drop shadows. OnHide acts on whichever entry is selected: it starts a new
 * session, adds a load or credits screen, or sets the game state to ExitGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    internal class MainMenu : IScreen
    {
        /// <summary>
        /// Entry scale, and also the vertical step between entries.
        /// </summary>
        private const float FONT_SCALE = 1.8f;
        private List<IMenuEntry> menuEntries;
        private ScreenState screenState;


        #region Fields


        private string title = "Main Menu";
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Black;
        #endregion

        #region Properties


        private TransitionType transitionType;
        /// <summary>
        /// Left at its default of false, unlike the pop-up screens.
        /// </summary>
        private bool isPopUp;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public List<IMenuEntry> MenuEntries
        {
            get
            {
                return menuEntries;
            }
        }
        public ScreenState ScreenState
        {
            get
            {
                return screenState;
            }
            set
            {
                screenState = value;
            }
        }
        public TransitionType TransitionType
        {
            get
            {
                return transitionType;
            }
            set
            {
                transitionType = value;
            }
        }

        public ScreenType ScreenType
        {
            get
            {
                return screenType;
            }
            set
            {
                screenType = value;
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        public bool IsPopUp
        {
            get
            {
                return isPopUp;
            }
            set
            {
                isPopUp = value;
            }
        }
        public bool IsSkippable
        {
            get
            {
                return isSkippable;
            }
            set
            {
                isSkippable = value;
            }
        }

        private bool isSkippable = false;
        #endregion

        #region Constructors

        public MainMenu()
        {




        }

        #endregion

        #region Members

        public void LoadContent(ContentManager content)
        {
            //create the list of menu entries
            menuEntries = new List<IMenuEntry>();

            //add some options for this screen
            IMenuEntry newGame = new NewGame();
            // Order matters, because OnHide reads entries by index: 0 is new game, 1 continue, 2
            // credits and 3 exit.
            menuEntries.Add(newGame);

            IMenuEntry continueGame = new Continue();
            menuEntries.Add(continueGame);

            IMenuEntry credits = new Credits();
            menuEntries.Add(credits);

            IMenuEntry exitGame = new ExitGame();
            menuEntries.Add(exitGame);
            Initialize();
        }
        public void UnloadContent()
        {

            menuEntries.RemoveRange(0, menuEntries.Count);
        }
        public void APress()
        {

        }
        public void Initialize()
        {
            screenState = ScreenState.TransitionOn;
            GameManager.PlayBG("bgSoft2");
            // Only the alpha of color changes, so the screen enters TransitionOn fully
            // transparent.
            color.A = 0;
        }




        public void OnHide()
        {
            // Checks run in index order and only the first selected entry acts; if none is
            // selected, hiding the menu does nothing. NewGame sets IsSelected through OnSelected.
            if (menuEntries[0].IsSelected)
            {
                GameManager.NewSession();
            }
            else if (menuEntries[1].IsSelected)
            {
                IScreen save = new LoadScreen();
                GameManager.AddScreen(save);


            }
            else if (menuEntries[2].IsSelected)
            {
                IScreen credits = new CreditsScreen();
                GameManager.AddScreen(credits);
            }
            else if (menuEntries[3].IsSelected)
            {
                GameManager.gameState = GameState.ExitGame;
            }


        }
        public void Update(GameTime gameTime)
        {



        }


        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {

            // Black copy offset by 2*scale pixels, then orange on top; entries get this too,
            // ignoring their own Color.
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);



        }





        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            Vector2 position;

            // The title is drawn on the top row, and each entry moves down before drawing, so the
            // first entry sits one FONT_SCALE line below the top.
            position = new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top);




            // An empty title is skipped, but the entries still start from the top of the safe
            // area.
            if (title != "")
            {
                // Right-aligns the title, measured at the 2.0 it is drawn at, to the safe area.
                position.X = viewPort.TitleSafeArea.Right - font.MeasureString(title).X * 2.0f;

                DrawStringDouble(spriteBatch, font, title, position, 2.0f);

            }
            // Entries are left-aligned, while the title is right-aligned.
            position.X = viewPort.TitleSafeArea.Left;




            foreach (IMenuEntry menuEntry in menuEntries)
            {
                position.Y += font.LineSpacing * FONT_SCALE;


                DrawStringDouble(spriteBatch, font, menuEntry.Name, position, FONT_SCALE);



            }




        }
        #endregion
    }
}
