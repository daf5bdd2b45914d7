/*
 * Shows the developer logo. Once more than 1000 ms of update time has added up, it draws the
 * loading overlay and calls PasarPantalla on every later update until the screen changes. A button
 * press moves on at once, and Reset restarts the timer.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace AvatarBaseballJuego
{
    public class LogoDeveloper : Pantalla
    {
        #region Fields
        int msMax;
        int msTotal;
        Texture2D loading;

        #endregion

        public LogoDeveloper(Texture2D fondo, Texture2D _loading) : base(fondo, true, true)
        {
            drawFondo = false;
            loading = _loading;
            msMax = 1000;
            msTotal = 0;
        }

        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(fondo, Vector2.Zero, Color.White);
            // Uses the same test as UpdatePantalla, so the overlay appears while the move is being
            // requested.
            if (msTotal > msMax)
                spriteBatch.Draw(loading, Vector2.Zero, Color.White);
        }

        public override void UpdatePantalla(GameTime gameTime)
        {
            msTotal += gameTime.ElapsedGameTime.Milliseconds;
            if (msTotal > msMax)
                PasarPantalla();
        }

        public override void Reset()
        {
            msTotal = 0;
            ResetPantalla();
        }

        public override void PulsarBoton()
        {
            PasarPantalla();
        }
    }
}
