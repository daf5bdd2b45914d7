/*
 * Runs the main menu screen for one controller. UpdatePantalla moves a highlight among six options
 * when a D-pad or left-stick direction is newly pressed, by comparing the live gamepad against the
 * state saved in mando on the previous update. It also runs a blink timer for the shop-girl
 * background. DrawPantalla draws that background, the trial overlay and the selector at the
 * position for the current option. ActivarMenuCompra opens the marketplace or a sign-in prompt,
 * and SetJugador switches which controller drives the menu.
 */
using System;

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using CustomAvatarAnimation;
using AvatarBaseball;
#endregion

namespace AvatarBaseballJuego
{
    public class MenuPrincipal : Pantalla
    {

        /// <summary>
        /// Comprar can only be selected while Guide.IsTrialMode is true, and UpdatePantalla moves
        /// off it once trial mode ends.
        /// </summary>
        public enum OpcionMenuPrincipal { SinglePlayer, Multiplayer, Instrucciones, Credits, Salir, Comprar };

        private PlayerIndex indiceJugador;
        /// <summary>
        /// Gamepad state from the previous update; the Mover methods count a direction only when it
        /// is down now and was up here, so a held direction moves the selection once.
        /// </summary>
        private GamePadState mando;
        private OpcionMenuPrincipal estado;
        private SoundEffect sonido;
        /// <summary>
        /// Milliseconds since the last blink cycle began: above 5700 the closed-eyes texture is
        /// drawn, and above 6000 the cycle restarts, so the eyes stay closed for roughly the last
        /// 300 ms of each 6 s.
        /// </summary>
        private int msParpadeo;
        private bool mirarDerecha;
        
        private Texture2D[] chicaTienda;
        /// <summary>
        /// Indices into chicaTienda, so the array passed in must hold at least three textures in
        /// this order.
        /// </summary>
        public static int ChicaMiraDerecha = 0;
        public static int ChicaMiraIzquierda = 1;
        public static int ChicaOjosCerrados = 2;
                
        private Texture2D comprarJuego;

        private Texture2D usuarioSinPrivilegios;

        private Texture2D selectorMenu;

        public OpcionMenuPrincipal EstadoMenu
        {
            get { return estado; }
        }

        public MenuPrincipal(Texture2D fondo, Texture2D[] chica, SoundEffect sound, Texture2D selector, 
            Texture2D comprar, Texture2D privilegios) 
            : base(fondo, true, true)
        {
            this.usuarioSinPrivilegios = privilegios;
            this.comprarJuego = comprar;
            this.chicaTienda = chica;
            this.selectorMenu = selector;
            // DrawPantalla draws fondo itself after the girl texture, so the girl sits beneath it.
            this.drawFondo = false;
            indiceJugador = PlayerIndex.One;
            sonido = sound;
            estado = OpcionMenuPrincipal.SinglePlayer;
            // Taking a snapshot here means a button already held when the menu is built is not
            // read as a new press.
            mando = GamePad.GetState(indiceJugador);
            msParpadeo = 0;

            Random r = new Random();
            // Next(0, 10) yields 0 to 9, and only 6 to 9 pass, so the girl looks right for 4 of
            // the 10 values.
            mirarDerecha = ( r.Next(0, 10) > 5 );
        }

        //Jugador que utiliza el menú
        public void SetJugador(PlayerIndex p)
        {
            indiceJugador = p;
            // Refreshing the state for the new controller keeps a direction it already holds from
            // moving the selection.
            mando = GamePad.GetState(indiceJugador);
        }

        /// <summary>
        /// Does nothing outside trial mode or while the Guide is open. If no gamer is signed in on
        /// this controller, or the gamer lacks the purchase privilege, it shows the sign-in pane
        /// (one pane, online accounts only) instead of the marketplace.
        /// </summary>
        public void ActivarMenuCompra()
        {
            if (!Guide.IsTrialMode)
                return;
            
            if (Guide.IsVisible)
                return;

            if (Gamer.SignedInGamers[indiceJugador] == null)
            {
                Guide.ShowSignIn(1, true);
                return;
            }
            else if(!Gamer.SignedInGamers[indiceJugador].Privileges.AllowPurchaseContent)
            {
                Guide.ShowSignIn(1, true);
                return;
            }

            Guide.ShowMarketplace(indiceJugador);
        }

        public override void Reset()
        {
            // Returns the selection to SinglePlayer and restarts the blink timer; the look
            // direction is kept.
            mando = GamePad.GetState(indiceJugador);
            estado = OpcionMenuPrincipal.SinglePlayer;
            msParpadeo = 0;
            ResetPantalla();
        }

        public override void PulsarBoton()
        {
            // Plays at full volume with no pitch shift and centred pan, then hands off to the base
            // class.
            sonido.Play(1, 0, 0);
            PasarPantalla();
        }

        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            Vector2 posicionDestello;
            posicionDestello = Vector2.Zero;
            // Screen coordinates of the selector for each option; an unmatched value leaves it at
            // the origin.
            switch (estado)
            {
                case OpcionMenuPrincipal.Credits:
                    posicionDestello = new Vector2(630.0f, 180.0f);
                    break;
                case OpcionMenuPrincipal.SinglePlayer:
                    posicionDestello = new Vector2(640.0f, 410.0f);
                    break;
                case OpcionMenuPrincipal.Instrucciones:
                    posicionDestello = new Vector2(200.0f, 360.0f);
                    break;
                case OpcionMenuPrincipal.Multiplayer:
                    posicionDestello = new Vector2(820.0f, 410.0f);
                    break;
                case OpcionMenuPrincipal.Salir:
                    posicionDestello = new Vector2(180.0f, 280.0f);
                    break;
                case OpcionMenuPrincipal.Comprar:
                    posicionDestello = new Vector2(180.0f, 240.0f);
                    break;
                default:
                    break;
            }
            

            Color color = new Color(Color.White, (byte)255);
            //Fondo
            if (msParpadeo > 5700)
                spriteBatch.Draw(chicaTienda[ChicaOjosCerrados], Vector2.Zero, color);
            else if (mirarDerecha)
                spriteBatch.Draw(chicaTienda[ChicaMiraDerecha], Vector2.Zero, color);
            else
                spriteBatch.Draw(chicaTienda[ChicaMiraIzquierda], Vector2.Zero, color);

            // fondo is drawn over the girl, so it must be transparent where she should show.
            spriteBatch.Draw(fondo, Vector2.Zero, color);

            if (Guide.IsTrialMode)
                spriteBatch.Draw(comprarJuego, Vector2.Zero, color);

            //BOTON
            spriteBatch.Draw(selectorMenu, posicionDestello, color);

            // The no-privileges notice appears only when someone is signed in on this controller
            // without purchase rights; with nobody signed in, nothing extra is drawn.
            if (this.EstadoMenu == OpcionMenuPrincipal.Comprar)
            {
                if (Gamer.SignedInGamers[indiceJugador] != null
                    && !Gamer.SignedInGamers[indiceJugador].Privileges.AllowPurchaseContent)
                    spriteBatch.Draw(usuarioSinPrivilegios, Vector2.Zero, Color.White);
            }

        }

        /// <summary>
        /// Edge detection on the D-pad or the stick: true only on the update where the direction
        /// goes from up in mando to down now.
        /// </summary>
        private bool MoverDerecha()
        {
            GamePadState mandoActual = GamePad.GetState(indiceJugador);

            if ((mandoActual.IsButtonDown(Buttons.DPadRight) && mando.IsButtonUp(Buttons.DPadRight))
                || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) 
                        && mando.IsButtonUp(Buttons.LeftThumbstickRight)))
                return true;

            return false;
        }

        private bool MoverIzquierda()
        {
            GamePadState mandoActual = GamePad.GetState(indiceJugador);

            if ((mandoActual.IsButtonDown(Buttons.DPadLeft) && mando.IsButtonUp(Buttons.DPadLeft))
                || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) 
                && mando.IsButtonUp(Buttons.LeftThumbstickLeft)))
                return true;

            return false;
        }

        private bool MoverArriba()
        {
            GamePadState mandoActual = GamePad.GetState(indiceJugador);


            if ((mandoActual.IsButtonDown(Buttons.DPadUp) && mando.IsButtonUp(Buttons.DPadUp))
                || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickUp)
                && mando.IsButtonUp(Buttons.LeftThumbstickUp)))
                return true;

            return false;
        }

        private bool MoverAbajo()
        {
            GamePadState mandoActual = GamePad.GetState(indiceJugador);

            if ((mandoActual.IsButtonDown(Buttons.DPadDown) && mando.IsButtonUp(Buttons.DPadDown))
                || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickDown)
                && mando.IsButtonUp(Buttons.LeftThumbstickDown)))
                return true;

            return false;
        }

        public override void UpdatePantalla(GameTime gameTime)
        {
            // The switch reads estado once, but each later check in a case can overwrite an
            // earlier one. For example, pressing right and up in the same frame on SinglePlayer
            // ends on Credits.
            switch (estado)
            {
                case OpcionMenuPrincipal.SinglePlayer:
                    {
                        if (MoverDerecha() == true)
                            estado = OpcionMenuPrincipal.Multiplayer;

                        if (MoverIzquierda() == true)
                            estado = OpcionMenuPrincipal.Instrucciones;

                        if (MoverArriba() == true)
                            estado = OpcionMenuPrincipal.Credits;
                    }
                    break;

                case OpcionMenuPrincipal.Multiplayer:
                    {
                        if (MoverIzquierda() == true)
                            estado = OpcionMenuPrincipal.SinglePlayer;

                        if (MoverArriba() == true)
                            estado = OpcionMenuPrincipal.Credits;
                    }
                    break;

                case OpcionMenuPrincipal.Instrucciones:
                    {
                        if (MoverDerecha() == true)
                            estado = OpcionMenuPrincipal.SinglePlayer;

                        if (MoverArriba() == true)
                            estado = OpcionMenuPrincipal.Salir;
                    }
                    break;

                case OpcionMenuPrincipal.Credits:
                    {
                        if (MoverIzquierda() == true)
                        {
                            // Left from Credits leads to Comprar in trial mode, otherwise it skips
                            // to Salir.
                            if (Guide.IsTrialMode)
                                estado = OpcionMenuPrincipal.Comprar;
                            else
                                estado = OpcionMenuPrincipal.Salir;
                        }

                        if (MoverAbajo() == true)
                            estado = OpcionMenuPrincipal.SinglePlayer;

                    }
                    break;

                case OpcionMenuPrincipal.Salir:
                    {
                        if (MoverDerecha() == true)
                            estado = OpcionMenuPrincipal.Credits;

                        if (MoverAbajo() == true)
                            estado = OpcionMenuPrincipal.Instrucciones;

                        // Outside trial mode, pressing up on Salir leaves the selection where it
                        // is.
                        if (MoverArriba() == true)
                            if (Guide.IsTrialMode)
                                estado = OpcionMenuPrincipal.Comprar;
                    }
                    break;

                case OpcionMenuPrincipal.Comprar:
                    {
                        if (MoverDerecha() == true)
                            estado = OpcionMenuPrincipal.Credits;

                        if (MoverAbajo() == true)
                            estado = OpcionMenuPrincipal.Salir;
                    }
                    break;

                default:
                    break;
                

            }


            //Parpadeo
            msParpadeo += gameTime.ElapsedGameTime.Milliseconds;
            // At about 16 ms per frame the timer passes 6000 after roughly 375 updates. The new
            // Random picks a fresh look direction and the timer returns to zero.
            if (msParpadeo > 6000)
            {
                Random r = new Random();
                mirarDerecha = (r.Next(0, 10) > 5);
                msParpadeo = 0;
            }

            // If the game leaves trial mode while Comprar is highlighted, the selection falls back
            // to SinglePlayer so it is not left on a hidden option.
            if (estado == OpcionMenuPrincipal.Comprar && !Guide.IsTrialMode)
                estado = OpcionMenuPrincipal.SinglePlayer;

            // This must run last so the next update's edge checks compare against this frame's
            // input.
            mando = GamePad.GetState(indiceJugador);

        }
    }
}
