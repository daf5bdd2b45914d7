/*
 * Simulates and draws a sphere ball that moves along a direction, slowing horizontally and
 * bouncing with shrinking height until it stops. Inicializar sets the launch state and must come
 * before Actualizar, which advances it by elapsed milliseconds. Parar zeroes all motion. Drawing
 * uses either the ball's own position or an avatar's right hand tip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using AvatarBaseball.DebugPC;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBaseball
{
    public class Pelota
    {
        SpherePrimitive modelo;

        /// <summary>
        /// Direction and velocity are multiplied component-wise, so velocidad acts as a per-axis
        /// speed per millisecond.
        /// </summary>
        Vector3 posicion, direccion, velocidad;

        bool sube;

        /// <summary>
        /// Launch height speed for the current bounce; it shrinks on every bounce.
        /// </summary>
        float velocidadMaximaY;

        public Vector3 Posicion
        {
            set
            {
                posicion = value;
            }
            get
            {
                return posicion;
            }
        }

        public Vector3 Direccion
        {
            get { return direccion; }
        }

        public Vector3 Velocidad
        {
            get { return velocidad; }
            set { velocidad = value; }
        }

        public Pelota(GraphicsDevice device)
        {
            modelo = new SpherePrimitive(device, 20f, 5);
        }
        public void Inicializar(Vector3 _posicion, Vector3 _direccion, Vector3 _velocidad)
        {
            posicion = _posicion;
            direccion = _direccion;
            velocidad = _velocidad;
            sube = true;
            velocidadMaximaY = _velocidad.Y;
        }

        public void Actualizar(int ms)
        {
            // Motion continues only while both X and Z speeds are positive; once either reaches
            // zero or below, the ball stops moving.
            if (velocidad.X > 0 && velocidad.Z > 0)
            {
                posicion = posicion + direccion * velocidad * ms;

                velocidad.X -= 0.000001f * ms;
                velocidad.Z -= 0.000001f * ms;
                if (velocidad.Y == 0)
                    sube = false;
                if (sube)
                    velocidad.Y -= 0.01f * ms;
                else
                {
                    // Each bounce relaunches at two thirds of the previous peak: starting from 3,
                    // the bounces start at 2, about 1.33, then about 0.89.
                    velocidadMaximaY /= 1.5f;
                    velocidad.Y = velocidadMaximaY;
                    sube = true;
                }

                // Clamp to the ground and flag a bounce for the next update.
                if (posicion.Y < 0f)
                {
                    posicion.Y = 0;
                    sube = false;
                }
                // Once bounces are tiny (or there are none) and the ball is near the ground,
                // braking of 0.05 per update soon stops it.
                if (velocidadMaximaY < 0.05f && posicion.Y < 5f)
                {
                    velocidad.X -= 0.05f;
                    velocidad.Z -= 0.05f;
                }
            }
            else if (posicion.Y != Partido.BalonAlturaPaseBateo.Y)
                posicion.Y = 0f;
        }

        public void Parar()
        {
            // Zeroing X and Z makes the next Actualizar skip motion.
            velocidad = Vector3.Zero;
            velocidadMaximaY = 0f;
        }

        public void Dibujar(Matrix matrizVista, Matrix matrizProyeccion)
        {
            modelo.Draw(Matrix.CreateWorld(posicion, Vector3.Forward, Vector3.Up), matrizVista, matrizProyeccion, Color.White);
        }

        public void DibujarControlada(Avatar avatar, Matrix matrizVista, Matrix matrizProyeccion)
        {
            if (avatar != null)
            {
                // Use the right hand tip bone's world translation so the ball follows the holding
                // avatar's hand.
                int bone = (int)Bone.HandTipRight;
                Matrix boneTransform = avatar.bonesWorldSpace[bone];
                modelo.Draw(Matrix.CreateWorld(boneTransform.Translation, Vector3.Forward, Vector3.Up), matrizVista, matrizProyeccion, Color.White);
            }
            else
                modelo.Draw(Matrix.CreateWorld(posicion, Vector3.Forward, Vector3.Up), matrizVista, matrizProyeccion, Color.White);

        }
    }
}
