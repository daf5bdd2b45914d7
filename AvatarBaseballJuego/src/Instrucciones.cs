/*
 * Shows the help screen as a series of full-screen images that the player pages through with the
 * shoulder buttons, and leaves it with PulsarBoton. UpdatePantalla compares the pad with the state
 * saved on the previous frame, so each shoulder press moves exactly one page. SetJugador must run
 * before updating so that the right pad is read.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace AvatarBaseballJuego {
    public class Instrucciones : Pantalla {

        //pantalla en la que aparece informacion de como se juega

        private static int MaxInstrucciones = 4;

        /// <summary>
        /// Milliseconds since Reset, added up in UpdatePantalla and used to gate PulsarBoton.
        /// </summary>
        private int msTotal;
        private SoundEffect botoA;

        private PlayerIndex indiceJugador;
        private GamePadState mando;

        private int indiceAyuda;
        private Texture2D[] instrucciones;

        public Instrucciones(Texture2D fondo, Texture2D[] _instrucciones, SoundEffect so) : base(fondo, true, true) {
            instrucciones = _instrucciones;
            botoA = so;

            // The background is not drawn; each help image covers the whole screen.
            drawFondo = false;
        }

        public void SetJugador(PlayerIndex p) {
            indiceJugador = p;
            mando = GamePad.GetState(indiceJugador);
        }

        public override void PulsarBoton() {
            // Presses in the first second after Reset are ignored: at 800 ms nothing happens, and
            // at 1016 ms the sound plays and the screen is passed.
            if (msTotal > 1000) {
                botoA.Play(1f, 0f, 0f);
                PasarPantalla();
            }
        }

        public override void Reset() {
            msTotal = 0;
            indiceAyuda = 0;

            ResetPantalla();
            MediaPlayer.Volume = 0.5f;
        }

        public override void UpdatePantalla(GameTime gameTime) {

            msTotal += gameTime.ElapsedGameTime.Milliseconds;

            GamePadState mandoActual = GamePad.GetState(indiceJugador);

            // Acts only on the frame the button goes down. From page 3 with four pages, min(3, 4)
            // keeps the index at 3.
            if (mandoActual.IsButtonDown(Buttons.RightShoulder) && mando.IsButtonUp(Buttons.RightShoulder))
                indiceAyuda = (int)MathHelper.Min(MaxInstrucciones - 1, indiceAyuda += 1);

            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftShoulder) && mando.IsButtonUp(Buttons.LeftShoulder))
                indiceAyuda = (int)MathHelper.Max(0, indiceAyuda -= 1);

            // Saved last so that the next frame can tell a new press from a held button.
            mando = GamePad.GetState(indiceJugador);
        }

        public override void DrawPantalla(SpriteBatch spriteBatch) {
            spriteBatch.Draw(instrucciones[indiceAyuda], Vector2.Zero, new Color(Color.White, Transparencia));
        }
    }
}
