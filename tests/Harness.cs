using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AvatarBaseball;
using AvatarBaseballJuego;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The stand-in's pads, trial flag and signed-in gamers are shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as Program.Main builds it, ticked by hand (1/60 s a tick) with the stand-in's pads;
/// what the stand-in prints is kept.
/// </summary>
sealed class Juego : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    int mark;
    public readonly Main Main;

    public Juego(string signedIn = null)
    {
        Environment.SetEnvironmentVariable("XNA_SIGNED_IN", signedIn);
        Console.SetOut(output);
        Main = new Main();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("XNA_SIGNED_IN", null);
        Guide.SimulateTrialMode = true;
    }

    public void Tick(Buttons pad1 = 0, Buttons pad2 = 0)
    {
        GamePad.SetState(PlayerIndex.One, pad1);
        GamePad.SetState(PlayerIndex.Two, pad2);
        Main.Tick();
    }

    public void Wait(int ms)
    {
        for (int i = 0; i < ms * 60 / 1000; i++)
            Tick();
    }

    /// <summary>Down for one tick on the pad, then up for one.</summary>
    public void Press(Buttons button, PlayerIndex pad = PlayerIndex.One)
    {
        GamePad.SetState(pad, button);
        Main.Tick();
        GamePad.SetState(pad, 0);
        Tick();
    }

    /// <summary>What was printed since the last call.</summary>
    public string New()
    {
        string all = output.ToString();
        string text = all.Substring(mark);
        mark = all.Length;
        return text;
    }

    public string Screen
    {
        get { return output.ToString().Split('\n').Last(l => l.Contains(" screen: ")); }
    }

    /// <summary>Through the logos; Start once the prompt shows; the menu, faded in.</summary>
    public void ToMenu()
    {
        Wait(4500);
        Press(Buttons.Start);
        Wait(1500);
    }

    /// <summary>From the menu's first option or the one to its right, a random player 1 (and 2).</summary>
    public void ToMatch(bool multiplayer = false)
    {
        ToMenu();
        if (multiplayer) Press(Buttons.DPadRight);
        Press(Buttons.A);
        Wait(1500);
        Press(Buttons.X);
        if (multiplayer) Press(Buttons.X, PlayerIndex.Two);
        Press(Buttons.A);
        Wait(1000);
    }

    public static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }

    public Partido Partido { get { return Get<Partido>(Main, "partido"); } }
    public Partido.GestionPartido Rules { get { return Get<Partido.GestionPartido>(Partido, "gestionPartido"); } }
    public Equipo Local { get { return Get<Equipo>(Partido, "equipoLocal"); } }
    public Equipo Visitor { get { return Get<Equipo>(Partido, "equipoVisitante"); } }
    public Equipo Batting { get { return Rules.bateaEquipoLocal ? Local : Visitor; } }
    public Equipo Fielding { get { return Rules.bateaEquipoLocal ? Visitor : Local; } }

    /// <summary>
    /// Plays on until done, as players who never hit: a human pitcher stops each bar past 400
    /// (a bar moves 10 a tick before the press is read),
    /// a human batter fixes the marker outside the hit window (a CPU pitcher's bar can wrap to 0,
    /// the marker moves 25 a tick before the press is read), a CPU batter aims short of it.
    /// </summary>
    public void StrikeOut(Func<bool> done, int maxSeconds = 900)
    {
        for (int t = 0; !done(); t++)
        {
            Assert.True(t < maxSeconds * 60, "the match did not get there");
            Partido.GestionPartido rules = Rules;
            Buttons pitcher = 0, batter = 0;
            if (rules.accionActual == Partido.GestionPartido.AccionPartido.Lanzando && t % 2 == 0)
            {
                int bar = Fielding.PosicionBalonEstablecida1 ? rules.posicionBola2 : rules.posicionBola1;
                if ((bar + 10) % 445 >= 400) pitcher = Buttons.A;
                if (!Batting.jugadorHumano) Batting.PrecisionIA = 1;
            }
            int marker = (rules.posicionBate + 25) % 940;
            if (rules.accionActual == Partido.GestionPartido.AccionPartido.Bateando && t % 2 == 0
                && (marker < rules.posicionBola1 || marker > 920 - rules.posicionBola2))
                batter = Buttons.A;
            if (Partido.estadoPartido == Partido.EstadoPartido.Jugando && Rules.bateaEquipoLocal)
                Tick(batter, pitcher);
            else
                Tick(pitcher, batter);
        }
    }
}
