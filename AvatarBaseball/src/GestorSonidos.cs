/*
 * Loads the background songs and short sound effects through the game's content manager when
 * constructed, then plays them by string key. Songs go through MediaPlayer, which plays one at a
 * time, and each effect is started with SoundEffect.Play, so effects can overlap each other and
 * the music. Unknown keys are ignored, so a mistyped name is silent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
namespace AvatarBaseball
{
    public class GestorSonidos
    {
        Dictionary<String, Song> listaSonidosFondo;

        Dictionary<String, Microsoft.Xna.Framework.Audio.SoundEffect> listaEfectos;
        public GestorSonidos(Game juego)
        {
            listaSonidosFondo = new Dictionary<string, Song>();
            // Keys are the names callers pass to ReproducirSonidoFondo; the second argument is the
            // content asset path.
            listaSonidosFondo.Add("himnoUsa", juego.Content.Load<Song>("Sonidos/Musica/usa_anthem"));
            listaSonidosFondo.Add("ambiente", juego.Content.Load<Song>("Sonidos/Musica/ambiente"));

            listaEfectos = new Dictionary<string, Microsoft.Xna.Framework.Audio.SoundEffect>();


            // Keys are the names callers pass to ReproducirEfecto; "take_me_out" is loaded from
            // the music folder but played as an effect.
            listaEfectos.Add("bateo", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/bateo"));
            listaEfectos.Add("take_me_out", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Musica/take_me_out_the_ball"));
            listaEfectos.Add("puntuaciones", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/puntuaciones"));
            listaEfectos.Add("comentarista", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/comentarista"));
            listaEfectos.Add("strike_a_humano", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/falloEquipoHumano"));
            listaEfectos.Add("strike_a_cpu_12", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/falloEquipoCPU"));
            listaEfectos.Add("strike_a_cpu_3", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/falloEquipoCPUEliminado"));
            listaEfectos.Add("home_run", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/homerun"));
            listaEfectos.Add("bateada", juego.Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sonidos/Efectos/bateada"));
        }

        /// <summary>
        /// Stops the current song before starting the new one, with volume fixed at 0.15 and
        /// looping set from repetir.
        /// </summary>
        public void ReproducirSonidoFondo(String sonido,bool repetir)
        {
            //remuevo el sonido que se esta reproduciendo
            if (listaSonidosFondo.ContainsKey(sonido))
            {
                MediaPlayer.Stop();
                MediaPlayer.Volume = .15f;
                MediaPlayer.IsRepeating = repetir;
                MediaPlayer.Play(listaSonidosFondo[sonido]);
            }
        }
        public void ReproducirEfecto(String efecto,float volumen)
        {
            if (listaEfectos.ContainsKey(efecto))
            {
                Microsoft.Xna.Framework.Audio.SoundEffect efectoSonora = listaEfectos[efecto];
                // The volume is passed through as given, with pitch and pan left at 0.
                efectoSonora.Play(volumen, 0, 0);
            }
        }
        /// <summary>
        /// Stops only the background song; effects that are already playing are not affected.
        /// </summary>
        public void Reset()
        {
            MediaPlayer.Stop();
        }
    }
}
