/*
 * Title screen that draws a logo stretched over most of the safe area, with a shadowed Press Start
 * prompt below it. LoadContent loads the logo, creates an empty entry list and calls Initialize.
 * Initialize starts the transition, starts the bgSoft2 background track through GameManager and
 * zeroes the alpha of the colour used for the title. An optional title set through Title is drawn
 * at the prompt's position, and any added entries are stacked beneath it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace GameManager
{
    class StartScreen : IScreen
    {
        string title = "";
        ScreenType screenType = ScreenType.Menu;
        Color color = Color.Orange;
        bool isPopUp = false;
        List<IMenuEntry> menuEntries = null;
        ScreenState screenState = ScreenState.Hidden;
        TransitionType transitionType;
        bool isSkippable = false;
        Texture2D logo;
        Rectangle logoRec;
        bool logoRecSet;
        private const float FONT_SCALE = 1.8f;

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
            get { return screenState; }
            set { screenState = value; }
        }

        public TransitionType TransitionType
        {
            get { return transitionType; }
            set { transitionType = value; }
        }

        public ScreenType ScreenType
        {
            get { return screenType; }
            set { screenType = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool IsPopUp
        {
            get { return isPopUp; }
            set { isPopUp = value; }
        }

        public bool IsSkippable
        {
            get { return isSkippable; }
            set { isSkippable = value; }
        }

        public void LoadContent(ContentManager content)
        {
            logo = content.Load<Texture2D>("Textures/sheepLogo");
            menuEntries = new List<IMenuEntry>();
            logoRecSet = false;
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
            // The title colour starts with zero alpha, and nothing in this class raises it again.
            color.A = 0;
        }

        public void OnHide()
        {
        }

        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Creates the double drop shadow
        /// </summary>
        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {
            sb.DrawString(f, str, new Vector2(pos.X + (scale * 2), pos.Y + (scale * 2)), Color.Black, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            sb.DrawString(f, str, pos, Color.Orange, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }
        

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // These are one percent of the safe area's width and height. The logo rectangle uses
            // only these sizes, not the safe area's offset: a 1280 x 720 safe area gives (256, 72,
            // 1024, 432).
            float x = viewPort.TitleSafeArea.Width / 100.0f;
            float y = viewPort.TitleSafeArea.Height / 100.0f;

            spriteBatch.Draw(logo, new Rectangle((int)(x * 20), (int)(y * 10), (int)(x * 80), (int)(y * 60)), Color.White);

            // The full unscaled width is subtracted because the prompt is drawn at scale 2, so it
            // spans from Center.X - width to Center.X + width and ends up centred. Its top sits at
            // 75% of the safe height, which is 540 for a 720 px area.
            float promptWidth = font.MeasureString("Press Start").X;
            Vector2 promptPosition = new Vector2(viewPort.TitleSafeArea.Center.X - promptWidth, y * 75);

            DrawStringDouble(spriteBatch, font, "Press Start", promptPosition, 2.0f);


            // The title shares the prompt's position at scale 1.5, so it overlaps the prompt
            // instead of sitting above it.
            if (title != "")
            {
                spriteBatch.DrawString(font, title, promptPosition, color, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0f);
            }
            
            // Entries stack downward from the prompt in steps of LineSpacing * 1.8; the list is
            // empty after LoadContent.
            foreach (IMenuEntry entry in menuEntries)
            {    
                promptPosition.Y += font.LineSpacing * FONT_SCALE;

                spriteBatch.DrawString(font, entry.Name, promptPosition, entry.Color, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
            }
        }

    }
}
