using System;
using AvatarBaseball;
using AvatarBaseballJuego;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>Match setup, reached from the menu's single player and multiplayer options.</summary>
public class MatchSetupTests
{
    static void ToSetup(Juego juego, bool multiplayer = false)
    {
        juego.ToMenu();
        if (multiplayer) juego.Press(Buttons.DPadRight);
        juego.Press(Buttons.A);
        // 1500 ms is 90 ticks at 60 a second, the time given for the setup screen to fade in
        // before the first press.
        juego.Wait(1500);
    }

    [Fact]
    public void SignedInAvatarWalksInAndOnlyThenCanPlay()
    {
        // With the setting "1", pad 1's Y brings a gamer's avatar into the left slot, as checked
        // below.
        using (Juego juego = new Juego("1"))
        {
            ToSetup(juego);
            Assert.DoesNotContain("avatar", juego.Screen);
            // The avatar is not ready at once: 2000 ms (120 ticks) after Y it is drawn, yet the A
            // prompt is still missing.
            juego.Press(Buttons.Y);
            juego.Wait(2000);
            Assert.Contains("avatar", juego.Screen);
            Assert.DoesNotContain("InicializarPartida/botoA", juego.Screen);
            // New() drops earlier output, so the check sees only what this A prints; no sound
            // means A before the prompt starts nothing.
            juego.New();
            juego.Press(Buttons.A);
            Assert.DoesNotContain("sound:", juego.New());
            // Another 1000 ms brings the A prompt with the avatar still drawn, so the slot counts
            // as filled only about 3 s after Y.
            juego.Wait(1000);
            Assert.Contains("InicializarPartida/botoA", juego.Screen);
            Assert.Contains("avatar", juego.Screen);
            // Reads the first avatar animation from Main's inicializarPartida field by reflection;
            // a single tick must advance CurrentPosition, so the avatar is animated, not a still
            // frame.
            AvatarAnimation celebrate = Juego.Get<AvatarAnimation>(Juego.Get<InicializarPartida>(juego.Main, "inicializarPartida"), "avatarAnimation1");
            TimeSpan shown = celebrate.CurrentPosition;
            juego.Tick();
            Assert.True(celebrate.CurrentPosition > shown);
        }
    }

    [Fact]
    public void NobodySignedInShowsTheSignAndRandomPicksAtOnce()
    {
        using (Juego juego = new Juego())
        {
            ToSetup(juego);
            // The empty slot is drawn with a cpu_ image until something is picked.
            Assert.Contains("InicializarPartida/cpu_", juego.Screen);
            // With nobody signed in, Y raises the left sign instead of an avatar.
            juego.Tick(Buttons.Y);
            Assert.Contains("InicializarPartida/cartel_izquierda", juego.Screen);
            // X comes down while Y is still held and the sign is up; one tick later, with both
            // released, no random pick has been made.
            juego.Tick(Buttons.Y | Buttons.X);
            juego.Tick();
            Assert.DoesNotContain("InicializarPartida/random_izquierda", juego.Screen);
            // A with the sign up, then 1000 ms, prints no sound, so the match has not started.
            juego.New();
            juego.Press(Buttons.A);
            juego.Wait(1000);
            Assert.DoesNotContain("sound:", juego.New());

            // Unlike an avatar, a random pick shows the A prompt at once.
            juego.Press(Buttons.X);
            Assert.Contains("InicializarPartida/random_izquierda", juego.Screen);
            Assert.Contains("InicializarPartida/botoA", juego.Screen);
        }
    }

    [Fact]
    public void MultiplayerWaitsForTheSecondPlayer()
    {
        // Setting "2" gives pad 2 a gamer and leaves pad 1 without one, as
        // APadWithoutAGamerKeepsItsRandomAvatar checks.
        using (Juego juego = new Juego("2"))
        {
            ToSetup(juego, true);
            // In multiplayer the right slot belongs to a second player, so no cpu_ image is drawn.
            Assert.DoesNotContain("InicializarPartida/cpu_", juego.Screen);
            juego.New();
            // Pad 1 fills the left slot randomly; its A cannot start the match while the right
            // slot is empty.
            juego.Press(Buttons.X);
            juego.Press(Buttons.A);
            // Pad 3 has no gamer, so its Y raises the right sign. Pads other than 1 and 2 also
            // reach the right slot.
            juego.Press(Buttons.Y, PlayerIndex.Three);
            Assert.Contains("InicializarPartida/cartel_derecha", juego.Screen);
            juego.Press(Buttons.A);
            juego.Press(Buttons.X, PlayerIndex.Three);
            Assert.Contains("InicializarPartida/random_derecha", juego.Screen);
            Assert.Contains("InicializarPartida/botoA", juego.Screen);
            // No sound across all these presses and the wait: neither A press started a match.
            juego.Wait(1000);
            Assert.DoesNotContain("sound:", juego.New());

            // The random pick leaves the slot free for the avatar of pad 2's gamer.
            juego.Press(Buttons.Y, PlayerIndex.Two);
            Assert.Contains("avatar", juego.Screen);
            Assert.DoesNotContain("InicializarPartida/botoA", juego.Screen);
            // 3000 ms lets pad 2's avatar come in; A then starts the match, shown by the anthem,
            // and the visitor team takes pad 2's index.
            juego.Wait(3000);
            juego.Press(Buttons.A);
            juego.Wait(1000);
            Assert.Contains("music: Sonidos/Musica/usa_anthem", juego.New());
            Assert.Equal(PlayerIndex.Two, juego.Visitor.playerIndice);
        }
    }

    [Fact]
    public void RoundsStayAtOneInTheTrialAndMoveFromOneToNineOtherwise()
    {
        // Dispose sets trial mode back to true, and the first half of this test needs it on.
        using (Juego juego = new Juego())
        {
            ToSetup(juego);
            // In trial mode up shows only 1 beside the not-available image.
            juego.Press(Buttons.DPadUp);
            Assert.Contains("InicializarPartida/Numeros/1,", juego.Screen);
            Assert.Contains("InicializarPartida/Numeros/notavailable", juego.Screen);
            // Trial mode is turned off only after B leaves the setup; the selector is checked
            // after A enters it again.
            juego.Press(Buttons.B);
            juego.Wait(1500);

            Guide.SimulateTrialMode = false;
            juego.Press(Buttons.A);
            juego.Wait(1500);
            Assert.Contains("InicializarPartida/Numeros/numeros_selector", juego.Screen);
            // Ten ups end on 9: the count stops there instead of wrapping.
            for (int i = 0; i < 10; i++)
                juego.Press(Buttons.DPadUp);
            Assert.Contains("InicializarPartida/Numeros/9,", juego.Screen);
            // The left stick steps down like the D-pad: 9 − 7 = 2, and two more downs stop at 1,
            // not 0.
            for (int i = 0; i < 7; i++)
                juego.Press(Buttons.LeftThumbstickDown);
            Assert.Contains("InicializarPartida/Numeros/2,", juego.Screen);
            juego.Press(Buttons.DPadDown);
            juego.Press(Buttons.DPadDown);
            Assert.Contains("InicializarPartida/Numeros/1,", juego.Screen);
        }
    }

    [Fact]
    public void AStartsTheMatchAndBGoesBackToAClearSetup()
    {
        using (Juego juego = new Juego("1"))
        {
            ToSetup(juego);
            // Y starts pad 1's avatar coming in; 500 ms is less than it needs, so B leaves part
            // way.
            juego.Press(Buttons.Y);
            juego.Wait(500);
            juego.Press(Buttons.B);
            juego.Wait(1500);
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);
            juego.Press(Buttons.A);
            juego.Wait(1500);
            // Entering again shows no avatar and the left door image, so leaving with B emptied
            // the slot.
            Assert.DoesNotContain("avatar", juego.Screen);
            Assert.Contains("InicializarPartida/puertaizquierda", juego.Screen);

            juego.Press(Buttons.X);
            // New() clears earlier output so the start sound and the anthem checked below come
            // from this A.
            juego.New();
            juego.Press(Buttons.A);
            juego.Wait(1000);
            string shown = juego.New();
            Assert.Contains("sound: SonidosMenu/sonidoStart", shown);
            Assert.Contains("music: Sonidos/Musica/usa_anthem", shown);
            Assert.Contains("Partido/presentacion_fondo", juego.Screen);
            Assert.Equal(Partido.EstadoPartido.PresentacionEquipos, juego.Partido.estadoPartido);
        }
    }

    [Fact]
    public void APadWithoutAGamerKeepsItsRandomAvatar()
    {
        using (Juego juego = new Juego("2"))
        {
            // One tick lets Main build the game before its avatars are read.
            juego.Tick();
            // The first avatar from RulesTests.Team is converted: pad 1 has no gamer under "2", so
            // the same AvatarRenderer stays; pad 2's gamer gets a new one.
            Avatar avatar = RulesTests.Team(juego)[0];
            AvatarRenderer random = avatar.avatarRenderer;
            avatar.ConvertirEnAvatarJugador(PlayerIndex.One);
            Assert.Same(random, avatar.avatarRenderer);
            avatar.ConvertirEnAvatarJugador(PlayerIndex.Two);
            Assert.NotSame(random, avatar.avatarRenderer);
        }
    }
}
