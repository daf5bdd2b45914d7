/*
 * Runs one baseball match between two teams of avatars. Actualizar is called each frame and drives
 * an outer state machine: team presentation, play, pause with help pages, and the final
 * scoreboard. During play, an inner cycle stored in the GestionPartido struct moves through pitch,
 * swing, running or home run, a short finish delay, and the scoreboard. That struct holds the
 * shared counters: inning, runs per inning and in total, strikes, outs, batting order, and the
 * oscillating bar positions that time the pitch and the swing. Bases are tracked through each
 * avatar's JugadorBaseActual and exact position, and the Comprobar methods turn those into outs
 * and runs. CrearPartido must run before InicializarPartido, and both must run before Actualizar
 * or Dibujar.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion
namespace AvatarBaseball
{
    /// <summary>
    /// The constructor loads all assets and builds 18 avatars. CrearPartido splits the avatars into
    /// a red local team and a blue visiting team. InicializarPartido resets the match, and then
    /// Actualizar and Dibujar run the match and draw it each frame.
    /// </summary>
    public class Partido
    {

        #region Tipos
        /// <summary>
        /// These are the outer match states. The constructor and CrearPartido set Parado, and
        /// InicializarPartido sets PresentacionEquipos. Actualizar moves to Jugando after the
        /// presentation, to Pausa on Start, to MarcadorFinal when the game ends or Back is pressed
        /// in pause, and to Terminado after A is pressed on the final scoreboard.
        /// </summary>
        public enum EstadoPartido { Parado, PresentacionEquipos, Jugando, MarcadorFinal, Terminado, Pausa };

        /// <summary>
        /// This is a mutable struct kept in the gestionPartido field. Calls such as
        /// gestionPartido.CambiarEquipos() change the field in place. Copying it to a local first
        /// would change only the copy and lose the update.
        /// </summary>
        public struct GestionPartido
        {
            /// <summary>
            /// This is the inner play cycle. Lanzando leads to Bateando. A hit leads to Corriendo
            /// or HomeRun, while a strike goes straight to Terminado. Terminado returns to
            /// Lanzando, or to Puntuaciones when the sides swap, and Puntuaciones returns to
            /// Lanzando after its display time.
            /// </summary>
            public enum AccionPartido { Lanzando, Bateando, Corriendo, Terminado, Puntuaciones, HomeRun };
            public AccionPartido accionActual;

            /// <summary>
            /// This is the current inning, used as the index into the score arrays. CambiarEquipos
            /// increments it only when the local team finishes batting, so one inning covers both
            /// halves.
            /// </summary>
            public int rondas;                          //Nº rondas
            /// <summary>
            /// Slots 0 to 8 hold per-inning runs and slot 9 holds the match total. Keeping inning
            /// scores apart from the total therefore needs a round count of at most nine.
            /// </summary>
            public int[] puntosLocal;                   //Puntos de cada Equipo en la ronda0-9
            public int[] puntosVisitante;


            /// <summary>
            /// This counts strikes for the batter at the plate. A third strike sends the batter out
            /// through ComprobarJugadoresEliminados.
            /// </summary>
            public int strikesBateadorActual;
            /// <summary>
            /// The two pitch markers wrap between 0 and 444. Each posicionar flag, when true,
            /// freezes its value so that ActualizarPosiconesBateo stops moving it.
            /// </summary>
            public int posicionBola1;
            public bool posicionarPosicionBola1;
            public int posicionBola2;
            public bool posicionarPosicionBola2;
            /// <summary>
            /// The bat cursor wraps between 0 and 939 and is frozen by posicionarPosicionBate.
            /// </summary>
            public int posicionBate;
            public bool posicionarPosicionBate;
            /// <summary>
            /// This is the modulus for both pitch markers. It is also the scale for the AI timing
            /// targets and the home run target in Actualizar.
            /// </summary>
            public static int posicionMaximaBola = 445;
            /// <summary>
            /// This is the modulus for the bat cursor, so its range is wider than the ball markers'
            /// range.
            /// </summary>
            private static int posicionMaximaBolaBate = 940;

            /// <summary>
            /// These are the outs in the current half-inning. More than two outs makes the
            /// Terminado step swap sides.
            /// </summary>
            public int bateadoresEliminados;
            public int bateadorEquipoLocal;              //Num jugador del posible batador actual [0,8]
            public int bateadorEquipoVisitante;            //Num jugador del posible batador actual [0,8]


            public bool bateaEquipoLocal;           //true si el equipo de abajo es el que batea
            public bool partidaFinalizada;          //Partida finalizada?
            public bool balonBateado;               //si es true el balon ha sido bateado

            /// <summary>
            /// Milliseconds the scoreboard has been shown. ActualizarPuntuaciones compares it with
            /// 7000.
            /// </summary>
            private int msMostrarPuntuaciones;
            /// <summary>
            /// Milliseconds spent in the Terminado delay. Actualizar waits until it exceeds 1000
            /// before resolving the play.
            /// </summary>
            public int msTerminar;
            /// <summary>
            /// The round limit copied in at initialization. CambiarEquipos ends the game when
            /// rondas reaches it.
            /// </summary>
            private int NumeroRondas;

            /// <summary>
            /// Set once rondas reaches 6. The Puntuaciones step plays the song and clears the flag,
            /// so the song plays once per match.
            /// </summary>
            public bool playTakeMeOutTheBall;



            //Inicializa u nuevo partido, para comenzar su ejecución
            public void InicializarGestionPartido(int MaxNumeroRondas)
            {
                playTakeMeOutTheBall = false;
                NumeroRondas = MaxNumeroRondas;
                rondas = 0;
                bateaEquipoLocal = false;
                partidaFinalizada = false;
                posicionarPosicionBate = false;
                posicionarPosicionBola1 = false;
                posicionarPosicionBola2 = false;
                balonBateado = false;
                // New arrays are allocated, so scores from an earlier match on this struct are not
                // carried over.
                puntosLocal = new int[10];
                puntosVisitante = new int[10];
                for (int i = 0; i < 10; i++)
                {
                    puntosLocal[i] = 0;
                    puntosVisitante[i] = 0;
                }
                strikesBateadorActual = 0;
                bateadoresEliminados = 0;
                bateadorEquipoLocal = 0;
                bateadorEquipoVisitante = 0;
                posicionBola1 = 0;
                posicionBola2 = 0;
                posicionBate = 0;
                accionActual = AccionPartido.Lanzando;
            }

            /// <summary>
            /// Must be called before entering Puntuaciones so that the 7-second display starts from
            /// zero.
            /// </summary>
            public void InicializarPuntuaciones()
            {
                msMostrarPuntuaciones = 0;
            }

            public void InicializarTerminar()
            {
                msTerminar = 0;
            }

            /// <summary>
            /// Accumulates frame time and flips the action back to Lanzando once more than 7000 ms
            /// have passed. For example, with 20 ms frames this happens on the 351st frame, at 7020
            /// ms. Actualizar detects the flip by reading accionActual right after this call.
            /// </summary>
            public void ActualizarPuntuaciones(int ms)
            {
                msMostrarPuntuaciones += ms;
                if (msMostrarPuntuaciones > 7000)
                    accionActual = AccionPartido.Lanzando;
            }

            /// <summary>
            /// Adds one run to the batting side, both to the current inning slot and to the total
            /// in slot 9. Which side gets the run depends on bateaEquipoLocal.
            /// </summary>
            public void CarreraRealizada()
            {
                if (bateaEquipoLocal)
                {
                    puntosLocal[rondas]++;      //Acumula todos los puntos de la ronda actual
                    puntosLocal[9]++;          //Acumula todos los puntos de la partida
                }
                else
                {
                    puntosVisitante[rondas]++;
                    puntosVisitante[9]++;
                }
            }


            /// <summary>
            /// Ends a half-inning. It first advances the outgoing team's batting order, so that
            /// team starts with a new batter next time, and clears strikes and outs. The inning
            /// counter rises only after the local half. The game is marked finished once rondas
            /// reaches the limit, and the batting side then flips. For example, with three rounds,
            /// the local team finishing inning index 2 makes rondas 3, which sets
            /// partidaFinalizada.
            /// </summary>
            public void CambiarEquipos()
            {
                CambiarBateador();
                strikesBateadorActual = 0;
                bateadoresEliminados = 0;
                if (bateaEquipoLocal)
                {
                    rondas++;
                    if (rondas == 6)
                    {
                        playTakeMeOutTheBall = true;
                    }
                }
                if (rondas >= NumeroRondas)
                    partidaFinalizada = true;
                bateaEquipoLocal = !bateaEquipoLocal;
                accionActual = AccionPartido.Lanzando;

            }


            //Cambia de bateador
            public void CambiarBateador()
            {
                if (bateaEquipoLocal)
                    bateadorEquipoLocal = ((bateadorEquipoLocal + 1) % Equipo.EquipoNumeroJugadores);
                else
                    bateadorEquipoVisitante = ((bateadorEquipoVisitante + 1) % Equipo.EquipoNumeroJugadores);
                strikesBateadorActual = 0;
                posicionBate = 0;
                posicionarPosicionBola1 = true;
                posicionarPosicionBola2 = true;
                posicionarPosicionBate = true;
                posicionBola1 = 0;
                posicionBola2 = 0;
                accionActual = AccionPartido.Lanzando;
            }

            /// <summary>
            /// Advances each unfrozen marker by its speed times ms and wraps it. The ball markers
            /// move 0.5 units per ms and the bat moves 1.25. For example, posicionBola1 at 430 with
            /// ms 40 gives 450, which wraps to 5, and posicionBate at 930 with ms 40 gives 980,
            /// which wraps to 40. The int cast drops any half unit.
            /// </summary>
            public void ActualizarPosiconesBateo(int ms)
            {
                if (!posicionarPosicionBola1)
                    posicionBola1 = ((int)(posicionBola1 + 0.5d * ms) % posicionMaximaBola);
                if (!posicionarPosicionBola2)
                    posicionBola2 = ((int)(posicionBola2 + 0.5d * ms) % posicionMaximaBola);
                if (!posicionarPosicionBate)
                    posicionBate = ((int)(posicionBate + 1.25d * ms) % posicionMaximaBolaBate);
            }

        }

        #endregion

        #region Misc
        //Posiciones iniciales para los elementos del campo.
        public static Vector3 PosicionBateador = new Vector3(-50, 0, 0);
        public static Vector3 PosicionReceptor = new Vector3(75, 0, -75);
        public static Vector3 PosicionLanzador = new Vector3(-525, 0, 525);

        /// <summary>
        /// Each defender is placed 100 units beyond its base along the same line.
        /// </summary>
        public static Vector3 PosicionDefensorPrimera = new Vector3(-1150, 0, 0);
        public static Vector3 PosicionDefensorSegunda = new Vector3(-1150, 0, 1150);
        public static Vector3 PosicionDefensorTercera = new Vector3(0, 0, 1150);

        /// <summary>
        /// The bases lie on the X–Z plane with home at the origin. The code compares runners to
        /// these exact vectors with != and ==, so a runner counts as standing on a base only at
        /// exactly these coordinates.
        /// </summary>
        public static Vector3 PosicioBase1 = new Vector3(-1050, 0, 0);
        public static Vector3 PosicioBase2 = new Vector3(-1050, 0, 1050);
        public static Vector3 PosicioBase3 = new Vector3(0, 0, 1050);
        public static Vector3 PosicioBase4 = new Vector3(0, 0, 0);

        /// <summary>
        /// A point far outside the field. Batting players who are not in play are parked here, away
        /// from view and from the ball.
        /// </summary>
        public static Vector3 PosicionNoValida = new Vector3(8000000000, 0, -8000000000);
        /// <summary>
        /// Added to a player's position to place the ball at hand height, Y = 40.
        /// </summary>
        public static Vector3 BalonAlturaPaseBateo = new Vector3(0, 40, 0);

        /// <summary>
        /// Team colours. The HUD methods pick red or blue icons by testing a team's colour for
        /// equality with ColorEquipoRojo.
        /// </summary>
        public static Color ColorEquipoRojo = new Color(219, 135, 120, 255);
        public static Color ColorEquipoAzul = new Color(191, 224, 242, 255);
        #endregion

        #region Miembros
        private Camera3D camera;
        /// <summary>
        /// The constructor fills these lists. avatares1 takes the first nine blue avatars, and
        /// CrearPartido gives them to the visitors. avatares2 takes the red avatars, which go to
        /// the local team.
        /// </summary>
        private List<AvatarControlable> avatares1 = new List<AvatarControlable>();
        private List<AvatarControlable> avatares2 = new List<AvatarControlable>();
        private Pelota pelota;
        private Equipo equipoLocal;
        private Equipo equipoVisitante;
        private Game juego;
        private GestorSonidos gestorSonidos;
        private GestorOuts gestorOuts;
        private GestorStrikes gestorStrikes;
        private GestorVibraciones gestorVibraciones;
        /// <summary>
        /// The outer state, public so callers can read it. After the final scoreboard is confirmed
        /// it becomes Terminado, and Actualizar then handles no further state.
        /// </summary>
        public EstadoPartido estadoPartido;
        /// <summary>
        /// Held as a struct field, so the methods called on it update the match state directly.
        /// </summary>
        private GestionPartido gestionPartido;

        Texture2D texturaPixel;
        //Gráficos
        private Texture2D graficosBarraLanzamiento;
        private Texture2D graficosBarraLimite;
        private Texture2D graficosOut;
        private Texture2D graficosStrike;

        private Texture2D graficoScoreboard;
        private Texture2D graficoStrikeDisponible;
        private Texture2D graficoStrikeGastado;

        private Texture2D graficosJugadorRojo;
        private Texture2D graficosJugadorAzul;
        private Texture2D graficosJugadorEliminado;

        private Texture2D graficosBateoAzul;
        private Texture2D graficosBateoRojo;
        private Texture2D graficosLanzaAzul;
        private Texture2D graficosLanzaRojo;
        private Texture2D graficosSkipHimno;
        private Texture2D graficosMainMenu;

        private Texture2D graficosSelectorJugador;
        private Texture2D graficosSelectorBalon;

        /// <summary>
        /// Background images. Dibujar uses campoVista1 for the Aerea camera and campoVista2 for
        /// Aerea2.
        /// </summary>
        Texture2D campoVista1, campoVista2;
        //Gráficos presentacion equipos
        private Texture2D graficosPausa;
        private Texture2D graficosHomeRun;
        private Texture2D graficosGrandSlam;
        private Texture2D graficosPresentacionEquipos;
        private Texture2D graficosPresentacionEquiposCarteles;
        /// <summary>
        /// Fifteen help pages, selected by indiceAyuda in the range 0 to 14.
        /// </summary>
        private Texture2D[] graficosAyudaInGame;
        private SpriteFont fuenteScoreboard;

        /// <summary>
        /// Replaced with a new array on every constructor loop pass, so each avatar gets its own
        /// three animation players. After construction the field holds only the last avatar's
        /// array.
        /// </summary>
        private CustomAvatarAnimation.CustomAvatarAnimationPlayer[] customAnimations;
        private int MaxNumeroRondas;

        //Extra
        private bool isGrandSlam;
        /// <summary>
        /// These fields fade the home run overlay. They hold the current alpha, the ms since the
        /// last alpha step, the ms spent at full alpha, and whether the alpha is rising.
        /// </summary>
        private float transparenciaHomeRun;
        private int transparenciaHomeRunMs;
        private int transparenciaHomeRunMsActivo;
        private bool transparenciaHomeRunSubir;

        /// <summary>
        /// When set, the pause screen shows help page indiceAyuda instead of the pause image, and
        /// the shoulder buttons page through the help.
        /// </summary>
        private bool mostrarAyuda;
        private int indiceAyuda;
        /// <summary>
        /// The home run target on the bat bar. (-1, -1) means no target for this pitch.
        /// </summary>
        private Vector2 posicionHomeRun;

        /// <summary>
        /// Pad states from the end of the previous frame. Each button check treats a press as new
        /// only when the button is down now and was up in this saved state.
        /// </summary>
        private GamePadState padLocal;
        private GamePadState padVisitante;

        #endregion

        /// <summary>
        /// Loads the textures and the font, creates the ball and the sound, out, strike and
        /// vibration managers, builds 18 avatars with the bat model, and loads the help pages. The
        /// match is left in Parado until CrearPartido and InicializarPartido run.
        /// </summary>
        public Partido(Game _juego)
        {
            campoVista1 = _juego.Content.Load<Texture2D>("Partido/campo_vista1");
            campoVista2 = _juego.Content.Load<Texture2D>("Partido/campo_vista2");
            juego = _juego;
            camera = new Camera3D(null, null);
            texturaPixel = juego.Content.Load<Texture2D>("Partido/pixel");
            //Cargar las texturas para los out y strikes
            graficosOut = juego.Content.Load<Texture2D>("Partido/out");
            graficosStrike = juego.Content.Load<Texture2D>("Partido/strike");

            //Texturas para los scoreboard
            graficoScoreboard = juego.Content.Load<Texture2D>("Partido/scoreboard");
            graficoStrikeDisponible = juego.Content.Load<Texture2D>("Partido/strike_disponible");
            graficoStrikeGastado = juego.Content.Load<Texture2D>("Partido/strike_gastado");

            //Texturas para la barra de bateo
            graficosBarraLanzamiento = juego.Content.Load<Texture2D>("Partido/barralanzamiento");
            graficosBarraLimite = juego.Content.Load<Texture2D>("Partido/barralanzamiento_limite");
            fuenteScoreboard = juego.Content.Load<SpriteFont>("Partido/FuenteScoreboard");

            graficosJugadorRojo = juego.Content.Load<Texture2D>("Partido/jugador_in_rojo");
            graficosJugadorAzul = juego.Content.Load<Texture2D>("Partido/jugador_in_azul");
            graficosJugadorEliminado = juego.Content.Load<Texture2D>("Partido/jugador_out");

            graficosBateoAzul = juego.Content.Load<Texture2D>("Partido/turno_bate_azul");
            graficosBateoRojo = juego.Content.Load<Texture2D>("Partido/turno_bate_rojo");
            graficosLanzaAzul = juego.Content.Load<Texture2D>("Partido/turno_guante_azul");
            graficosLanzaRojo = juego.Content.Load<Texture2D>("Partido/turno_guante_rojo");

            graficosSkipHimno = juego.Content.Load<Texture2D>("Partido/skiphimno");
            graficosMainMenu = juego.Content.Load<Texture2D>("Partido/mainmenu");

            graficosSelectorJugador = juego.Content.Load<Texture2D>("Partido/selector_vertical");
            graficosPausa = juego.Content.Load<Texture2D>("Partido/Pause");
            graficosHomeRun = juego.Content.Load<Texture2D>("Partido/HomeRun");
            graficosGrandSlam = juego.Content.Load<Texture2D>("Partido/GrandSlam");
            graficosPresentacionEquipos = juego.Content.Load<Texture2D>("Partido/presentacion_fondo");
            graficosPresentacionEquiposCarteles = juego.Content.Load<Texture2D>("Partido/presentacion_carteles");
            graficosSelectorBalon = juego.Content.Load<Texture2D>("Partido/selector_vertical_pequeno");

            pelota = new Pelota(juego.GraphicsDevice);              //Crear pelota
            estadoPartido = EstadoPartido.Parado;             //Estado del partido en parado

            gestorSonidos = new GestorSonidos(juego);               //Crear gestor de sonidos
            gestorOuts = new GestorOuts(juego);                     //Crear gestor de outs
            gestorStrikes = new GestorStrikes(juego);               //Crear gestor de strikes
            gestorVibraciones = new GestorVibraciones();            //Crear gestor de vibraciones

            avatares1 = new List<AvatarControlable>();                  //Los avatares se guardan en la lista avatares
            avatares2 = new List<AvatarControlable>();
            Model BateModel = juego.Content.Load<Model>("Partido/baseballbat");     //Cargar el objeto Bate

            // Runs 18 times (i from 0 to 17). The first 9 avatars (i from 0 to 8) go to
            // `avatares1`, which is blue, and the other 9 go to `avatares2`, which is red.
            for (int i = 0; i < 2 * Equipo.EquipoNumeroJugadores; i++)    //Crear los avatares, uno de ellos será el avatar del jugador
            {

                // The animation data is loaded by name on each pass, but new player objects are
                // made every time. Avatars therefore share the keyframe data without sharing
                // player state.
                customAnimations = new CustomAvatarAnimation.CustomAvatarAnimationPlayer[3];             //Cargar las animaciones
                //para los avatares
                CustomAvatarAnimation.CustomAvatarAnimationData data1 =
                juego.Content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("Animaciones/Run");
                customAnimations[0] = new CustomAvatarAnimation.CustomAvatarAnimationPlayer(
                    data1.Name, data1.Length, data1.Keyframes);

                CustomAvatarAnimation.CustomAvatarAnimationData data2 =
                juego.Content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("Animaciones/Swing Bat");
                customAnimations[1] =
                    new CustomAvatarAnimation.CustomAvatarAnimationPlayer(data2.Name, data2.Length, data2.Keyframes);

                CustomAvatarAnimation.CustomAvatarAnimationData data3 =
                juego.Content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("Animaciones/Throw");
                customAnimations[2] =
                new CustomAvatarAnimation.CustomAvatarAnimationPlayer(data3.Name, data3.Length, data3.Keyframes);

                //Las posiciones iniciales se establecen a zero
                if (i < Equipo.EquipoNumeroJugadores)
                {
                    avatares1.Add(new AvatarControlable(ColorEquipoAzul, Vector3.Zero, customAnimations, BateModel));
                }
                else
                {
                    avatares2.Add(new AvatarControlable(ColorEquipoRojo, Vector3.Zero, customAnimations, BateModel));
                }
            }
            // Pages are loaded as ayuda_p1 through ayuda_p15 into slots 0 to 14.
            graficosAyudaInGame = new Texture2D[15];

            for (int i = 0; i < 15; i++)
            {
                graficosAyudaInGame[i] = juego.Content.Load<Texture2D>("Partido/AyudaInGame/ayuda_p" + (i + 1));
            }

        }
        //Crea un partido pasandole las posiciones iniciales los equipos,  el numero de jugadores, si es multijuegador y los avatares que usaran
        public void CrearPartido(bool multiplayer, PlayerIndex jugadorLocal,
            bool avatarJ1, PlayerIndex jugadorVistante, bool avatarJ2, int numeroRondas)
        {
            MaxNumeroRondas = numeroRondas;
            
            //Si el avatar actual por defecto es un avatar de jugador lo crea
            if (avatarJ1)
                avatares2[1].ConvertirEnAvatarJugador(jugadorLocal);
            else
                avatares2[1].ConvertirEnAvatarRandom();

            // avatarJ2 is only consulted in multiplayer. Otherwise the visitor avatar is always
            // random.
            if (multiplayer && avatarJ2 != false)
                avatares1[1].ConvertirEnAvatarJugador(jugadorVistante);
            else
                avatares1[1].ConvertirEnAvatarRandom();

            //Crea los equipos del partido
            equipoLocal = new Equipo(avatares2, jugadorLocal, true, ColorEquipoRojo);
            equipoVisitante = new Equipo(avatares1, multiplayer ? jugadorVistante : jugadorLocal, multiplayer, ColorEquipoAzul);

            estadoPartido = EstadoPartido.Parado;

        }

        //Inicializa el partido
        public void InicializarPartido()
        {
            gestionPartido.InicializarGestionPartido(MaxNumeroRondas);
            equipoLocal.ResetBateoLanzamiento();
            equipoVisitante.ResetBateoLanzamiento();
            camera.ActivarCameraPresentacionEquipos();

            equipoVisitante.EquipoLanzador = false;
            equipoLocal.EquipoLanzador = true;

            gestorSonidos.ReproducirSonidoFondo("himnoUsa", false);
            estadoPartido = EstadoPartido.PresentacionEquipos;
            padLocal = GamePad.GetState(equipoLocal.playerIndice);
            padVisitante = GamePad.GetState(equipoVisitante.playerIndice);

        }

        //Al inicio del partido de situan los jugadores
        //Equipo inferior rojo
        private void SituarJugadoresPresentacionEquipos()
        {
            IEnumerator<AvatarControlable> Jugadores = equipoLocal.JugadoresEquipo;
            int op = 0;
            while (Jugadores.MoveNext())
            {
                Jugadores.Current.Posicion = new Vector3(0, 0, 1250) + (op * new Vector3(-1, 0, -1));
                Jugadores.Current.Rotacion = -45f;
                op += 70;
            }
            op = 0;
            IEnumerator<AvatarControlable> Jugadores2 = equipoVisitante.JugadoresEquipo;
            while (Jugadores2.MoveNext())
            {
                Jugadores2.Current.Posicion = new Vector3(-1250, 0, 0) - (op * new Vector3(-1, 0, -1));
                Jugadores2.Current.Rotacion = -45f;
                op += 70;
            }
        }

        //Situa los jugadores del equipo lanzador
        private void SituarJugadoresLanzadores()
        {
            IEnumerator<AvatarControlable> Jugadores;
            if (gestionPartido.bateaEquipoLocal)
                Jugadores = equipoVisitante.JugadoresEquipo;
            else
                Jugadores = equipoLocal.JugadoresEquipo;

            Jugadores.MoveNext();    //Receptor
            Jugadores.Current.Posicion = PosicionReceptor;
            Jugadores.Current.movimientoLibre = false;

            Jugadores.MoveNext();    //Lanzador
            Jugadores.Current.Posicion = PosicionLanzador;
            Jugadores.Current.EspecificarEstadoAvatar(Avatar.EstadoAvatar.Quieto);
            Jugadores.Current.ActualizarRotacion(new Vector3(1, 0, -1));
            Jugadores.Current.tienebalon = true;
            Jugadores.Current.movimientoLibre = false;

            Jugadores.MoveNext();    //Defensor 1B
            Jugadores.Current.Posicion = PosicionDefensorPrimera;
            Jugadores.Current.movimientoLibre = false;

            Jugadores.MoveNext();    //Defensor 2B
            Jugadores.Current.Posicion = PosicionDefensorSegunda;
            Jugadores.Current.movimientoLibre = false;

            Jugadores.MoveNext();    //Defensor 3B
            Jugadores.Current.Posicion = PosicionDefensorTercera;
            Jugadores.Current.movimientoLibre = false;

            Jugadores.MoveNext();    //Jugador Trasero
            Jugadores.Current.Posicion = new Vector3(-625, 0, 1700);
            Jugadores.Current.movimientoLibre = true;

            Jugadores.MoveNext();
            Jugadores.Current.Posicion = new Vector3(-625, 0, 2750);
            Jugadores.Current.movimientoLibre = true;

            Jugadores.MoveNext();
            Jugadores.Current.Posicion = new Vector3(-2750, 0, 2750);
            Jugadores.Current.movimientoLibre = true;

            Jugadores.MoveNext();
            Jugadores.Current.Posicion = new Vector3(-2750, 0, 625);
            Jugadores.Current.movimientoLibre = true;

        }

        //Situa los jugadores del equipo bateador
        private void SituarJugadoresBateadores()
        {
            IEnumerator<AvatarControlable> Jugadores;
            int bateadorActual;
            if (gestionPartido.bateaEquipoLocal)
            {
                Jugadores = equipoLocal.JugadoresEquipo;
                bateadorActual = gestionPartido.bateadorEquipoLocal;
            }
            else
            {
                Jugadores = equipoVisitante.JugadoresEquipo;
                bateadorActual = gestionPartido.bateadorEquipoVisitante;
            }
            for (int i = 0; i < bateadorActual; i++)
            {
                Jugadores.MoveNext();
                if (Jugadores.Current.JugadorBaseActual == -1)
                    Jugadores.Current.Posicion = PosicionNoValida;

            }
            Jugadores.MoveNext();
            Jugadores.Current.Posicion = PosicionBateador;
            Jugadores.Current.EspecificarEstadoAvatar(Avatar.EstadoAvatar.Batear);
            Jugadores.Current.Rotacion = -135f;
            Jugadores.Current.JugadorBaseActual = 0;

            while (Jugadores.MoveNext())
            {
                if (Jugadores.Current.JugadorBaseActual == -1)
                    Jugadores.Current.Posicion = PosicionNoValida;
            }
        }

        /// <summary>
        /// Runs while the first baseman, holder index 2, has the ball. Every batting player with
        /// base value 0 is out. Each gets value -1, the out count rises, and an out marker is drawn
        /// at the screen projection of a point 200 units above the runner, shifted 100 left and 50
        /// down.
        /// </summary>
        private void ComprobarEliminadosPrimeraBase()
        {
            IEnumerator<AvatarControlable> jugadores;
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
            }

            while (jugadores.MoveNext())
            {
                if (jugadores.Current.JugadorBaseActual == 0)
                {
                    jugadores.Current.JugadorBaseActual = -1;
                    gestionPartido.bateadoresEliminados++;
                    Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                    new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                    camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                    gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                }
            }

        }

        /// <summary>
        /// Runs while the second baseman, holder index 3, has the ball. The code treats base value
        /// 1 as first base reached, so a runner with value 1 who is not exactly on first is out.
        /// </summary>
        private void ComprobarEliminadosSegundaBase()
        {
            IEnumerator<AvatarControlable> jugadores;
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
            }

            while (jugadores.MoveNext())
            {
                if (jugadores.Current.JugadorBaseActual == 1)
                {
                    if (jugadores.Current.Posicion != PosicioBase1)
                    {
                        jugadores.Current.JugadorBaseActual = -1;
                        gestionPartido.bateadoresEliminados++;
                        Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                        new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                        camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                        gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                    }
                }

            }
        }

        /// <summary>
        /// Runs while the third baseman, holder index 4, has the ball. A runner with value 2 who is
        /// off second base is out.
        /// </summary>
        private void ComprobarEliminadosTerceraBase()
        {
            IEnumerator<AvatarControlable> jugadores;
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
            }

            while (jugadores.MoveNext())
            {
                if (jugadores.Current.JugadorBaseActual == 2)
                {
                    if (jugadores.Current.Posicion != PosicioBase2)
                    {
                        jugadores.Current.JugadorBaseActual = -1;
                        gestionPartido.bateadoresEliminados++;
                        Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                        new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                        camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                        gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                    }
                }
            }
        }

        /// <summary>
        /// Runs while the catcher, holder index 0, has the ball. A runner with value 3 who is off
        /// third base is out.
        /// </summary>
        private void ComprobarEliminadosCuartaBase()
        {
            IEnumerator<AvatarControlable> jugadores;
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
            }

            while (jugadores.MoveNext())
            {
                if (jugadores.Current.JugadorBaseActual == 3)
                {
                    if (jugadores.Current.Posicion != PosicioBase3)
                    {
                        jugadores.Current.JugadorBaseActual = -1;
                        gestionPartido.bateadoresEliminados++;
                        Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                        new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                        camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                        gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                    }
                }
            }

        }

        //Comprueba si tiene que eliminar algún jugador
        private void ComprobarJugadoresEliminados()
        {
            // Resolves a finished play for the batting team. A batter still at value 0 is out, and
            // a runner with value 1 to 3 off that base is out. A runner standing on a base that an
            // earlier-enumerated teammate already holds is also out, tracked through the compBases
            // counts at indices 1 to 3. A runner at value 4 leaves play and scores a run in the
            // current inning and the total. For example, if two runners both stand on first, the
            // first one enumerated stays and the second is out.
            IEnumerator<AvatarControlable> jugadores;
            int[] compBases = new int[5];
            for (int i = 0; i < 5; i++)
            {
                compBases[i] = 0;
            }
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
            }

            while (jugadores.MoveNext())
            {
                if (jugadores.Current.JugadorBaseActual != -1)
                {
                    switch (jugadores.Current.JugadorBaseActual)
                    {
                        case 0:
                            jugadores.Current.JugadorBaseActual = -1;
                            gestionPartido.bateadoresEliminados++;
                            break;
                        case 1:
                            if (jugadores.Current.Posicion != PosicioBase1)
                            {
                                jugadores.Current.JugadorBaseActual = -1;
                                gestionPartido.bateadoresEliminados++;
                            }
                            else
                            {
                                if (compBases[jugadores.Current.JugadorBaseActual] != 0)
                                {
                                    jugadores.Current.JugadorBaseActual = -1;
                                    gestionPartido.bateadoresEliminados++;
                                }
                                else
                                {
                                    compBases[jugadores.Current.JugadorBaseActual]++;
                                }
                            }
                            break;
                        case 2:
                            if (jugadores.Current.Posicion != PosicioBase2)
                            {
                                jugadores.Current.JugadorBaseActual = -1;
                                gestionPartido.bateadoresEliminados++;
                            }
                            else
                            {
                                if (compBases[jugadores.Current.JugadorBaseActual] != 0)
                                {
                                    jugadores.Current.JugadorBaseActual = -1;
                                    gestionPartido.bateadoresEliminados++;
                                }
                                else
                                {
                                    compBases[jugadores.Current.JugadorBaseActual]++;
                                }
                            }

                            break;
                        case 3:
                            if (jugadores.Current.Posicion != PosicioBase3)
                            {
                                jugadores.Current.JugadorBaseActual = -1;
                                gestionPartido.bateadoresEliminados++;
                            }
                            else
                            {
                                if (compBases[jugadores.Current.JugadorBaseActual] != 0)
                                {
                                    jugadores.Current.JugadorBaseActual = -1;
                                    gestionPartido.bateadoresEliminados++;
                                }
                                else
                                {
                                    compBases[jugadores.Current.JugadorBaseActual]++;
                                }
                            }
                            break;
                        case 4:
                            {
                                jugadores.Current.JugadorBaseActual = -1;
                                if (gestionPartido.bateaEquipoLocal)
                                {
                                    gestionPartido.puntosLocal[gestionPartido.rondas]++;      //Acumula todos los puntos de la ronda actual
                                    gestionPartido.puntosLocal[9]++;          //Acumula todos los puntos de la partida
                                }
                                else
                                {
                                    gestionPartido.puntosVisitante[gestionPartido.rondas]++;
                                    gestionPartido.puntosVisitante[9]++;
                                }

                            }
                            break;
                    }
                }
            }
        }

        //Comprueba si la ronda ha terminado del equipo que batea
        private bool ComprobarRondaTerminada()
        {
            IEnumerator<AvatarControlable> jugadores;
            Equipo otroEquipo;
            if (gestionPartido.bateaEquipoLocal)
            {
                jugadores = equipoLocal.JugadoresEquipo;
                otroEquipo = equipoVisitante;
            }
            else
            {
                jugadores = equipoVisitante.JugadoresEquipo;
                otroEquipo = equipoLocal;
            }

            if (otroEquipo.idAvatarBalon != 1)
                return false;

            int[] compBases = new int[3];
            for (int i = 0; i < 3; i++)
            {
                compBases[i] = 0;
            }

            while (jugadores.MoveNext())
            {
                switch (jugadores.Current.JugadorBaseActual)
                {
                    case 0:
                        return false;
                    case 1:
                        if (jugadores.Current.Posicion != PosicioBase1)
                            return false;
                        else
                        {
                            compBases[0]++;
                            if (compBases[0] > 1)
                            {
                                Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                                new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                                camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                                gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                            }
                        }
                        break;
                    case 2:
                        if (jugadores.Current.Posicion != PosicioBase2)
                            return false;
                        else
                        {
                            compBases[1]++;

                            if (compBases[1] > 1)
                            {
                                Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                                new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                                camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                                gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                            }

                        }

                        break;
                    case 3:
                        if (jugadores.Current.Posicion != PosicioBase3)
                            return false;
                        else
                        {
                            compBases[2]++;
                            if (compBases[2] > 1)
                            {
                                Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                                        new Vector3(jugadores.Current.Posicion.X, 200, jugadores.Current.Posicion.Z),
                                        camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                                gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                            }
                        }

                        break;
                    case 4:
                        if (jugadores.Current.Posicion != PosicioBase4)
                            return false;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Catches only happen while the ball is below height 80. An eligible fielder is a
        /// free-moving outfielder, or any fielder when the team has the ball and no pass is set. A
        /// catch is an overlap between an 80×80 box around the fielder and a 40×40 box around the
        /// ball in X–Z, excluding the current holder. For example, a fielder at X -600 spans -640
        /// to -560 and a ball at X -550 spans -570 to -530, so they overlap. The first match takes
        /// the ball and the method returns.
        /// </summary>
        private void ComprobarColisionesPelotaJugador()
        {
            Equipo equipoLanza;
            if (gestionPartido.bateaEquipoLocal)
                equipoLanza = equipoVisitante;
            else
                equipoLanza = equipoLocal;

            IEnumerator<AvatarControlable> jugadores = equipoLanza.JugadoresEquipo;
            int i = 0;

            if (pelota.Posicion.Y < 80f)
            {
                while (jugadores.MoveNext())
                {
                    if (jugadores.Current.movimientoLibre || (equipoLanza.EquipoTieneBalon && !equipoLanza.PaseDefinido))
                    {
                        Rectangle rJugador = new Rectangle((int)jugadores.Current.Posicion.X - 40, (int)jugadores.Current.Posicion.Z - 40, 80, 80);
                        Rectangle rPelota = new Rectangle((int)pelota.Posicion.X - 20, (int)pelota.Posicion.Z - 20, 40, 40);

                        // Index i counts every fielder, eligible or not, so it stays aligned with
                        // idAvatarBalon's role numbering.
                        if (i != equipoLanza.idAvatarBalon && rJugador.Intersects(rPelota))
                        {
                            if (equipoLanza.jugadorHumano)
                            {
                                gestorVibraciones.AgregarVibracion(equipoLanza.playerIndice);
                            }
                            pelota.Posicion = jugadores.Current.Posicion + BalonAlturaPaseBateo;
                            equipoLanza.EquipoTieneBalon = true;
                            equipoLanza.BalonControlado = true;
                            jugadores.Current.EspecificarEstadoAvatar(Avatar.EstadoAvatar.Quieto);
                            jugadores.Current.tienebalon = true;
                            pelota.Parar();
                            equipoLanza.idAvatarBalon = i;
                            return;
                        }
                    }
                    i++;
                }

            }
        }

        
        /// <summary>
        /// Clamps the frame time to at least 20 ms, so a 16 ms frame advances every timer by 20.
        /// The pads are saved at the end whichever state runs, which lets every check below detect
        /// a fresh press. Parado and Terminado have no case, so in those states only vibrations and
        /// the pad snapshot update.
        /// </summary>
        public void Actualizar(int msr)
        {
            int ms = (int)MathHelper.Max(20f, msr);
            gestorVibraciones.Actualizar(ms);
            switch (estadoPartido)
            {
                case EstadoPartido.PresentacionEquipos:
                    camera.Actualizar(ms);
                    GamePadState nativeState1, nativeState2;
                    nativeState1 = GamePad.GetState(equipoLocal.playerIndice);
                    nativeState2 = GamePad.GetState(equipoVisitante.playerIndice);
                    // An A press on either pad skips the presentation by marking the camera as
                    // finished.
                    if ((nativeState1.IsButtonDown(Buttons.A) && padLocal.IsButtonUp(Buttons.A))
                        || (nativeState2.IsButtonDown(Buttons.A) && padVisitante.IsButtonUp(Buttons.A)))
                        camera.actual = Camera3D.PosicionesCamera.PresentacionEquiposTerminada;

                    // Once the presentation is finished, this resets the pad tracking in both
                    // teams, lays out fielders and batters, moves to the aerial camera, starts the
                    // looping ambient sound and the commentator, and enters Jugando.
                    if (camera.actual == Camera3D.PosicionesCamera.PresentacionEquiposTerminada)
                    {
                        //Inicializar la variables para el estado del pad para el equipo que lanza
                        equipoLocal.InicializarPad();
                        equipoVisitante.InicializarPad();

                        SituarJugadoresLanzadores();            //Dispone jugadores en el equipo lanzador
                        SituarJugadoresBateadores();            //Dispone jugadores en el equipo bateador

                        camera.ActivarCamaraAerea();            //Mandar la camara a la posicion aerea

                        gestorSonidos.ReproducirSonidoFondo("ambiente", true);  //Reproducir sonido de fondo
                        gestorSonidos.ReproducirEfecto("comentarista", 0.5f);
                        estadoPartido = EstadoPartido.Jugando;           //Marcar el estado del partido como Jugando
                    }

                    break;
                case EstadoPartido.Jugando:
                    
                    GamePadState PausaP1, PausaP2;

                    PausaP1 = GamePad.GetState(equipoLocal.playerIndice);
                    PausaP2 = GamePad.GetState(equipoVisitante.playerIndice);

                    // A Start press on either pad pauses at once. The break skips the rest of the
                    // play update for this frame, but the pads are still saved below.
                    if ((PausaP1.IsButtonDown(Buttons.Start) && padLocal.IsButtonUp(Buttons.Start))
                            || (PausaP2.IsButtonDown(Buttons.Start) && padVisitante.IsButtonUp(Buttons.Start)))
                    {
                        indiceAyuda = 0;
                        mostrarAyuda = false;
                        estadoPartido = EstadoPartido.Pausa;
                        break;
                    }


                    // partidaFinalizada is set only by CambiarEquipos. Once it is set, the next
                    // frame switches to the final scoreboard.
                    if (gestionPartido.partidaFinalizada != true)
                    {
                        //Setear los equipos lanza y bate según este corresponda
                        Equipo equipoLanza;
                        Equipo equipoBate;
                        if (gestionPartido.bateaEquipoLocal)
                        {
                            equipoBate = equipoLocal;
                            equipoLanza = equipoVisitante;
                        }
                        else
                        {
                            equipoBate = equipoVisitante;
                            equipoLanza = equipoLocal;
                        }
                        // Both teams receive the ball's position before their updates in this
                        // frame.
                        equipoLocal.PosicionActualBalon = pelota.Posicion;
                        equipoVisitante.PosicionActualBalon = pelota.Posicion;
                        switch (gestionPartido.accionActual)
                        {
                            case GestionPartido.AccionPartido.Lanzando:

                                // Each pitching frame clears the home run target and holds the
                                // ball at the pitcher's hand until both markers are fixed.
                                posicionHomeRun = new Vector2(-1, -1);

                                pelota.Posicion = PosicionLanzador + new Vector3(0.01f, 0, -0.01f) + BalonAlturaPaseBateo;          //Situa la pelota en el lanzador
                                camera.ActivarCamaraAerea();                //Mueve la camara a la posicion aerea

                                equipoLanza.EstadoEquipoActual = Equipo.EstadoEquipo.LanzarBalon;   //Indica que el equipo actual lanza el balon
                                gestionPartido.ActualizarPosiconesBateo(ms);
                                equipoLanza.Actualizar(ms);         //Actualiza las variables del equipo actual para el lanzamiento (+ IA) Usa ms


                                // Each marker's freeze comes from the pitching team's flags every
                                // frame, so a human's input or the AI below decides when it stops.
                                gestionPartido.posicionarPosicionBola1 = equipoLanza.PosicionBalonEstablecida1;
                                gestionPartido.posicionarPosicionBola2 = equipoLanza.PosicionBalonEstablecida2;


                                //Si el jugador es la CPU comprobar la posicion de la barra y pulsar boton A
                                if (!equipoLanza.jugadorHumano)
                                {
                                    if (gestionPartido.posicionarPosicionBola1)
                                    {
                                        Vector2 posA = new Vector2(gestionPartido.posicionBola2, 0);
                                        Vector2 posB = new Vector2((equipoLanza.PrecisionIA * GestionPartido.posicionMaximaBola) / 100, 0);

                                        if (Vector2.Distance(posA, posB) < 5f)
                                        {
                                            equipoLanza.PosicionBalonEstablecida2 = true;
                                            equipoLanza.PrecisionIA = 0;
                                        }

                                       
                                    }
                                    else
                                    {
                                        Vector2 posA = new Vector2(gestionPartido.posicionBola1, 0);
                                        Vector2 posB = new Vector2((equipoLanza.PrecisionIA * GestionPartido.posicionMaximaBola) / 100, 0);

                                        if (Vector2.Distance(posA, posB) < 5f)
                                        {
                                            equipoLanza.PosicionBalonEstablecida1 = true;
                                            equipoLanza.PrecisionIA = 0;
                                        }
                                        

                                    }
                                }

                                // When both markers are fixed the ball is pitched. A home run
                                // target exists only when the two markers sum to less than 667.5.
                                // That condition guarantees posicionBola1 is below 890 minus
                                // posicionBola2, so the Random.Next range is valid. For example,
                                // markers 100 and 200 give a random X from 100 to 689 at Y 585.
                                if (gestionPartido.posicionarPosicionBola1 &&
                                    gestionPartido.posicionarPosicionBola2 )
                                {
                                    if (gestionPartido.posicionBola1 + gestionPartido.posicionBola2 < GestionPartido.posicionMaximaBola * 1.5f)
                                    {
                                        Random ran = new Random();
                                        posicionHomeRun = new Vector2(ran.Next(gestionPartido.posicionBola1, (GestionPartido.posicionMaximaBola * 2) - gestionPartido.posicionBola2), 910 - 325);
                                    }
                                    //marcar el estado del equipo bateador como BatearBalon
                                    equipoBate.EstadoEquipoActual = Equipo.EstadoEquipo.BatearBalon;
                                    //Cambiar el estado del partido a Bateando
                                    gestionPartido.accionActual = GestionPartido.AccionPartido.Bateando;
                                    gestionPartido.balonBateado = false;
                                    pelota.Inicializar(pelota.Posicion, new Vector3(1, 0, -1), Vector3.Zero);
                                }

                                break;
                            // The bat cursor runs while the pitch is prepared. The CPU stops it
                            // within 15 units of PrecisionIA percent of 445 plus about 296.7. For
                            // example, PrecisionIA 50 gives a target near 519.
                            case GestionPartido.AccionPartido.Bateando:
                                camera.ActivarCamaraAerea();                        //Mueve la camara a la posicion aerea
                                gestionPartido.ActualizarPosiconesBateo(ms);
                                equipoBate.Actualizar(ms);
                                gestionPartido.posicionarPosicionBate = equipoBate.PosicionBateEstablecida;
                                //Si el jugador es la CPU comprobar la posicion de la barra y pulsar boton A
                                if (!equipoBate.jugadorHumano)
                                {
                                    Vector2 posA = new Vector2(gestionPartido.posicionBate, 0);
                                    Vector2 posB = new Vector2((equipoBate.PrecisionIA * GestionPartido.posicionMaximaBola) / 100 + GestionPartido.posicionMaximaBola / 1.5f, 0);

                                    if (Vector2.Distance(posA, posB) < 15f)
                                    {
                                        equipoBate.PosicionBateEstablecida = true;
                                        equipoBate.PrecisionIA = 0;

                                       
                                    }
                                }

                                // Nothing else happens until the bat is fixed. Then the pitching
                                // team releases the ball. When its holder's Pasar flag is set,
                                // every fielder drops tienebalon and the team switches to
                                // CogerBalon. After that the ball's speed is set to 0.5 on each
                                // axis.
                                if (gestionPartido.posicionarPosicionBate)
                                {

                                    if (equipoLanza.EstadoEquipoActual == Equipo.EstadoEquipo.LanzarBalon)
                                    {
                                        equipoLanza.Actualizar(ms);
                                        equipoLanza.Pasar();
                                        if (equipoLanza.AvatarConBalon().Pasar)
                                        {
                                            IEnumerator<AvatarControlable> jugadores = equipoLanza.JugadoresEquipo;
                                            while (jugadores.MoveNext())
                                            {
                                                jugadores.Current.tienebalon = false;
                                            }
                                            equipoLanza.EstadoEquipoActual = Equipo.EstadoEquipo.CogerBalon;
                                        }
                                    }
                                    else
                                    {
                                        pelota.Velocidad = new Vector3(0.5f);
                                    }
                                    // Each distance copies the ball's own Y, so it is measured in
                                    // the X–Z plane. The bat sound plays while the ball is 100 to
                                    // 140 units from the plate point and the bat cursor lies
                                    // inside the marker window.
                                    if (Vector3.Distance(pelota.Posicion, new Vector3(-10, pelota.Posicion.Y, 10)) > 100f &&
                                        Vector3.Distance(pelota.Posicion, new Vector3(-10, pelota.Posicion.Y, 10)) < 140f &&
                                         150 + gestionPartido.posicionBola1 <= 150 + gestionPartido.posicionBate &&
                                        (juego.GraphicsDevice.Viewport.Width - 150 - gestionPartido.posicionBola2 - 40) >= 150 + gestionPartido.posicionBate + 10 + 10)
                                        
                                        gestorSonidos.ReproducirEfecto("bateo", 1f);
                                        
                                    // The swing is decided once the ball is within 90 units of the
                                    // plate point or is closer to (10,0,-10) than to home. The
                                    // window test matches the drawn bars: the cursor's left edge,
                                    // 170 plus posicionBate, must be at or right of the left
                                    // marker and at or left of the right marker, viewport width
                                    // minus 190 minus posicionBola2.
                                    if (Vector3.Distance(pelota.Posicion, new Vector3(-10, pelota.Posicion.Y, 10)) < 90f ||
                                        Vector3.Distance(pelota.Posicion, new Vector3(0, pelota.Posicion.Y, 0))
                                        > Vector3.Distance(pelota.Posicion, new Vector3(10, pelota.Posicion.Y, -10)))
                                    {
                                        if ((150 + gestionPartido.posicionBola1 <= 150 + gestionPartido.posicionBate) &&
                                            ((juego.GraphicsDevice.Viewport.Width - 150 - gestionPartido.posicionBola2 - 40) >= (150 + gestionPartido.posicionBate + 10 + 10)))
                                        {
                                            if (equipoBate.jugadorHumano)
                                            {
                                                gestorVibraciones.AgregarVibracion(equipoBate.playerIndice);
                                            }

                                            
                                            gestionPartido.balonBateado = true;
                                            // A swing whose bat position is from the target X to
                                            // 30 units past it is a home run. Active batting
                                            // players, meaning base value other than -1, are
                                            // counted: four makes it a Grand Slam. The ball is
                                            // launched high, the overlay fade restarts, and the
                                            // action becomes HomeRun.
                                            if (gestionPartido.posicionBate >= posicionHomeRun.X && 
                                                gestionPartido.posicionBate <= posicionHomeRun.X + 30)
                                            {
                                                IEnumerator<AvatarControlable> jugadoresHR = equipoBate.JugadoresEquipo;
                                                int bases = 0;
                                                while (jugadoresHR.MoveNext())
                                                {
                                                    if (jugadoresHR.Current.JugadorBaseActual != -1)
                                                        bases++;
                                                }
                                                if (bases == 4)
                                                {
                                                    isGrandSlam = true;
                                                }
                                                else
                                                {
                                                    isGrandSlam = false;
                                                }

                                                pelota.Inicializar(pelota.Posicion, new Vector3(-1, 0.5f, 1), new Vector3(4f, 10.5f, 4f));
                                                transparenciaHomeRun = 0;
                                                transparenciaHomeRunSubir = true;
                                                transparenciaHomeRunMs = 0;
                                                equipoLanza.Actualizar(ms);
                                                gestorSonidos.ReproducirEfecto("home_run", 1f);
                                                gestionPartido.accionActual = GestionPartido.AccionPartido.HomeRun;
                                            }
                                            else
                                            {
                                                // An ordinary hit starts from (-1, 0.5, 1). One
                                                // horizontal axis is scaled by a random 1.00 to
                                                // 9.99, and then the vector is renormalized, which
                                                // leans the ball toward one side. For example, a
                                                // multiplier of 3 on X turns (-0.667, 0.333, 0.667)
                                                // into about (-0.94, 0.16, 0.31). The batting team
                                                // then runs the bases.
                                                Vector3 nuevaDir = new Vector3(-1, 0.5f, 1);
                                                nuevaDir.Normalize();
                                                Random ran = new Random();
                                                float multi = ran.Next(100, 1000) / 100f;
                                                if (gestionPartido.posicionBate + 20 > 490 /*1150/2*/)
                                                    nuevaDir.X = nuevaDir.X * multi;
                                                else
                                                    nuevaDir.Z = nuevaDir.Z * multi;
                                                nuevaDir.Normalize();
                                               
                                                gestorSonidos.ReproducirEfecto("bateada", 0.25f);

                                                pelota.Inicializar(pelota.Posicion, nuevaDir, new Vector3(1.6f, 7.5f, 1.6f));         //Se dispara la pelota con algo de parabolico hacia atras
                                                equipoBate.EstadoEquipoActual = Equipo.EstadoEquipo.CorrerBases;
                                                gestionPartido.accionActual = GestionPartido.AccionPartido.Corriendo;
                                            }
                                            
                                            camera.ActivarCameraAerea2();

                                        }else{
                                            // On a first or second strike, the batter's value 0 is
                                            // cleared to -1 so the coming resolution does not
                                            // count an out. On the third strike the value stays 0,
                                            // so ComprobarJugadoresEliminados in the Terminado
                                            // step records the out.
                                            gestionPartido.strikesBateadorActual++;
                                            if (gestionPartido.strikesBateadorActual < 3)
                                            {
                                                IEnumerator<AvatarControlable> jugadores = equipoBate.JugadoresEquipo;
                                                while (jugadores.MoveNext())
                                                {
                                                    if (jugadores.Current.JugadorBaseActual == 0)
                                                        jugadores.Current.JugadorBaseActual = -1;
                                                }
                                                if (equipoBate.jugadorHumano)
                                                {
                                                    gestorSonidos.ReproducirEfecto("strike_a_humano", 0.25f);
                                                }
                                                else
                                                {
                                                    gestorSonidos.ReproducirEfecto("strike_a_cpu_12", 0.25f);
                                                }
                                            }
                                            else
                                            {
                                                if (equipoBate.jugadorHumano)
                                                {
                                                    gestorSonidos.ReproducirEfecto("strike_a_humano", 0.25f);
                                                }
                                                else
                                                {
                                                    gestorSonidos.ReproducirEfecto("strike_a_cpu_3", 0.25f);
                                                }
                                            }

                                            // The ball is moved far out of the field so it is not
                                            // drawn or caught during the Terminado delay.
                                            pelota.Posicion = new Vector3(5000, -5000, -5000);

                                            Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                                                new Vector3(0, 200, 0), camera.MatrizProyeccion,
                                                camera.MatrizVista, Matrix.Identity);

                                            // The marker appears above home plate: a strike icon
                                            // for strikes 1 and 2, an out icon for the third.
                                            if (gestionPartido.strikesBateadorActual <= 2)
                                            {
                                                gestorStrikes.AgregarStrike(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                                            }
                                            else
                                            {
                                                gestorOuts.AgregarOut(new Vector2(posicion3D.X - 100, posicion3D.Y + 50));
                                            }

                                            gestionPartido.InicializarTerminar();
                                            gestionPartido.accionActual = GestionPartido.AccionPartido.Terminado;
                                        }
                                    }
                                    else
                                    {
                                        // Until the swing is decided, the ball keeps travelling
                                        // toward the plate.
                                        pelota.Actualizar(ms);
                                    }

                                }
                                break;
                            // While runners run, both teams update and the ball moves. The
                            // position before the move is kept, so a bounce can restart from it.
                            case GestionPartido.AccionPartido.Corriendo:
                                {

                                    equipoLocal.Actualizar(ms);
                                    equipoVisitante.Actualizar(ms);
                                    Vector3 pos = pelota.Posicion;
                                    pelota.Actualizar(ms);      //Actualiza la posición de la pelota

                                    // The ball bounces back when -X + Z exceeds 7000 while it
                                    // still moves outward and is below 80. For example, (-3600, y,
                                    // 3500) gives 7100. It restarts from the previous position
                                    // with X and Z reversed at a fifth of its speed.
                                    if (-pelota.Posicion.X + pelota.Posicion.Z > 7000)
                                    {
                                        if (pelota.Direccion.Z > 0f || pelota.Direccion.X < 0f)
                                        {
                                            if (pelota.Posicion.Y < 80f)
                                            {
                                                Vector3 direccionPelota = pelota.Direccion;
                                                direccionPelota.Z = -direccionPelota.Z;
                                                direccionPelota.X = -direccionPelota.X;

                                                pelota.Inicializar(pos, direccionPelota, pelota.Velocidad / 5f);
                                            }
                                        }
                                    }

                                    ComprobarColisionesPelotaJugador();

                                    // Tells the fielders where runners are heading. The flags are
                                    // cleared every frame. A batter at value 0 targets first base,
                                    // and a runner at value k who is off base k targets the next
                                    // base.
                                    IEnumerator<AvatarControlable> jugadoresAquienbatea = equipoBate.JugadoresEquipo;
                                    equipoLanza.JugadorABase1 = false;
                                    equipoLanza.JugadorABase2 = false;
                                    equipoLanza.JugadorABase3 = false;
                                    equipoLanza.JugadorABase4 = false;
                                    while (jugadoresAquienbatea.MoveNext())
                                    {
                                        if (jugadoresAquienbatea.Current.JugadorBaseActual > -1)
                                        {

                                            if (jugadoresAquienbatea.Current.JugadorBaseActual == 0)
                                            {
                                                equipoLanza.JugadorABase1 = true;
                                            }
                                            if (jugadoresAquienbatea.Current.JugadorBaseActual == 1)
                                            {
                                                if (jugadoresAquienbatea.Current.Posicion != PosicioBase1)
                                                {
                                                    equipoLanza.JugadorABase2 = true;
                                                }
                                            }
                                            if (jugadoresAquienbatea.Current.JugadorBaseActual == 2)
                                            {
                                                if (jugadoresAquienbatea.Current.Posicion != PosicioBase2)
                                                {
                                                    equipoLanza.JugadorABase3 = true;
                                                }

                                            }
                                            if (jugadoresAquienbatea.Current.JugadorBaseActual == 3)
                                            {
                                                if (jugadoresAquienbatea.Current.Posicion != PosicioBase3)
                                                {
                                                    equipoLanza.JugadorABase4 = true;
                                                }
                                            }
                                        }
                                    }
                                    // When a pass is set, the ball holder turns toward the pass
                                    // direction. Once the holder signals Pasar, or no holder
                                    // exists, the fielders drop the ball, the pass state clears,
                                    // and the ball travels flat along DireccionPase at speed 2.
                                    if (equipoLanza.PaseDefinido)
                                    {

                                        IEnumerator<AvatarControlable> jugadores = equipoLanza.JugadoresEquipo;        //Girar jugador
                                        while (jugadores.MoveNext())
                                        {
                                            if (jugadores.Current.tienebalon)
                                            {
                                                jugadores.Current.ActualizarRotacion(equipoLanza.DireccionPase);
                                            }
                                        }

                                        if (equipoLanza.AvatarConBalon() != null)
                                        {
                                            if (equipoLanza.AvatarConBalon().Pasar)
                                            {

                                                jugadores = equipoLanza.JugadoresEquipo;
                                                while (jugadores.MoveNext())
                                                {
                                                    jugadores.Current.tienebalon = false;
                                                }

                                                equipoLanza.PaseDefinido = false;
                                                equipoLanza.BalonControlado = false;
                                                pelota.Inicializar(pelota.Posicion,
                                                   equipoLanza.DireccionPase, new Vector3(2.0f, 0, 2f));
                                            }
                                        }
                                        else
                                        {
                                            IEnumerator<AvatarControlable> jugadoresPase = equipoLanza.JugadoresEquipo;
                                            while (jugadoresPase.MoveNext())
                                            {
                                                jugadoresPase.Current.tienebalon = false;
                                            }
                                            equipoLanza.PaseDefinido = false;
                                            equipoLanza.BalonControlado = false;
                                            pelota.Inicializar(pelota.Posicion,
                                               equipoLanza.DireccionPase, new Vector3(2.0f, 0, 2f));
                                        }
                                    }
                                    // The holder index maps to the roles from
                                    // SituarJugadoresLanzadores. Index 0 is the catcher at home, 1
                                    // the pitcher, and 2 to 4 the first to third base defenders.
                                    // Only a ball in the pitcher's hands can end the play, and
                                    // only when every runner is safe on a base.
                                    switch (equipoLanza.idAvatarBalon)
                                    {
                                        case 0: //Cuarta base
                                            ComprobarEliminadosCuartaBase();
                                            break;
                                        case 1:
                                            if (ComprobarRondaTerminada())
                                            {
                                                ComprobarJugadoresEliminados();
                                                gestionPartido.InicializarTerminar();
                                                gestionPartido.accionActual = GestionPartido.AccionPartido.Terminado;

                                            }
                                            break;
                                        case 2:
                                            ComprobarEliminadosPrimeraBase();
                                            break;
                                        case 3:
                                            ComprobarEliminadosSegundaBase();
                                            break;
                                        case 4:
                                            ComprobarEliminadosTerceraBase();
                                            break;
                                    }

                                    // Start held on controller one ends the running play at once:
                                    // runners are resolved and the finish delay begins. This check
                                    // reads no previous state, so holding the button is enough.
                                    GamePadState nativeState;
                                    nativeState = GamePad.GetState(PlayerIndex.One);

                                    if (!nativeState.IsButtonDown(Buttons.Start)) break;

                                    ComprobarJugadoresEliminados();
                                    gestionPartido.InicializarTerminar();
                                    gestionPartido.accionActual = GestionPartido.AccionPartido.Terminado;

                                    
                                    break;
                                }
                            // The home run overlay alpha steps by 0.1 each time more than 120 ms
                            // have built up, rising to 1, holding, and then falling to 0. The hold
                            // counter grows only on stepping frames. With steady 20 ms frames a
                            // step comes every 7 frames and adds 20 ms, so passing 1000 takes 51
                            // steps, about 7.1 seconds.
                            case GestionPartido.AccionPartido.HomeRun:
                                {
                                   

                                    pelota.Actualizar(ms);

                                    transparenciaHomeRunMs += ms;
                                    if (transparenciaHomeRunMs > 120)
                                    {
                                        if (transparenciaHomeRunSubir)
                                        {
                                            transparenciaHomeRun += 0.1f;
                                            if (transparenciaHomeRun >= 1f)
                                            {
                                                transparenciaHomeRun = 1f;
                                                transparenciaHomeRunMsActivo += ms;
                                                if (transparenciaHomeRunMsActivo > 1000)
                                                    transparenciaHomeRunSubir = false;
                                            }
                                            else
                                            {
                                                transparenciaHomeRunMsActivo = 0;
                                            }
                                        }
                                        else
                                        {
                                            transparenciaHomeRun -= 0.1f;
                                            if (transparenciaHomeRun <= 0f)
                                            {
                                                transparenciaHomeRun = 0f;
                                            }

                                        }

                                        transparenciaHomeRunMs = 0;

                                    }

                                    // The play ends when the batting team reports the home run
                                    // finished. ComprobarJugadoresEliminados then scores every
                                    // runner who reached value 4.
                                    if (equipoBate.ActualizarHomeRun(ms))
                                    {
                                        ComprobarJugadoresEliminados();
                                        gestionPartido.InicializarTerminar();
                                        gestionPartido.accionActual = GestionPartido.AccionPartido.Terminado;
                                    }
                                    break;
                                }
                            // After a delay of more than 1000 ms the play is settled. Three or
                            // more outs reset every player and swap sides. A third strike first
                            // resolves outs, which may reach three and swap sides, or otherwise
                            // calls up the next batter. A batted ball also calls up the next
                            // batter. With one or two strikes and no hit, the same batter stays.
                            case GestionPartido.AccionPartido.Terminado:
                                gestionPartido.msTerminar += ms;
                                if (gestionPartido.msTerminar > 1000)       //Delay para expectacion
                                {

                                    bool cambiarEquipos = false;

                                    if (gestionPartido.bateadoresEliminados > 2)
                                    {
                                        IEnumerator<AvatarControlable> jugadores = equipoLocal.JugadoresEquipo;
                                        while (jugadores.MoveNext())
                                        {
                                            jugadores.Current.ResetearJugador();
                                        }
                                        jugadores = equipoVisitante.JugadoresEquipo;
                                        while (jugadores.MoveNext())
                                        {
                                            jugadores.Current.ResetearJugador();
                                        }
                                        // CambiarEquipos flips bateaEquipoLocal. Both
                                        // EquipoLanzador flags are toggled with it, so the
                                        // pitching team remains the one not batting.
                                        gestionPartido.CambiarEquipos();
                                        equipoLocal.EquipoLanzador = !equipoLocal.EquipoLanzador;
                                        equipoVisitante.EquipoLanzador = !equipoVisitante.EquipoLanzador;
                                        cambiarEquipos = true;
                                    }
                                    else if (gestionPartido.strikesBateadorActual > 2)
                                    {
                                        ComprobarJugadoresEliminados();
                                        if (gestionPartido.bateadoresEliminados > 2)
                                        {
                                            IEnumerator<AvatarControlable> jugadores = equipoLocal.JugadoresEquipo;
                                            while (jugadores.MoveNext())
                                            {
                                                jugadores.Current.ResetearJugador();
                                            }
                                            jugadores = equipoVisitante.JugadoresEquipo;
                                            while (jugadores.MoveNext())
                                            {
                                                jugadores.Current.ResetearJugador();
                                            }
                                            gestionPartido.CambiarEquipos();
                                            equipoLocal.EquipoLanzador = !equipoLocal.EquipoLanzador;
                                            equipoVisitante.EquipoLanzador = !equipoVisitante.EquipoLanzador;
                                            cambiarEquipos = true;
                                        }
                                        else
                                        {
                                            gestionPartido.CambiarBateador();
                                        }

                                    }
                                    else if (gestionPartido.balonBateado)
                                    {
                                        gestionPartido.CambiarBateador();
                                    }

                                    // The out and strike markers are cleared before the next
                                    // pitch.
                                    gestorOuts.LimpiarLista();
                                    gestorStrikes.LimpiarLista();

                                    // This must follow CambiarEquipos or CambiarBateador, because
                                    // it reads the updated batting side and batter index.
                                    SituarJugadoresBateadores();
                                    SituarJugadoresLanzadores();
                                    equipoLocal.ResetBateoLanzamiento();
                                    equipoVisitante.ResetBateoLanzamiento();

                                    // After a side swap the scoreboard is shown before the next
                                    // pitch. Otherwise pitching resumes directly.
                                    if (cambiarEquipos != false)
                                    {
                                        gestionPartido.InicializarPuntuaciones();
                                        gestorSonidos.ReproducirEfecto("puntuaciones", 0.75f);
                                        gestionPartido.accionActual = GestionPartido.AccionPartido.Puntuaciones;
                                    }
                                    else
                                    {
                                        gestionPartido.accionActual = GestionPartido.AccionPartido.Lanzando;
                                    }
                                }
                                break;
                            // The Lanzando check detects the moment ActualizarPuntuaciones ends
                            // the display. The round-six song plays then, once, because its flag
                            // is cleared.
                            case GestionPartido.AccionPartido.Puntuaciones:
                                gestionPartido.ActualizarPuntuaciones(ms);
                                if (gestionPartido.accionActual == GestionPartido.AccionPartido.Lanzando)
                                {
                                    if (gestionPartido.playTakeMeOutTheBall)
                                    {
                                        gestorSonidos.ReproducirEfecto("take_me_out", 0.75f);
                                        gestionPartido.playTakeMeOutTheBall = false;
                                    }
                                        
                                }
                                break;
                        }
                    }
                    else
                    {
                        estadoPartido = EstadoPartido.MarcadorFinal;
                    }
                    break;

                // A fresh A press on either pad clears the markers, vibrations and sounds, and
                // ends the match with Terminado.
                case EstadoPartido.MarcadorFinal:
                    GamePadState MFa, MFb;

                    MFa = GamePad.GetState(equipoLocal.playerIndice);
                    MFb = GamePad.GetState(equipoVisitante.playerIndice);
                    if ((MFa.IsButtonDown(Buttons.A) && padLocal.IsButtonUp(Buttons.A))
                            || (MFb.IsButtonDown(Buttons.A) && padVisitante.IsButtonUp(Buttons.A)))
                    {
                        gestorOuts.LimpiarLista();
                        gestorStrikes.LimpiarLista();
                        gestorVibraciones.LimpiarLista();

                        gestorSonidos.Reset();
                        estadoPartido = EstadoPartido.Terminado;
                    }

                    break;
                // Outside help, Start resumes, Back goes to the final scoreboard, and Y opens help
                // at page 0. The checks run in this order within one frame, so if Start and Back
                // are both pressed, Back's state wins.
                case EstadoPartido.Pausa:

                    if (!mostrarAyuda)
                    {
                        GamePadState PausaBorrar1, PausaBorrar2;

                        PausaBorrar1 = GamePad.GetState(equipoLocal.playerIndice);
                        PausaBorrar2 = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((PausaBorrar1.IsButtonDown(Buttons.Start) && padLocal.IsButtonUp(Buttons.Start))
                            || (PausaBorrar2.IsButtonDown(Buttons.Start) && padVisitante.IsButtonUp(Buttons.Start)))
                        {
                            estadoPartido = EstadoPartido.Jugando;
                        }

                        GamePadState NuevoMenu1, NuevoMenu2;
                        NuevoMenu1 = GamePad.GetState(equipoLocal.playerIndice);
                        NuevoMenu2 = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((NuevoMenu1.IsButtonDown(Buttons.Back) && padLocal.IsButtonUp(Buttons.Back))
                            || (NuevoMenu2.IsButtonDown(Buttons.Back) && padVisitante.IsButtonUp(Buttons.Back)))
                        {
                            estadoPartido = EstadoPartido.MarcadorFinal;
                        }

                        GamePadState Ayuda1, Ayuda2;
                        Ayuda1 = GamePad.GetState(equipoLocal.playerIndice);
                        Ayuda2 = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((Ayuda1.IsButtonDown(Buttons.Y) && padLocal.IsButtonUp(Buttons.Y))
                            || (Ayuda2.IsButtonDown(Buttons.Y) && padVisitante.IsButtonUp(Buttons.Y)))
                        {
                            indiceAyuda = 0;
                            mostrarAyuda = true;
                        }
                    }
                    else
                    {
                        GamePadState pasarA, pasarB;
                        pasarA = GamePad.GetState(equipoLocal.playerIndice);
                        pasarB = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((pasarA.IsButtonDown(Buttons.RightShoulder) && padLocal.IsButtonUp(Buttons.RightShoulder))
                            || (pasarB.IsButtonDown(Buttons.RightShoulder) && padVisitante.IsButtonUp(Buttons.RightShoulder)))
                        {
                            // Pre-increment, then clamp. For example, page 14 becomes 15 and is
                            // clamped back to 14, the last of the 15 pages. LeftShoulder likewise
                            // stops at 0.
                            indiceAyuda = (int)MathHelper.Min(14, ++indiceAyuda);

                        }
                        GamePadState pasarC, pasarD;
                        pasarC = GamePad.GetState(equipoLocal.playerIndice);
                        pasarD = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((pasarC.IsButtonDown(Buttons.LeftShoulder) && padLocal.IsButtonUp(Buttons.LeftShoulder))
                            || (pasarD.IsButtonDown(Buttons.LeftShoulder) && padVisitante.IsButtonUp(Buttons.LeftShoulder)))
                        {
                            indiceAyuda = (int)MathHelper.Max(0, --indiceAyuda);

                        }
                        GamePadState pasarE, pasarF;
                        pasarE = GamePad.GetState(equipoLocal.playerIndice);
                        pasarF = GamePad.GetState(equipoVisitante.playerIndice);

                        if ((pasarE.IsButtonDown(Buttons.B) && padLocal.IsButtonUp(Buttons.B))
                            || (pasarF.IsButtonDown(Buttons.B) && padVisitante.IsButtonUp(Buttons.B)))
                        {
                            mostrarAyuda = false;
                        }
                    }
                    break;
            }

            //Guardar el estado del pad
            padLocal = GamePad.GetState(equipoLocal.playerIndice);
            padVisitante = GamePad.GetState(equipoVisitante.playerIndice);


        }

        /// <summary>
        /// Draws a half-transparent 980-wide bar. The left marker sits at 170 plus posicionBola1
        /// and the right marker at viewport width minus 190 minus posicionBola2, so they move
        /// inward from opposite ends. These are the same formulas the swing test in Actualizar
        /// uses.
        /// </summary>
        private void DibujarBarrasLanzamiento(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(graficosBarraLanzamiento, new
                Rectangle(150, 560,
                980, graficosBarraLanzamiento.Height), 
                new Color(Color.White, 128));

            spriteBatch.Draw(graficosBarraLimite, new
                Rectangle(150 + 20 + gestionPartido.posicionBola1, 600,
                20, 51), Color.White);

            spriteBatch.Draw(graficosBarraLimite, new
                Rectangle(juego.GraphicsDevice.Viewport.Width - 150 - gestionPartido.posicionBola2 - 40, 600,
                20, 51), Color.White);

            
        }

        /// <summary>
        /// Compares against new Vector2(-1), whose components are both -1, to match the no-target
        /// value. The target is drawn 60×60 at X plus 170. The 30×30 bat cursor is at 170 plus
        /// posicionBate, y 600; for example, bat position 300 draws at x 470.
        /// </summary>
        private void DibujarBarraBateo(SpriteBatch spriteBatch)
        {
            //Pintar en donde caera la pelota, si hay algo ahi...
            if (posicionHomeRun != new Vector2(-1))
            {
                spriteBatch.Draw(graficoStrikeGastado, new
                    Rectangle((int)posicionHomeRun.X + 150 + 20, (int)posicionHomeRun.Y,
                    60, 60), Color.White);
            }
            spriteBatch.Draw(graficoStrikeDisponible, new
                Rectangle(150 + gestionPartido.posicionBate + 20, 600, 30, 30), Color.White);

        }

        /// <summary>
        /// Draws the three strike icons at x 150, 250 and 350, all at y 220.
        /// </summary>
        private void DibujarStrikes(SpriteBatch spriteBatch, Texture2D bola1, Texture2D bola2, Texture2D bola3)
        {
            spriteBatch.Draw(bola1, new Vector2(150, 220), Color.White);
            spriteBatch.Draw(bola2, new Vector2(250, 220), Color.White);
            spriteBatch.Draw(bola3, new Vector2(350, 220), Color.White);
        }

        /// <summary>
        /// The batting team is taken as the one not marked EquipoLanzador. Out icons fill from the
        /// right: the icon at x 350 turns grey at one out, x 250 at two, and x 150 at three.
        /// </summary>
        private void DibujarBateadoresEliminados(SpriteBatch spriteBatch, float transparencia)
        {
            Equipo eqBate;
            if (equipoLocal.EquipoLanzador)
                eqBate = equipoVisitante;
            else
                eqBate = equipoLocal;

            Texture2D eqGrafico;
            if (eqBate.ColorEquipo == ColorEquipoRojo)
                eqGrafico = graficosJugadorRojo;
            else
                eqGrafico = graficosJugadorAzul;

            if (gestionPartido.bateadoresEliminados < 3)
            {
                spriteBatch.Draw(eqGrafico, new Vector2(150, 100), new Color(1, 1, 1, transparencia));
            }
            else
            {
                spriteBatch.Draw(graficosJugadorEliminado, new Vector2(150, 100), new Color(1, 1, 1, transparencia));
            }

            if (gestionPartido.bateadoresEliminados < 2)
            {
                spriteBatch.Draw(eqGrafico, new Vector2(150 + 100, 100), new Color(1, 1, 1, transparencia));
            }
            else
            {
                spriteBatch.Draw(graficosJugadorEliminado, new Vector2(150 + 100, 100), new Color(1, 1, 1, transparencia));
            }

            if (gestionPartido.bateadoresEliminados < 1)
            {
                spriteBatch.Draw(eqGrafico, new Vector2(150 + 200, 100), new Color(1, 1, 1, transparencia));
            }
            else
            {
                spriteBatch.Draw(graficosJugadorEliminado, new Vector2(150 + 200, 100), new Color(1, 1, 1, transparencia));
            }

        }

        /// <summary>
        /// Draws the pitching team's glove icon at x 930 and the other colour's bat icon at x 1030.
        /// The pair is chosen by whether the pitching team is red.
        /// </summary>
        private void DibujarEquipoControl(SpriteBatch spriteBatch, float transparencia)
        {
            Equipo eqLanza;
            if (equipoLocal.EquipoLanzador)
                eqLanza = equipoLocal;
            else
                eqLanza = equipoVisitante;

            if (eqLanza.ColorEquipo == ColorEquipoRojo)
            {
                spriteBatch.Draw(graficosLanzaRojo, new Vector2(930, 100), new Color(1, 1, 1, transparencia));
                spriteBatch.Draw(graficosBateoAzul, new Vector2(930 + 100, 100), new Color(1, 1, 1, transparencia));
            }
            else
            {
                spriteBatch.Draw(graficosLanzaAzul, new Vector2(930, 100), new Color(1, 1, 1, transparencia));
                spriteBatch.Draw(graficosBateoRojo, new Vector2(930 + 100, 100), new Color(1, 1, 1, transparencia));
            }
        }

        /// <summary>
        /// Draws per-inning columns 0 through maximo inclusive at x 300 + 75·i: local runs at y 345
        /// and visitor runs at y 420. Totals from slot 9 go at x 970. For example, inning index 2
        /// draws at x 450. maximo must stay below 10 to remain inside the arrays.
        /// </summary>
        private void DibujarMarcador(SpriteBatch spriteBatch, int maximo)
        {
            //Pintar top
            spriteBatch.Draw(graficoScoreboard, Vector2.Zero, Color.White);
            for (int i = 0; i <= maximo; i++)
            {
                spriteBatch.DrawString(fuenteScoreboard, gestionPartido.puntosLocal[i].ToString(),
                    new Vector2(300 + 75 * i, 345), equipoLocal.ColorEquipo);
                spriteBatch.DrawString(fuenteScoreboard, gestionPartido.puntosVisitante[i].ToString(),
                    new Vector2(300 + 75 * i, 420), equipoVisitante.ColorEquipo);
            }
            spriteBatch.DrawString(fuenteScoreboard, gestionPartido.puntosLocal[9].ToString(),
                    new Vector2(970, 345), equipoLocal.ColorEquipo);
            spriteBatch.DrawString(fuenteScoreboard, gestionPartido.puntosVisitante[9].ToString(),
                    new Vector2(970, 420), equipoVisitante.ColorEquipo);
        }

        /// <summary>
        /// Creates a SpriteBatch for each call. The first pass draws the camera's background and
        /// saves the device state, so the 3D pass that follows renders with the earlier states
        /// restored. A final pass then draws the HUD for the current state.
        /// </summary>
        public void Dibujar()
        {
            // Despite its name, eqBate holds the team that is not batting. It is the local team
            // when the visitors bat, so it is the fielding side whose ball holder and selected
            // avatar are drawn below.
            Equipo eqBate;
            if (!gestionPartido.bateaEquipoLocal)
                eqBate = equipoLocal;
            else
                eqBate = equipoVisitante;

            SpriteBatch spriteBatch = new SpriteBatch(juego.GraphicsDevice);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            if (camera.actual == Camera3D.PosicionesCamera.Aerea)
                spriteBatch.Draw(campoVista1, Vector2.Zero, Color.White);

            if (camera.actual == Camera3D.PosicionesCamera.Aerea2)
                spriteBatch.Draw(campoVista2, Vector2.Zero, Color.White);

            if (camera.actual == Camera3D.PosicionesCamera.PresentacionEquipos)
                spriteBatch.Draw(graficosPresentacionEquipos, Vector2.Zero, Color.White);

            spriteBatch.End();

            if (estadoPartido == EstadoPartido.PresentacionEquipos)
            {
                equipoLocal.DibujarPresentacionEquipo();
                equipoVisitante.DibujarPresentacionEquipo();
            }
            else
            {
                equipoLocal.Dibujar(camera.MatrizVista, camera.MatrizProyeccion);
                equipoVisitante.Dibujar(camera.MatrizVista, camera.MatrizProyeccion);

                // The ball is drawn attached to the fielding side's holder while that team
                // controls it, is pitching, or has a pass set. Otherwise the ball is drawn at its
                // own position.
                if (eqBate.BalonControlado || eqBate.EstadoEquipoActual == Equipo.EstadoEquipo.LanzarBalon
                || eqBate.PaseDefinido)
                {
                    pelota.DibujarControlada(eqBate.AvatarConBalon(), camera.MatrizVista, camera.MatrizProyeccion);
                }
                else
                {
                    pelota.Dibujar(camera.MatrizVista, camera.MatrizProyeccion);
                }
            }

           
            spriteBatch.Begin();
            switch (estadoPartido)
            {
                case EstadoPartido.PresentacionEquipos:
                    spriteBatch.Draw(graficosPresentacionEquiposCarteles, Vector2.Zero, Color.White);
                    spriteBatch.Draw(graficosSkipHimno, new Vector2(1152 - graficosSkipHimno.Width, 648 - graficosSkipHimno.Height), Color.White);
                    break;
                case EstadoPartido.Jugando:

                    Texture2D graficostrike1 = null;
                    Texture2D graficostrike2 = null;
                    Texture2D graficostrike3 = null;

                    // Strike icons are set only during pitching and swinging, and they turn grey
                    // from the right. For example, one strike shows available, available, spent,
                    // and two strikes show available, spent, spent. In other actions they stay
                    // null and DibujarStrikes is not called.
                    if (gestionPartido.accionActual == GestionPartido.AccionPartido.Lanzando ||
                        gestionPartido.accionActual == GestionPartido.AccionPartido.Bateando)
                    {
                        graficostrike1 = graficoStrikeDisponible;
                        graficostrike2 = (gestionPartido.strikesBateadorActual < 2) ? graficoStrikeDisponible : graficoStrikeGastado;
                        graficostrike3 = (gestionPartido.strikesBateadorActual < 1) ? graficoStrikeDisponible : graficoStrikeGastado;
                    }


                    switch (gestionPartido.accionActual)
                    {
                        case GestionPartido.AccionPartido.Lanzando:
                            
                                DibujarBarrasLanzamiento(spriteBatch);
                                DibujarStrikes(spriteBatch, graficostrike1, graficostrike2, graficostrike3);
                                DibujarEquipoControl(spriteBatch, 1f);
                                DibujarBateadoresEliminados(spriteBatch, 1f);
                                break;
                        case GestionPartido.AccionPartido.Bateando:
                            DibujarBarrasLanzamiento(spriteBatch);
                            DibujarBarraBateo(spriteBatch);

                            DibujarStrikes(spriteBatch, graficostrike1, graficostrike2, graficostrike3);
                            DibujarEquipoControl(spriteBatch, 1f);
                            DibujarBateadoresEliminados(spriteBatch, 1f);
                            break;
                        case GestionPartido.AccionPartido.HomeRun:
                            DibujarEquipoControl(spriteBatch, 0.5f);
                            DibujarBateadoresEliminados(spriteBatch, 0.5f);
                            if (isGrandSlam)
                            {
                                spriteBatch.Draw(graficosGrandSlam, Vector2.Zero, new Color(Color.White, transparenciaHomeRun));
                            }
                            else
                            {
                                spriteBatch.Draw(graficosHomeRun, Vector2.Zero, new Color(Color.White, transparenciaHomeRun));
                            }
                            break;

                        // While running, a selector arrow is drawn over the fielding side's
                        // current avatar if that side is human, projected 200 units above the
                        // ground. A smaller arrow is drawn over the ball's projected position. Out
                        // and strike markers are drawn at half scale during running and the finish
                        // delay.
                        case GestionPartido.AccionPartido.Corriendo:
                        case GestionPartido.AccionPartido.Terminado:
                            if (gestionPartido.accionActual == GestionPartido.AccionPartido.Corriendo)
                            {
                                if (eqBate.jugadorHumano)
                                {
                                    Vector3 posicion3D = juego.GraphicsDevice.Viewport.Project(
                                    new Vector3(eqBate.AvatarActual().Posicion.X, 200, eqBate.AvatarActual().Posicion.Z),
                                    camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                                    spriteBatch.Draw(graficosSelectorJugador,
                                        new Vector2(posicion3D.X - (graficosSelectorJugador.Width / 2), posicion3D.Y - graficosSelectorJugador.Height),
                                        eqBate.ColorEquipo);
                                }
                                Vector3 posicionBola = juego.GraphicsDevice.Viewport.Project(
                                pelota.Posicion,
                                camera.MatrizProyeccion, camera.MatrizVista, Matrix.Identity);
                                spriteBatch.Draw(graficosSelectorBalon, 
                                    new Vector2(posicionBola.X - (graficosSelectorBalon.Width / 2), 
                                        posicionBola.Y - graficosSelectorBalon.Height - 5),
                                    Color.White);
                            }
                            DibujarEquipoControl(spriteBatch, 0.5f);
                            DibujarBateadoresEliminados(spriteBatch, 0.5f);

                            //Pintar los out
                            IEnumerator<Vector2> outs = gestorOuts.ListaPosiciones;
                            while (outs.MoveNext())
                            {
                                spriteBatch.Draw(graficosOut, outs.Current, null, Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1);
                            }
                            IEnumerator<Vector2> strikes = gestorStrikes.ListaPosiciones;
                            while (strikes.MoveNext())
                            {
                                spriteBatch.Draw(graficosStrike, strikes.Current, null, Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1);
                            }

                            break;

                        // Shows columns up to the current rondas. Just after a local half, rondas
                        // has already advanced, so the new inning appears with its zero.
                        case GestionPartido.AccionPartido.Puntuaciones:
                            DibujarMarcador(spriteBatch, gestionPartido.rondas);
                            break;
                    }

                break;

                // The final board shows every inning of the match and a main-menu hint in the
                // bottom-right corner of a 1152×648 layout.
                case EstadoPartido.MarcadorFinal:
                DibujarMarcador(spriteBatch, MaxNumeroRondas-1);
                spriteBatch.Draw(graficosMainMenu, new Vector2(1152 - graficosMainMenu.Width, 648 - graficosMainMenu.Height), Color.White);
                break;
            // Paused play shows either the pause image or the current help page.
            case EstadoPartido.Pausa:
                if (!mostrarAyuda)
                {
                    spriteBatch.Draw(graficosPausa, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(graficosAyudaInGame[indiceAyuda], Vector2.Zero, Color.White);
                }
                break;
            }
            spriteBatch.End();

        }
    }
}
