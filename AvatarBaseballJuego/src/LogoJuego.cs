using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AvatarBaseballJuego
{
    //Subclase de Pantalla que muestra el logo
    public class LogoJuego : Pantalla
    {
        Texture2D texturaBoto;      //Textura del boton
        /// <summary>
        /// This is the blink alpha of the start prompt, kept apart from the screen fade alpha.
        /// </summary>
        float transparenciaBoto;    //Transparencia del boton  //La animacion del logo
        int msUpdate;               //MS acumulados (para el fade boton)
        int msTotal;                //MS acumulados (para el boton)
        SoundEffect sonido;         //Sonido de apretar el play

        //Constructor
        //fondo                                 //Fondo
        //botonStart=                           //Texture del boton
        //sonidoBoto                            //Sonido del boton
        public LogoJuego(Texture2D fondo, Texture2D botonStart, SoundEffect sonidoBoton) : base(fondo, true, true)
        {
            texturaBoto = botonStart;
            sonido = sonidoBoton;
            msTotal = 0;
            msUpdate = 0;
            // The prompt starts invisible and ramps up once it appears.
            transparenciaBoto = 0.0f;
        }

        //Reset
        //Resete la pantalla para que sea mas facil de usar mas de una vez
        //Llama el metodo reset de Pantalla (se encarga de fadein/normal state)
        //Resettea msTotal/msUpdate/transparenciaBoto                                        
        public override void Reset()
        {
            ResetPantalla(); //Da colores blancos   
            msTotal = 0;
            msUpdate = 0;
            transparenciaBoto = 0.0f;
            // Every reset sets the music volume back to 0.5.
            MediaPlayer.Volume = 0.5f;
        }

        //PulsarBoton
        //Detecta cuando el boton de play/comenzar es pulsado
        //Reproduce el sonido y haze que acaba pantallita (toca fadeout)
        public override void PulsarBoton()
        {
            // Input is ignored during the first second of normal state, matching when the prompt
            // appears, so an early press cannot skip the screen.
            if (msTotal > 1000)
            {
                sonido.Play(1.0f, 0.0f, 0.0f);
                // This starts the fade-out (the base is built with fOut true). The screen is
                // finished only when PantallaTerminada turns true.
                PasarPantalla();
            }
        }

        //UpdatePantalla
        //Actualiza la pantalla cada Update de xna Game (cada 16/17 ms)
        public override void UpdatePantalla(GameTime gameTime)
        {
            // This runs only in normal state, so time spent in the fade-in does not count toward
            // the 1 s delay.
            msTotal += gameTime.ElapsedGameTime.Milliseconds;
            msUpdate += gameTime.ElapsedGameTime.Milliseconds;
            // After 1 s, alpha rises by 0.1 every >100 ms. Once it passes 1.0 it snaps back to 0,
            // giving a sawtooth blink of roughly 1.1 s.
            if (msTotal > 1000 && msUpdate > 100)
            {
                transparenciaBoto += 0.1f;
                if (transparenciaBoto > 1.0f)
                {
                    transparenciaBoto = 0.0f;
                }
                msUpdate = 0;
            }
        }

        //DrawPantlla
        //Dibuja todo lo que compone a la imagen
        //Llama los metodos de pantalla de dibujo (fondo, draw, etc)
        public override void DrawPantalla(SpriteBatch spriteBatch)
        {
            // The alpha is the lower of the screen alpha and the blink alpha, so the prompt also
            // fades out with the screen. The x value centres the prompt on a 1280-wide screen: a
            // 400 px texture gives x = 440.
            if (msTotal > 1000)
                spriteBatch.Draw(texturaBoto, new Vector2((1280 - texturaBoto.Width)/2, 575), new Color(1.0f, 1.0f, 1.0f, Transparencia >= transparenciaBoto ? transparenciaBoto : Transparencia));
        }
    }
}
