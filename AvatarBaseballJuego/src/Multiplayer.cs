/*
 * Menu where one pad picks two, three or four players. SetJugador must come before Reset, which
 * reads that pad's state and returns the choice to two. Each UpdatePantalla moves the choice one
 * row per fresh up or down press, and DrawPantalla puts the selector beside the chosen row. Other
 * code reads the result through Numero.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace AvatarBaseballJuego
{
    public class Multiplayer : Pantalla
    {
        /// <summary>
        /// Values start at 2 so each value equals its player count, which DrawPantalla uses to find
        /// the row.
        /// </summary>
        public enum NumeroJugadores
        {
            players2=2,
            players3,
            players4
        }

        private PlayerIndex indiceJugador;
        /// <summary>
        /// Pad state from the previous update, so a held button moves the selector only once.
        /// </summary>
        private GamePadState mando;
        private NumeroJugadores numeroJugadores;
        private SpriteFont fuente;
        private SoundEffect sonido;

        private Texture2D jugadores2;
        private Texture2D jugadores3;
        private Texture2D jugadores4;
        private Texture2D selectorMenu;
        public NumeroJugadores Numero
        {            
            get
            {
                return numeroJugadores;
            }
        }

        public Multiplayer(Texture2D fondo, SpriteFont font, SoundEffect sound, Texture2D j2, Texture2D j3, Texture2D j4, Texture2D selector)
            : base(fondo, true, true)
        {
            jugadores2 = j2;
            jugadores3 = j3;
            jugadores4 = j4;
            selectorMenu = selector;
            fuente = font;
            sonido = sound;
            numeroJugadores = NumeroJugadores.players2;
        }

        public void SetJugador(PlayerIndex p)
        {
            indiceJugador = p;
        }

        public override void Reset()
        {
            // Stored so a button already held when the menu opens does not count as a press.
            mando = GamePad.GetState(indiceJugador);
            numeroJugadores = NumeroJugadores.players2;
            ResetPantalla();
        }

        public override void PulsarBoton()
        {
            sonido.Play(1f, 0f, 0f);
            PasarPantalla();
        }

        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            Vector2 desplazamiento = new Vector2(500, 250);
            // The row is (value - 2) * 100; for players3 the selector lands at (-50, 95) plus
            // (500, 250), which is (450, 345): 50 left of and 5 above the second row at (500,
            // 350).
            spriteBatch.Draw(selectorMenu, new Vector2(-50, ((int)numeroJugadores - 2) * 100 - 5) + desplazamiento, new Color(Color.White, Transparencia));
            spriteBatch.Draw(jugadores2, new Vector2(0, 0) + desplazamiento, new Color(Color.White, Transparencia));
            spriteBatch.Draw(jugadores3, new Vector2(0, 100) + desplazamiento, new Color(Color.White, Transparencia));
            spriteBatch.Draw(jugadores4, new Vector2(0, 200) + desplazamiento, new Color(Color.White, Transparencia));
        }

        public override void UpdatePantalla(GameTime gameTime)
        {
            //giro selector
            if (((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadDown)) && mando.IsButtonUp(Buttons.DPadDown))
                || ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickDown)) && mando.IsButtonUp(Buttons.LeftThumbstickDown)))
            {
                // Down stops at four and up stops at two, because neither switch has a case for
                // its end value.
                switch (numeroJugadores)
                {
                    case NumeroJugadores.players2: numeroJugadores = NumeroJugadores.players3; break;
                    case NumeroJugadores.players3: numeroJugadores = NumeroJugadores.players4; break;
                }
            }
            if (((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadUp)) && mando.IsButtonUp(Buttons.DPadUp))
                || ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickUp)) && mando.IsButtonUp(Buttons.LeftThumbstickUp)))
            {               
                switch (numeroJugadores)
                {
                    case NumeroJugadores.players4: numeroJugadores = NumeroJugadores.players3; break;
                    case NumeroJugadores.players3: numeroJugadores = NumeroJugadores.players2; break;
                }

            }
            // Stored last so the next update's press checks compare against this frame.
            mando = GamePad.GetState(indiceJugador);
        }
    }
}
