/*
 * Extends Avatar with movement and base running. Mover() sets a fixed step along the current leg
 * of the base path, and Mover(Vector3) sets a free direction when movimientoLibre allows it.
 * Actualizar then applies the direction for the elapsed milliseconds, snaps the runner onto a base
 * when it gets close, turns the avatar to face its motion and advances the animation. direccion
 * lasts one frame because Actualizar clears it at the end, so a Mover call is needed every frame
 * to keep moving. numeroBase picks the leg; -1, set by ResetearJugador, gives no path.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework.Graphics;
namespace AvatarBaseball
{
    public class AvatarControlable:Avatar
    {
        #region VariablesParaControlGiro
        Vector3 direccion;

        int numeroBase;
        /// <summary>
        /// Every set also increments numeroBasesRecorridas, including the ++ in Actualizar, so that
        /// counter tracks bases reached.
        /// </summary>
        public int JugadorBaseActual
        {
            set 
            {
                numeroBasesRecorridas++;
                numeroBase = value;
            }
            get { return numeroBase; }
        }
        public int numeroBasesRecorridas;

        public void ResetearNumeroBases()
        {
            numeroBasesRecorridas = 0;
        }

        public bool movimientoLibre;
        public bool equipoLanzador;
        public bool tienebalon;
        #endregion

        public AvatarControlable(Color color,Vector3 _posicion, CustomAvatarAnimationPlayer[] animaciones, Model bate)
            :base(color,_posicion,animaciones,bate)
        {
            direccion = Vector3.Zero;
        }

        /// <summary>
        /// This does not clear numeroBasesRecorridas; ResetearNumeroBases does that.
        /// </summary>
        public void ResetearJugador()
        {
            numeroBase = -1;
            movimientoLibre = false;
            tienebalon = false;
        }
        #region MetodosGiroMovimiento
        /// <summary>
        /// The step is a unit axis divided by 4.8, about 0.208 units per ms. A 16 ms frame moves
        /// about 3.3 units. Leg 0 runs along -X, 1 along +Z, 2 along +X and 3 along -Z.
        /// </summary>
        public void Mover()
        {
            switch (numeroBase)
            {
                case 0:
                    direccion = new Vector3(-1, 0, 0)/ 4.8f;
                    break;
                case 1:
                    direccion = new Vector3(0, 0, 1) / 4.8f;
                    break;
                case 2:
                    direccion = new Vector3(1, 0, 0) / 4.8f;
                    break;
                case 3:
                    direccion = new Vector3(0, 0, -1) / 4.8f;
                    break;
                default:
                    direccion = Vector3.Zero;
                    break;
            }
        }
        /// <summary>
        /// Returns the unsigned angle in degrees (0 to 180) from the dot product over the product
        /// of the lengths. A zero-length vector divides by zero and yields NaN.
        /// </summary>
        float AnguloVectores(Vector2 u,Vector2 v)
        {
            float producto = (u.X * v.X + u.Y * v.Y) / (float)(Math.Sqrt(u.X * u.X + u.Y * u.Y) * Math.Sqrt(v.X * v.X + v.Y * v.Y));
            return MathHelper.ToDegrees((float)Math.Acos(producto));
        }
        /// <summary>
        /// The direction is zeroed when X or Z is NaN or when free movement is off; otherwise half
        /// the given vector is used per ms.
        /// </summary>
        public void Mover(Vector3 _direccion)
        {
            if (!Single.IsNaN(_direccion.X) && !Single.IsNaN(_direccion.Z) && movimientoLibre)
            {
                direccion = _direccion / 2;
            }
            else
            {
                direccion = Vector3.Zero;
            }
        }

        /// <summary>
        /// Faces the movement direction, or mirar when not moving. The angle to (-1,1) gives how
        /// far to turn, and comparing the angles to the diagonals (1,1) and (-1,-1) chooses the
        /// sign. Example: direction (-1,0,1) gives angle 0 and 90 degrees to both diagonals, so
        /// flip is false and Rotacion = -0 - 45 + 180 = 135.
        /// </summary>
        public void ActualizarRotacion(Vector3 mirar)
        {
            Vector2 forward = new Vector2(-1, 1);
            Vector2 direccionVector;

            if (direccion == Vector3.Zero)
            {
                direccionVector = new Vector2(mirar.X, mirar.Z);
            }
            else
            {
                direccionVector = new Vector2(direccion.X, direccion.Z);
            }

            //Angulo entre la direccion de joystick y el vector forward
            float angulo = AnguloVectores(forward, direccionVector);
            //Otro eje
            float anguloDiagonalPositiva = AnguloVectores(new Vector2(1, 1), direccionVector);
            float anguloDiagonalNegativa = AnguloVectores(new Vector2(-1, -1), direccionVector);

            bool flip = anguloDiagonalPositiva < anguloDiagonalNegativa;

            
            // A zero vector gives NaN here, which leaves Rotacion unchanged.
            if (!Single.IsNaN(angulo))
            {
                if (flip)
                {
                    Rotacion = angulo-45+180;
                }
                else
                {
                    Rotacion = -angulo-45+180;
                }
            }
        }

        #region Actualizar
        public void Actualizar(int ms)
        {
            if (direccion != Vector3.Zero)
            {
                EspecificarEstadoAvatar(EstadoAvatar.Moverse);
                Vector3 _posActual = Posicion;
                // Each millisecond of the frame moves the avatar by one step of direccion.
                Posicion += direccion * ms;

                // A step is undone if -X + Z would exceed 7000, which keeps the avatar on one side
                // of that diagonal line.
                if (Posicion.X * -1 + Posicion.Z > 7 * 1000)
                {
                    Posicion = _posActual;
                }
                ActualizarRotacion(direccion);
                int distancia = 10;
                // Only the batting side (equipoLanzador false) snaps to bases. Only the coordinate
                // along the current leg is compared, within 10 units, and the avatar is then
                // placed exactly on the base and moved to the next leg.
                switch (numeroBase)
                {
                    case 0:
                        distancia = 10;
                        if (!equipoLanzador)
                        {

                            if (MathHelper.Distance(Posicion.X, Partido.PosicioBase1.X) < distancia)
                            {
                                Posicion = Partido.PosicioBase1;
                                JugadorBaseActual++;
                            }
                        }
                        break;
                    case 1:
                        distancia = 10;
                        if (!equipoLanzador)
                        {

                            if (MathHelper.Distance(Posicion.Z, Partido.PosicioBase2.Z) < distancia)
                            {
                                Posicion = Partido.PosicioBase2;
                                JugadorBaseActual++;
                            }
                        }
                        break;
                    case 2:
                        if (!equipoLanzador)
                        {

                            if (MathHelper.Distance(Posicion.X, Partido.PosicioBase3.X) < distancia)
                            {
                                Posicion = Partido.PosicioBase3;
                                JugadorBaseActual++;
                            }
                        }
                        break;
                    case 3:
                        if (!equipoLanzador)
                        {
                            if (MathHelper.Distance(Posicion.Z, Partido.PosicioBase4.Z) < distancia)
                            {
                                Posicion = Partido.PosicioBase4;
                                JugadorBaseActual++;
                            }
                        }
                        break;
                }
            }
            else
            {
                // An idle avatar is set to Quieto unless it stands at the batter's spot or holds
                // the ball.
                if (Posicion != Partido.PosicionBateador && !tienebalon)
                    EspecificarEstadoAvatar(EstadoAvatar.Quieto);
            }
            // The animation advances after the state is chosen, so it uses this frame's state.
            ActualizarAnimacion(ms);
            direccion = Vector3.Zero;
        }
        #endregion
        #endregion
    }
}
