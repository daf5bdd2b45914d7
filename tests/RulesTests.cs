/*
 * Exercises the match rules of Partido.GestionPartido directly: runs, side changes, batting order
 * and the bar positions used for batting. It then checks game objects inside a started Juego:
 * Pelota ball physics, AvatarControlable movement, and Equipo pass direction and ball holder. The
 * object tests use Started so that content and the graphics device are ready. Team builds nine
 * identical players from three animations and the bat model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AvatarBaseball;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Accion = AvatarBaseball.Partido.GestionPartido.AccionPartido;

/// <summary>The match rules that the plays rest on.</summary>
public class RulesTests
{
    [Fact]
    public void RunsCountForTheInningAndTheTotalOfTheSideAtBat()
    {
        Partido.GestionPartido rules = new Partido.GestionPartido();
        rules.InicializarGestionPartido(3);
        rules.CarreraRealizada();
        rules.CambiarEquipos();
        rules.CarreraRealizada();
        rules.CarreraRealizada();
        rules.CambiarEquipos();
        rules.CarreraRealizada();
        // Each array has ten entries: innings 0 to 8 and the total last. The visitors bat first,
        // so their runs fall in inning 0 and, after two side changes, in inning 1; the home side's
        // two runs both fall in inning 0.
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0, 2 }, rules.puntosVisitante);
        Assert.Equal(new[] { 2, 0, 0, 0, 0, 0, 0, 0, 0, 2 }, rules.puntosLocal);
    }

    [Fact]
    public void SidesChangeEachHalfAndTheMatchEndsAfterItsInnings()
    {
        Partido.GestionPartido rules = new Partido.GestionPartido();
        rules.InicializarGestionPartido(2);
        // The visitors bat first.
        Assert.False(rules.bateaEquipoLocal);
        rules.strikesBateadorActual = 2;
        rules.bateadoresEliminados = 3;
        rules.accionActual = Accion.Terminado;
        rules.CambiarEquipos();
        Assert.True(rules.bateaEquipoLocal);
        // A side change clears strikes and outs and puts the action back to pitching. It also
        // moves the side that just batted on to its next batter, so the visiting order goes from 0
        // to 1 while the home order stays at 0.
        Assert.Equal((0, 0, 0, 1, 0), (rules.strikesBateadorActual, rules.bateadoresEliminados, rules.rondas, rules.bateadorEquipoVisitante, rules.bateadorEquipoLocal));
        Assert.Equal(Accion.Lanzando, rules.accionActual);
        rules.CambiarEquipos();
        // The inning counter only goes up when the home half ends, which is every second change.
        Assert.Equal(1, rules.rondas);
        rules.CambiarEquipos();
        Assert.False(rules.partidaFinalizada);
        rules.CambiarEquipos();
        Assert.Equal(2, rules.rondas);
        // With two innings, the match ends on the fourth change, when the counter reaches 2, and
        // not on the third.
        Assert.True(rules.partidaFinalizada);

        rules.InicializarGestionPartido(9);
        // With nine innings, playTakeMeOutTheBall stays off through eleven changes and is on after
        // the twelfth, when the counter reaches 6.
        for (int half = 0; half < 12; half++)
        {
            Assert.False(rules.playTakeMeOutTheBall);
            rules.CambiarEquipos();
        }
        Assert.True(rules.playTakeMeOutTheBall);
    }

    [Fact]
    public void BattingOrderWrapsAndANewBatterStartsWithTheBarsAtZero()
    {
        Partido.GestionPartido rules = new Partido.GestionPartido();
        rules.InicializarGestionPartido(1);
        // Batter 8 is the last of nine, so the next batter wraps to 0.
        rules.bateadorEquipoVisitante = 8;
        rules.strikesBateadorActual = 2;
        rules.ActualizarPosiconesBateo(20);
        rules.CambiarBateador();
        // A new batter also starts with no strikes and every bar at zero.
        Assert.Equal((0, 0, 0, 0, 0), (rules.bateadorEquipoVisitante, rules.strikesBateadorActual, rules.posicionBola1, rules.posicionBola2, rules.posicionBate));
        rules.ActualizarPosiconesBateo(20);
        // After the batter change, the bars stay at zero on the next 20 ms update.
        Assert.Equal((0, 0, 0), (rules.posicionBola1, rules.posicionBola2, rules.posicionBate));
    }

    [Fact]
    public void BarsTravelAtTheirSpeedsAndWrap()
    {
        Partido.GestionPartido rules = new Partido.GestionPartido();
        rules.InicializarGestionPartido(1);
        rules.ActualizarPosiconesBateo(20);
        // One 20 ms update moves each ball bar by 10 and the bat bar by 25.
        Assert.Equal((10, 10, 25), (rules.posicionBola1, rules.posicionBola2, rules.posicionBate));
        // With posicionarPosicionBola1 set, 44 more updates leave the first ball bar at 10, the
        // second at 5 and the bat at 185. Without wrapping, the second bar and the bat would read
        // 450 and 1125.
        rules.posicionarPosicionBola1 = true;
        for (int i = 0; i < 44; i++)
            rules.ActualizarPosiconesBateo(20);
        Assert.Equal((10, 5, 185), (rules.posicionBola1, rules.posicionBola2, rules.posicionBate));
    }

    /// <summary>
    /// Builds a Juego and runs one tick so its content manager and graphics device can be used; the
    /// caller disposes it.
    /// </summary>
    static Juego Started()
    {
        Juego juego = new Juego();
        juego.Tick();
        return juego;
    }

    /// <summary>
    /// Builds nine players, each with its own run, swing and throw animation players, white, at the
    /// origin and holding the bat model. The tests use the list index as the fielding slot: 1 is
    /// the pitcher and 4 the third baseman.
    /// </summary>
    internal static List<AvatarControlable> Team(Juego juego)
    {
        List<AvatarControlable> team = new List<AvatarControlable>();
        for (int i = 0; i < 9; i++)
        {
            CustomAvatarAnimationPlayer[] players = new[] { "Run", "Swing Bat", "Throw" }.Select(name =>
            {
                CustomAvatarAnimationData data = juego.Main.Content.Load<CustomAvatarAnimationData>("Animaciones/" + name);
                return new CustomAvatarAnimationPlayer(data.Name, data.Length, data.Keyframes);
            }).ToArray();
            team.Add(new AvatarControlable(Color.White, Vector3.Zero, players, juego.Main.Content.Load<Model>("Partido/baseballbat")));
        }
        return team;
    }

    [Fact]
    public void ABallBouncesLowerEachTimeThenStopsAndAStoppedBallRests()
    {
        using (Juego juego = Started())
        {
            Pelota ball = new Pelota(juego.Main.GraphicsDevice);
            ball.Inicializar(new Vector3(0, 40, 0), Vector3.Normalize(new Vector3(-1, 0.5f, 1)), new Vector3(1.6f, 7.5f, 1.6f));
            List<float> peaks = new List<float>();
            float before = 0, last = 40;
            for (int t = 0; t < 2000; t++)
            {
                ball.Actualizar(20);
                float y = ball.Posicion.Y;
                // A peak is a sample higher than the one before it and not lower than the one
                // after it. It must also be above height 1, so small hops near the ground do not
                // count.
                if (last > before && last >= y && last > 1)
                    peaks.Add(last);
                before = last;
                last = y;
            }
            Assert.True(peaks.Count >= 3);
            // Each peak must be lower than the one before it.
            Assert.True(peaks.Zip(peaks.Skip(1), (a, b) => b < a).All(lower => lower));
            Vector3 rest = ball.Posicion;
            ball.Actualizar(20);
            // After 2000 updates of 20 ms, the ball rests at height 0 and a further update leaves
            // it where it is.
            Assert.Equal(rest, ball.Posicion);
            Assert.Equal(0f, rest.Y);

            // A ball launched flat along the ground also comes to rest within 100 updates.
            ball.Inicializar(Vector3.Zero, new Vector3(1, 0, -1), new Vector3(2, 0, 2));
            for (int t = 0; t < 100; t++)
                ball.Actualizar(20);
            rest = ball.Posicion;
            ball.Actualizar(20);
            Assert.Equal(rest, ball.Posicion);

            ball.Inicializar(new Vector3(100, 60, 100), new Vector3(1, 0, 1), new Vector3(2, 0, 2));
            // Stopping a ball at height 60 drops it to the ground on the next update, at the same
            // x and z.
            ball.Parar();
            ball.Actualizar(20);
            Assert.Equal(new Vector3(100, 0, 100), ball.Posicion);
            // Yet a stopped ball placed at the batting pass height stays there on the next update.
            ball.Posicion = Partido.BalonAlturaPaseBateo;
            ball.Actualizar(20);
            Assert.Equal(Partido.BalonAlturaPaseBateo, ball.Posicion);
        }
    }

    [Fact]
    public void RunnersGoBaseToBaseAndFreeFieldersStopAtTheFieldLine()
    {
        using (Juego juego = Started())
        {
            AvatarControlable runner = Team(juego)[0];
            runner.ResetearJugador();
            runner.Posicion = Partido.PosicionBateador;
            // Starting at home plate on base 0, the runner repeats Mover and Actualizar until its
            // base counter reaches the next base, allowing at most 300 updates per base. It must
            // then stand exactly on that base, all the way round to the fourth.
            runner.JugadorBaseActual = 0;
            Vector3[] bases = { Partido.PosicioBase1, Partido.PosicioBase2, Partido.PosicioBase3, Partido.PosicioBase4 };
            for (int b = 1; b <= 4; b++)
            {
                for (int t = 0; runner.JugadorBaseActual < b; t++)
                {
                    Assert.True(t < 300);
                    runner.Mover();
                    runner.Actualizar(20);
                }
                Assert.Equal(bases[b - 1], runner.Posicion);
            }

            AvatarControlable fielder = Team(juego)[0];
            fielder.ResetearJugador();
            // While movimientoLibre is off, a move order leaves the fielder where he stands.
            fielder.Posicion = new Vector3(-3000, 0, 3900);
            fielder.Mover(new Vector3(0, 0, 1));
            fielder.Actualizar(20);
            Assert.Equal(new Vector3(-3000, 0, 3900), fielder.Posicion);
            fielder.movimientoLibre = true;
            for (int t = 0; t < 100; t++)
            {
                fielder.Mover(new Vector3(0, 0, 1));
                fielder.Actualizar(20);
            }
            // With free movement on, 100 forward steps stop between z 3990 and 4000, and x is
            // unchanged.
            Assert.InRange(fielder.Posicion.Z, 3990, 4000);
            Assert.Equal(-3000, fielder.Posicion.X);
        }
    }

    [Fact]
    public void PassesGoTowardTheChosenBaseOrFromItsFielderToThePitcher()
    {
        using (Juego juego = Started())
        {
            List<AvatarControlable> players = Team(juego);
            Equipo team = new Equipo(players, PlayerIndex.One, true, Color.White);
            team.EstadoEquipoActual = Equipo.EstadoEquipo.CogerBalon;
            players[6].Posicion = new Vector3(-600, 0, 2700);
            players[4].Posicion = Partido.PosicionDefensorTercera;
            // For the human team, B, Y and A from the fielder at (-600, 0, 2700) aim at first
            // base, second base and the catcher, and B from the third baseman aims at the pitcher.
            // Each case resets the team and hands the ball to that holder first.
            foreach (var (holder, button, target) in new[] { (6, Buttons.B, Partido.PosicionDefensorPrimera), (6, Buttons.Y, Partido.PosicionDefensorSegunda),
                (6, Buttons.A, Partido.PosicionReceptor), (4, Buttons.B, Partido.PosicionLanzador) })
            {
                team.ResetBateoLanzamiento();
                team.idAvatarBalon = holder;
                team.EquipoTieneBalon = team.BalonControlado = true;
                // The pad is set only for the one update and released after it, so each case sees
                // a single press.
                team.InicializarPad();
                GamePad.SetState(PlayerIndex.One, button);
                team.Actualizar(20);
                GamePad.SetState(PlayerIndex.One, 0);
                Assert.True(team.PaseDefinido);
                Assert.False(team.BalonControlado);
                // The pass direction is the unit vector from the holder to the target, and passing
                // releases control of the ball.
                Assert.Equal(Vector3.Normalize(target - players[holder].Posicion), team.DireccionPase);
            }

            // The third baseman cannot pass to his own base.
            team.ResetBateoLanzamiento();
            team.idAvatarBalon = 4;
            team.EquipoTieneBalon = team.BalonControlado = true;
            team.InicializarPad();
            GamePad.SetState(PlayerIndex.One, Buttons.X);
            team.Actualizar(20);
            GamePad.SetState(PlayerIndex.One, 0);
            Assert.False(team.PaseDefinido);

            // The same players in a team with the human flag false pass from slot 6 to the
            // pitcher, or to second base when JugadorABase2 is set.
            Equipo cpu = new Equipo(players, PlayerIndex.One, false, Color.White);
            cpu.EstadoEquipoActual = Equipo.EstadoEquipo.CogerBalon;
            foreach (var (heading, target) in new[] { (false, Partido.PosicionLanzador), (true, Partido.PosicionDefensorSegunda) })
            {
                cpu.ResetBateoLanzamiento();
                cpu.idAvatarBalon = 6;
                cpu.EquipoTieneBalon = cpu.BalonControlado = true;
                cpu.JugadorABase2 = heading;
                cpu.Actualizar(20);
                Assert.Equal(Vector3.Normalize(target - players[6].Posicion), cpu.DireccionPase);
            }
        }
    }

    [Fact]
    public void ThePitcherHoldsTheBallWhilePitchingAndOtherwiseItsHolder()
    {
        using (Juego juego = Started())
        {
            List<AvatarControlable> players = Team(juego);
            Equipo team = new Equipo(players, PlayerIndex.One, true, Color.White);
            team.ResetBateoLanzamiento();
            team.EstadoEquipoActual = Equipo.EstadoEquipo.LanzarBalon;
            // While pitching, player 1 holds the ball.
            Assert.Same(players[1], team.AvatarConBalon());
            team.EstadoEquipoActual = Equipo.EstadoEquipo.CogerBalon;
            // While fielding with EquipoTieneBalon false, no player holds the ball.
            Assert.Null(team.AvatarConBalon());
            team.idAvatarActual = 7;
            Assert.Same(players[7], team.AvatarActual());
            team.idAvatarBalon = 3;
            team.EquipoTieneBalon = true;
            Assert.Same(players[3], team.AvatarConBalon());
            // Once the team has the ball, both the holder and the current player are the one at
            // idAvatarBalon, taking over from idAvatarActual 7.
            Assert.Same(players[3], team.AvatarActual());
        }
    }
}
