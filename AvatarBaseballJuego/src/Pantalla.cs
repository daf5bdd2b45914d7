using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AvatarBaseballJuego
{
    //Clase Abstracta Pantalla
    //Define Los estados por los que pasa las pantallas
    //Define el fade In/Out 
    //Definde los metodos que cargan/actualizan/dibujan pantallas

    public abstract class Pantalla
    {
        //Define los estados por los que pasan las pantallas
        public enum EstadoPantalla
        {
            normal = 0,
            fadeIn = 1,
            fadeOut = 2,
            terminada = 3
        }

        /// <summary>
        /// Only the normal state runs the subclass update. fadeIn and fadeOut just move
        /// transparencia, and terminada does nothing.
        /// </summary>
        public EstadoPantalla estado;   //Estado actual

        public Texture2D fondo;      //Imagen de la pantalla
        int ms;                      //Ms acumulados cuando hay fade in/out
        bool fadeIn;                 //Si Tiene fade In
        bool fadeOut;                //Si Tiene fade Out
        float transparencia;         //Transparencia
        public bool drawFondo = true;//Si la la Texture2D fondo se deve dibujar o no
        public bool drawBlack = true;//Si la pantalla al principio de dibujar se deve dibujar toda negra 

        /// <summary>
        /// A fade step happens only once more than 60 ms have built up. At about 16–17 ms per frame
        /// that is every 4th frame (about 67 ms), so a full 0→1 fade in steps of 0.1 takes about
        /// 0.67 s.
        /// </summary>
        const int msFadeIn = 60;     //Multiplicador de ms de los fades (Se le suma a ms cada update para calcular fade)
        const int msFadeOut = 60;    //Multiplicador de ms de los fades (Se le suma a ms cada update para calcular fade)

        //Constructor
        //t =                            Text2D con la imagen
        //fIn =                          Si se le aplica Fade in
        //fOut =                         Si se le aplica Fade out
        public Pantalla(Texture2D t, bool fIn, bool fOut)
        {
            fondo = t;
            ms = 0;
            fadeIn = fIn;
            fadeOut = fOut;
            transparencia = fadeIn ? 0.0f : 1.0f; // Como ResetPantalla: el fade in empieza en 0.0
            estado = fadeIn ? EstadoPantalla.fadeIn : EstadoPantalla.normal; //Si se le aplica el fadeIn entonces empezar fadeIn
        }
        
        //Transparencia
        //Devuelve transparencia
        public float Transparencia
        {
            get { return transparencia; }
        }

        //PaentallaTerminada
        //True si la pantalla se ha acabado (paso por fade out y se ha ido a terminada)
        public bool PantallaTerminada
        {
            get
            {
               // True only in terminada. A screen without fade-out reaches it straight from
               // PasarPantalla.
               return estado == EstadoPantalla.terminada;
            }
        }

        //PasarPantalla
        //Hace de la pantalla al pasar a otra cambie hace fade out
        //Usado lo en las clases que heredan Pantalla
        public void PasarPantalla()
        {
            // Without fade-out, the screen ends at once. With it, Update lowers transparencia
            // until it reaches terminada.
            estado = fadeOut ? EstadoPantalla.fadeOut : EstadoPantalla.terminada;
        }

        //Resetpantella
        //Resetea el estado de la pantalla para que se pueda reutilizar
        //Se llama la subclases de Pantalla
        public void ResetPantalla()
        {
            // Subclasses call this from Reset so the same instance can be shown again. It restores
            // the state and alpha that match the fade flags.
            if(fadeIn)
            {
                estado = EstadoPantalla.fadeIn;
                transparencia = 0.0f;
            }
            else
            {
                transparencia = 1.0f;
                estado = EstadoPantalla.normal;
            }
            // This clears leftover time so the first fade step waits its full interval.
            ms = 0;
        }

        //Se llama cada update del juego
        //Llama method update de pantalla especifica (logo, creditos, menu)
        //Define lo que tiene que hacer (update) cada pantalla en caso de que este en fade o en normal
        public void Update(GameTime gameTime)
        {
            // ms keeps growing in every state, including normal. So on entering fadeOut, the first
            // step usually fires on the next frame.
            ms += gameTime.ElapsedGameTime.Milliseconds;
            switch(estado)
            {
                case EstadoPantalla.fadeIn:
                    {
                        if (ms > msFadeIn)
                        {
                            transparencia += 0.1f;
                            // Clamping stops float drift from 0.1 steps from overshooting, and it
                            // switches to normal exactly once.
                            if (transparencia >= 1.0f)
                            {
                                transparencia = 1.0f;
                                estado = EstadoPantalla.normal;
                            }
                            ms = 0;
                        }
                        break;
                    }
                case EstadoPantalla.fadeOut:
                    {
                        if (ms > msFadeOut)
                        {
                            transparencia -= 0.1f;
                            // This clamps at 0 and goes to terminada, which is what
                            // PantallaTerminada reports.
                            if (transparencia <= 0.0f)
                            {
                                transparencia = 0.0f;
                                estado = EstadoPantalla.terminada;
                            }
                            ms = 0;
                        }
                        break;
                    }
                case EstadoPantalla.normal:
                    {
                        UpdatePantalla(gameTime);
                        break;
                    }
            }
        }

        //Se llama a cada Draw
        //Define lo que se debe dibujar
        //Se llama el method DrawPantalla de la pantalla correspondiete (logo, menu, creditos)
        public void Draw(SpriteBatch spriteBatch)
        {
            // Clearing to black first makes a partly transparent background fade to and from
            // black.
            if (drawBlack)
                spriteBatch.GraphicsDevice.Clear(Color.Black);

            // SaveState restores the device state after End, so subclass drawing inside this batch
            // leaves no changes behind.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            if (drawFondo)
                spriteBatch.Draw(fondo, Vector2.Zero, new Color(Color.White, transparencia));

            // Subclass sprites are drawn after fondo in the same deferred batch, so they appear on
            // top of it.
            DrawPantalla(spriteBatch);

            spriteBatch.End();
        }

        //Metodos a Implementar por subclaases
        public abstract void PulsarBoton();
        public abstract void Reset();
        public abstract void UpdatePantalla(GameTime gameTime);
        public abstract void DrawPantalla(SpriteBatch spriteBatch);
    }
}
