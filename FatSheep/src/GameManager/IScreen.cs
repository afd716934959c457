using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace GameManager
{
    public enum ScreenType { SplashScreen, Menu, Submenu }
    public enum TransitionType { Fade, SlideLeft, SlideRight, SlideDown, SlideUp, ShrinkVertical, ShrinkHorizontal, None, FadeInFadeOut = Fade }
    /// <summary>
    /// Lifecycle of a screen: TransitionOn, then Active, then TransitionOff, then Hidden.
    /// </summary>
    public enum ScreenState { TransitionOn, Active, TransitionOff, Hidden }

    /// <summary>
    /// Plain value type: assigning or passing it copies the fields, but rescuedInLevels is an array
    /// reference, so copies share the same per-level counts.
    /// </summary>
    public struct SaveGameData
    {
        public Vector2 playerPosition;
        public int totalSheepRescued;
        public int totalWolves;
        /// <summary>
        /// Sheep rescued per level; null until assigned, so readers must allocate or check it
        /// before indexing.
        /// </summary>
        public int[] rescuedInLevels;

        public bool showWorldIntro;
        public bool showLevelIntro;
        public bool showWolfIntro;
        public bool showBattleIntro;
        public bool showRoadBlockIntro;
        public bool showGrassIntro;
    }

    public interface IScreen
    {
        string Title { get; set; }                                  // Title of the Screen

        List<IMenuEntry> MenuEntries { get; }                       // The Screen's IMenuEntries

        ScreenState ScreenState { get; set; }                       // The Screen's current ScreenState

        TransitionType TransitionType { get; set; }                 // The Screen's TransitionType

        ScreenType ScreenType { get; set; }                         // The Screen's ScreenType

        Color Color { get; set; }                                   // Background color of Screen.

        bool IsPopUp { get; set; }                                  // Boolean state for whether the Screen is a "Popup".

        bool IsSkippable { get; set; }                              // Boolean state for whether or not pressing 'A' while in the Screen skips on to the next one.

        void APress();

        void Initialize();                                         

        void LoadContent(ContentManager content);

        void UnloadContent();   

        /// <summary>
        /// Called when the screen stops being shown.
        /// </summary>
        void OnHide();

        void Update(GameTime gameTime);

        /// <summary>
        /// The viewport and font are passed in on each call rather than held by the screen.
        /// </summary>
        void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font);
    }
}
