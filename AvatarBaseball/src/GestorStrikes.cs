/*
 * Collects the 2D positions of strikes in a list and plays the strike sound as each is added;
 * callers clear it on demand and read it through an enumerator.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBaseball
{
    public class GestorStrikes
    {
        SoundEffect sonidoStrike;
        List<Vector2> listaPosiciones;

        /// <summary>
        /// A new enumerator over the live list, invalidated if the list changes during iteration.
        /// </summary>
        public IEnumerator<Vector2> ListaPosiciones
        {
            get { return listaPosiciones.GetEnumerator(); }
        }

        public void LimpiarLista()
        {
            listaPosiciones.Clear();
        }

        public void AgregarStrike(Vector2 outPos)
        {
            sonidoStrike.Play();
            listaPosiciones.Add(outPos);
        }

        /// <summary>
        /// Loads the sound from the game's content manager.
        /// </summary>
        public GestorStrikes(Microsoft.Xna.Framework.Game game)
        {
            sonidoStrike = game.Content.Load<SoundEffect>("Sonidos/Efectos/strike");
            listaPosiciones = new List<Vector2>();
        }
    }
}
