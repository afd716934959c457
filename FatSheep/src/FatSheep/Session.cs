/*
 * Runs one play session of the game, switching between a world map and a single loaded level
 * through the inLevel flag, and owning the player, HUD, music changes and the drifting cloud
 * shadows. HandleInput, Update and Draw are its per-frame entry points: HandleInput reads the
 * gamepad, moves the player against the active tile map and decides when to enter a level, end it
 * or open a road block, while Draw renders with a camera offset that follows the player.
 * EnterLevel stores the player's map position and loads the level, EndLevel adds the result
 * screen, and LeaveLevel adds the rescued sheep to the total, restores the map position and then
 * either adds the game complete screen or autosaves. The popup flags, wolfIndex, roadBlockIndex
 * and showLevelPrompt are shared state written in one method and read in another.
 */
namespace FatSheep
{
    #region Using Statements

    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;
    using FatSheepXboxGameLibrary;
    using GameManager;
    #endregion

    //This class will hold the main game loop for a single game session
    public class Session
    {
        //Members for the current game session including:
        //Level Objects
        private World world;
        /// <summary>
        /// Null while on the world map; EnterLevel loads a level only when this is null, and
        /// LeaveLevel sets it back to null.
        /// </summary>
        private Level level;

        //Player Object
        private Player player;

        //Heads-up Display
        private Hud hud;

        //Main info for the session
        private Viewport viewport;
        /// <summary>
        /// Every method picks level or world from this flag, so it has to stay true only while
        /// level is loaded, because the in-level paths use level without a null check.
        /// </summary>
        private bool inLevel;       //<-toggle to determine what level we are in

        //Access to GameManager Functions
        private ContentManager content;

        //Pin Location
        private Vector2 pinPosition;

        //Position we are saving from world
        private Vector2 playerMapPosition;

        //Black overlay for fade in and out of levels
        Texture2D blackOverlay;

        //for prompts telling the player that enter has an event attached
        private bool showLevelPrompt;

        //sound played while the player waves
        private Cue waveCue;
        
        /// <summary>
        /// Set when the pause menu opens and cleared once A is seen released, so the press that
        /// closes the pause screen does not start a wave.
        /// </summary>
        bool wasJustPaused = false;

        //for level and world intro popups
        bool showWorldIntro = false;
        /// <summary>
        /// Like showWorldIntro, each of these flags means the popup has already been shown: it
        /// starts false, turns true as the popup screen is added, and is saved and restored so each
        /// intro appears once per save.
        /// </summary>
        bool showLevelIntro = false;
        bool showWolfIntro = false;
        bool showBattleIntro = false;
        bool showRoadBlockIntro = false;
        bool showGrassIntro = false;
        /// <summary>
        /// Index of the wolf on the player's world tile, or -1; HandleInput sets it on each
        /// world-map frame and Draw reads it to pick the prompt text.
        /// </summary>
        int wolfIndex = -1;
        /// <summary>
        /// Road block the player is standing at, or -1; written by HandleInput, read by Draw, and
        /// reset to -1 on level markers and empty tiles.
        /// </summary>
        int roadBlockIndex = -1;
        //for the moving clouds;
        Texture2D[] clouds;
        /// <summary>
        /// Cycles 0, 1, 2; Draw adds 3 on the world map, so levels use the first three cloud
        /// textures and the world map the last three.
        /// </summary>
        int cloud;
        /// <summary>
        /// Pixels per second that the shadows drift left; at 60 frames a second that is 0.35 pixels
        /// a frame.
        /// </summary>
        float CLOUD_SPEED = 21f;
        /// <summary>
        /// Where the leading cloud texture is drawn, sized to the whole active map in pixels; the
        /// trailing texture is drawn against its right edge.
        /// </summary>
        Rectangle cloudRec;
        /// <summary>
        /// Float position kept apart from cloudRec so sub-pixel drift builds up; the rectangle only
        /// takes its truncated X.
        /// </summary>
        Vector2 cloudPos = Vector2.Zero;

        //a simple constructor for the session that sets it up with all the 
        //needed data
        public Session(Viewport GameViewport, ContentManager contentManager)
        {
            // LoadContent has to run before LoadWorld, since LoadWorld spawns the player and fills
            // the HUD that LoadContent creates.
            viewport = GameViewport;
            content = contentManager;
            LoadContent();
            LoadWorld(1);
        }

        //same session but with a savegame
        public Session(Viewport GameViewport, ContentManager contentManager, SaveGameData saveData)
        {
            // Same order as the new-game constructor; the save data then overrides the spawn
            // point, the sheep totals and the popup flags.
            viewport = GameViewport;
            content = contentManager;
            LoadContent();
            LoadWorld(1, saveData);
        }

        //a function to handle loading the game sesion
        private void LoadContent()
        {
            // Clearing both leaves the session with no map until LoadWorld runs.
            level = null;
            world = null;

            //set up the black overlay
            blackOverlay = content.Load<Texture2D>("Textures/black");

            //set up the player
            player = new Player();
            player.Load(content);

            //set up our HUD
            hud = new Hud(content, viewport);
            hud.fontSize = 2f;
            hud.buttonSize = 1f;

            //toggles for popups
            showWorldIntro = false;
            showLevelIntro = false;
            showWolfIntro = false;
            showBattleIntro = false;
            showRoadBlockIntro = false;
            showGrassIntro = false;

            //functions and bools for waving mechanics
            waveCue = GameManager.soundBank.GetCue("twinkle2");
            wasJustPaused = false;
            
            //load our clouds;
            clouds = new Texture2D[6];
            // The first three textures are used inside levels and the last three on the world map,
            // matching the shift of 3 in Draw.
            clouds[0] = content.Load<Texture2D>("Textures/cloudShadowBig");
            clouds[1] = content.Load<Texture2D>("Textures/cloudShadowBig1");
            clouds[2] = content.Load<Texture2D>("Textures/cloudShadowBig2");
            clouds[3] = content.Load<Texture2D>("Textures/cloudShadow0");
            clouds[4] = content.Load<Texture2D>("Textures/cloudShadow1");
            clouds[5] = content.Load<Texture2D>("Textures/cloudShadow2");
            // Clouds start at texture 0 with the left edge of the viewport; Update rebuilds
            // cloudRec on every frame.
            cloud = 0;
            cloudRec = viewport.Bounds;
            cloudPos = Vector2.Zero;
        }

        //load the world, or the overlay
        public void LoadWorld(int number)
        {
            // The asset name is the prefix plus the number, so LoadWorld(1) loads "world1";
            // world.Load then loads the world's own content. PlayerSpawn is in tiles and is turned
            // into pixels below: spawn (3, 4) on 64 by 64 tiles gives (192, 256).
            world = content.Load<World>("world" + number);
            world.Load(content);

            //spawn the player
            player.Spawn(new Vector2(world.PlayerSpawn.X * world.TileSize.X,
                                     world.PlayerSpawn.Y * world.TileSize.Y));   
            
            //set up the level HUD
            hud.SetWorldData(0, world.Wolves.Count, player.Position);

            //set up some player things
            player.Scale = .75f;

            // World map music; EnterLevel swaps it for level or battle music and LeaveLevel
            // switches back to it.
            GameManager.PlayBG("bgSoft2");
        }

        /// <summary>
        /// Save-game variant: the same loading as LoadWorld(int), but the player spawns at the
        /// stored pixel position instead of the spawn tile, and the counts and flags come from the
        /// save.
        /// </summary>
        public void LoadWorld(int number, SaveGameData saveData){
            world = content.Load<World>("world" + number);
            world.Load(content);

            //spawn the player
            player.Spawn(saveData.playerPosition);
            
            //set up the level HUD
            hud.SetWorldData(saveData.totalSheepRescued, world.Wolves.Count, saveData.playerPosition);

            //set up some player things
            player.Scale = .75f;

            GameManager.PlayBG("bgSoft2");

            //have the level put the sheep in it's right spot
            for(int i = 0; i < saveData.rescuedInLevels.Length; i++){
                // Index i of rescuedInLevels is taken as level number i, the same index LeaveLevel
                // passes as level.Number when it records a level.
                world.SetRescuedNumAtLevel(i, saveData.rescuedInLevels[i]);
            }
            // The HUD was already given totalSheepRescued above, so the player's total and the HUD
            // start from the same value.
            player.totalSheep = saveData.totalSheepRescued;

            //restore popups seen
            showWorldIntro = saveData.showWorldIntro;
            // Because these are already-seen flags, a save made after an intro appeared keeps it
            // from showing again.
            showWolfIntro = saveData.showWolfIntro;
            showRoadBlockIntro = saveData.showRoadBlockIntro;
            showLevelIntro = saveData.showLevelIntro;
            showGrassIntro = saveData.showGrassIntro;
            showBattleIntro = saveData.showBattleIntro;
        }

        //load just the level
        public void LoadLevel(int number)
        {
            //set up the level
            level = content.Load<Level>("Levels/" + number);
            // Levels are loaded from the Levels folder by number, so wolf battles load numbers
            // from 1000 up; the level gets the shared sound bank for its own cues.
            level.Load(content, GameManager.soundBank);
            
            //spawn the player
            player.Spawn(new Vector2(level.PlayerSpawn.X * level.TileSize.X,
                                     level.PlayerSpawn.Y * level.TileSize.Y));
        }

        //a function to handle setting the level data up once the player enteres from 
        //the overlay.
        public void EnterLevel(int number)
        {
            // In trial mode, level numbers 12 through 999 return here and nothing changes, while
            // numbers 11 or lower and wolf battles from 1000 up still open. Example:
            // EnterLevel(12) returns at once, EnterLevel(1003) continues.
            if(Guide.IsTrialMode && (number > 11 && number < 1000)) return;
            //Save our place where we entered the line
            playerMapPosition = player.Position;
            
            //set up the player
            player.Scale = 1f;

            //set up the level
            if (level == null)
            {
                // playerMapPosition is saved before this because LoadLevel respawns the player at
                // the level's spawn tile and overwrites Position.
                LoadLevel(number);
            }
            
            //set that we are in the level
            inLevel = true;
            
            //save the pin position
            pinPosition = new Vector2(level.PinPoint.X * level.TileSize.X,
                                      level.PinPoint.Y * level.TileSize.Y);
            
            //reset the player
            player.Idle();

            //set up the level HUD
            hud.SetLevelData(level.GetSheepInPin(), level.SheepLocations.Length, level.wolves.Count);
            // The pin point was turned from tiles into pixels above so HandleInput can measure the
            // player's pixel distance to it against PinRadius.
            hud.worldMode = false;

            // Cleared so a world-map prompt does not carry over into the first frame inside the
            // level.
            showLevelPrompt = false;

            //set the level up for Battle if it's a wolf battle;
            if (level.IsBattleLevel) {
                //load bg music for level;
                GameManager.PlayBG("bgWolf");
            }
            //load bg music for world;
            else
                GameManager.PlayBG("bgWorld");
        }

        //a function to return us from the level to the world map prep;
        public void LeaveLevel()
        {
            //switch to world music
            GameManager.PlayBG("bgSoft2");

            //update the sheep for everyone
            if (level.IsBattleLevel)
            {                
                // Battle levels credit every sheep still alive and record nothing per level;
                // ordinary levels credit only the sheep in the pin and store that count for the
                // level number, which the autosave below writes out.
                player.totalSheep += level.GetSheepAlive();    
            }
            else
            {
                player.totalSheep += level.GetSheepInPin();
                world.SetRescuedNumAtLevel(level.Number, level.GetSheepInPin());
            }
            //set up the player properly (for now)
            player.Position = playerMapPosition;
            // Puts the player back at the map position saved by EnterLevel at world-map scale; the
            // staff picked up inside the level does not carry over.
            player.hasStaff = false;
            player.Scale = .75f;

            //release the level
            inLevel = false;
            // This has to come after the sheep are counted above, since those reads go through
            // level.
            level = null;

            //reset the player
            player.Idle();

            //set up the level HUD
            hud.worldMode = true;
            // Refreshed after Position was restored, so the HUD gets the map position and the new
            // total.
            hud.SetWorldData(player.totalSheep, world.Wolves.Count, player.Position);

            //have to check to see if you won the game
            if (world.AllLevelsComplete())
            {
                // When every level is complete the game complete screen is added and no autosave
                // is made.
                GameCompleteScreen bye = new GameCompleteScreen(world.GetLevelsComplete(), player.totalSheep);
                GameManager.AddScreen(bye);
            }
            else //autosave
            {
                //set up the save data struct
                SaveGameData saveData;
                // SaveGameData is a struct filled field by field without new, so C# needs every
                // field assigned before it is passed on; a field added to the struct needs a line
                // here as well.
                saveData.playerPosition = playerMapPosition;
                saveData.totalSheepRescued = player.totalSheep;
                saveData.rescuedInLevels = world.GetRescuedInLevels();
                saveData.totalWolves = world.Wolves.Count;

                saveData.showBattleIntro = showBattleIntro;
                saveData.showGrassIntro = showGrassIntro;
                saveData.showLevelIntro = showLevelIntro;
                saveData.showRoadBlockIntro = showRoadBlockIntro;
                saveData.showWolfIntro = showWolfIntro;
                saveData.showWorldIntro = showWorldIntro;
                
                // Saves for the controller index held in GameManager.pIndex.
                GameManager.storage.SaveGame(saveData, GameManager.pIndex);
            }
        }

        //a function to end a level;
        public void EndLevel()
        {
            //play ending sounds;
            //decide what to do based on the results;
            if(level.GetSheepAlive() < 1){//the level died;
                // A new cue is fetched for each result sound. With no live sheep the losing sound
                // plays; otherwise a sheep in the pin or any battle plays the winning sound, and
                // an ordinary level with live sheep but none in the pin plays nothing.
                Cue lose = GameManager.soundBank.GetCue("falling");
                lose.Play();
            }
            else if (level.GetSheepInPin() > 0 || level.IsBattleLevel) {
                Cue win = GameManager.soundBank.GetCue("shine");
                win.Play();
            }
            //display the level end screen;
            LevelEndScreen end;
            // Battles report sheep alive and other levels sheep in the pin, out of the level's
            // total; player.totalSheep does not yet include this level, since only LeaveLevel adds
            // it.
            if (level.IsBattleLevel)
            {
                end = new LevelEndScreen(level.GetSheepAlive(), level.SheepLocations.Length, player.totalSheep, level.Name);
            }
            else
            {
                end = new LevelEndScreen(level.GetSheepInPin(), level.SheepLocations.Length, player.totalSheep, level.Name);
            }
            GameManager.AddScreen(end);
        }

        //converts a position into the tile it lies on
        public Point VecToTilePos(Vector2 objPos)
        {
            // Divides by the tile size of whichever map is active and truncates toward zero: (250,
            // 130) on 64 by 64 tiles gives (3, 2).
            if (inLevel)
            {
                return new Point((int)(objPos.X / level.TileSize.X), (int)(objPos.Y / level.TileSize.Y));
            }
            else
            {
                return new Point((int)(objPos.X / world.TileSize.X), (int)(objPos.Y / world.TileSize.Y));
            }
        }

        //function to update all the objects on the screen;
        public void Update(GameTime gameTime)
        {
            // Scaled by elapsed time so the drift speed does not depend on frame rate.
            cloudPos.X -= CLOUD_SPEED * (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            if (inLevel)
            {
                // Width and height cover the whole level in pixels, so one cloud texture stretches
                // across the map.
                cloudRec = new Rectangle((int)cloudPos.X, 0, 
                    level.MapSize.X * level.TileSize.X, level.MapSize.Y * level.TileSize.Y);
                level.Update(gameTime);
            }
            else
            {                
                cloudRec = new Rectangle((int)cloudPos.X, 0, 
                    world.MapSize.X * world.TileSize.X, world.MapSize.Y * world.TileSize.Y);
                world.Update(gameTime);
            }
            // Once the leading texture has scrolled fully off the left edge, the trailing one
            // takes its place: cloud goes 0, 1, 2 and back to 0, and the position restarts at
            // zero, about where the trailing texture had reached.
            if(cloudRec.Right < viewport.Bounds.Left){
                cloud = cloud < 2 ? cloud + 1 : 0;
                cloudRec.Location = new Point(viewport.Bounds.Left, 0);
                cloudPos = Vector2.Zero;
            }

            player.Update(gameTime);

            // PlayerAttack runs once per swing, because dealtDamage is set before the call and the
            // later frames of the same swing skip it.
            if (player.isDealingDamage && !player.dealtDamage)
            {
                player.dealtDamage = true;
                level.PlayerAttack(player.Position, player.direction);
            }
        }

        //function to handle all the game input (which sucks)
        public void HandleInput(GamePadState gamePadState, GamePadState previousGamePadState)
        {
            //after a pause, wait for the A button to be released before waving again
            if (wasJustPaused && gamePadState.IsButtonUp(Buttons.A))        
            {
                wasJustPaused = false;
            }
            

            // Opens the pause menu while Start is down in both this and the previous state;
            // wasJustPaused then keeps A from waving until it is released.
            if (gamePadState.IsButtonDown(Buttons.Start) && previousGamePadState.IsButtonDown(Buttons.Start))
            {
                PauseMenu playPause = new PauseMenu(world.GetLevelsComplete(), player.totalSheep);
                GameManager.AddScreen(playPause);
                wasJustPaused = true;
            }

            //reset current player's action
            if (!player.isBusy)
            {
                // The action resets to Idle each frame unless the player is busy; the movement
                // calls below may set it again, and the check at the end idles the player when
                // none did.
                player.CurrentAction = CharacterAction.Idle;
            }

            //level controls
            if (inLevel)
            {
                //set up our HUD
                if (level.IsBattleLevel)
                {
                    // The HUD shows live sheep in battles and sheep in the pin otherwise, together
                    // with the wolves not yet hit.
                    hud.SetLevelData(level.GetSheepAlive(),
                                     level.SheepLocations.Length, level.wolves.Count - level.GetWolvesHit());
                }
                else
                {
                    hud.SetLevelData(level.GetSheepInPin(),
                                     level.SheepLocations.Length, level.wolves.Count - level.GetWolvesHit());
                }

                //Set up the referance vector for leaving a level
                Point playerTilePosition = new Point((int)player.Position.X / level.TileSize.X,
                                                    (int)player.Position.Y / level.TileSize.Y);

                //For seeing if the player got the staff
                if(!player.hasStaff && level.IsStaffLocation(playerTilePosition)){
                    // The tile position above casts to int first and then divides as integers, so
                    // (130.7, 70) on 64 by 64 tiles is (2, 1); the staff is picked up by standing
                    // on a staff tile and is kept until LeaveLevel clears it.
                    player.hasStaff = true;
                }

                //map controls
                if (gamePadState.IsButtonDown(Buttons.A) && !wasJustPaused)
                {
                    // An XACT cue can be played only once, so a new one is fetched only after the
                    // last has finished, and holding A keeps one sound running instead of
                    // restarting it each frame.
                    if (!waveCue.IsPlaying)
                    {
                        waveCue = GameManager.soundBank.GetCue("twinkle2");
                        waveCue.Play();
                    }
                    // Waving and calling sheep repeat on every frame A is held, using the player's
                    // call radius around the player's position.
                    player.Wave();
                    level.CallSheep(player.Position, player.CallRadius);
                }                    
                else if (player.hasStaff && gamePadState.IsButtonDown(Buttons.B) && previousGamePadState.IsButtonDown(Buttons.B)){
                    // Swinging needs the staff and a B held over two states, and it can only
                    // happen when A is not held, since waving is checked first.
                    player.Swing();
                }

                if ((gamePadState.DPad.Left == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.X < -0.4f))
                {
                    // The facing changes even when the move is blocked.
                    player.direction = Direction.Left;

                    // The player moves freely when the tile to the left is clear; when it is not,
                    // they still step left while more than 30 pixels into the current tile.
                    // Example with 100-pixel tiles: X of 145 moves on, X of 125 stops.
                    if (level.IsClear(new Point(playerTilePosition.X - 1, playerTilePosition.Y), Direction.Left))
                    {
                        player.MoveLeft();
                    }
                    else
                    {
                        //save the player from showing up the wrong side
                        if (player.Position.X % level.TileSize.X > 30)
                            player.MoveLeft();
                    }
                }
                else if ((gamePadState.DPad.Right == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.X > 0.4f))
                {
                    player.direction = Direction.Right;
                    // Mirror of the left case with a limit of 70: blocked on the right, the player
                    // still moves while X mod the tile width is below 70.
                    if (level.IsClear(new Point(playerTilePosition.X + 1, playerTilePosition.Y), Direction.Right))
                    {
                        player.MoveRight();
                    }
                    else if (player.Position.X % level.TileSize.X < 70)
                    {
                        player.MoveRight();
                    }
                }

                if ((gamePadState.DPad.Up == ButtonState.Pressed ||
                     gamePadState.ThumbSticks.Left.Y > 0.4f))
                {
                    // Vertical moves use the same clear-tile test, with the in-tile limits 30 for
                    // up and 70 for down.
                    if (level.IsClear(new Point(playerTilePosition.X, playerTilePosition.Y - 1), Direction.Up))
                    {
                        // While carrying, the diagonal tile on the facing side must also be clear;
                        // only a Left or Right facing allows the move, and any other facing leaves
                        // the player where they are.
                        if(player.CurrentAction == CharacterAction.Carry)
                        {
                            if(player.direction == Direction.Left && level.IsClear(new Point(playerTilePosition.X-1, playerTilePosition.Y-1), Direction.Up))
                            {
                                player.MoveUp();
                            }
                            else if (player.direction == Direction.Right && level.IsClear(new Point(playerTilePosition.X+1, playerTilePosition.Y-1), Direction.Up))
                            {
                                player.MoveUp();
                            }
                        }
                        else
                        {
                            player.MoveUp();
                        }
                    }
                    else
                    {
                        if (player.Position.Y % level.TileSize.Y > 30)
                            player.MoveUp();
                    }                        

                    // The facing becomes the back variant of the current side. A diagonal press
                    // gives LeftBack or RightBack, because the horizontal block above set Left or
                    // Right this frame; a plain up press gives Up once the facing is no longer
                    // Left or Right.
                    if (player.direction == Direction.Left)
                        player.direction = Direction.LeftBack;
                    else if (player.direction == Direction.Right)
                        player.direction = Direction.RightBack;
                    else
                        player.direction = Direction.Up;
                }
                else if ((gamePadState.DPad.Down == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.Y < -0.4f))
                {
                    if (level.IsClear(new Point(playerTilePosition.X, playerTilePosition.Y + 1), Direction.Down))
                    {
                        if(player.CurrentAction == CharacterAction.Carry)
                        {
                            if(player.direction == Direction.Left && level.IsClear(new Point(playerTilePosition.X-1, playerTilePosition.Y+1), Direction.Down))
                            {
                                player.MoveDown();
                            }
                            else if (player.direction == Direction.Right && level.IsClear(new Point(playerTilePosition.X+1, playerTilePosition.Y+1), Direction.Down))
                            {
                                player.MoveDown();
                            }
                        }
                        else
                        {
                            player.MoveDown();
                        }                        
                    }
                    else
                    {
                        if (player.Position.Y % level.TileSize.Y < 70)
                            player.MoveDown();
                    }

                    // Same rule as up, with the forward variants for down.
                    if (player.direction == Direction.Left)
                        player.direction = Direction.LeftForward;
                    else if (player.direction == Direction.Right)
                        player.direction = Direction.RightForward;
                    else
                        player.direction = Direction.Down;
                }

                //see if we reached the exit point
                if ((player.Position - pinPosition).Length() < level.PinRadius)
                {
                    // Within PinRadius pixels of the pin the leave prompt shows, and a new press
                    // of X, down now and up in the previous state, ends the level.
                    showLevelPrompt = true;
                    if (gamePadState.IsButtonDown(Buttons.X) && !previousGamePadState.IsButtonDown(Buttons.X))
                    {
                        EndLevel();
                    }
                }
                else
                {
                    showLevelPrompt = false;
                }

                //see if the level is done;
                if (level.IsComplete())
                {
                    // A won battle removes the wolf from the world map at the tile saved on entry,
                    // because the player's position here is the one inside the level.
                    if (level.IsBattleLevel && level.GetSheepAlive() > 0)
                    {
                        world.KillWolfAt(new Point((int)playerMapPosition.X / world.TileSize.X,
                                                   (int)playerMapPosition.Y / world.TileSize.Y));
                    }
                    EndLevel();
                }
            }
            else //world controls
            {
                //set up the referance vector for entering a level
                Point playerTilePosition = new Point((int)player.Position.X / world.TileSize.X,
                                                    (int)player.Position.Y / world.TileSize.Y);

                //player controls
                if((gamePadState.DPad.Left == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.X < -0.4f))
                {
                    // World-map movement uses the same tile tests as inside levels but other
                    // limits, 10 and 40 sideways and 6 and 30 up and down, and it never changes
                    // the player's facing.
                    if (world.IsClear(new Point(playerTilePosition.X - 1, playerTilePosition.Y), Direction.Left))
                    {
                        player.MoveLeft();
                    }
                    else
                    {
                        //save the player from showing up the wrong side
                        if (player.Position.X % world.TileSize.X > 10)
                            player.MoveLeft();
                    }
                }
                else if(gamePadState.DPad.Right == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.X > 0.4f)
                {
                    if (world.IsClear(new Point(playerTilePosition.X + 1, playerTilePosition.Y), Direction.Right))
                    {
                        player.MoveRight();
                    }
                    else if (player.Position.X % world.TileSize.X < 40)
                    {
                        player.MoveRight();
                    }
                }

                if (gamePadState.DPad.Up == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.Y > 0.4f)
                {
                    if (world.IsClear(new Point(playerTilePosition.X, playerTilePosition.Y - 1), Direction.Up))
                    {
                        if(player.CurrentAction == CharacterAction.Carry)
                        {
                            if(player.direction == Direction.Left && world.IsClear(new Point(playerTilePosition.X-1, playerTilePosition.Y-1), Direction.Up))
                            {
                                player.MoveUp();
                            }
                            else if (player.direction == Direction.Right && world.IsClear(new Point(playerTilePosition.X+1, playerTilePosition.Y-1), Direction.Up))
                            {
                                player.MoveUp();
                            }
                        }
                        else
                        {
                            player.MoveUp();
                        }
                        
                    }
                    else
                    {
                        if (player.Position.Y % world.TileSize.Y > 6)
                            player.MoveUp();
                    }
                }
                else if (gamePadState.DPad.Down == ButtonState.Pressed ||
                         gamePadState.ThumbSticks.Left.Y < -0.4f)
                {
                    if (world.IsClear(new Point(playerTilePosition.X, playerTilePosition.Y + 1), Direction.Down))
                    {
                        if(player.CurrentAction == CharacterAction.Carry)
                        {
                            if(player.direction == Direction.Left && world.IsClear(new Point(playerTilePosition.X-1, playerTilePosition.Y+1), Direction.Down))
                            {
                                player.MoveDown();
                            }
                            else if (player.direction == Direction.Right && world.IsClear(new Point(playerTilePosition.X+1, playerTilePosition.Y+1), Direction.Down))
                            {
                                player.MoveDown();
                            }
                        }
                        else
                        {
                            player.MoveDown();
                        }
                    }
                    else
                    {
                        if (player.Position.Y % world.TileSize.Y < 30)
                            player.MoveDown();
                    }
                }

                //see if we're entering into one of the levels
                wolfIndex = world.GetWolfAt(playerTilePosition);
                // Tiles are checked in order: a wolf, then a level marker, then a road block, and
                // otherwise the prompt is cleared. A wolf shows its intro once, then X enters
                // battle level 1000 plus the wolf's index, so wolf 2 loads "Levels/1002".
                if (wolfIndex > -1)
                {
                    if (!showWolfIntro)
                    {
                        showWolfIntro = true;
                        WolfIntroPopUp wolfPop = new WolfIntroPopUp();
                        GameManager.AddScreen(wolfPop);
                    }
                    showLevelPrompt = true;

                    if (gamePadState.IsButtonDown(Buttons.X) && !previousGamePadState.IsButtonDown(Buttons.X))
                    {
                        EnterLevel(1000 + wolfIndex);
                    }
                }
                else if (world.GetTileTypeAt(playerTilePosition) == TileType.LevelMarker)
                {
                    showLevelPrompt = true;
                    // Cleared so Draw does not show road block text while the player stands on a
                    // level marker.
                    roadBlockIndex = -1;

                    if (gamePadState.IsButtonDown(Buttons.X) && !previousGamePadState.IsButtonDown(Buttons.X))
                    {
                        // The level number comes from the marker tile; EnterLevel may still refuse
                        // it in trial mode.
                        EnterLevel(world.GetLevelAt(playerTilePosition));
                    }
                }
                else if(world.GetMovingIntoRoadBlock()){ //NOT what the bool is named, it actually checks to see if the player is on a road block for right now;
                    if (!showRoadBlockIntro)
                    {
                        showRoadBlockIntro = true;
                        RoadBlockIntroPopUp roadblockPop = new RoadBlockIntroPopUp();
                        GameManager.AddScreen(roadblockPop);
                    }
                    roadBlockIndex = world.GetRoadBlockInPath();
                    if (roadBlockIndex > -1)
                    {                       
                        // In trial mode road blocks 5 and 6 never open; X opens the marketplace
                        // for the player's controller instead.
                        if (Guide.IsTrialMode && (roadBlockIndex == 6 || roadBlockIndex == 5))
                        {
                            if (gamePadState.IsButtonDown(Buttons.X) &&
                                !previousGamePadState.IsButtonDown(Buttons.X))
                            {
                                Guide.ShowMarketplace(GameManager.pIndex);
                            }
                        }
                        else if (world.GetRoadBlockLevelReq(roadBlockIndex) <= world.GetLevelsComplete() &&
                               world.GetRoadBlockSheepReq(roadBlockIndex) <= player.totalSheep)
                        {
                            // A road block opens once both its required count of completed levels
                            // and its required sheep total are met, checked on each frame the
                            // player stands there. Example: needing 3 levels and 40 sheep, it
                            // opens with 3 and 40, not with 3 and 39.
                            Cue doOpeningCue = GameManager.soundBank.GetCue("open");
                            doOpeningCue.Play();
                            world.KillRoadBlockAt(roadBlockIndex);
                        }
                        // The prompt shows for every road block found, opened or not; Draw chooses
                        // the text.
                        showLevelPrompt = true;
                    }
                    
                }
                else
                {
                    showLevelPrompt = false;
                    roadBlockIndex = -1;
                }
            }
            

            //if they let go of the buttons we idle them again;
            if (player.CurrentAction == CharacterAction.Idle && !player.isBusy)
            {
                // Idle is reapplied only when no input set another action this frame and the
                // player is not busy.
                player.Idle();
            }
        }

        //function to draw the session to the screen;
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, SpriteFont font)
        {
            //set up some temp starting offsets
            float offSetX = 0, offSetY = 0;
            
            //set up the positions of the clouds;
            int cloud1, cloud2;
            // cloud2 is the next texture in the 0, 1, 2 cycle, drawn just right of cloud1 so the
            // scroll leaves no gap.
            cloud1 = cloud;

            if (cloud < 2)
                cloud2 = cloud + 1;
            else
                cloud2 = 0;

            
            //level draw
            if (inLevel)
            {
                //first, we set up the offsets
                float limitX = level.MapSize.X * level.TileSize.X - viewport.Width / 2f,
                    limitY = level.MapSize.Y * level.TileSize.Y - viewport.Height / 2f;

                // Offsets start at zero, keeping the map's left and top edges on screen; past half
                // a viewport the player is centred, and within half a viewport of the far edge the
                // map's far edge is pinned to the screen edge. Example with a 1280-wide viewport
                // and a 3200-pixel map: limitX is 2560, X of 1000 gives -360, and X of 3000 gives
                // -1920, which puts the map's right edge at 1280.
                if (player.Position.X >
                    level.MapSize.X * level.TileSize.X - viewport.Width / 2f)
                    offSetX = -limitX + viewport.Width / 2f;

                else if (player.Position.X > viewport.Width / 2f)
                    offSetX = -player.Position.X + viewport.Width / 2f;

                if (player.Position.Y >
                    level.MapSize.Y * level.TileSize.Y - viewport.Height / 2f)
                    offSetY = -limitY + viewport.Height / 2f;

                else if (player.Position.Y > viewport.Height / 2f)
                    offSetY = -player.Position.Y + viewport.Height / 2f;

                //create the transformation matrix
                Matrix transformation = Matrix.CreateTranslation(offSetX, offSetY, 0);
                // The player, clouds and prompts drawn before End share this batch, so they move
                // with the camera offset.
                spriteBatch.Begin(SpriteSortMode.BackToFront,
                                    BlendState.AlphaBlend,
                                    SamplerState.LinearClamp,
                                    DepthStencilState.None,
                                    RasterizerState.CullCounterClockwise, null, transformation);

                //then, the map
                level.Draw(spriteBatch, gameTime);

                //have we seen the level intro
                if (!showLevelIntro && !level.IsBattleLevel)
                {
                    // Popups are checked while drawing, at most one per frame through the else-if
                    // chain: the level intro for an ordinary level, the battle intro for a battle,
                    // and the grass intro for level number 5 only after the level intro has been
                    // seen.
                    showLevelIntro = true;
                    LevelIntroPopUp levelPop = new LevelIntroPopUp();
                    GameManager.AddScreen(levelPop);
                }
                else if (!showBattleIntro && level.IsBattleLevel)
                {
                    showBattleIntro = true;
                    BattleIntroPopUp battlePop = new BattleIntroPopUp();
                    GameManager.AddScreen(battlePop);
                }
                else if(!showGrassIntro && level.Number == 5)
                {
                    showGrassIntro = true;
                    GrassIntroPopUp grassPop = new GrassIntroPopUp();
                    GameManager.AddScreen(grassPop);
                }
                
            }
            //world draw
            else
            {
                //first, we set up the offsets
                float limitX = world.MapSize.X * world.TileSize.X - viewport.Width / 2f,
                    limitY = world.MapSize.Y * world.TileSize.Y - viewport.Height / 2f;

                // Same camera rules, measured against the world map size.
                if (player.Position.X >
                    world.MapSize.X * world.TileSize.X - viewport.Width / 2f)
                    offSetX = -limitX + viewport.Width / 2f;

                else if (player.Position.X > viewport.Width / 2f)
                    offSetX = -player.Position.X + viewport.Width / 2f;

                if (player.Position.Y >
                    world.MapSize.Y * world.TileSize.Y - viewport.Height / 2f)
                    offSetY = -limitY + viewport.Height / 2f;

                else if (player.Position.Y > viewport.Height / 2f)
                    offSetY = -player.Position.Y + viewport.Height / 2f;

                //create the transformation matrix
                Matrix transformation = Matrix.CreateTranslation(offSetX, offSetY, 0);
                spriteBatch.Begin(SpriteSortMode.BackToFront,
                                    BlendState.AlphaBlend,
                                    SamplerState.LinearClamp,
                                    DepthStencilState.None,
                                    RasterizerState.CullCounterClockwise, null, transformation);

                //then, the map
                world.Draw(spriteBatch, gameTime);

                // The world map uses textures 3 to 5: with cloud at 2, cloud1 becomes 5 and cloud2
                // becomes 3.
                cloud1 += 3;
                cloud2 += 3;
            }
            player.Draw(spriteBatch, gameTime);

            // Both cloud textures are tinted white at 0.8 alpha, so the map shows through them.
            spriteBatch.Draw(clouds[cloud1], cloudRec, new Color(1f, 1f, 1f, 0.8f));
            spriteBatch.Draw(clouds[cloud2], new Rectangle(cloudRec.Right, 0, cloudRec.Width, cloudRec.Height), new Color(1f, 1f, 1f, 0.8f));

                //prompts
            if (showLevelPrompt)
            {
                //different message for leaving the level
                if (inLevel)
                {
                    // Prompt text follows the same order as HandleInput: leaving inside a level, a
                    // wolf, a road block, then a level marker. For a road block the unmet
                    // requirement decides the text, the level count first, and trial blocks 5 and
                    // 6 get the unlock text.
                    hud.DrawPrompt(spriteBatch, font, "Leave Level", player.Position, 'X');
                }
                else if(wolfIndex > -1)
                {
                    hud.DrawPrompt(spriteBatch, font, "Wolf Battle", player.Position, 'X');
                }
                else if (roadBlockIndex > -1)
                {
                    if (Guide.IsTrialMode && (roadBlockIndex == 6 || roadBlockIndex == 5))
                    {
                        hud.DrawPrompt(spriteBatch, font, "Unlock full game to pass.", player.Position, 'X');
                    }
                    else if (world.GetRoadBlockLevelReq(roadBlockIndex) > world.GetLevelsComplete())
                    {
                        // These two requirement prompts pass 'n' rather than 'X' as the button
                        // character.
                        hud.DrawPrompt(spriteBatch, font, "Clear " + world.GetRoadBlockLevelReq(roadBlockIndex) + " Levels to Pass", player.Position, 'n');
                    }
                    else
                    {
                        hud.DrawPrompt(spriteBatch, font, "Rescue " + world.GetRoadBlockSheepReq(roadBlockIndex) + " Sheep to Pass", player.Position, 'n');
                    }

                }                    
                else
                {
                    hud.DrawPrompt(spriteBatch, font, "Sheep Rescue", player.Position, 'X');
                }            
            }
            
            // Ends the camera batch; the HUD then gets its own batch with no transform, so it
            // stays fixed on screen.
            spriteBatch.End();
            
            //HUD
            spriteBatch.Begin();
            
            hud.DrawTotals(spriteBatch, font, false);           
            
            spriteBatch.End();

            //have we seen the world intro
            if(!showWorldIntro){
                // Checked after both batches end, so the first Draw of a session adds the world
                // intro screen unless a save marked it as seen.
                showWorldIntro = true;
                WorldIntroPopUp worldPop = new WorldIntroPopUp();
                GameManager.AddScreen(worldPop);
            }
        }
    }  
}
