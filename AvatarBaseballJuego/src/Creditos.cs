using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AvatarBaseballJuego
{
    //Clase Que Hereda de Pantalla que se encarga de la Texture de Creditos
    //Va cambiando la textura cada 5 segundos
    
    public class Creditos : Pantalla
    {
        int msTotal;                     //Ms total
        SoundEffect botoA;               //Sonido del botonA
        Texture2D botoB;                 //Imagen del boton B
        Texture2D[] creditos;            //Array con todas las imagenes
        int id;                          //Id de la imagen que se tiene que mostrar en cada momento
        //Constructor
        //fondo                                 //Fondo
        //creditos=                             //Texture de creditos
        //back=                                 //Texture de boton B
        //so=                                   //Sonido de boton B
        public Creditos(Texture2D fondo, Texture2D[] _creditos, Texture2D back, SoundEffect so) : base(fondo, true, true)
        {
            botoB = back;
            // The credit pages replace the background, so fondo is not drawn. The black clear and
            // the page alpha still give the fade.
            drawFondo = false;
            creditos=_creditos;
            botoA = so;
        }

        //PulsarBoton
        //Detecta cuando se toca el boton B
        //Reproduce el sonido y haze que acaba pantallita (toca fadeout)   
        public override void PulsarBoton()
        {
            // Presses in the first second are ignored. msTotal resets every 5 s, so this window
            // comes back on each page change.
            if(msTotal > 1000)
            {
                botoA.Play(1.0f, 0.0f, 0.0f);
                PasarPantalla();
            }
        }

        //Reset
        //Resete la pantalla para que sea mas facil de usar mas de una vez
        //Llama el metodo reset de Pantalla (se encarga de fadein/normal state)
        //Resettea el valores de msTotal y id                                         
        public override void Reset()
        {
            // Each reset starts again at page 0 with a full 5 s before the first advance.
            msTotal = 0;
            id = 0;
            ResetPantalla(); //Da colores blancos
            // Every reset sets the music volume back to 0.5.
            MediaPlayer.Volume = 0.5f;
        }

        //UpdatePantalla
        //Actualiza la pantalla cada Update de xna Game (cada 16/17 ms)
        public override void UpdatePantalla(GameTime gameTime)
        {
            msTotal += gameTime.ElapsedGameTime.Milliseconds;
            // The page advances after more than 5000 ms of normal-state time. With about 16 ms
            // frames that is about 313 frames.
            if (msTotal > 5000)
            {
                id++;
                // id stops at 4, so creditos must have at least 5 entries. The last page stays on
                // screen until B is pressed.
                if (id > 4)
                    id = 4;
                msTotal = 0;
            }
        }

        //DrawPantlla
        //Dibuja todo lo que compone a la imagen
        //Llama los metodos de pantalla de dibujo (fondo, draw, etc)                        
        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            // Pages and button use the screen alpha, so they fade with the screen.
            spriteBatch.Draw(creditos[id], Vector2.Zero, new Color(Color.White, Transparencia));
            // The button's bottom edge sits at y = 648, whatever the texture height.
            spriteBatch.Draw(botoB, new Vector2(128, 648-botoB.Height), new Color(Color.White, Transparencia));
        }
    }
}
