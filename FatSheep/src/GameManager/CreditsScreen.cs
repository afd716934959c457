/*
 * A credits page that fits the IScreen contract. LoadContent builds a list holding a single
 * ToMainMenu entry, then calls Initialize, which zeroes the alpha and sets TransitionOn.
 * DrawScreen draws a title against the right edge of the title-safe area, then centred credit
 * lines that start at 30% of the viewport height and stack by scaled line spacing, then the
 * entries from the top-left of the safe area. OnHide reads whether entry 0 is selected to decide
 * whether to push a new MainMenu. Update and APress are empty, so changes to screenState, color
 * and selection come from outside these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    /// <summary>
    /// Full-screen credits page. Its single entry returns to the main menu.
    /// </summary>
    class CreditsScreen : IScreen
    {
        /// <summary>
        /// This is null until LoadContent runs. UnloadContent, OnHide and DrawScreen all
        /// dereference it, so LoadContent must be called first.
        /// </summary>
        private List<IMenuEntry> menuEntries;
        private string title = "Credits";
        private ScreenState screenState;
        private TransitionType transitionType;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Black;
        private bool isPopUp;
        private bool isSkippable;
        /// <summary>
        /// This scales both the glyph size and the line advance in DrawScreen. With a LineSpacing
        /// of 20, for example, each credit line moves down 36px.
        /// </summary>
        private const float FONT_SCALE = 1.8f; //scaled for XBOX360

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public List<IMenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public ScreenState ScreenState
        {
            set { screenState = value; }
            get { return screenState; }
        }

        public TransitionType TransitionType
        {
            set { transitionType = value; }
            get { return transitionType; }
        }

        public ScreenType ScreenType
        {
            set { screenType = value; }
            get { return screenType; }
        }

        public Color Color
        {
            set { color = value; }
            get { return color; }
        }

        public bool IsPopUp
        {
            set { isPopUp = value; }
            get { return isPopUp; }
        }

        public bool IsSkippable
        {
            set { isSkippable = value; }
            get { return isSkippable; }
        }

        public CreditsScreen() 
        {
        }

        public void LoadContent(ContentManager content)
        {
            // A new list is made on each load, so loading again replaces the entries rather than
            // adding to them.
            menuEntries = new List<IMenuEntry>();

            // ToMainMenu's default name is used, and OnHide reads it as index 0.
            IMenuEntry entry = new ToMainMenu();
            menuEntries.Add(entry);

            // Initialize runs after the entry exists, so the screen is complete before its state
            // is set to TransitionOn.
            Initialize();
        }

        public void UnloadContent()
        {
            // This empties the list but keeps it. OnHide indexes entry 0, so it has to run before
            // this clears the list.
            menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {
        }

        public void Initialize()
        {
            // Alpha starts at 0, so the screen begins fully transparent.
            color.A = 0;
            screenState = ScreenState.TransitionOn;
        }

        public void OnHide()
        {
            // The main menu is pushed only when the entry was selected. Otherwise hiding adds no
            // screen.
            if (menuEntries[0].IsSelected)
            {
                IScreen pop = new MainMenu();
                GameManager.AddScreen(pop);
                GameManager.gameState = GameState.MainMenu;
            }
        }

        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// This subtracts half the scaled width from the rectangle's centre. A string measuring 200
        /// at scale 1.8 is 360 wide, so with the centre at 640 the result is 640 - 180 = 460.
        /// </summary>
        public float getCenterXTextPos(String str, SpriteFont font, float scale, Rectangle rec)
        {
            float f = font.MeasureString(str).X * .5f * scale;
            return rec.Center.X - f;
        }

        /// <summary>
        /// The shadow is offset by twice the scale, so at 1.8 it sits 3.6px right and down. It is
        /// drawn black first so the orange text lands on top. The origin is Vector2.Zero, so pos is
        /// the top-left of the text.
        /// </summary>
        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, String str, Vector2 pos, float scale)
        {
            //Draw shadow first
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // The Y stays at the top of the safe area for the title. Only X is moved to
            // right-align it.
            Vector2 origin = new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top);

            // The title is right-aligned, measured at the 2.0 it is drawn at.
            if (title != "")
            {
                // For example, a title measuring 100 is 200 wide at scale 2. With the safe-area
                // right edge at 1216, it starts at X 1016.
                origin.X = viewPort.TitleSafeArea.Right - font.MeasureString(title).X * 2.0f;
                DrawStringDouble(spriteBatch, font, title, origin, 2.0f);
            }

            origin.X = viewPort.TitleSafeArea.Left;
            // This uses the full viewport height, not the title-safe height.
            float percentHeight = viewPort.Height / 100f;

            //Add credits
            origin.X = getCenterXTextPos("Design, Programming, Art, and Audio", font, FONT_SCALE, viewPort.TitleSafeArea);
            // Credits start at 30% of the viewport height, which is 216px at 720p.
            origin.Y = percentHeight * 30;
            DrawStringDouble(spriteBatch, font, "Design, Programming, Art, and Audio", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("By Jordan Avery", font, FONT_SCALE, viewPort.TitleSafeArea);
            // Each line advances one scaled LineSpacing. The double advances before the quote and
            // before the closing lines leave one blank scaled line between groups.
            origin.Y += font.LineSpacing * FONT_SCALE;
            DrawStringDouble(spriteBatch, font, "By Jordan Avery", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("'All we like sheep have gone astray;", font, FONT_SCALE, viewPort.TitleSafeArea);
            // The doubled step opens a blank line above the quotation.
            origin.Y += font.LineSpacing * FONT_SCALE * 2;
            DrawStringDouble(spriteBatch, font, "'All we like sheep have gone astray;", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("we have turned every one to his own way;", font, FONT_SCALE, viewPort.TitleSafeArea);
            origin.Y += font.LineSpacing * FONT_SCALE;
            DrawStringDouble(spriteBatch, font, "we have turned every one to his own way;", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("and the LORD hath laid on him the", font, FONT_SCALE, viewPort.TitleSafeArea);
            origin.Y += font.LineSpacing * FONT_SCALE;
            DrawStringDouble(spriteBatch, font, "and the LORD hath laid on him the", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("iniquity of us all.' - Isaiah 53:6", font, FONT_SCALE, viewPort.TitleSafeArea);
            origin.Y += font.LineSpacing * FONT_SCALE;
            DrawStringDouble(spriteBatch, font, "iniquity of us all.' - Isaiah 53:6", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("Thanks for playing!", font, FONT_SCALE, viewPort.TitleSafeArea);
            // This is the same doubled step, separating the quotation from the closing lines.
            origin.Y += font.LineSpacing * FONT_SCALE * 2;
            DrawStringDouble(spriteBatch, font, "Thanks for playing!", origin, FONT_SCALE);

            origin.X = getCenterXTextPos("Fat Sheep, 2011", font, FONT_SCALE, viewPort.TitleSafeArea);
            origin.Y += font.LineSpacing * FONT_SCALE;
            DrawStringDouble(spriteBatch, font, "Fat Sheep, 2011", origin, FONT_SCALE);

            // Entries are drawn from the top-left of the safe area, apart from the centered
            // credits text.
            origin = new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top);

            // Y advances before each draw, so the first entry sits one scaled line below the top
            // of the safe area. Entry names are always drawn in orange with a shadow, and
            // entry.Color is not used.
            foreach (IMenuEntry entry in menuEntries)
            {
                origin.Y += font.LineSpacing * FONT_SCALE;
                DrawStringDouble(spriteBatch, font, entry.Name, origin, FONT_SCALE);
            }
        }
    }
}
