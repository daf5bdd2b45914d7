/*
 * Collects the 2D positions of outs in a list, playing the out sound and a second sound at half
 * volume each time one is added.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace AvatarBaseball
{
    public class GestorOuts
    {
        SoundEffect sonidoOut, sonidoOh;
        List<Vector2> listaPosiciones;

        /// <summary>
        /// Each read returns a new enumerator over the live list, so adding or clearing while it is
        /// being walked invalidates it.
        /// </summary>
        public IEnumerator<Vector2> ListaPosiciones
        {
            get { return listaPosiciones.GetEnumerator(); }
        }

        public void LimpiarLista()
        {
            listaPosiciones.Clear();
        }

        public void AgregarOut(Vector2 outPos)
        {
            listaPosiciones.Add(outPos);
            sonidoOut.Play();
            // Volume 0.5 with no pitch shift and centred pan.
            sonidoOh.Play(0.5f, 0f, 0f);
        }

        public GestorOuts(Microsoft.Xna.Framework.Game game)
        {
            sonidoOut = game.Content.Load<SoundEffect>("Sonidos/Efectos/out");
            sonidoOh = game.Content.Load<SoundEffect>("Sonidos/Efectos/falloEquipoHumano");
            listaPosiciones = new List<Vector2>();
        }
    }
}
