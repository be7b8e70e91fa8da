/*
 * Runs the whole game. The constructor asks for a 640x480 full-screen back buffer and registers
 * gamer services. Initialize builds the menu, player, boss, two explosion systems, a collision
 * server and a camera as components, wiring them to shared explosion and sound request lists. Each
 * Update picks the controlling pad, loads the saved high score once a gamer is known, swaps menu
 * and play music, handles Back or Escape, plays queued sounds and enforces the trial limits. When
 * the boss dies or the player runs out of lives, the components are cleared and Initialize runs
 * again, which also starts a save of the high score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace Obmetra
	{
		public class Game1 : Microsoft.Xna.Framework.Game
			{
				GraphicsDeviceManager graphics;
				ContentManager content;
				AudioEngine audioEngine;
				PlayerIndex controllingPlayer;
				WaveBank waveBank;
				SoundBank soundBank;


				/// <summary>
				/// Gamer whose PlayerIndex is used for storage selection and the marketplace; it is
				/// taken from the menu, or from the pad that pressed Back while menuPIN was still
				/// true.
				/// </summary>
				public SignedInGamer controllingGamer;
				/// <summary>
				/// Stays true until the menu reports that its start screen is over; while it is
				/// true, Back on any of the four pads, or Escape, chooses the controlling player.
				/// </summary>
				bool menuPIN = true;
				Matrix SpriteScale;
				Cue currentMusic;

				float screenscale;
				StorageDevice device;
				Color clearColor;
				GamerServicesComponent GamerServices;

				Player player;
				BossOne boss;
				Menu menu;

				bool triedToSave = false;

				/// <summary>
				/// Set when starting the storage selector for loading throws.
				/// </summary>
				public bool glitch = false;
				public bool canPlay = true;
				public bool notTrial = false;
				/// <summary>
				/// Counts Update frames in which the Guide was open after quitting or hitting the
				/// trial limit; the marketplace is offered only while it is 0, and at 2 or more the
				/// game exits once the Guide closes.
				/// </summary>
				int stillTrialCount = 0;


				/// <summary>
				/// False until the load-score selector has been started; once it is true, every
				/// later Initialize call starts a save instead.
				/// </summary>
				bool alreadyInitialized = false;
				ArrayList generalArray = new ArrayList();
				/// <summary>
				/// Cue names queued by the player, boss and collision server; Update plays and
				/// empties the list every frame.
				/// </summary>
				List<String> soundRequestList = new List<String>();

				//music
				bool inGameMusic  = false;
				bool menuMusic = false;

				/// <summary>
				/// Clear-color channels; g and b stay 0, and r steps down by 0.05 per frame once
				/// play starts, so the red fades to black in about 20 frames, then is reset to 1 at
				/// the menu.
				/// </summary>
				float r = 1;
				float g = 0;
				float b = 0;
				/// <summary>
				/// Death count kept here because Initialize replaces the player; it is copied into
				/// each new player every frame, and in trial mode more than 2 deaths stops play.
				/// </summary>
				int diedCount = 0;

				/// <summary>
				/// Set by Back or Escape at the menu; once it is set, Update exits as soon as the
				/// Guide is not showing.
				/// </summary>
				bool endGame = false;
		
				/// <summary>
				/// Best score across rebuilds; it is raised from player.score_n each frame and
				/// handed to every new Menu.
				/// </summary>
				int highScore = 0;
				XmlSerializer serializer;
				public float xbounds = 30;
				public float ybounds = 23;
				int counter = 0;


				/// <summary>
				/// Asks for a 640x480 full-screen buffer, creates a content manager on the game
				/// services, and adds the gamer services component that the Guide and
				/// SignedInGamers calls rely on.
				/// </summary>
				public Game1()
					{
						graphics = new GraphicsDeviceManager(this);

						graphics.PreferredBackBufferWidth = 640;
						graphics.PreferredBackBufferHeight = 480;
						graphics.IsFullScreen = true;
						graphics.ApplyChanges();
						content = new ContentManager(Services);
                        GamerServices = new GamerServicesComponent(this);
                        Components.Add(GamerServices);
						Window.Title = "Radial Gun";

						
					}


				/// <summary>
				/// Callback for the selector started by Initialize on re-runs. It opens the "Radial
				/// Gun" container and writes highScore as XML to RadialGunZZ.xml, and disposing the
				/// container commits the write.
				/// </summary>
				public void SaveScore(IAsyncResult result)
				{
					StorageContainer container = null;
// Get the device selector result.  
					try
					{
						device = Guide.EndShowStorageDeviceSelector(result);

// Set the save data.

						if (device.IsConnected)
						{
							// Open a storage container.
							
							
							container =
								device.OpenContainer("Radial Gun");

							string filename = Path.Combine(container.Path, "RadialGunZZ.xml");

							using(FileStream stream = File.Create(filename))
							{
								// Write the high score.
								if(serializer == null)
									serializer = new XmlSerializer(typeof(int));
								serializer.Serialize(stream, highScore);
								stream.Close();
							}


							// Dispose the container, to commit changes.
							container.Dispose();
						}
					}
					catch(Exception ex)
					{
						if(container!=null)
							container.Dispose();
					}
				}

				/// <summary>
				/// Callback for the selector started in Update. If RadialGunZZ.xml exists, the
				/// stored int becomes highScore and is pushed into the current menu; a missing file
				/// leaves highScore as it was.
				/// </summary>
				public void LoadScore(IAsyncResult result)
				{
					// Declared outside the try so that the catch can dispose a container that was
					// opened before the failure.
					StorageContainer container = null;

					try
					{
// Get the device selector result.  
						device = Guide.EndShowStorageDeviceSelector(result);



// Get the high score.  
						if (device.IsConnected)
						{


							// Open a storage container.
							container = device.OpenContainer("Radial Gun");



							// Check to see whether the save exists.

							string filename = Path.Combine(container.Path, "RadialGunZZ.xml");
							if(!File.Exists(filename))
							{

							}
							else
							{	
								using(FileStream stream = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read))
								{
									// The inner try keeps a failed deserialize from skipping the
									// stream close and the container dispose.
									try
									{
										serializer = new XmlSerializer(typeof(int));
										highScore = (int)serializer.Deserialize(stream);
										menu.highScore = highScore;
									}
									catch(Exception ex)
									{
										
									}
									stream.Close();
								}
							}


							container.Dispose();
						}
					}
					catch(Exception ex)
					{
					
						if(container!=null)
							container.Dispose();
						
					}
				}
				/// <summary>
				/// Fetches a new cue from the sound bank by name and starts it; the returned cue
				/// lets the music be stopped later.
				/// </summary>
				public Cue Play(String Name)
				{
					Cue cue = soundBank.GetCue(Name);
					cue.Play();
					return cue;
				}
				public static void Stop(Cue cue)
				{
					// Immediate stops the cue at once instead of letting it play out its release.
					cue.Stop(AudioStopOptions.Immediate);
				}
				/// <summary>
				/// Releases the banks before the engine they were built on; it is called just
				/// before Exit and before Initialize builds the sound again.
				/// </summary>
				private void disposeOfSound()
				{
					soundBank.Dispose();
					waveBank.Dispose();
					audioEngine.Dispose();
				}
				/// <summary>
				/// The engine must exist before the wave and sound banks, which take it as an
				/// argument.
				/// </summary>
				private void createSound()
				{
					audioEngine = new AudioEngine("Content\\Sound\\radial gun.xgs");
					waveBank = new WaveBank(audioEngine, "Content\\Sound\\Wave Bank.xwb");
					soundBank = new SoundBank(audioEngine, "Content\\Sound\\Sound Bank.xsb");

				}


				/// <summary>
				/// Runs at start-up and again after every Components.Clear() on a boss kill or game
				/// over, so each run builds a fresh set of components.
				/// </summary>
				protected override void Initialize()
					{

      
						// Only true on re-runs, so a save starts each time a stage ends or the
						// player dies, never at first launch, and the last run's sound is released
						// before createSound builds it again.
						if(alreadyInitialized == true)
						{
							disposeOfSound();
							String nameOfCallback = "GetDevice for Player One";
							try
							{
								if(controllingGamer!=null)
								{
									Guide.BeginShowStorageDeviceSelector(controllingGamer.PlayerIndex, SaveScore, nameOfCallback);
								}
							}
							catch(Exception ex)
							{
							
							}
						}
						// Standard alpha blending: the source is weighted by its alpha and the
						// destination by one minus that alpha.
						graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
						graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
						graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
						
						graphics.ApplyChanges();
						createSound();
						
						// CollisionView is never added as a component; only its entity is
						// registered with the collision server.
						CollisionView collBounds = new CollisionView(this,content);
						CollisionServer cS = new CollisionServer(this, content);
						Menu m = new Menu(this, content);
						Player pF = new Player(this,content);
						pF.game = this;
						pF.collisionDetector = cS;
						BossOne bO = new BossOne(this,content);
						Explosions explosions = new Explosions(this,content,0.3f);
						Explosions bossExplosions = new Explosions(this,content,1f);
						bO.graphics = graphics;
						pF.graphics = graphics;
						m.graphics = graphics;
						explosions.graphics = graphics;
						bossExplosions.graphics = graphics;
						bO.pF = pF;

						pF.menu = m;
						bO.menu = m;

						pF.boss = bO;

						// Player and collision hits feed the small explosion system (0.3) and boss
						// events feed the large one (1); each list belongs to one Explosions
						// component.
						pF.explosionList = explosions.explosionRequestList;
						bO.explosionList = bossExplosions.explosionRequestList;
						cS.explosionList = explosions.explosionRequestList;
						cS.bossExplosionList = bossExplosions.explosionRequestList;

						// All three writers share soundRequestList, which Update drains every
						// frame.
						pF.soundList = soundRequestList;
						bO.soundList = soundRequestList;
						cS.soundList = soundRequestList;

						// Passes the kept high score to the new menu, because the previous menu is
						// discarded on rebuild.
						m.highScore = highScore;
						Components.Add(m);
						Components.Add(pF);
						Components.Add(bO);
						Components.Add(explosions);
						Components.Add(bossExplosions);
						


						cS.addEntity(bO.entity);
						cS.addEntity(pF.player);
						cS.addEntity(collBounds.entity);
						cS.bossOne = bO;
						cS.player = pF;

						Components.Add(cS);
						Components.Add(new Camera(this));

						// Keeps references so that Update and Draw reach the current instances.
						player = pF;
						boss = bO;
						menu = m;

						base.Initialize();
					}


				protected override void LoadGraphicsContent(bool loadAllContent)
					{
						if (loadAllContent)
							{
							}
						// Viewport width over height, for example 640/480 = 1.333; SpriteScale
						// scales x and y by this ratio.
						screenscale = (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height;

						SpriteScale = Matrix.CreateScale(screenscale, screenscale, 1);

						// Used by Draw for the wave sprites.
						spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
						bg = content.Load<Texture2D>("Content/Models/BossHealth/HealthMeter");
					}


				protected override void UnloadGraphicsContent(bool unloadAllContent)
					{


						if (unloadAllContent)
							{
								content.Unload();
		
							}
					}


				
				/// <summary>
				/// Runs each frame: player selection, score loading, music, the Back button, queued
				/// sounds, stage changes and trial limits are handled here before base.Update lets
				/// the components run.
				/// </summary>
				protected override void Update(GameTime gameTime)
					{
						//if title is still there, not trial, then back will only way out sign in
						if(menuPIN == false)
							menu.justStart = false;

						GamerServices.Update(gameTime);
						
						// Copied every frame because the player object is replaced on each
						// rebuild.
						player.diedCount = diedCount;
						
						//start of the game
						//this is for when controller 2 chooses the right friend or trial mode
						if((Gamer.SignedInGamers.Count <= 1 || menuPIN==true) && menuPIN == true)
						{
							if(menu.justStart == false)
							{
								controllingPlayer = menu.controllingPlayer;
								player.PIN = menu.controllingPlayer;
								controllingGamer = menu.controllingGamer;
								
								menuPIN = menu.justStart;
							}

						}
						else
						{
							// After selection, keeps the player and the menu on the chosen pad.
							player.PIN = controllingPlayer;
							menu.controllingPlayer = controllingPlayer;
						}

						// Starts loading the saved score as soon as a gamer is known; guests and
						// an open Guide are retried on later frames.
						if(alreadyInitialized == false && controllingGamer!=null)
						{
							String nameOfCallback = "GetDevice for Player One";

							
							if(Guide.IsVisible==false && controllingGamer!=null && controllingGamer.IsGuest == false)
							{
								try
								{	
									Guide.BeginShowStorageDeviceSelector(controllingGamer.PlayerIndex, LoadScore, nameOfCallback);
								}
								catch(Exception ex)
								{
									glitch = true;
								}
								// Set even when the call threw, so the load is never attempted
								// again.
								alreadyInitialized = true;
							}
							else
							{
              
							}

						}

						//music
						if(menu.atMenu == true && menuMusic == false)
						{
						//change to menu music
						
							if(currentMusic!=null)
							{
								Stop(currentMusic);
								currentMusic = null;
							}
							// menuMusic and inGameMusic make each switch happen once per change of
							// menu.atMenu, not every frame.
							currentMusic = Play("SleepTheme");
							menuMusic = true;
							inGameMusic = false;



						}
						else if(menu.atMenu == false && menuMusic == true)
						{
							//change to in game music
							if(currentMusic!=null)
							{
								Stop(currentMusic);
								currentMusic = null;
							}
							currentMusic = Play("DreamTheme");
							menuMusic = false;
							inGameMusic = true;

						}
						clearColor = new Color(r, g, b);


						// Keeps the highest score seen, which later rebuilds save and hand to the
						// menu.
						if(player.score_n > highScore)
						{
							highScore = player.score_n;
						}

				//a lot of conditional checks because the gua doesn't get Guide.BackButton right for some reason
						KeyboardState keys = Keyboard.GetState();
						// After selection, only the controlling pad or Escape counts: at the menu
						// it quits, and in play it sets lives to 0, which the death handling below
						// turns into a rebuild.
						if(menuPIN == false)
						{
							if(GamePad.GetState(controllingPlayer).Buttons.Back == ButtonState.Pressed ||
								keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
							{
							
								if(menu.atMenu == true)
								{
									endGame = true;
								}
								else
								{
									player.lives = 0;
								}
							}
						}
						else
						{
							// Before selection any pad's Back counts, and the first of pads one to
							// four that presses it becomes the controller, with its signed-in
							// gamer, if any, as controllingGamer. Escape always matches this first
							// branch, so it selects pad one.
							if(GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
								keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
							{
								controllingPlayer = PlayerIndex.One;
								foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
								{
									if(signedInGamer.PlayerIndex.Equals(controllingPlayer))
									{
										controllingGamer = signedInGamer;
										menu.controllingGamer = controllingGamer;
										break;
									}
								}
							
								if(menu.atMenu == true)
								{
									endGame = true;
								}
								else
								{
									player.lives = 0;
								}
							}
							else if(GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed ||
								keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
							{
								controllingPlayer = PlayerIndex.Two;
								foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
								{
									if(signedInGamer.PlayerIndex.Equals(controllingPlayer))
									{
										controllingGamer = signedInGamer;
										menu.controllingGamer = controllingGamer;
										break;
									}
								}
							
								if(menu.atMenu == true)
								{
									endGame = true;
								}
								else
								{
									player.lives = 0;
								}
							}
							else if(GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed ||
								keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
							{
								controllingPlayer = PlayerIndex.Three;
								foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
								{
									if(signedInGamer.PlayerIndex.Equals(controllingPlayer))
									{
										controllingGamer = signedInGamer;
										menu.controllingGamer = controllingGamer;
										break;
									}
								}
							
								if(menu.atMenu == true)
								{
									endGame = true;
								}
								else
								{
									player.lives = 0;
								}
							}
							else if(GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed ||
								keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
							{
								controllingPlayer = PlayerIndex.Four;
								foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
								{
									if(signedInGamer.PlayerIndex.Equals(controllingPlayer))
									{
										controllingGamer = signedInGamer;
										menu.controllingGamer = controllingGamer;
										break;
									}
								}
							
								if(menu.atMenu == true)
								{
									endGame = true;
								}
								else
								{
									player.lives = 0;
								}
							}
						}

	
						if(endGame)
						{
							// The marketplace is offered only before any Guide frame has been
							// counted, and only to a gamer in trial mode who is signed in to Live.
							if(stillTrialCount < 1 && Guide.IsTrialMode && controllingGamer!=null && controllingGamer.IsSignedInToLive==true)
							{	
								try
								{
								
	
									Guide.ShowMarketplace(controllingGamer.PlayerIndex);
							
								}
								catch(Exception ex)
								{
									
								 
								}

							}

							// While the Guide is open the exit waits; each such frame raises
							// stillTrialCount.
							if(Guide.IsVisible)
							{
								stillTrialCount++;
							}
							else
							{
							
								disposeOfSound();
								Exit();
							}
						}
					
						// During play r goes 1, 0.95, 0.9 and so on until it is no longer above 0,
						// about 20 frames; only then is menu.gameStart set, which Draw waits for.
						if(!menu.atMenu)
						{
							if(r > 0)
							{
								r-= .05f;
							}
							else
								menu.gameStart = true;
						}
						else
						{
							r=1;
						}


						
						// Iterates backwards so that RemoveAt does not shift items not yet
						// visited; all queued cues start in the same frame.
						for(int i = soundRequestList.Count -1; i >=0;i--)
						{
							Play(soundRequestList[i]);
							soundRequestList.RemoveAt(i);
							
						}



						// Boss death is checked before player death, and both count down their
						// deadCount one frame at a time before anything is rebuilt.
						if(boss.State.Equals("dead") || player.lives <=0)
						{
							if(boss.State.Equals("dead"))
							{   //change to menu music before going to next stage
								if(boss.levelNumber > boss.maxLevel)
								{
									if(currentMusic!=null)
									{
										Stop(currentMusic);
										currentMusic = null;
									}
								}
								// When the countdown is over, the music stops and all components
								// are cleared and rebuilt through Initialize, which also starts a
								// score save.
								if(boss.deadCount <=0)
								{
									//change to menu music before going to next stage
									if(currentMusic!=null)
									{
										Stop(currentMusic);
										currentMusic = null;
									}
									Components.Clear();
									Initialize();
								}
								else
									boss.deadCount--;
							}
							else
							{
								// The music stops on the first frame of the death; diedCount rises
								// only once, when deadCount runs out and the rebuild happens.
								if(player.lives <=0)
								{
									
									//change to menu music if going back to menu
									if(currentMusic!=null)
									{
										Stop(currentMusic);
										currentMusic = null;
									}
									
									if(player.deadCount <=0)
									{
										diedCount++;
										Components.Clear();
										Initialize();
									}
									else
										player.deadCount--;
								}
							}
						}
						if(Guide.IsTrialMode)
						{
							
							// Trial play ends at boss level 6 or on the third death; after that,
							// canPlay is false for the boss, the player and the menu.
							if(boss.levelNumber >= 6 || diedCount >2)
							{
								
								canPlay = false;
								boss.canPlay = canPlay;
								player.canPlay = canPlay;
								menu.canPlay = canPlay;
								// Frames with the Guide open are counted, and once the count
								// reaches 2 the game exits on the next frame the Guide is closed.
								if(Guide.IsVisible)
								{
									stillTrialCount++;
								}
								else
								{
									//if they havent bought the game by now, just exit the game
									if(stillTrialCount >=2)
									{
										disposeOfSound();
										Exit();
									}
									else
									{
										try
										{
											// Opens the marketplace only on the first pass, before
											// any Guide frame has been counted.
											if(stillTrialCount < 1 && controllingGamer.IsSignedInToLive == true)
												Guide.ShowMarketplace(controllingGamer.PlayerIndex);
											
										}
										catch(Exception ex)
										{
									
										}


										try
										{
											// When the gamer is not on Live and trialCountDown is
											// above 0, stillTrialCount jumps to 2 so the game
											// exits on the next frame; otherwise trialCountDown is
											// decremented. The catch makes the same choice without
											// the Live test.
											if(controllingGamer.IsSignedInToLive == true || player.trialCountDown <=0)
											{
												player.trialCountDown-=1;
											}
											else
											{
												stillTrialCount = 2;
											}
										}
										catch(Exception ex)
										{
									
											if(player.trialCountDown <=0)
											{
												player.trialCountDown-=1;
											}
											else
											{
												
												
												stillTrialCount = 2;
											}
										}
									}
								}

							}
							else
							{
								canPlay = true;
								boss.canPlay = canPlay;
								player.canPlay = canPlay;
								menu.canPlay = canPlay;
							}

						}
						else
						{
							// Full version: notTrial is set and play is always allowed.
							notTrial = true;
							canPlay = true;
							boss.canPlay = canPlay;
							player.canPlay = canPlay;
							menu.canPlay = canPlay;
						}

						//for title screen rendering
						if(menu.noPlay > 0)
						{
							// While menu.noPlay is above 0, canPlay follows the Guide, false while
							// it is open and true otherwise, which overrides the trial result
							// above for this frame.
							if(Guide.IsVisible)
							{
								canPlay = false;
								boss.canPlay = canPlay;
								player.canPlay = canPlay;
								menu.canPlay = canPlay;
							}
							else
							{
								canPlay = true;
								boss.canPlay = canPlay;
								player.canPlay = canPlay;
								menu.canPlay = canPlay;
							}
						}



						
						// Runs the components after all the flags above are set for this frame.
						base.Update(gameTime);
					}

				// The sprite batch used for drawing sprites.
				SpriteBatch spriteBatch;
				Texture2D bg;
				/// <summary>
				/// Clears to clearColor. Once play has started, a new wave is added every 39
				/// frames, up to 5 at a time, and each wave's current texture is drawn centered and
				/// tinted by its color.
				/// </summary>
				protected override void Draw(GameTime gameTime)
					{
						graphics.GraphicsDevice.Clear(clearColor);


						//render lines coming from center of screen to boss


						if(boss.menu.atMenu == false && boss.menu.gameStart == true)
						{
							// SaveState restores device state after End, so the components drawn
							// afterward keep their own render state.
							spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.Immediate, SaveStateMode.SaveState);	
							// The timer is set to 38 and decremented once per frame down to 0, so
							// a new wave starts every 39 frames; a dead boss freezes the timer.
							if(boss.waveTimer<=0 && !boss.State.Equals("dead"))
							{
								boss.waveTimer = 38;
								// With 5 waves already present this wave is skipped, but the timer
								// still resets.
								if(boss.listList.Count < 5)
								{
						        
									boss.listList.Add(boss.blue.createNewTList());


									// The new wave takes the boss's current color string, read
									// below as "r", "g", or anything else for blue.
									boss.listList[boss.listList.Count-1].color = boss.color;
								}
							}
							else
							{
								if(!boss.State.Equals("dead"))
									boss.waveTimer--;
							}


						// Backwards, so that removing a finished wave skips nothing.
						for(int i = boss.listList.Count -1; i >=0;i--)
						{
							
							Texture2DList wave = boss.listList[i];
							
							
							// A wave is removed when textureNumber equals its texture count, and
							// tList is indexed only in the other branch, so it is never read past
							// its end.
							if(wave.textureNumber == wave.tList.Count)
							{
								boss.listList.RemoveAt(i);
							}
							else
							{
								// With the + 0 offsets, x = xbounds/(2*xbounds)*width = width/2
								// and y = height - height/2, the window center; at 640x480 that
								// gives 320,240.
								float x = (boss.xbounds+ 0)/(boss.xbounds * 2) * Window.ClientBounds.Width;
								float y = Window.ClientBounds.Height - ((boss.ybounds + 0)/(boss.ybounds*2)*Window.ClientBounds.Height);
						        
								// Only heights 480, 720 and 1080 draw. At 480 the scale is width
								// over texture width plus 0.1, so the wave spans the screen; the
								// others draw at a fixed 320,240 with scale width/700 + 0.1 (1280
								// gives 1.93) or width/1000 (1920 gives 1.92).
								if(Window.ClientBounds.Height == 480)
								{
									if(wave.color.Equals("r"))
									{
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(x,y),null,
                                                 new Color(255,0,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,((float)Window.ClientBounds.Width/(float)wave.tList[wave.textureNumber].Width + .1f),SpriteEffects.None,0);
									}
									else if(wave.color.Equals("g"))
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(x,y),null,
                                                 new Color(0,255,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,((float)Window.ClientBounds.Width/(float)wave.tList[wave.textureNumber].Width +.1f),SpriteEffects.None,0);
									else
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(x,y),null,
                                                 new Color(0,0,255,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,((float)Window.ClientBounds.Width/(float)wave.tList[wave.textureNumber].Width +.1f),SpriteEffects.None,0);
							
								}
								else if(Window.ClientBounds.Height == 720)
								{

									if(wave.color.Equals("r"))
									{
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(255,0,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/700f + .1f),SpriteEffects.None,0);
									}
									else if(wave.color.Equals("g"))
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(0,255,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/700f + .1f),SpriteEffects.None,0);
									else
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(0,0,255,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/700f + .1f),SpriteEffects.None,0);
									
								}
								else if(Window.ClientBounds.Height == 1080)
								{
						        
									if(wave.color.Equals("r"))
									{
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(255,0,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/1000f),SpriteEffects.None,0);
									}
									else if(wave.color.Equals("g"))
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(0,255,0,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/1000f),SpriteEffects.None,0);
									else
										spriteBatch.Draw(wave.tList[wave.textureNumber],
										                 new Vector2(320,240),null,
                                                 new Color(0,0,255,128),0f,new Vector2(wave.tList[wave.textureNumber].Width/2,wave.tList[wave.textureNumber].Height/2)
                                                 ,(Window.ClientBounds.Width/1000f),SpriteEffects.None,0);
									
								}
						        
								// Called once for each wave drawn this frame.
								wave.countDown();
							}
							
							
						}

							spriteBatch.End();
						}
						
						
						base.Draw(gameTime);
					}
			}
	}
