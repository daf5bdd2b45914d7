/*
 * Plays matches through the harness and checks them by printed screen lines and sounds and by
 * Partido's fields read by reflection. Playing builds a single or multiplayer match from random
 * picks and presses A once more to skip the anthem, so its tests start in play with the local side
 * pitching; the caller disposes it. Pitch, Swing and Until are tick loops that press pads
 * according to values read each tick, and each fails the test past a tick cap. HitAway chains the
 * first three into a hit that is not a home run.
 */
using System;
using System.Linq;
using AvatarBaseball;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Accion = AvatarBaseball.Partido.GestionPartido.AccionPartido;

/// <summary>A match, as Main drives Partido: pad 1 plays the local team (fielding first), pad 2
/// the visitors in multiplayer.</summary>
public class MatchTests
{
    /// <summary>
    /// The caller owns the returned Juego and must dispose it; the last A is the one that skips the
    /// team presentation.
    /// </summary>
    static Juego Playing(bool multiplayer = false)
    {
        Juego juego = new Juego();
        juego.ToMatch(multiplayer);
        juego.Press(Buttons.A);
        return juego;
    }

    /// <summary>Pad 1 pitches, stopping each bar once it reaches `bar` (it moves 10 a tick before
    /// the press is read).</summary>
    static void Pitch(Juego juego, int bar)
    {
        // 600 ticks (10 s) caps the whole pitch, both bars together.
        for (int t = 0; juego.Rules.accionActual == Accion.Lanzando; t++)
        {
            Assert.True(t < 600);
            // The first bar is watched until Local records its ball position, then the second.
            int moving = juego.Local.PosicionBalonEstablecida1 ? juego.Rules.posicionBola2 : juego.Rules.posicionBola1;
            // Pressing only on even ticks keeps A up between presses. For bar 100, a value of 92
            // predicts 102 ≥ 100, so A goes down and the bar stops near 102. A value of 440
            // predicts (440 + 10) % 445 = 5, so no press.
            juego.Tick(t % 2 == 0 && (moving + 10) % 445 >= bar ? Buttons.A : 0);
        }
    }

    /// <summary>Pad 2 fixes the bat marker where `at` accepts it (it moves 25 a tick before the
    /// press is read).</summary>
    static void Swing(Juego juego, Func<int, bool> at)
    {
        // Ends when the visitors record the bat position; the visitors are pad 2's, so callers use
        // multiplayer.
        for (int t = 0; !juego.Visitor.PosicionBateEstablecida; t++)
        {
            Assert.True(t < 600);
            // The marker is predicted 25 ahead, wrapping at 940: 930 gives 15. Unlike Pitch, A may
            // stay down over consecutive ticks while at() holds.
            juego.Tick(0, at((juego.Rules.posicionBate + 25) % 940) ? Buttons.A : 0);
        }
    }

    /// <summary>
    /// Returns the ticks taken, 0 if done() already holds; a null pad2 leaves pad 2 up, and the cap
    /// is seconds × 60 ticks.
    /// </summary>
    static int Until(Juego juego, Func<bool> done, Func<Buttons> pad1, Func<Buttons> pad2 = null, int seconds = 60)
    {
        int t = 0;
        for (; !done(); t++)
        {
            Assert.True(t < seconds * 60, "not reached in time");
            juego.Tick(pad1(), pad2 == null ? 0 : pad2());
        }
        return t;
    }

    [Fact]
    public void TeamPresentationPlaysTheAnthemUntilASkipsIt()
    {
        using (Juego juego = new Juego())
        {
            juego.ToMatch();
            Assert.Contains("music: Sonidos/Musica/usa_anthem", juego.New());
            Assert.Contains("Partido/presentacion_fondo, avatar x18, Partido/presentacion_carteles, Partido/skiphimno", juego.Screen);
            // 2000 ms (120 ticks) without input leaves the presentation running.
            juego.Wait(2000);
            Assert.Equal(Partido.EstadoPartido.PresentacionEquipos, juego.Partido.estadoPartido);
            // A swaps the anthem for the ambient music, plays the commentator and shows the first
            // field view.
            juego.Press(Buttons.A);
            string shown = juego.New();
            Assert.Contains("music: Sonidos/Musica/ambiente", shown);
            Assert.Contains("sound: Sonidos/Efectos/comentarista", shown);
            Assert.Contains("Partido/campo_vista1", juego.Screen);
            Assert.Equal(Partido.EstadoPartido.Jugando, juego.Partido.estadoPartido);
        }
    }

    [Fact]
    public void BarsStopOnPressesMissesAreStrikesAndThreeOutsChangeSides()
    {
        using (Juego juego = Playing())
        {
            // The CPU visitors bat first; PrecisionIA 1 is the value StrikeOut gives a CPU batter
            // so it aims short.
            juego.Visitor.PrecisionIA = 1;
            // After 200 ms (12 ticks) both bars have moved by the same amount.
            juego.Wait(200);
            int moved = juego.Rules.posicionBola1;
            Assert.True(moved > 0 && moved == juego.Rules.posicionBola2);
            // The pad stays up until the first bar passes 400, then one Press stops it.
            Until(juego, () => juego.Rules.posicionBola1 >= 400, () => 0);
            juego.Press(Buttons.A);
            // The stopped bar keeps its value for 100 ms while the second goes on, so each A stops
            // one bar, first then second.
            int stopped = juego.Rules.posicionBola1;
            juego.Wait(100);
            Assert.Equal(stopped, juego.Rules.posicionBola1);
            Assert.NotEqual(stopped, juego.Rules.posicionBola2);
            Until(juego, () => juego.Rules.posicionBola2 >= 400, () => 0);
            juego.Press(Buttons.A);
            Assert.Equal(Accion.Bateando, juego.Rules.accionActual);

            // The regex takes the strike banner only when a comma or the line end follows, so a
            // longer name starting with strike does not match.
            juego.StrikeOut(() => juego.Rules.strikesBateadorActual == 1);
            Assert.Contains("sound: Sonidos/Efectos/strike", juego.New());
            Assert.Matches("Partido/strike(,|$)", juego.Screen.Trim());
            juego.StrikeOut(() => juego.Rules.strikesBateadorActual == 3);
            Assert.Contains("sound: Sonidos/Efectos/out", juego.New());
            Assert.Matches("Partido/out(,|$)", juego.Screen.Trim());
            // After the first out the visitors' batter index has moved to 1.
            juego.StrikeOut(() => juego.Rules.bateadoresEliminados == 1);
            Assert.Equal(1, juego.Rules.bateadorEquipoVisitante);

            // Three outs change sides: the local team bats, the scoreboard sound plays and four
            // zeros are shown.
            juego.StrikeOut(() => juego.Rules.bateaEquipoLocal);
            Assert.Contains("sound: Sonidos/Efectos/puntuaciones", juego.New());
            Assert.Contains("Partido/scoreboard, \"0\" x4", juego.Screen);

            // The CPU pitcher stops its own bars; the human batter's A fixes the marker.
            Until(juego, () => juego.Rules.accionActual == Accion.Bateando, () => 0, seconds: 20);
            // Both flags set means the CPU stopped both bars by itself; pad 1's single A then
            // fixes the marker, which stays for 100 ms.
            Assert.True(juego.Rules.posicionarPosicionBola1 && juego.Rules.posicionarPosicionBola2);
            juego.Press(Buttons.A);
            int marker = juego.Rules.posicionBate;
            juego.Wait(100);
            Assert.Equal(marker, juego.Rules.posicionBate);
        }
    }

    [Fact]
    public void AHitSendsTheBallOutAndTheBaseButtonsRunTheBatterRound()
    {
        using (Juego juego = Playing(true))
        {
            HitAway(juego);
            Assert.Contains("sound: Sonidos/Efectos/bateada", juego.New());
            Assert.Contains("Partido/campo_vista2", juego.Screen);

            // The first visitor avatar is the batter who hit.
            AvatarControlable batter = Juego.Get<System.Collections.Generic.List<AvatarControlable>>(juego.Visitor, "avatares")[0];
            Vector3[] bases = { Partido.PosicioBase1, Partido.PosicioBase2, Partido.PosicioBase3, Partido.PosicioBase4 };
            Buttons[] buttons = { Buttons.B, Buttons.Y, Buttons.X, Buttons.A };
            // Base number b + 1 lies at bases[b], the fourth at PosicioBase4. Each leg holds its
            // own button on pad 2 (B, Y, X, A) for at most 10 s.
            for (int b = 0; b < 4; b++)
            {
                // After 500 ms with no button the runner is still on base b, so runners move only
                // on their button.
                juego.Wait(500);
                Assert.Equal(b, batter.JugadorBaseActual);
                Until(juego, () => batter.JugadorBaseActual == b + 1, () => 0, () => buttons[b], 10);
                Assert.Equal(bases[b], batter.Posicion);
            }
        }
    }

    /// <summary>The stick direction that moves a fielder from one point toward another, as the
    /// camera shows the field.</summary>
    static Buttons Toward(Vector3 from, Vector3 to)
    {
        Vector3 d = to - from;
        // Maps a world offset to stick axes for the camera's diagonal view. Example: d = (−1, 0,
        // 1) gives x = 0, y = 2, so the stick goes up, the very step the fielder test measures for
        // up.
        float x = -d.X - d.Z, y = d.Z - d.X, most = Math.Max(Math.Abs(x), Math.Abs(y));
        Buttons stick = 0;
        // An axis is pushed only past 0.4 of the larger one. So d = (−1, 0, 0) gives x = y = 1,
        // right and up, while d = (−1, 0, −1) gives x = 2, y = 0, right only. A zero offset pushes
        // nothing.
        if (x > 0.4f * most) stick |= Buttons.LeftThumbstickRight;
        if (x < -0.4f * most) stick |= Buttons.LeftThumbstickLeft;
        if (y > 0.4f * most) stick |= Buttons.LeftThumbstickUp;
        if (y < -0.4f * most) stick |= Buttons.LeftThumbstickDown;
        return stick;
    }

    static void HitAway(Juego juego)
    {
        // Bars stopped near 100 leave a wide window for the marker.
        Pitch(juego, 100);
        // The hit window runs from the first bar to 900 minus the second, 20 inside the 920 bound
        // the home run test uses.
        int from = juego.Rules.posicionBola1, to = 900 - juego.Rules.posicionBola2;
        Vector2 homeRun = Juego.Get<Vector2>(juego.Partido, "posicionHomeRun");
        // The marker also keeps 5 units clear on each side of the home run target X to X + 30, so
        // the hit stays an ordinary one.
        Swing(juego, bate => bate > from && bate < to && (bate < homeRun.X - 5 || bate > homeRun.X + 35));
        Until(juego, () => juego.Rules.accionActual == Accion.Corriendo, () => 0);
    }

    [Fact]
    public void FieldersAreSteeredCatchTheBallAndPassItToPutTheRunnerOut()
    {
        using (Juego juego = Playing(true))
        {
            HitAway(juego);
            Equipo fielders = juego.Local;
            // Shoulder presses step the selected fielder: RB, RB, LB, LB give ids 5, 6, 5, 8.
            int[] picked = new int[4];
            Buttons[] shoulders = { Buttons.RightShoulder, Buttons.RightShoulder, Buttons.LeftShoulder, Buttons.LeftShoulder };
            for (int i = 0; i < 4; i++)
            {
                juego.Press(shoulders[i]);
                picked[i] = fielders.idAvatarActual;
            }
            Assert.Equal(new[] { 5, 6, 5, 8 }, picked);

            // Read on every call, since the selected index changes with the shoulders.
            Func<AvatarControlable> selected = () => Juego.Get<System.Collections.Generic.List<AvatarControlable>>(fielders, "avatares")[fielders.idAvatarActual];
            Vector3 start = selected().Posicion;
            // Ten ticks of stick up move the fielder over 50 units toward −X with an equal and
            // opposite Z change, the axis Toward maps to up.
            for (int i = 0; i < 10; i++)
                juego.Tick(Buttons.LeftThumbstickUp);
            Vector3 step = selected().Posicion - start;
            Assert.True(step.X < -50 && Math.Abs(step.X + step.Z) < 1);

            juego.New();
            Until(juego, () => fielders.EquipoTieneBalon, () => Toward(selected().Posicion, Juego.Get<Pelota>(juego.Partido, "pelota").Posicion), seconds: 40);
            Assert.Contains("vibration: 1 1 1", juego.New());
            juego.Wait(600);
            Assert.Contains("vibration: 1 0 0", juego.New());

            // B is pressed whenever the team has the ball under control and avatar 2 does not hold
            // it; the runner is out once avatar 2 has it.
            Until(juego, () => juego.Rules.bateadoresEliminados == 1, () => fielders.BalonControlado && fielders.idAvatarBalon != 2 ? Buttons.B : 0, seconds: 20);
            Assert.Equal(2, fielders.idAvatarBalon);
            Assert.Contains("sound: Sonidos/Efectos/out", juego.New());
        }
    }

    [Fact]
    public void AHitOnTheTargetIsAHomeRunAndAGrandSlamWithTheBasesLoaded()
    {
        using (Juego juego = Playing(true))
        {
            foreach (string banner in new[] { "Partido/HomeRun", "Partido/GrandSlam" })
            {
                // The entry at index 9 of the visitors' runs must grow by 1 for the home run and
                // by 4 for the grand slam.
                int runs = juego.Rules.puntosVisitante[9];
                if (banner == "Partido/GrandSlam")
                {
                    // Loads the bases by giving avatars 5, 6 and 7 both a base number (1 to 3) and
                    // that base's position.
                    var runners = Juego.Get<System.Collections.Generic.List<AvatarControlable>>(juego.Visitor, "avatares");
                    Vector3[] bases = { Partido.PosicioBase1, Partido.PosicioBase2, Partido.PosicioBase3 };
                    for (int b = 0; b < 3; b++)
                    {
                        runners[5 + b].JugadorBaseActual = b + 1;
                        runners[5 + b].Posicion = bases[b];
                    }
                }
                Pitch(juego, 100);
                int from = juego.Rules.posicionBola1, to = 920 - juego.Rules.posicionBola2;
                Vector2 target = Juego.Get<Vector2>(juego.Partido, "posicionHomeRun");
                // The marker must sit inside both the 30-wide target and the hit window.
                Swing(juego, bate => bate >= target.X && bate <= target.X + 30 && bate >= from && bate <= to);
                Until(juego, () => juego.Rules.accionActual == Accion.HomeRun, () => 0);
                juego.Wait(1000);
                Assert.Contains("sound: Sonidos/Efectos/homerun", juego.New());
                Assert.Contains(banner, juego.Screen);
                Until(juego, () => juego.Rules.accionActual == Accion.Terminado, () => 0, seconds: 30);
                // The result waits a second (50 of the match's 20 ms steps) like any other play's.
                Assert.InRange(Until(juego, () => juego.Rules.accionActual == Accion.Lanzando, () => 0), 49, 52);
                Assert.Equal(runs + (banner == "Partido/HomeRun" ? 1 : 4), juego.Rules.puntosVisitante[9]);
            }
            // After the side change the scoreboard shows 1 + 4 = 5 visitor runs.
            juego.StrikeOut(() => juego.Rules.bateaEquipoLocal);
            Assert.Contains("Partido/scoreboard, \"0\", \"5\", \"0\", \"5\"", juego.Screen);
        }
    }

    [Fact]
    public void PauseShowsHelpPagesAndBackEndsTheMatch()
    {
        using (Juego juego = Playing())
        {
            juego.Press(Buttons.Start);
            Assert.EndsWith("Partido/Pause", juego.Screen.Trim());
            // The bar stays frozen through 500 ms of pause and moves again within 100 ms of the
            // second Start.
            int bar = juego.Rules.posicionBola1;
            juego.Wait(500);
            Assert.Equal(bar, juego.Rules.posicionBola1);
            juego.Press(Buttons.Start);
            juego.Wait(100);
            Assert.NotEqual(bar, juego.Rules.posicionBola1);

            // Start pauses again; Y and then LB leave the help on page 1.
            juego.Press(Buttons.Start);
            juego.Press(Buttons.Y);
            juego.Press(Buttons.LeftShoulder);
            Assert.EndsWith("Partido/AyudaInGame/ayuda_p1", juego.Screen.Trim());
            // Fifteen RB presses from page 1 end on page 15, so paging stops at the last page.
            for (int page = 0; page < 15; page++)
                juego.Press(Buttons.RightShoulder);
            Assert.EndsWith("Partido/AyudaInGame/ayuda_p15", juego.Screen.Trim());
            // B returns from help to the pause screen; Back from the pause screen ends the match,
            // with the main menu image last.
            juego.Press(Buttons.B);
            Assert.EndsWith("Partido/Pause", juego.Screen.Trim());
            juego.Press(Buttons.Back);
            Assert.EndsWith("Partido/mainmenu", juego.Screen.Trim());
        }
    }

    [Fact]
    public void AtTheEndTheFinalScoreboardLeadsBackToTheMenuAndANewMatch()
    {
        using (Juego juego = Playing())
        {
            // In trial mode the match has one round, so a match without hits reaches the final
            // scoreboard within the 300 s cap. The extra tick draws it with the main menu image.
            juego.StrikeOut(() => juego.Partido.estadoPartido == Partido.EstadoPartido.MarcadorFinal, 300);
            juego.Tick();
            Assert.Contains("Partido/scoreboard, \"0\" x4, Partido/mainmenu", juego.Screen);
            juego.New();
            // A from the final scoreboard brings back the menu music and background.
            juego.Press(Buttons.A);
            Assert.Contains("music: SonidosMenu/musicaFondo", juego.New());
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);

            // The same path as ToMatch after the menu starts a new match, and its round counter is
            // back at 0.
            juego.Wait(1500);
            juego.Press(Buttons.A);
            juego.Wait(1500);
            juego.Press(Buttons.X);
            juego.Press(Buttons.A);
            juego.Wait(1000);
            Assert.Contains("music: Sonidos/Musica/usa_anthem", juego.New());
            Assert.Equal(Partido.EstadoPartido.PresentacionEquipos, juego.Partido.estadoPartido);
            Assert.Equal(0, juego.Rules.rondas);
        }
    }

    [Fact]
    public void TheSeventhInningSongPlaysOnceAfterTheSixthInningsScoreboard()
    {
        using (Juego juego = new Juego())
        {
            // Trial mode off allows more than one round; Dispose turns it back on.
            Guide.SimulateTrialMode = false;
            juego.ToMenu();
            juego.Press(Buttons.DPadRight);
            juego.Press(Buttons.A);
            juego.Wait(1500);
            juego.Press(Buttons.X);
            juego.Press(Buttons.X, PlayerIndex.Two);
            // Six ups give seven innings, which the 14 scoreboard sounds below bear out, two for
            // each inning.
            for (int i = 0; i < 6; i++)
                juego.Press(Buttons.DPadUp);
            // The first A starts the match; the second skips the anthem.
            juego.Press(Buttons.A);
            juego.Wait(1000);
            juego.Press(Buttons.A);
            juego.StrikeOut(() => juego.Partido.estadoPartido == Partido.EstadoPartido.MarcadorFinal);
            // Keeps only the game-sound lines printed over the whole match. The song must play
            // once, after exactly 12 scoreboard sounds, those of six innings.
            string[] sounds = juego.New().Split('\n').Where(l => l.Contains(" sound: Sonidos/")).ToArray();
            int song = Array.FindIndex(sounds, l => l.EndsWith("take_me_out_the_ball"));
            Assert.Single(sounds, l => l.EndsWith("take_me_out_the_ball"));
            Assert.Equal(12, sounds.Take(song).Count(l => l.EndsWith("puntuaciones")));
            Assert.Equal(14, sounds.Count(l => l.EndsWith("puntuaciones")));
        }
    }
}
