using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using CustomAvatarAnimation;

namespace AvatarBaseball
{
    /// <summary>
    /// Clase equipo.
    /// </summary>
    public class Equipo
    {
        /// <summary>
        /// Four phases of a team's turn; Actualizar dispatches input or CPU logic on the current
        /// value, and CorrerBases also resets each avatar's base count when set.
        /// </summary>
        public enum EstadoEquipo
        {
            LanzarBalon,
            BatearBalon,
            CogerBalon,
            CorrerBases
        };

        /// <summary>
        /// Index in this list is the player id used by idAvatarActual, idAvatarBalon and the pass
        /// rules below; cycling code assumes it holds EquipoNumeroJugadores entries.
        /// </summary>
        private List<AvatarControlable> avatares = null;  //Jugadores del equipo

        /// <summary>
        /// Kept in 0..EquipoNumeroJugadores-1 by the next/previous cycling; starts at 0 in the
        /// constructor.
        /// </summary>
        public int idAvatarActual;  //Jugador que esta siendo controlado por el humano o la IA debe mover
        /// <summary>
        /// Reset to -1 by ResetBateoLanzamiento, so any indexing with it must wait until a player
        /// has the ball.
        /// </summary>
        public int idAvatarBalon;   //Id del avatar que tiene el balon
        public bool jugadorHumano;  //Utilizado para el lanzamiento(deja lanzar la maquina)

        //Utilizados para manejar el mando
        private GamePadState gamePadAnterior;  
        private GamePadState gamePadActual;
        public PlayerIndex playerIndice;

        /// <summary>
        /// Zero or below means unset: the CPU branch draws a new value only then, and
        /// ResetBateoLanzamiento puts it back to 0.
        /// </summary>
        public int PrecisionIA;              //Variable que controla (lanzamiento, batear...) del equipo

        public bool equipoLanzador;             //Utilizada para saber si el equipo lanza
        private EstadoEquipo estadoEquipo;      //Estado actual del equipo
        public Color ColorEquipo;               //Color del equipo

        /// <summary>
        /// Pitch is confirmed in two presses of the pitch button: the first press sets this flag,
        /// any later press sets the second one.
        /// </summary>
        public bool PosicionBalonEstablecida1;
        public bool PosicionBalonEstablecida2;
        public bool PosicionBateEstablecida;

        public bool EquipoTieneBalon;           //Comprueba si alguien del equipo lleva el balon
        public bool PaseDefinido;               //Cambiado a true cuando hay un balon en espacio
        public bool BalonControlado;            //Cuando alguien tiene el balon en las manos

        public Vector3 DireccionPase;
        public Vector3 PosicionActualBalon;

        //Comprueban si algun jugador va corriendo a cierta base
        public bool JugadorABase1;
        public bool JugadorABase2;
        public bool JugadorABase3;
        public bool JugadorABase4;

        /// <summary>
        /// Used as the modulus when cycling players, so it must not exceed the size of the avatar
        /// list.
        /// </summary>
        public static int EquipoNumeroJugadores = 9;

        private static Buttons BotonSiguienteJugador = Buttons.RightShoulder;
        private static Buttons BotonAnteriorJugador = Buttons.LeftShoulder;
        /// <summary>
        /// Pitch and swing share A; the team state decides which meaning applies.
        /// </summary>
        private static Buttons BotonLanzarBalon = Buttons.A;
        private static Buttons BotonGolpearBalon = Buttons.A;

        /// <summary>
        /// Each base button both sends runners and picks the pass target, so B, Y, X and A map to
        /// bases 1, 2, 3 and home in both roles.
        /// </summary>
        private static Buttons Base01 = Buttons.B;
        private static Buttons Base12 = Buttons.Y;
        private static Buttons Base23 = Buttons.X;
        private static Buttons Base30 = Buttons.A;

        /// <summary>
        /// Devuelve un iterador a través de los jugadores del equipo.
        /// </summary>
        public IEnumerator<AvatarControlable> JugadoresEquipo
        {
            get
            {
                return avatares.GetEnumerator();
            }
        }

        /// <summary>
        /// Hacemos que pase el balon el avatar del equipo al que controla el humano o la IA en su caso.
        /// </summary>
        public void Pasar()
        {
            // While pitching, the pass always comes from list entry 1 regardless of idAvatarBalon.
            if (estadoEquipo == EstadoEquipo.LanzarBalon)
            {
                //Si es el que lanza pasa el jugador 2
                this.avatares[1].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                return;
            }
            // Walks the list by position instead of indexing, so an idAvatarBalon of -1 or out of
            // range simply passes nobody.
            short i = 0;
            foreach (Avatar a in avatares)  //Si no pasa el jugador que tiene las bolas
            {
                if (i == this.idAvatarBalon)
                {
                    a.EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                }
                ++i;
            }
        }

        /// <summary>
        /// Metodo que devuelve el avatar que esta en posecion del balon del equipo que devuelve.
        /// </summary>
        public Avatar AvatarConBalon()
        {
            // Same pitching rule as in Pasar: entry 1 holds the ball while pitching.
            if (estadoEquipo == EstadoEquipo.LanzarBalon)
            {
                //Si es el que lanza el idAvatarBalon es 1 
                return this.avatares[1];
            }
            short i = 0;
            foreach (Avatar a in avatares)
            {
                if (i == this.idAvatarBalon)
                {
                    return a;
                }
                ++i;
            }

            // Reached when idAvatarBalon is -1 or beyond the list, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Devuelve el avatar controlado por el CPU o el humano dependiendo del estado de la partida.
        /// </summary>
        public Avatar AvatarActual()
        {
            // Unlike AvatarConBalon this indexes directly, so EquipoTieneBalon must only be true
            // while idAvatarBalon is a valid index.
            if (this.EquipoTieneBalon)
            {
                return avatares[idAvatarBalon];
            }
            else
            {
                return avatares[idAvatarActual];
            }
        }

        /// <summary>
        /// Propiedad que establece el estado de lanzamiento del equipo.
        /// </summary>
        public bool EquipoLanzador
        {
            get
            {
                return equipoLanzador;
            }
            // Copies the flag to every avatar so all of them rotate and behave as the pitching
            // side.
            set
            {
                equipoLanzador = value;
                IEnumerator<AvatarControlable> iterador = this.JugadoresEquipo;
                while (iterador.MoveNext())
                {
                    iterador.Current.equipoLanzador = equipoLanzador;
                }
            }
        }

        /// <summary>
        /// Estado actual del equipo.
        /// </summary>
        public EstadoEquipo EstadoEquipoActual
        {
            get
            {
                return estadoEquipo;
            }
            set
            {
                estadoEquipo = value;
                // Each run phase starts with fresh base counts; the CPU relies on
                // numeroBasesRecorridas below 2 to decide on taking an extra base.
                if (estadoEquipo == EstadoEquipo.CorrerBases)
                {
                    //Avatar que corre le resetamos el numeroBasesRecorridas
                    foreach (AvatarControlable temp in avatares)
                    {
                        temp.ResetearNumeroBases();
                    }
                }
            }
        }

        /// <summary>
        /// Constructor de la clase equipo.
        /// </summary>
        /// <param name="_avatares">Lista de jugadores</param>
        /// <param name="_player">Player index</param>
        /// <param name="_jugadorHumano">Indicade si es o no jugador humano</param>
        public Equipo(List<AvatarControlable> _avatares, PlayerIndex _player,
                        bool _jugadorHumano, Color color)
        {
            ColorEquipo = color;
            avatares = _avatares;
            jugadorHumano = _jugadorHumano;
            // The gamepad is only read for a human team; a CPU team leaves playerIndice at its
            // default.
            if (jugadorHumano)
            {
                this.playerIndice = _player;
                gamePadAnterior = GamePad.GetState(this.playerIndice);
            }
            //Reseteamos los jugadores
            foreach (AvatarControlable temp in avatares)
            {
                temp.ResetearJugador();
            }
            idAvatarActual = 0;
        }

        /// <summary> 
        /// Indicamos que el siguiente jugador es el que el jugador humano controlara(no devuelve nada).
        /// </summary>
        private void ObtenerSiguienteJugadorValido()
        {
            // Steps forward first so the current player is skipped, then wraps with the modulus.
            // Loops forever if no player has movimientoLibre.
            idAvatarActual++;

            while (true)
            {
                idAvatarActual %= Equipo.EquipoNumeroJugadores;
                if (avatares[idAvatarActual].movimientoLibre)
                {
                    break;
                }
                else
                {
                    idAvatarActual++;
                }
            }
        }

        /// <summary>
        /// Indicamos que el anterior jugador es el que el jugador humano controlara(no devuelve nada).
        /// </summary>
        private void ObtenerAnteriorJugadorValido()
        {
            // Mirror of the forward search: wraps from -1 to the last player, and also never ends
            // if nobody can move.
            idAvatarActual--;

            while (true)
            {
                if (idAvatarActual < 0)
                {
                    idAvatarActual = Equipo.EquipoNumeroJugadores - 1;
                }
                if (avatares[idAvatarActual].movimientoLibre)
                {
                    break;
                }
                else
                {
                    idAvatarActual--;
                }
            }
        }

        /// <summary>
        /// Metodo encargado de controlar lanzar el balon(no devuelve nada).
        /// </summary>
        private void ControlaEquipoLanzarBalon()
        {
            // Only the press edge counts (down now, up last frame), so holding the button confirms
            // only one step.
            if (gamePadActual.IsButtonDown(BotonLanzarBalon) && gamePadAnterior.IsButtonUp(BotonLanzarBalon))
            {
                if (PosicionBalonEstablecida1 == false)
                {
                    PosicionBalonEstablecida1 = true;
                }
                else
                {
                    PosicionBalonEstablecida2 = true;
                }
            }
        }

        /// <summary>
        /// Metodo controla el bateo del balon(no devuelve nada).
        /// </summary>
        private void ControlaEquipoBatearBalon()
        {
            // Edge-triggered and one-shot: once the swing is set, further presses are ignored
            // until ResetBateoLanzamiento.
            if (gamePadActual.IsButtonDown(BotonGolpearBalon) && gamePadAnterior.IsButtonUp(BotonGolpearBalon)
                && PosicionBateEstablecida == false)
            {
                PosicionBateEstablecida = true;
            }
        }

        /// <summary>
        /// Metodo que controla el correr bases de los avatares(no devuelve nada).
        /// </summary>
        private void ControlaEquipoCorrerBases()
        {
            //Vemos si aprieta la base 1
            if (gamePadActual.IsButtonDown(Base01))
            {
                // Only the first runner heading to this base moves each frame because of the
                // break.
                foreach (AvatarControlable temp in avatares)
                {
                    //Comprobamos si el jugador actual va a la base 1
                    if (temp.JugadorBaseActual == 0)
                    {
                        //Si el jugador esta en la posicion de bateo esperar a que vuelva a apretar el boton para
                        //permitirle correr
                        if (temp.Posicion == Partido.PosicionBateador)
                        {
                            // The batter needs a fresh press, so the hold that confirmed the swing
                            // does not also start the run; runners already moving keep going while
                            // held.
                            if (gamePadAnterior.IsButtonUp(Base01))
                            {
                                temp.Mover();
                                break;
                            }
                        }
                        else
                        {
                            temp.Mover();
                            break;
                        }
                    }
                }
            }

            //Vemos si aprieta la base 2
            if (gamePadActual.IsButtonDown(Base12))
            {
                foreach (AvatarControlable temp in avatares)
                {
                    if (temp.JugadorBaseActual == 1)
                    {
                        if (temp.Posicion == Partido.PosicioBase1)
                        {
                            if (gamePadAnterior.IsButtonUp(Base12))
                            {
                                temp.Mover();
                                break;
                            }
                        }
                        else
                        {
                            temp.Mover();
                            break;
                        }
                    }
                }
            }
            //Vemos si aprieta la base 3
            if (gamePadActual.IsButtonDown(Base23))
            {
                foreach (AvatarControlable temp in avatares)
                {
                    if (temp.JugadorBaseActual == 2)
                    {
                        if (temp.Posicion == Partido.PosicioBase2)
                        {
                            if (gamePadAnterior.IsButtonUp(Base23))
                            {
                                temp.Mover();
                                break;
                            }
                        }
                        else
                        {
                            temp.Mover();
                            break;
                        }
                    }
                }
            }
            //Vemos si aprieta la base 4
            if (gamePadActual.IsButtonDown(Base30))
            {
                foreach (AvatarControlable temp in avatares)
                {
                    if (temp.JugadorBaseActual == 3)
                    {
                        if (temp.Posicion == Partido.PosicioBase3)
                        {
                            if (gamePadAnterior.IsButtonUp(Base30))
                            {
                                temp.Mover();
                                break;
                            }
                        }
                        else
                        {
                            temp.Mover();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Controlar el balon(no devuelve nada).
        /// </summary>
        private void ControlarEquipoCogerBalon()
        {
            //Este metodo es solo el del jugador humano
            //Primero controlamos los botones
            if (jugadorHumano)
            {
                // Reads the pad state again here, overwriting the value just read in Actualizar.
                gamePadActual = GamePad.GetState(this.playerIndice);

                Vector3 direccion;
                GamePadState padActual = GamePad.GetState(this.playerIndice);

                // Maps the left stick onto the ground plane: stick X to world X and stick Y to
                // world Z, leaving Y at 0.
                direccion = new Vector3(
                        padActual.ThumbSticks.Left.X, 0,
                        GamePad.GetState(this.playerIndice).ThumbSticks.Left.Y);

                //Todo debe ser relativo a la camara
                direccion = Vector3.Transform(direccion,
                   Matrix.CreateRotationY(MathHelper.ToRadians(45)));
                //Invertimos la X porque es al reves que en el space
                direccion.X *= -1;
                

                //Si tu jugador no se puede mover pasa a otro
                if (avatares[idAvatarActual].movimientoLibre == false)
                {
                    // Hands control to the next movable player before applying the stick, so a
                    // blocked player never receives the input.
                    ObtenerSiguienteJugadorValido();
                }

                //Actualizamos la posicion del avatar
                avatares[idAvatarActual].Mover(direccion);
                // Also saved again by Actualizar after this returns, so both copies end up holding
                // the same state.
                gamePadAnterior = gamePadActual;
            }
        }

        /// <summary>
        /// Controlar pasar el balon(no devuelve nada).
        /// </summary>
        private void ControlarEquipoPasarBalon()
        {
            if (this.BalonControlado)
            {
                // Each base button passes toward that base, except when the holder is the player
                // tied to that base; a holder in the other listed position throws to the pitcher
                // spot instead.
                if (gamePadActual.IsButtonDown(Base01) && gamePadAnterior.IsButtonUp(Base01) && idAvatarBalon != 2)
                {
                    Vector3 PosicionAvatarConBalon = avatares[idAvatarBalon].Posicion;
                    if (idAvatarBalon == 4)
                    {
                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                    }
                    else
                    {
                        this.DireccionPase = Partido.PosicionDefensorPrimera - PosicionAvatarConBalon;
                    }
                    // Direction is a unit vector; if the holder is standing on the target point
                    // the difference is zero and normalizing it gives no usable direction.
                    this.DireccionPase.Normalize();
                    avatares[idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                    PaseDefinido = true;
                }
                if (gamePadActual.IsButtonDown(Base12) && gamePadAnterior.IsButtonUp(Base12) && idAvatarBalon != 3)
                {
                    Vector3 PosicionAvatarConBalon = avatares[idAvatarBalon].Posicion;
                    if (idAvatarBalon == 0)
                    {
                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                    }
                    else
                    {
                        this.DireccionPase = Partido.PosicionDefensorSegunda - PosicionAvatarConBalon;
                    }
                    this.DireccionPase.Normalize();
                    avatares[idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                    PaseDefinido = true;
                }
                if (gamePadActual.IsButtonDown(Base23) && gamePadAnterior.IsButtonUp(Base23) && idAvatarBalon != 4)
                {
                    Vector3 PosicionAvatarConBalon = avatares[idAvatarBalon].Posicion;
                    if (idAvatarBalon == 2)
                    {
                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                    }
                    else
                    {
                        this.DireccionPase = Partido.PosicionDefensorTercera - PosicionAvatarConBalon;
                    }
                    this.DireccionPase.Normalize();
                    avatares[idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                    PaseDefinido = true;
                }
                if (gamePadActual.IsButtonDown(Base30) && gamePadAnterior.IsButtonUp(Base30) && idAvatarBalon != 0)
                {
                    Vector3 PosicionAvatarConBalon = avatares[idAvatarBalon].Posicion;
                    if (idAvatarBalon == 3)
                    {
                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                    }
                    else
                    {
                        this.DireccionPase = Partido.PosicionReceptor - PosicionAvatarConBalon;
                    }
                    this.DireccionPase.Normalize();
                    avatares[idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                    PaseDefinido = true;
                }
                // Once a pass is set the ball is free, so no more pass buttons are read until
                // someone controls it again.
                if (PaseDefinido)
                {
                    BalonControlado = false;
                }
            }
        }

        /// <summary>
        /// Método que obtiene el ganador de las bases llegando a hom run devuele si es el ganador.
        /// </summary>
        /// <param name="ms">lo que ha avanzado en tiempo</param>
        /// <returns>bool</returns> 
        public bool ActualizarHomeRun(int ms)
        {
            // The team wins only when every avatar is either home (4) or out of play (-1); it also
            // advances each one for this frame.
            bool EquipoGanador = true;
            foreach (AvatarControlable avatarActual in avatares)
            {
                avatarActual.Mover();
                avatarActual.Actualizar(ms);
                if (avatarActual.JugadorBaseActual != 4 && avatarActual.JugadorBaseActual != -1)
                {
                    EquipoGanador = false;
                }
            }

            return EquipoGanador;
        }

        /// <summary>
        /// Método inicializa los parámetros del equipo(no devuelve nada).
        /// </summary>
        public void ResetBateoLanzamiento()
        {
            PrecisionIA = 0;
            PosicionBalonEstablecida1 = false;
            PosicionBalonEstablecida2 = false;
            PosicionBateEstablecida = false;
            EquipoTieneBalon = false;
            BalonControlado = false;
            PaseDefinido = false;
            // -1 means nobody holds the ball; AvatarConBalon returns null for it.
            idAvatarBalon = -1;
        }

        /// <summary>
        /// Metodo que Inicializa el pad(no devuelve nada).
        /// </summary>
        public void InicializarPad()
        {
            // Call before a human phase starts so a button already held does not count as a new
            // press.
            gamePadAnterior = GamePad.GetState(this.playerIndice);
        }

        /// <summary>
        /// Función que actualiza los valores del estado del equipo(no devuelve nada).
        /// </summary>
        /// <param name="ms">lo que han avanzado en el tiempo</param>
        public void Actualizar(int ms)
        {
            if (jugadorHumano)
            {
                //Controlamos su dependiendo del estado del equipo los botones
                gamePadActual = GamePad.GetState(this.playerIndice);
                switch (this.estadoEquipo)
                {
                    case EstadoEquipo.LanzarBalon:
                        {
                            ControlaEquipoLanzarBalon();
                            break;
                        }
                    case EstadoEquipo.BatearBalon:
                        {
                            ControlaEquipoBatearBalon();
                            break;
                        }
                    case EstadoEquipo.CogerBalon:
                        {
                            if (EquipoTieneBalon == false)
                            {
                                // Shoulder buttons change the selected fielder only while the team
                                // lacks the ball.
                                if (gamePadActual.IsButtonDown(BotonSiguienteJugador) && gamePadAnterior.IsButtonUp(BotonSiguienteJugador))
                                {
                                    ObtenerSiguienteJugadorValido();
                                }
                                if (gamePadActual.IsButtonDown(BotonAnteriorJugador) && gamePadAnterior.IsButtonUp(BotonAnteriorJugador))
                                {
                                    ObtenerAnteriorJugadorValido();
                                }
                                ControlarEquipoCogerBalon();
                            }
                            else
                            {
                                ControlarEquipoPasarBalon();
                            }
                            break;
                        }
                    case EstadoEquipo.CorrerBases:
                        {
                            ControlaEquipoCorrerBases();
                            break;
                        }
                }

                // Saved after all handlers so every edge check this frame compares against the
                // same previous frame.
                gamePadAnterior = gamePadActual;
            }
            else //Jugador cpu
            {
                switch (this.estadoEquipo)
                {
                    case EstadoEquipo.LanzarBalon:
                        {
                            // A new Random per frame is seeded from the clock, but the draw only
                            // happens while PrecisionIA is unset, so it is taken once per pitch.
                            Random random = new Random();
                            if (this.PrecisionIA <= 0)
                            {
                                // Pitch precision falls in 50..99; Next's upper bound is
                                // exclusive.
                                PrecisionIA = random.Next(50, 100);
                            }
                            break;
                        }
                    case EstadoEquipo.BatearBalon:
                        {
                            Random random = new Random();
                            if (this.PrecisionIA <= 0)
                            {
                                // Swing precision falls in 0..79, so a draw of 0 leaves the value
                                // unset and it is drawn again next frame.
                                PrecisionIA = random.Next(0, 80);
                            }
                            break;
                        }
                    case EstadoEquipo.CogerBalon:
                        {
                            if (EquipoTieneBalon == false)
                            {
                                //Vamos buscando el jugador que puede moverse y con menor distancia con el balon
                                int indice = 0;
                                int jugador_tomado = 0;
                                // -1 marks no candidate yet; the first movable player is taken and
                                // later ones only if strictly closer, so ties keep the earliest.
                                float distancia = -1;
                                foreach (AvatarControlable temp in avatares)
                                {
                                    if (temp.movimientoLibre)//Comprobamos que pueda moverse
                                    {
                                        if (distancia < 0)
                                        {
                                            jugador_tomado = indice;
                                            distancia = Vector3.Distance(temp.Posicion, PosicionActualBalon);
                                        }
                                        else
                                        {
                                            if (Vector3.Distance(temp.Posicion, PosicionActualBalon) < distancia)
                                            {
                                                jugador_tomado = indice;
                                                distancia = Vector3.Distance(temp.Posicion, PosicionActualBalon);
                                            }//Endif
                                        }//End if
                                    }//Endif
                                    indice++;
                                }//EndForeach
                                // Walks a new enumerator up to the chosen index. If nobody can
                                // move, jugador_tomado stays 0 and player 0 chases the ball
                                // anyway.
                                indice = -1;
                                IEnumerator<AvatarControlable> enumerador = this.JugadoresEquipo;
                                while (indice != jugador_tomado)
                                {
                                    enumerador.MoveNext();
                                    indice++;
                                }//Endwhile
                                Vector3 direccion = PosicionActualBalon - enumerador.Current.Posicion;
                                // Vertical distance is dropped so the fielder runs along the
                                // ground toward the ball.
                                direccion.Y = 0;
                                direccion.Normalize();
                                enumerador.Current.Mover(direccion);

                            }
                            else
                            {
                                if (BalonControlado)
                                {
                                    //Cogemos la posicion del idAvatarbalon
                                    Vector3 PosicionAvatarConBalon = avatares[this.idAvatarBalon].Posicion;
                                    //Y vemos hacia donde tiene que pasar

                                    if (JugadorABase1 == false && JugadorABase2 == false && JugadorABase3 == false && JugadorABase4 == false)
                                    {
                                        //Siempre tiramos a casa si no hay nadie delante
                                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                                        this.DireccionPase.Normalize();
                                        avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                        PaseDefinido = true;
                                    }
                                    else
                                    {
                                        //Aqui dejamos de saber que en cuanto hay un jugador que va a la base 2
                                        //pasamos a la base 2 excep que el que tenga el bal sea la base 3
                                        if (JugadorABase2 && this.idAvatarBalon != 3)
                                        {
                                            this.DireccionPase = Partido.PosicionDefensorSegunda - PosicionAvatarConBalon;
                                            this.DireccionPase.Normalize();
                                            avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                            PaseDefinido = true;
                                        }
                                        else
                                        {
                                            //Aqui dejamos de saber que en cuanto hay un jugador que va a la base 1
                                            //pasamos a la base 1 excep que el que tenga el ball sea el de la base 2
                                            if (JugadorABase1 && this.idAvatarBalon != 2)
                                            {
                                                this.DireccionPase = Partido.PosicionDefensorPrimera - PosicionAvatarConBalon;
                                                this.DireccionPase.Normalize();
                                                avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                                PaseDefinido = true;
                                            }
                                            else
                                            {
                                                //Aqui dejamos de saber que en cuanto hay un jugador que va a la base 3
                                                //pasamos a la base 3 excep que el que tenga el bal sea el de la base 4
                                                if (JugadorABase3 && this.idAvatarBalon != 4)
                                                {
                                                    this.DireccionPase = Partido.PosicionDefensorTercera - PosicionAvatarConBalon;
                                                    this.DireccionPase.Normalize();
                                                    avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                                    PaseDefinido = true;
                                                }
                                                else
                                                {
                                                    //Aqui dejamos de saber que en cuanto hay un jugador que va a la base 4
                                                    //pasamos a la base 4 excep que el que tenga el bal sea el de la base 0
                                                    if (this.idAvatarBalon != 0)
                                                    {
                                                        this.DireccionPase = Partido.PosicionReceptor - PosicionAvatarConBalon;
                                                        this.DireccionPase.Normalize();
                                                        avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                                        PaseDefinido = true;
                                                    }
                                                    else
                                                    {//Y si el que tiene el balon es el de la base 0 y hay alguien corriendo hara la jugadada maestra
                                                        //que es tirar a casa siempre
                                                        this.DireccionPase = Partido.PosicionLanzador - PosicionAvatarConBalon;
                                                        this.DireccionPase.Normalize();
                                                        avatares[this.idAvatarBalon].EspecificarEstadoAvatar(Avatar.EstadoAvatar.Pasar);
                                                        PaseDefinido = true;
                                                    }//endif
                                                }//End if
                                            }//End If
                                        }//End if
                                    }//End if
                                    if (PaseDefinido)
                                    {
                                        BalonControlado = false;
                                    }//endif
                                }//endif
                            }//End if
                            break;
                        }
                    case EstadoEquipo.CorrerBases:
                        {
                            foreach (AvatarControlable temporal in avatares)
                            {
                                switch (temporal.JugadorBaseActual)
                                {
                                    case 0:
                                        {
                                            temporal.Mover();
                                            break;
                                        }
                                    case 1:
                                        {
                                            // Exact Vector3 comparison: a runner counts as on base
                                            // only when placed exactly on the base point.
                                            if (temporal.Posicion != Partido.PosicioBase1)
                                            {
                                                temporal.Mover();
                                            }
                                            else
                                            {
                                                //Que la distancia sea mayor a 2500 es para no esperar a que el balon pase muerto
                                                if (Vector3.Distance(PosicionActualBalon, Partido.PosicioBase2) >= 25 * 100
                                                    && temporal.numeroBasesRecorridas < 2)
                                                {
                                                    temporal.Mover();
                                                }
                                                else
                                                {
                                                    //Se queda en su base si no hay nadie o si ya va el de atras a por el
                                                    foreach (AvatarControlable temp in avatares)
                                                    {
                                                        if (temp.JugadorBaseActual == 0)
                                                        {
                                                            temporal.Mover();
                                                            break;
                                                        }
                                                    }
                                                }//endif
                                            }//endif
                                            break;
                                        }
                                    case 2:
                                        {
                                            if (temporal.Posicion != Partido.PosicioBase2)
                                            {
                                                temporal.Mover();
                                            }
                                            else
                                            {
                                                // 70 * 50 = 3500 units from third base is the CPU
                                                // threshold for leaving second.
                                                if (Vector3.Distance(PosicionActualBalon, Partido.PosicioBase3) >= 70 * 50
                                                    && temporal.numeroBasesRecorridas < 2)
                                                {
                                                    temporal.Mover();
                                                }
                                                else
                                                {
                                                    //Se queda en su base si no hay nadie o si ya va el de atras a por el
                                                    foreach (AvatarControlable temp in avatares)
                                                    {
                                                        // A runner counts as behind only once off first base
                                                        // and heading to second.
                                                        if (temp.JugadorBaseActual == 1 && temp.Posicion != Partido.PosicioBase1)
                                                        {
                                                            temporal.Mover();
                                                            break;
                                                        }
                                                    }
                                                }//endif
                                            }//endif
                                            break;
                                        }
                                    case 3:
                                        {
                                            if (temporal.Posicion != Partido.PosicioBase3)
                                            {
                                                temporal.Mover();
                                            }
                                            else
                                            {
                                                // 20 * 150 = 3000 units from home is the CPU
                                                // threshold for leaving third.
                                                if (Vector3.Distance(PosicionActualBalon, Partido.PosicioBase4) >= 20 * 150
                                                    && temporal.numeroBasesRecorridas < 2)
                                                {
                                                    temporal.Mover();
                                                }
                                                else
                                                {
                                                    //Se queda en su base si no hay nadie o si ya va el de atras a por el
                                                    foreach (AvatarControlable temp in avatares)
                                                    {
                                                        if (temp.JugadorBaseActual == 2 && temp.Posicion != Partido.PosicioBase2)
                                                        {
                                                            temporal.Mover();
                                                            break;
                                                        }
                                                    }
                                                }//endif
                                            }//endif
                                            break;
                                        }
                                }//end switch
                            }//endforeach
                            break;
                        }
                }//End switch
            }//End if

            // Position in the list, used to match idAvatarBalon while flagging the ball holder.
            int indice2 = 0;
            //Actualizamos segun que estado sea la posicion de avatar segun quien tenga el balon, quien lo lance, o quien rote
            foreach (AvatarControlable temp in avatares)
            {
                //Si hace falta indicamos la posicion de la bola para rotar el avatar
                if (this.equipoLanzador == true)
                {
                    temp.ActualizarRotacion(PosicionActualBalon - temp.Posicion);
                }
                temp.Actualizar(ms);
                //Para que el jugador que tenga la base gire y vaya de cara a la posicion
                if (estadoEquipo != EstadoEquipo.LanzarBalon)
                {
                    if (indice2 == idAvatarBalon)
                    {
                        temp.tienebalon = true;
                    }
                    else
                    {
                        temp.tienebalon = false;
                    }
                }
                // The batter swings automatically once the ball's Z passes 100 units short of the
                // pitcher's Z.
                if (temp.Posicion == Partido.PosicionBateador)
                {
                    if (PosicionActualBalon.Z < (Partido.PosicionLanzador + new Vector3(-20f, 0, -100f)).Z)
                    {
                        temp.Batear();
                    }
                }
                indice2++;
            }
        }

        /// <summary>
        /// Metodo que dibuja el avatar(no devuelve nada).
        /// </summary>
        /// <param name="vista">Vista del dibujado</param>
        /// <param name="projeccion">Proyeccion del dibujado</param>
        public void Dibujar(Matrix vista, Matrix projeccion)
        {
            foreach (Avatar temp in avatares)
            {
                temp.Dibujar(vista, projeccion);
            }
        }

        public void DibujarPresentacionEquipo()
        {
            //Creamos una vista donde se vean los dos jugadores y el color
             Matrix vista = Matrix.CreateLookAt(new Vector3(0, 1, -5),
                                new Vector3(0, 1, 1), Vector3.Up);

             // Aspect ratio fixed at 1280/720; the division is done in float so it is not cut to
             // an integer.
             Matrix projeccion = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45),
                        1280 / 720f, 1f, 10000);

            //Dependiendo sierto si es lanzador o no cambiamos los arauentes
             int indice = 0;
            // The batting team lines up to the left and the pitching team to the right; entries 0
            // and 1 are set to ±1 and ±0.5, and later entries go further out in 0.5 steps.
            if (!this.equipoLanzador)
            {
                foreach (AvatarControlable temp in avatares)
                {
                    temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(-0.5f - (0.5f * indice), 0.0f, 3.5f);
                    if (indice == 0)
                    {
                        temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(-1f, 0.0f, 3.5f);
                    }
                    if (indice == 1)
                    {
                        temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(-0.5f, 0.0f, 3.5f);
                    }
                            
                    temp.avatarRenderer.Projection = projeccion;

                    temp.avatarRenderer.View = vista;

                    temp.avatarRenderer.Draw(temp.avatarAnimation.BoneTransforms,
                                             temp.avatarAnimation.Expression);
                    ++indice;
                }
            }
            else
            {
                foreach (AvatarControlable temp in avatares)
                {
                    temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(0.5f + (0.5f * indice), 0.0f, 3.5f);
                    if (indice == 0)
                    {
                        temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(1f, 0.0f, 3.5f);
                    }
                    if (indice == 1)
                    {
                        temp.avatarRenderer.World = Matrix.Identity * Matrix.CreateTranslation(0.5f, 0.0f, 3.5f);
                    }
                    temp.avatarRenderer.Projection = projeccion;

                    temp.avatarRenderer.View = vista;

                    temp.avatarRenderer.Draw(temp.avatarAnimation.BoneTransforms,
                                             temp.avatarAnimation.Expression);
                    ++indice;
                }
            } 
            
        }
    }
}
