/*
 * Runs the match-setup screen. Player 1, and in multiplayer a second pad, each load their
 * signed-in gamer's avatar with Y or pick a random one with X, and outside trial mode player 1
 * sets the round count from 1 to 9. Inicializar sets the players and clears the choices before the
 * screen is used, and Reset disposes the avatar renderers. Each UpdatePantalla walks a loaded
 * avatar in from the side, turns it, marks it loaded and recomputes partidaConfigurada;
 * DrawPantalla draws the avatars in 3D between two sprite passes, with doors, random cards or
 * notices in empty slots. A button press counts only when the current pad state is down and the
 * stored previous state was up.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimation;
using AvatarBaseball;
#endregion

namespace AvatarBaseballJuego
{
    /// <summary>
    /// Screen where the players choose their avatars and the number of rounds.
    /// </summary>
    public class InicializarPartida : Pantalla
    {
        /// <summary>
        /// Indices into graficosCPU for the single-player CPU opponent's frames: looking right,
        /// looking left and eyes closed.
        /// </summary>
        public static int CPUMiraDerecha = 0;
        public static int CPUMiraIzquierda = 1;
        public static int CPUOjosCerrados = 2;

        /// <summary>
        /// Chosen at random each time msParpadeo passes 6000, and picks which of the two CPU
        /// looking frames is drawn.
        /// </summary>
        private bool mirarDerecha;
        private Texture2D[] graficosCPU;
        /// <summary>
        /// Milliseconds since the CPU's last look change; above 5700 the eyes-closed frame is
        /// drawn, so the CPU blinks for roughly the last 300 ms of each 6000 ms cycle.
        /// </summary>
        private int msParpadeo;
        private SoundEffect sonido;
        private Texture2D vestuario;
        private Texture2D puertaIzquierda;
        private Texture2D puertaDerecha;
        private Texture2D botonBack;
        private Texture2D botonPlay;
        private Texture2D botonesSinglePlayer;
        private Texture2D botonesMultiPlayer;
        private Texture2D randomDerecha;
        private Texture2D randomIzquierda;
        private Texture2D cartelDerecha;
        private Texture2D cartelIzquierda;
        private Texture2D[] numerosRonda;
        private Texture2D numerosFlechas;
        private Texture2D noDisponibleEnDemo;
        /// <summary>
        /// One walk animation shared by both avatars; each uses its bone transforms while still
        /// moving to its spot.
        /// </summary>
        private CustomAvatarAnimationPlayer animacionAndar;

        /// <summary>
        /// Controller of player 1, set by Inicializar; only this pad changes rounds, and it is
        /// skipped when looking for player 2.
        /// </summary>
        public PlayerIndex indiceJugador1;
        /// <summary>
        /// Pad state of player 1 from the previous update, compared with the current state so a
        /// held button acts once.
        /// </summary>
        private GamePadState padJugador1;

        private AvatarDescription avatarDescription1;
        private AvatarRenderer avatarRenderer1;
        private AvatarAnimation avatarAnimation1;
        /// <summary>
        /// Starts at x = 3 and slides to x = 1.35; the rotation below is in degrees about Y.
        /// </summary>
        private Vector3 avatarPosicion1;
        private float avatarRotacion1;

        public bool juegoMultiplayer;
        /// <summary>
        /// Pad of the second player, taken from whichever other pad last pressed Y or X.
        /// </summary>
        public PlayerIndex indiceJugador2;
        private AvatarDescription avatarDescription2;
        private AvatarRenderer avatarRenderer2;
        private AvatarAnimation avatarAnimation2;
        private Vector3 avatarPosicion2;
        private float avatarRotacion2;

        /// <summary>
        /// Number of rounds, kept from 1 to 9 by UpdatePantalla and drawn as numerosRonda[rondas -
        /// 1].
        /// </summary>
        public int rondas;

        /// <summary>
        /// Ready flag for player 1, rebuilt every update from the loaded and random flags.
        /// </summary>
        bool jugador1OK;
        bool jugador1Random;
        /// <summary>
        /// When true, a notice is drawn over player 1's door because no signed-in gamer or no valid
        /// avatar was found.
        /// </summary>
        bool cartelJ1;
        /// <summary>
        /// Set only once the avatar has walked in and finished turning, not when loading starts.
        /// </summary>
        public bool jugador1AvatarCargado;

        bool jugador2OK;
        bool jugador2Random;
        bool cartelJ2;
        public bool jugador2AvatarCargado;

        /// <summary>
        /// True once player 1 is ready and, in multiplayer, player 2 as well; the Play button is
        /// drawn only then.
        /// </summary>
        public bool partidaConfigurada;



        /// <summary>
        /// Constructor.
        /// </summary>
        public InicializarPartida(Texture2D fondo, Texture2D[] cpu, Texture2D randomD, Texture2D randomI, Texture2D[] numeros, Texture2D demo,Texture2D numerosSelector,
                                  Texture2D _vestuario, Texture2D puertaI, Texture2D puertaD, Texture2D cartelD, Texture2D cartelI,Texture2D botoA, Texture2D botoB, Texture2D botonesSingle, Texture2D botonesMulti, CustomAvatarAnimationPlayer andar, SoundEffect sound)
            : base(fondo, true, true)
        {
            graficosCPU = cpu;
            noDisponibleEnDemo = demo;
            numerosFlechas = numerosSelector;
            numerosRonda = numeros;
            animacionAndar = andar;
            vestuario = _vestuario;
            puertaDerecha = puertaD;
            puertaIzquierda = puertaI;
            botonBack = botoB;
            botonPlay = botoA;
            botonesSinglePlayer = botonesSingle;
            botonesMultiPlayer = botonesMulti;
            randomDerecha = randomD;
            randomIzquierda = randomI;
            cartelDerecha = cartelD;
            cartelIzquierda = cartelI;

            sonido = sound;

            // DrawPantalla draws fondo itself before ending the sprite batch, so the background
            // sits behind the 3D avatars.
            drawFondo = false;
        }

        /// <summary>
        /// Drops the previous avatar data, puts player 1 back at the start point x = 3, then takes
        /// the avatar of the gamer signed in on indiceJugador1. With no gamer or an invalid avatar,
        /// the renderer stays null and cartelJ1 shows the notice instead.
        /// </summary>
        private void CargarAvatarJ1()
        {
            avatarDescription1 = null;
            avatarRenderer1 = null;
            avatarAnimation1 = null;
            avatarPosicion1 = new Vector3(3f, 0, 0);
            //signedInGamer es el jugador
            SignedInGamer signedInGamer = Gamer.SignedInGamers[indiceJugador1];
            //avatarDescrion estilo gamer
            if (signedInGamer != null)
            {
                avatarDescription1 = signedInGamer.Avatar;
                if (avatarDescription1.IsValid)
                {
                    // Update and Draw use this renderer only once IsLoaded is true, so the walk-in
                    // begins after loading.
                    avatarRenderer1 = new AvatarRenderer(avatarDescription1, true);
                    // Celebrate plays once the avatar stands at its spot; while walking, only its
                    // facial expression is used.
                    avatarAnimation1 = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                    cartelJ1 = false;
                }
                else
                    cartelJ1 = true;
            }
            else
                cartelJ1 = true;
        }

        /// <summary>
        /// Mirror of CargarAvatarJ1 for player 2, starting at x = -3 and reading the pad in
        /// indiceJugador2, which the caller sets first.
        /// </summary>
        private void CargarAvatarJ2()
        {
            avatarDescription2 = null;
            avatarRenderer2 = null;
            avatarAnimation2 = null;
            avatarPosicion2 = new Vector3(-3f, 0, 0);
            SignedInGamer signedInGamer = Gamer.SignedInGamers[indiceJugador2];
            if (signedInGamer != null)
            {
                avatarDescription2 = signedInGamer.Avatar;
                if (avatarDescription2.IsValid)
                {
                    avatarRenderer2 = new AvatarRenderer(avatarDescription2, true);
                    avatarAnimation2 = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
                    cartelJ2 = false;
                }
                else
                    cartelJ2 = true;
            }
            else
                cartelJ2 = true;
        }

        /// <summary>
        /// Prepares a new setup before the screen is shown: one round, the given player 1 pad and
        /// mode, and every choice flag cleared. The pad state is stored now so a button still held
        /// from the previous screen is not taken as a new press.
        /// </summary>
        public void Inicializar(bool multiplayer, PlayerIndex indice1)
        {
            rondas = 1;
            indiceJugador1 = indice1;
            padJugador1 = GamePad.GetState(indiceJugador1);
            juegoMultiplayer = multiplayer;
            partidaConfigurada = false;

            jugador1OK = false;
            jugador1Random = false;
            cartelJ1 = false;
            jugador1AvatarCargado = false;

            jugador2OK = false;
            jugador2Random = false;
            cartelJ2 = false;
            jugador2AvatarCargado = false;
        }


        #region idem a resto pantallas

        /// <summary>
        /// Disposes both avatar renderers, returns the avatars to their start poses and sets the
        /// blink timer to zero; the choice flags are cleared by Inicializar instead.
        /// </summary>
        public override void Reset()
        {
            msParpadeo = 0;

            avatarPosicion1 = new Vector3(3f, 0, 0);
            avatarRotacion1 = 0;
            avatarDescription1 = null;
            if (avatarRenderer1 != null)
                avatarRenderer1.Dispose();
            avatarRenderer1 = null;
            avatarAnimation1 = null;

            avatarPosicion2 = new Vector3(-3f, 0, 0);
            avatarRotacion2 = 0;
            avatarDescription2 = null;
            if (avatarRenderer2 != null)
                avatarRenderer2.Dispose();
            avatarRenderer2 = null;
            avatarAnimation2 = null;

            partidaConfigurada = false;

            ResetPantalla();
        }


        public override void PulsarBoton()
        {
            // Plays at full volume with no pitch shift or pan.
            sonido.Play(1f, 0f, 0f);
            PasarPantalla();
        }


        /// <summary>
        /// Draws the setup screen.
        /// </summary>
        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            // Number relativo a la posicion (0,0,0) del Avatar
            Matrix world = Matrix.Identity;

            // Create a view matrix.
            Matrix view = Matrix.CreateLookAt(new Vector3(0, 1, -5), new Vector3(0, 1, 1), Vector3.Up);

            // Create a projection matrix.
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), 16.0f / 9.0f, 1.0f, 10000.0f);

            // The batch arrives already begun; the background is drawn first and the batch ended
            // so the 3D avatars render over it.
            spriteBatch.Draw(fondo, Vector2.Zero, Color.White);
            spriteBatch.End();

            //hay avatar?
            if (avatarRenderer1 != null && avatarRenderer1.IsLoaded)
            {
                // Rotates about Y by the angle in degrees, then moves the avatar to its current
                // position.
                avatarRenderer1.World = world * Matrix.CreateRotationY(MathHelper.ToRadians(avatarRotacion1)) * Matrix.CreateTranslation(avatarPosicion1);
                avatarRenderer1.Projection = projection;
                avatarRenderer1.View = view;
                // Update clamps the position to exactly 1.35 on arrival, so this exact comparison
                // switches from the walk bones to the celebrate bones on the frame the avatar
                // stops.
                if (avatarPosicion1.X != 1.35f)
                    avatarRenderer1.Draw(animacionAndar.BoneTransforms, avatarAnimation1.Expression);
                else
                    avatarRenderer1.Draw(avatarAnimation1.BoneTransforms, avatarAnimation1.Expression);
            }

            if (avatarRenderer2 != null && avatarRenderer2.IsLoaded)
            {
                avatarRenderer2.World = world * Matrix.CreateRotationY(MathHelper.ToRadians(avatarRotacion2)) * Matrix.CreateTranslation(avatarPosicion2);
                avatarRenderer2.Projection = projection;
                avatarRenderer2.View = view;
                // Same switch for player 2, whose spot is -1.35.
                if (avatarPosicion2.X != -1.35f)
                    avatarRenderer2.Draw(animacionAndar.BoneTransforms, avatarAnimation2.Expression);
                else
                    avatarRenderer2.Draw(avatarAnimation2.BoneTransforms, avatarAnimation2.Expression);
            }
            // A new sprite pass draws the locker-room frame and the overlays on top of the
            // avatars.
            spriteBatch.Begin();
            spriteBatch.Draw(vestuario, Vector2.Zero, Color.White);

            // An empty slot shows the random card if X was chosen, otherwise the door with the
            // optional notice.
            if (avatarRenderer1 == null)
            {
                if (jugador1Random)
                {
                    spriteBatch.Draw(randomIzquierda, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(puertaIzquierda, Vector2.Zero, Color.White);
                    if (cartelJ1)
                        spriteBatch.Draw(cartelIzquierda, Vector2.Zero, Color.White);
                }
            }

            if (avatarRenderer2 == null)
            {
                // The right-hand slot is drawn only in multiplayer.
                if (juegoMultiplayer)
                {
                    if (jugador2Random)
                    {
                        spriteBatch.Draw(randomDerecha, Vector2.Zero, Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(puertaDerecha, Vector2.Zero, Color.White);
                        if (cartelJ2)
                            spriteBatch.Draw(cartelDerecha, Vector2.Zero, Color.White);
                    }
                }
            }

            //imagenes botonesPlay
            spriteBatch.Draw(botonBack, new Vector2(128, 648-botonBack.Height), new Color(Color.White, Transparencia));
            if (juegoMultiplayer)
                spriteBatch.Draw(botonesMultiPlayer, Vector2.Zero, Color.White);
            else
                spriteBatch.Draw(botonesSinglePlayer, Vector2.Zero, Color.White);
            // Play sits at the bottom-right corner of a 1152 by 648 area, offset by the texture
            // size.
            if (partidaConfigurada)
                spriteBatch.Draw(botonPlay, new Vector2(1152 - botonPlay.Width, 648 - botonPlay.Height), new Color(Color.White, Transparencia));

            //texto "x ronda"
            spriteBatch.Draw(numerosRonda[rondas - 1], Vector2.Zero, Color.White);

            //cambiar num rondas dos flechitas abajo
            if (!Guide.IsTrialMode)
                spriteBatch.Draw(numerosFlechas, Vector2.Zero, Color.White);
            else
                spriteBatch.Draw(noDisponibleEnDemo, Vector2.Zero, Color.White);


            // The CPU opponent is shown only in single player.
            if (!juegoMultiplayer)
            {
                if (msParpadeo > 5700)
                    spriteBatch.Draw(graficosCPU[CPUOjosCerrados], Vector2.Zero, Color.White);
                else
                {
                    if (mirarDerecha)
                        spriteBatch.Draw(graficosCPU[CPUMiraDerecha], Vector2.Zero, Color.White);
                    else
                        spriteBatch.Draw(graficosCPU[CPUMiraIzquierda], Vector2.Zero, Color.White);
                }
            }
        }

        /// <summary>
        /// Updates the state of the setup screen.
        /// </summary>
        public override void UpdatePantalla(GameTime gameTime)
        {
            // The millisecond component of the frame time, which equals the whole frame time for
            // frames shorter than a second.
            int ms = gameTime.ElapsedGameTime.Milliseconds;

            msParpadeo += gameTime.ElapsedGameTime.Milliseconds;
            // Each time the counter passes 6000 the look direction is rerolled: Next(0, 10) gives
            // 0 to 9, so values 6 to 9 look right, a 4 in 10 chance.
            if (msParpadeo > 6000)
            {
                Random rnd = new Random();
                mirarDerecha = (rnd.Next(0, 10) > 5);
                msParpadeo = 0;
            }

            // A TimeSpan tick is 100 ns, so TicksPerMillisecond * ms converts milliseconds to
            // ticks; 16 ms gives 160000 ticks.
            animacionAndar.Update(new TimeSpan(TimeSpan.TicksPerMillisecond * ms), true);

            if (avatarRenderer1 != null && avatarRenderer1.IsLoaded)
            {
                avatarAnimation1.Update(new TimeSpan(TimeSpan.TicksPerMillisecond * ms), true);
                // Player 1 walks left at 1/1500 units per ms while facing 105 degrees; from x = 3
                // to 1.35 is 1.65 units, about 2475 ms.
                if (avatarPosicion1.X > 1.35f)
                {
                    avatarPosicion1 -= (ms / 1500.0f) * new Vector3(1f, 0.0f, 0.0f);
                    avatarRotacion1 = 105f;
                }
                else
                {
                    // On arrival x is pinned, then the avatar turns at ms/2 degrees per update,
                    // 500 degrees per second, so 105 to 15 takes about 180 ms. At 15 it counts as
                    // loaded and the random choice is cleared.
                    avatarPosicion1.X = 1.35f;
                    if (avatarRotacion1 > 15f)
                        avatarRotacion1 -= (ms / 2f);
                    else
                    {
                        avatarRotacion1 = 15f;
                        jugador1Random = false;
                        jugador1AvatarCargado = true;
                    }
                }
            }
            if (avatarRenderer2 != null && avatarRenderer2.IsLoaded)
            {
                avatarAnimation2.Update(new TimeSpan(TimeSpan.TicksPerMillisecond * ms), true);
                // Player 2 mirrors this, rising from -3 to -1.35 while facing -105 degrees and
                // then turning to -15.
                if (avatarPosicion2.X < -1.35f)
                {
                    avatarPosicion2 += (ms / 1500.0f) * new Vector3(1.0f, 0.0f, 0.0f);
                    avatarRotacion2 = -105f;
                }
                else
                {
                    avatarPosicion2.X = -1.35f;
                    if (avatarRotacion2 < -15f)
                        avatarRotacion2 += (ms / 2f);
                    else
                    {
                        avatarRotacion2 = -15f;
                        jugador2Random = false;
                        jugador2AvatarCargado = true;
                    }
                }
            }

            //cambiar num rondas
            if (!Guide.IsTrialMode)
            {
                // Counts as a press only when the D-pad or stick is down now and both were up last
                // update, and only outside trial mode; rounds rise to at most 9.
                if (((GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.DPadUp)) || (GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.LeftThumbstickUp)))
                        && padJugador1.IsButtonUp(Buttons.DPadUp) && padJugador1.IsButtonUp(Buttons.LeftThumbstickUp))
                {
                    if (rondas < 9)
                        rondas++;
                }

                if (((GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.DPadDown)) || (GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.LeftThumbstickDown)))
                        && padJugador1.IsButtonUp(Buttons.DPadDown) && padJugador1.IsButtonUp(Buttons.LeftThumbstickDown))
                {
                    // Decreasing stops at 1, keeping rondas - 1 a valid index.
                    if (rondas >= 2)
                        rondas--;
                }
            }

            jugador1OK = (jugador1AvatarCargado || jugador1Random);
            jugador2OK = (jugador2AvatarCargado || jugador2Random);

            // For example, single player with jugador1Random set gives true whatever player 2's
            // flags hold.
            partidaConfigurada = (jugador1OK && (jugador2OK || !juegoMultiplayer));

            // Avatar choices are accepted only while the base screen state is normal.
            if (estado == EstadoPantalla.normal)
            {
                //reseteo si quieren usar descarga de avatares
                if (avatarRenderer1 == null)
                {
                    // Y loads player 1's avatar only while no renderer exists, so an avatar that
                    // is loaded or walking in is not replaced.
                    if ((GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.Y)) && (padJugador1.IsButtonUp(Buttons.Y)))
                    {
                        jugador1Random = false;
                        jugador1AvatarCargado = false;
                        CargarAvatarJ1();
                    }
                }

                //si quieren random
                if ((GamePad.GetState(indiceJugador1).IsButtonDown(Buttons.X)) && (padJugador1.IsButtonUp(Buttons.X)))
                {
                    // X is ignored while Y is held, so one press cannot both load and discard an
                    // avatar; choosing random disposes any existing avatar.
                    if (GamePad.GetState(indiceJugador1).IsButtonUp(Buttons.Y))
                    {
                        jugador1Random = true;
                        jugador1AvatarCargado = false;
                        if (avatarRenderer1 != null)
                            avatarRenderer1.Dispose();
                        avatarRenderer1 = null;
                    }
                }


                if (juegoMultiplayer)
                {
                    if (avatarRenderer2 == null)
                    {
                        //descargar avatar 2º jugador
                        for (int i = 0; i < 4; i++)
                        {
                            // The first other pad in index order with Y down becomes player 2;
                            // this check uses the current state only, without comparing to the
                            // previous frame.
                            if (i != (int)indiceJugador1)
                            {
                                if (GamePad.GetState((PlayerIndex)i).IsButtonDown(Buttons.Y))
                                {
                                    jugador2Random = false;
                                    jugador2AvatarCargado = false;
                                    indiceJugador2 = (PlayerIndex)i;
                                    CargarAvatarJ2();
                                    break;
                                }
                            }
                        }
                    }

                    //random 2º jugador
                    for (int i = 0; i < 4; i++)
                    {
                        // X on another pad with Y up picks random for player 2, discards its
                        // avatar and makes that pad player 2, even if a different pad had taken
                        // the slot.
                        if (i != (int)indiceJugador1)
                        {
                            if (GamePad.GetState((PlayerIndex)i).IsButtonDown(Buttons.X))
                            {
                                if (GamePad.GetState((PlayerIndex)i).IsButtonUp(Buttons.Y))
                                {
                                    jugador2Random = true;
                                    jugador2AvatarCargado = false;
                                    if (avatarRenderer2 != null)
                                        avatarRenderer2.Dispose();
                                    avatarRenderer2 = null;
                                    indiceJugador2 = (PlayerIndex)i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            // Stored last so the next update's press checks compare against this frame.
            padJugador1 = GamePad.GetState(indiceJugador1);
        }
        #endregion
    }
}
