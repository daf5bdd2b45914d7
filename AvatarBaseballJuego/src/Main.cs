/*
 * Drives the whole game as a state machine over the screens: developer logo, game logo, main menu,
 * match setup, instructions, credits and the match itself. Update runs only the screen named by
 * estadoJuego and moves to another state when that screen reports PantallaTerminada. It detects
 * button presses by comparing each pad's current state with pad1 to pad4, which are saved at the
 * end of every Update. The controller that first presses Start on the game logo becomes
 * mandoPrincipal and is the only one read by the menus afterwards. Draw renders only the current
 * screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimation;
using AvatarBaseball;


namespace AvatarBaseballJuego
{
    public class Main : Microsoft.Xna.Framework.Game
    {
        //VARIABLE GLOBALES
        //----------------

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Song musicaMenu;


        /// <summary>
        /// Pad states from the end of the previous Update. A button counts as pressed only when it
        /// is down now and was up in these.
        /// </summary>
        GamePadState pad1;
        GamePadState pad2;
        GamePadState pad3;
        GamePadState pad4;


        //Pantallas administradas por Main.cs
        private enum EstadoJuego {
            /// <summary>
            /// One value per screen. Update and Draw both switch on it, so a new screen needs a
            /// case in each.
            /// </summary>
            LogoDeveloper, LogoJuego, MenuPrincipal, InicializarPartida, Instrucciones, Creditos, Jugando
        }
        private EstadoJuego estadoJuego;

        //variables de control del juego
        private PlayerIndex mandoPrincipal; //el jugador que controla los menues es el primero en pulsar start en la pantalla LogoJuego
        private LogoDeveloper logoDeveloper;
        private LogoJuego logoJuego;
        private MenuPrincipal menuPrincipal;
        private InicializarPartida inicializarPartida;
        private Instrucciones instrucciones;
        private Creditos creditos;
        private Partido partido;
        /// <summary>
        /// Record whether the setup screen was left with A (adelante) or B (atras). The choice is
        /// acted on once that screen reports PantallaTerminada.
        /// </summary>
        private bool atras, adelante;

        //----------------
        //FIN DE VARIABLES GLOBALES

       

        //CONSTRUCTOR
        public Main()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Back buffer of 1280 by 720; screens draw their images at Vector2.Zero and so assume
            // this size.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            // Adds the XNA gamer services component to Components, so the framework updates it
            // together with the game.
            this.Components.Add(
                new GamerServicesComponent(this)
            );
        }

        protected override void Initialize()
        {
            // Frame rate is not tied to vertical sync, and multisampling is requested at the
            // highest sample count.
            graphics.SynchronizeWithVerticalRetrace = false;
            graphics.PreferMultiSampling = true;
            graphics.GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
            graphics.GraphicsDevice.PresentationParameters.MultiSampleType = MultiSampleType.SixteenSamples;
            graphics.GraphicsDevice.PresentationParameters.MultiSampleQuality = 32;
            graphics.ApplyChanges();
            // Base Initialize also calls LoadContent, so every screen is built before the first
            // Update.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Menu music, started in ActivarMusicaFondo.
            musicaMenu = Content.Load<Song>("SonidosMenu/musicaFondo");

            // Usadas en LogoDeveloper y LogoJuego
            logoDeveloper = new LogoDeveloper(Content.Load<Texture2D>("LogoDeveloper/fondo"),Content.Load<Texture2D>("LogoDeveloper/loading"));
            logoJuego = new LogoJuego(Content.Load<Texture2D>("LogoJuego/fondo"),Content.Load<Texture2D>("LogoJuego/textoStart"),Content.Load<SoundEffect>("SonidosMenu/sonidoStart"));

            // Usadas en MenuPrincipal
            Texture2D[] opcionesChica = new Texture2D[3];
            // The slots use constants from MenuPrincipal, so each image lands at the index that
            // the menu reads.
            opcionesChica[MenuPrincipal.ChicaOjosCerrados] = Content.Load<Texture2D>("MenuPrincipal/chica_cerrados");
            opcionesChica[MenuPrincipal.ChicaMiraIzquierda]= Content.Load<Texture2D>("MenuPrincipal/chica_izquierda");
            opcionesChica[MenuPrincipal.ChicaMiraDerecha]= Content.Load<Texture2D>("MenuPrincipal/chica_derecha");

            menuPrincipal = new MenuPrincipal(Content.Load<Texture2D>("MenuPrincipal/fondo"),
                opcionesChica, Content.Load<SoundEffect>("SonidosMenu/sonidoStart"),
                Content.Load<Texture2D>("MenuPrincipal/selector"),Content.Load<Texture2D>("MenuPrincipal/stadiumshop"), Content.Load<Texture2D>("MenuPrincipal/privilegios"));

            // Usadas en InicializarPartida
            CustomAvatarAnimation.CustomAvatarAnimationData data = Content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("InicializarPartida/Walk");

            // Files named 1 to 9 fill slots 0 to 8, so slot n holds the image for the number n+1.
            Texture2D[] numerosSelector= new Texture2D[9];
            for (int n=0; n<9;n++) {
                numerosSelector[n]= Content.Load<Texture2D>("InicializarPartida/Numeros/"+ (n+1).ToString());
            }

            Texture2D[] opcionesCPU = new Texture2D[3];
            // As with the menu, the CPU images are placed by index constants from
            // InicializarPartida.
            opcionesCPU[InicializarPartida.CPUOjosCerrados] = Content.Load<Texture2D>("InicializarPartida/cpu_cerrados");
            opcionesCPU[InicializarPartida.CPUMiraDerecha] = Content.Load<Texture2D>("InicializarPartida/cpu_derecha");
            opcionesCPU[InicializarPartida.CPUMiraIzquierda] = Content.Load<Texture2D>("InicializarPartida/cpu_izquierda");

            inicializarPartida = new InicializarPartida(Content.Load<Texture2D>("InicializarPartida/fondo"),
                opcionesCPU,
                Content.Load<Texture2D>("InicializarPartida/random_derecha"), Content.Load<Texture2D>("InicializarPartida/random_izquierda"),
                numerosSelector,Content.Load<Texture2D>("InicializarPartida/Numeros/notavailable"),
                Content.Load<Texture2D>("InicializarPartida/Numeros/numeros_selector"),
                Content.Load<Texture2D>("InicializarPartida/vestuarios"),
                Content.Load<Texture2D>("InicializarPartida/puertaizquierda"),
                Content.Load<Texture2D>("InicializarPartida/puertaderecha"),
                Content.Load<Texture2D>("InicializarPartida/cartel_derecha"),
                Content.Load<Texture2D>("InicializarPartida/cartel_izquierda"),
                Content.Load<Texture2D>("InicializarPartida/botoA"),
                Content.Load<Texture2D>("InicializarPartida/botoB"),
                Content.Load<Texture2D>("InicializarPartida/botones_single"),
                Content.Load<Texture2D>("InicializarPartida/botones_multi"),
                new CustomAvatarAnimation.CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes),
                Content.Load<SoundEffect>("SonidosMenu/sonidoStart")
                );

            // Usadas en Instrucciones
            Texture2D[] instrucciones = new Texture2D[4];
            // Four help pages, ayudademenu_1 to ayudademenu_4, matching the four pages
            // Instrucciones steps through.
            for (int n=0; n < 4; n++) {
                instrucciones[n] = Content.Load<Texture2D>("Instrucciones/ayudademenu_" + (n+1).ToString());
            }

            // Passes a null background; Instrucciones turns off background drawing in its
            // constructor.
            this.instrucciones = new Instrucciones(null,instrucciones,Content.Load<SoundEffect>("SonidosMenu/sonidoStart"));

            // Usadas en Creditos
            Texture2D[] partes = new Texture2D[5];
            for (int n = 0; n < 5; n++) {
                // Credit images are numbered from 0 here, unlike the other loops, which start at
                // 1.
                partes[n] = Content.Load<Texture2D>("Creditos/creditos" + n.ToString());
            }

            this.creditos = new Creditos(null,partes,Content.Load<Texture2D>("Creditos/botoB"),Content.Load<SoundEffect>("SonidosMenu/sonidoStart"));

            //empezamos por el logo del desarrollador
            estadoJuego= EstadoJuego.LogoDeveloper;


            // Initial snapshot, so that a Start already held at launch is not treated as a new
            // press on the first frame.
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);

        }

        //reinicia los datos cada vez que volvemos al menu principal al terminar el juego
        private void Reset() {
            // Returns the menus to their starting state. Instrucciones.Reset sets the music volume
            // to 0.5, so callers that want menu volume must call ActivarMusicaFondo afterwards.
            menuPrincipal.Reset();
            instrucciones.Reset();
            inicializarPartida.Reset();
            creditos.Reset();
            adelante = false;
            atras = false;
        }

        protected override void UnloadContent()
        {
            // Unload any non ContentManager content here
        }

        //si el juego no usa musica se puede borrar
        private void ActivarMusicaFondo() {
            // Starts the menu song on a loop at volume 0.2.
            MediaPlayer.Play(musicaMenu);
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = 0.2f;
        }

        //FUNCIONES CLASICAS DE GAME
        //--------------------------

        protected override void Update(GameTime gameTime)
        {
            // Exactly one screen is updated per frame, the one named by estadoJuego.
            switch(estadoJuego) {
                
                case EstadoJuego.LogoDeveloper:
                    // The developer logo needs no input; the game waits until it ends by itself.
                    logoDeveloper.Update(gameTime);
                    
                    if(logoDeveloper.PantallaTerminada == true) {
                        // The match object is built once here and is reused for every later match
                        // through CrearPartido.
                        partido = new AvatarBaseball.Partido(this);
                        logoDeveloper.Reset();
                        estadoJuego = EstadoJuego.LogoJuego;
                    }
                    break;

                case EstadoJuego.LogoJuego: // En la pantalla del logo sólo comprobamos el pulsado de start (boton start en windows) por alguno de los jugadores
                    logoJuego.Update(gameTime);

                    // True when any of the four pads pressed Start on this frame after having it
                    // up on the previous one.
                    if(GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start) && pad1.IsButtonUp(Buttons.Start) ||
                        GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.Start) && pad2.IsButtonUp(Buttons.Start) ||
                        GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.Start) && pad3.IsButtonUp(Buttons.Start) ||
                        GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.Start) &&  pad4.IsButtonUp(Buttons.Start)) {

                            logoJuego.PulsarBoton();
                            // PlayerIndex values 0 to 3 map to One to Four. Every pad now holding
                            // Start overwrites the choice, so if Two and Four both hold it, Four
                            // becomes mandoPrincipal.
                            for (int n = 0; n < 4; n++) {
                                if (GamePad.GetState((PlayerIndex)n).IsButtonDown(Buttons.Start))
                                    mandoPrincipal = (PlayerIndex)n;
                            }

                            // Match setup gets the controller later, through Inicializar.
                            menuPrincipal.SetJugador(mandoPrincipal);
                            instrucciones.SetJugador(mandoPrincipal);
                    }

                    // Entering the menu calls Reset first and ActivarMusicaFondo second, so the
                    // volume ends at 0.2 instead of the 0.5 that Reset sets.
                    if(logoJuego.PantallaTerminada == true) {
                        Reset();
                        ActivarMusicaFondo();
                        estadoJuego= EstadoJuego.MenuPrincipal;
                    }

                    break;

                case EstadoJuego.MenuPrincipal:
                    menuPrincipal.Update(gameTime);

                    // Only the main controller can act in the menu.
                    if (GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.A)) {
                        // With Comprar selected, A opens the purchase menu on every frame it is
                        // held, with no comparison to the previous state. The break leaves the
                        // whole case, so the PantallaTerminada check is skipped on that frame.
                        if(menuPrincipal.EstadoMenu == MenuPrincipal.OpcionMenuPrincipal.Comprar) {
                            menuPrincipal.ActivarMenuCompra();
                            break;
                        }
                        else {
                            // Each case compares against the saved state of the same pad as
                            // mandoPrincipal, so holding A triggers PulsarBoton only once.
                            switch(mandoPrincipal) {
                                case PlayerIndex.One:
                                    if(pad1.IsButtonUp(Buttons.A))
                                        menuPrincipal.PulsarBoton();
                                    break;
                                case PlayerIndex.Two:
                                    if(pad2.IsButtonUp(Buttons.A))
                                        menuPrincipal.PulsarBoton();
                                    break;
                                case PlayerIndex.Three:
                                    if(pad3.IsButtonUp(Buttons.A))
                                        menuPrincipal.PulsarBoton();
                                    break;
                                case PlayerIndex.Four:
                                    if(pad4.IsButtonUp(Buttons.A))
                                        menuPrincipal.PulsarBoton();
                                    break;
                            }
                        }
                        
                    }

                    // When the menu ends, its selected option decides the next state.
                    // menuPrincipal.Reset then runs for every option, so the menu can be entered
                    // again.
                    if(menuPrincipal.PantallaTerminada==true) {
                        switch(menuPrincipal.EstadoMenu) {
                            case MenuPrincipal.OpcionMenuPrincipal.SinglePlayer :
                                // The first argument tells the setup screen whether the game is
                                // multiplayer; the direction flags are cleared so that a stale
                                // choice is not acted on.
                                inicializarPartida.Inicializar(false,mandoPrincipal);
                                estadoJuego=EstadoJuego.InicializarPartida;
                                adelante=false;
                                atras=false;
                                break;
                            case MenuPrincipal.OpcionMenuPrincipal.Multiplayer:
                                inicializarPartida.Inicializar(true,mandoPrincipal);
                                estadoJuego=EstadoJuego.InicializarPartida;
                                adelante=false;
                                atras=false;
                                break;
                            case MenuPrincipal.OpcionMenuPrincipal.Instrucciones:
                                estadoJuego=EstadoJuego.Instrucciones;
                                break;
                            case MenuPrincipal.OpcionMenuPrincipal.Credits:
                                estadoJuego=EstadoJuego.Creditos;
                                break;
                            // Stops the music and turns off vibration on all four pads before
                            // closing the game.
                            case MenuPrincipal.OpcionMenuPrincipal.Salir:
                                MediaPlayer.Stop();
                                for (int n = 0; n < 4;n++) {
                                    GamePad.SetVibration((PlayerIndex)n,0f,0f);
                                }
                                Exit();
                                break;
                        }

                        menuPrincipal.Reset();
                    }

                    break;

                case EstadoJuego.InicializarPartida:
                    inicializarPartida.Update(gameTime);

                    // A counts only once the setup screen reports partidaConfigurada and only on a
                    // new press. It sets adelante and clears atras.
                    if(GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.A) && inicializarPartida.partidaConfigurada==true) {
                        switch(mandoPrincipal) {
                            case PlayerIndex.One:
                                if(pad1.IsButtonUp(Buttons.A)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=true;
                                    atras=false;
                                }
                                break;
                            case PlayerIndex.Two:
                                if(pad2.IsButtonUp(Buttons.A)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=true;
                                    atras=false;
                                }
                                break;
                            case PlayerIndex.Three:
                                if(pad3.IsButtonUp(Buttons.A)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=true;
                                    atras=false;
                                }
                                break;
                            case PlayerIndex.Four:
                                if(pad4.IsButtonUp(Buttons.A)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=true;
                                    atras=false;
                                }
                                break;
                        }
                    }

                    // B is accepted at any moment of setup. It calls the same PulsarBoton but
                    // marks the exit as backwards.
                    if(GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.B)) {
                        switch(mandoPrincipal) {
                            case PlayerIndex.One:
                                if(pad1.IsButtonUp(Buttons.B)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=false;
                                    atras=true;    
                                }
                                break;
                            case PlayerIndex.Two:
                                if(pad2.IsButtonUp(Buttons.B)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=false;
                                    atras=true;
                                }
                                break;
                            case PlayerIndex.Three:
                                if(pad3.IsButtonUp(Buttons.B)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=false;
                                    atras=true;
                                }
                                break;
                            case PlayerIndex.Four:
                                if(pad4.IsButtonUp(Buttons.B)) {
                                    inicializarPartida.PulsarBoton();
                                    adelante=false;
                                    atras=true;
                                }
                                break;
                        }
                    }

                    // The flags set above decide where to go once the setup screen finishes. If
                    // neither is set, the state stays unchanged.
                    if(inicializarPartida.PantallaTerminada==true) {
                        if(adelante) {
                            // Copies the mode, both player indices, their loaded avatars and the
                            // number of rounds from the setup screen into the match, then starts
                            // it.
                            partido.CrearPartido(inicializarPartida.juegoMultiplayer,inicializarPartida.indiceJugador1,inicializarPartida.jugador1AvatarCargado,inicializarPartida.indiceJugador2,inicializarPartida.jugador2AvatarCargado,inicializarPartida.rondas);
                            partido.InicializarPartido();
                            estadoJuego=EstadoJuego.Jugando;
                            // The match plays at full volume, compared with 0.2 in the menu.
                            MediaPlayer.Volume=1.0f;
                        }
                        if(atras) {
                            estadoJuego=EstadoJuego.MenuPrincipal;
                            // Going back runs Reset without ActivarMusicaFondo, so the menu music
                            // continues at the 0.5 set by Instrucciones.Reset.
                            Reset();
                        }
                    }
                    break;

                case EstadoJuego.Creditos:

                    creditos.Update(gameTime);

                    // Only B on the main controller, newly pressed, reaches the credits screen.
                    if(GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.B)) {
                        switch(mandoPrincipal) {
                            case PlayerIndex.One:
                                if(pad1.IsButtonUp(Buttons.B)) {
                                    creditos.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Two:
                                if(pad2.IsButtonUp(Buttons.B)) {
                                    creditos.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Three:
                                if(pad3.IsButtonUp(Buttons.B)) {
                                    creditos.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Four:
                                if(pad4.IsButtonUp(Buttons.B)) {
                                    creditos.PulsarBoton();
                                }
                                break;
                        }
                    }

                    // Like going back from setup, this returns to the menu with the volume left at
                    // 0.5 by Reset.
                    if(creditos.PantallaTerminada==true) {
                        estadoJuego=EstadoJuego.MenuPrincipal;
                        Reset();
                    }
                    break;


                case EstadoJuego.Instrucciones:

                    instrucciones.Update(gameTime);

                    // Both A and B lead to the same PulsarBoton, which only acts one second or
                    // more after the instructions screen was reset.
                    if(GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.A)) {
                        switch(mandoPrincipal) {
                            case PlayerIndex.One:
                                if(pad1.IsButtonUp(Buttons.A)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Two:
                                if(pad2.IsButtonUp(Buttons.A)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Three:
                                if(pad3.IsButtonUp(Buttons.A)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Four:
                                if(pad4.IsButtonUp(Buttons.A)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                        }
                    }

                    
                    if(GamePad.GetState(mandoPrincipal).IsButtonDown(Buttons.B)) {
                        switch(mandoPrincipal) {
                            case PlayerIndex.One:
                                if(pad1.IsButtonUp(Buttons.B)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Two:
                                if(pad2.IsButtonUp(Buttons.B)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Three:
                                if(pad3.IsButtonUp(Buttons.B)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                            case PlayerIndex.Four:
                                if(pad4.IsButtonUp(Buttons.B)) {
                                    instrucciones.PulsarBoton();
                                }
                                break;
                        }
                    }

                    // Leaves through Reset, which also rewinds the help screen to its first page
                    // for the next visit.
                    if(instrucciones.PantallaTerminada==true) {
                        estadoJuego=EstadoJuego.MenuPrincipal;
                        Reset();
                    }
                    break;


                case EstadoJuego.Jugando:

                    // Passes only the millisecond component of the elapsed time, a value from 0 to
                    // 999; a frame of one second or longer would lose its whole seconds.
                    partido.Actualizar(gameTime.ElapsedGameTime.Milliseconds);

                    // When the match reports Terminado, the menus are reset and the menu music
                    // starts again at 0.2.
                    if(partido.estadoPartido==Partido.EstadoPartido.Terminado) {
                        Reset();
                        ActivarMusicaFondo();
                        estadoJuego=EstadoJuego.MenuPrincipal;
                    }
                    break;
            }

            // Must run after the switch: these become the previous-frame states that every edge
            // check above compares against on the next Update.
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);

            // Lets the base class update the registered components, including gamer services.
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {

            // Cleared every frame; this color shows only where the current screen draws nothing.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            switch(estadoJuego) {
                case EstadoJuego.LogoDeveloper:
                    logoDeveloper.Draw(spriteBatch);
                    break;
                case EstadoJuego.LogoJuego:
                    logoJuego.Draw(spriteBatch);
                    break;
                case EstadoJuego.MenuPrincipal:
                    menuPrincipal.Draw(spriteBatch);
                    break;
                case EstadoJuego.InicializarPartida:
                    inicializarPartida.Draw(spriteBatch);
                    break;
                case EstadoJuego.Instrucciones:
                    instrucciones.Draw(spriteBatch);
                    break;
                case EstadoJuego.Creditos:
                    creditos.Draw(spriteBatch);
                    break;
                case EstadoJuego.Jugando:
                    // The match draws through its own method, without the shared SpriteBatch.
                    partido.Dibujar();
                    break;
            }


            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// Entry point of the program.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // The using block disposes the game, and the content it loaded, once Run returns after
            // Exit.
            using (Main game = new Main())
            {
                game.Run();
            }
        }
    }
}
