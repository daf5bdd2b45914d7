/*
 * Drives the program from its start through the Juego harness, using pad presses and waits in
 * milliseconds. The tests check the asset names on screen and the sound, music and vibration lines
 * that are written out. They walk the logos, the main menu, the instructions and the credits, and
 * check that a missing asset stops the start. The exit test instead runs the program's entry point
 * with scripted console input. Finally, a screen's fade and the avatar animation player are
 * checked on their own objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AvatarBaseballJuego;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>The program from its start: logos, menu, instructions, credits and exit.</summary>
public class ScreensTests
{
    [Fact]
    public void LogosLeadToTheMenuOnStartOnceThePromptShows()
    {
        using (Juego juego = new Juego())
        {
            // At three seconds the logo background is up but the start prompt is not, and a Start
            // pressed then plays no sound.
            juego.Wait(3000);
            Assert.Contains("LogoJuego/fondo", juego.Screen);
            Assert.DoesNotContain("LogoJuego/textoStart", juego.Screen);
            juego.Press(Buttons.Start);
            juego.Wait(1500);
            Assert.DoesNotContain("sound:", juego.New());

            // A second later the prompt shows. Start on pad 3 then plays the start sound, starts
            // the menu music and opens the menu.
            juego.Wait(1000);
            Assert.Contains("LogoJuego/textoStart", juego.Screen);
            juego.Press(Buttons.Start, PlayerIndex.Three);
            juego.Wait(1500);
            string shown = juego.New();
            Assert.Contains("sound: SonidosMenu/sonidoStart", shown);
            Assert.Contains("music: SonidosMenu/musicaFondo", shown);
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);

            // Pad 3 pressed Start, so it alone drives the menu now.
            juego.Press(Buttons.A);
            // A on pad 1 is ignored, so the menu stays.
            juego.Wait(1500);
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);
            juego.Press(Buttons.A, PlayerIndex.Three);
            juego.Wait(1500);
            Assert.Contains("InicializarPartida/botones_single", juego.Screen);
        }
    }

    [Fact]
    public void MenuHighlightMovesAsLaidOutAndAOpensIt()
    {
        using (Juego juego = new Juego())
        {
            juego.ToMenu();
            // Each walk is a list of presses made from the highlight in place when the menu comes
            // back, paired with the screen that A should then open. The left thumbstick moves the
            // highlight like the pad.
            var walks = new[]
            {
                (new[] { Buttons.DPadRight }, "InicializarPartida/botones_multi"),
                (new[] { Buttons.DPadRight, Buttons.DPadLeft }, "InicializarPartida/botones_single"),
                (new[] { Buttons.LeftThumbstickLeft }, "Instrucciones/ayudademenu_1"),
                (new[] { Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadUp, Buttons.DPadDown }, "InicializarPartida/botones_single"),
                (new[] { Buttons.DPadRight, Buttons.DPadUp }, "Creditos/creditos0"),
                (new[] { Buttons.DPadLeft, Buttons.DPadUp, Buttons.DPadRight }, "Creditos/creditos0"),
                (new[] { Buttons.DPadLeft, Buttons.DPadUp, Buttons.DPadDown }, "Instrucciones/ayudademenu_1"),
            };
            foreach (var (moves, opens) in walks)
            {
                foreach (Buttons move in moves)
                    juego.Press(move);
                juego.Press(Buttons.A);
                // The screen is checked 2.5 s after A; B then returns to the menu, which is
                // checked after 1.5 s.
                juego.Wait(2500);
                Assert.Contains(opens, juego.Screen);
                juego.Press(Buttons.B);
                juego.Wait(1500);
                Assert.Contains("MenuPrincipal/fondo", juego.Screen);
            }
        }
    }

    [Fact]
    public void InstructionsPageWithTheShouldersAndCloseAfterASecond()
    {
        using (Juego juego = new Juego())
        {
            juego.ToMenu();
            juego.Press(Buttons.DPadLeft);
            juego.Press(Buttons.A);
            juego.Wait(1500);
            // On the first page, LeftShoulder stays put.
            juego.Press(Buttons.LeftShoulder);
            Assert.Contains("Instrucciones/ayudademenu_1", juego.Screen);
            for (int page = 2; page <= 5; page++)
                juego.Press(Buttons.RightShoulder);
            // Four presses to the right from page 1 stop at page 4.
            Assert.Contains("Instrucciones/ayudademenu_4", juego.Screen);
            juego.Press(Buttons.LeftShoulder);
            Assert.Contains("Instrucciones/ayudademenu_3", juego.Screen);

            // B leaves page 3 on screen a second later, but after a further half second, A goes
            // back to the menu.
            juego.Press(Buttons.B);
            juego.Wait(1000);
            Assert.Contains("Instrucciones/ayudademenu_3", juego.Screen);
            juego.Wait(500);
            juego.Press(Buttons.A);
            juego.Wait(1000);
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);
        }
    }

    [Fact]
    public void CreditsMoveOnEveryFiveSecondsAndBGoesBack()
    {
        using (Juego juego = new Juego())
        {
            juego.ToMenu();
            juego.Press(Buttons.DPadUp);
            juego.Press(Buttons.A);
            juego.Wait(1500);
            Assert.Contains("Creditos/creditos0", juego.Screen);
            // The first page is still up 6 s after A and the second is up by 7 s; 25 s later the
            // screen shows creditos4.
            juego.Wait(4500);
            Assert.Contains("Creditos/creditos0", juego.Screen);
            juego.Wait(1000);
            Assert.Contains("Creditos/creditos1", juego.Screen);
            juego.Wait(25000);
            Assert.Contains("Creditos/creditos4", juego.Screen);
            // After the last page, B still goes back to the menu.
            juego.Wait(2000);
            juego.Press(Buttons.B);
            juego.Wait(1500);
            Assert.Contains("MenuPrincipal/fondo", juego.Screen);
        }
    }

    [Fact]
    public void ExitStopsMusicAndRumbleAndEndsTheProgram()
    {
        // Console input and output are swapped for the script and a capture, and restored in
        // finally, so a failure does not leave other tests with the redirected console.
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        try
        {
            // The script waits for the prompt, presses Start, then left, thumbstick up and A,
            // which the test expects to choose exit. It then waits a minute.
            Console.SetIn(new StringReader("wait 4500\nStart\nwait 1500\nDPadLeft\nLeftThumbstickUp\nA\nwait 60000\n"));
            Console.SetOut(output);
            // Runs the assembly's entry point with no arguments; it must return before the output
            // is checked.
            typeof(Main).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        string[] lines = output.ToString().TrimEnd().Split('\n');
        // The last five lines must be the music stop, followed by a zero vibration for pads 1 to 4
        // in order.
        Assert.EndsWith("music: stop", lines[lines.Length - 5]);
        for (int pad = 1; pad <= 4; pad++)
            Assert.EndsWith("vibration: " + pad + " 0 0", lines[lines.Length - 5 + pad]);
        // The first word of the last line, parsed with the invariant culture, must be below 20.
        Assert.True(double.Parse(lines.Last().Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) < 20);
    }

    [Fact]
    public void AMissingAssetStopsTheStartNamingIt()
    {
        using (Juego juego = new Juego())
        {
            // Pointing the content root at a directory named Missing makes the first tick throw,
            // and the exception names the menu music asset.
            juego.Main.Content.RootDirectory = "Missing";
            ContentLoadException e = Assert.Throws<ContentLoadException>(() => juego.Main.Tick());
            Assert.Contains("SonidosMenu/musicaFondo", e.Message);
        }
    }

    [Fact]
    public void ScreensFadeInFromBlackAndOutBeforeTheyEnd()
    {
        using (Juego juego = new Juego())
        {
            // One tick first, so content can be loaded.
            juego.Tick();
            Texture2D texture = juego.Main.Content.Load<Texture2D>("LogoJuego/fondo");
            // The logo is given the same texture twice, plus the start sound.
            LogoJuego logo = new LogoJuego(texture, texture, juego.Main.Content.Load<SoundEffect>("SonidosMenu/sonidoStart"));
            // Each update is one 16 ms frame.
            GameTime frame = new GameTime(TimeSpan.FromMilliseconds(16));
            Assert.Equal(0f, logo.Transparencia);

            List<float> fadeIn = new List<float>();
            while (logo.estado == Pantalla.EstadoPantalla.fadeIn)
            {
                logo.Update(frame);
                fadeIn.Add(logo.Transparencia);
            }
            Assert.Equal(1f, logo.Transparencia);
            // Fade-in takes about 40 frames, roughly 0.64 s, never going down and ending at full
            // opacity.
            Assert.InRange(fadeIn.Count, 38, 42);
            Assert.True(fadeIn.Zip(fadeIn.Skip(1), (a, b) => b >= a).All(up => up));

            // PasarPantalla starts the fade-out. After 20 frames the opacity is near half, and 22
            // more frames finish the screen at zero.
            logo.PasarPantalla();
            for (int i = 0; i < 20; i++)
                logo.Update(frame);
            Assert.Equal(Pantalla.EstadoPantalla.fadeOut, logo.estado);
            Assert.InRange(logo.Transparencia, 0.4f, 0.6f);
            Assert.False(logo.PantallaTerminada);
            for (int i = 0; i < 22; i++)
                logo.Update(frame);
            Assert.True(logo.PantallaTerminada);
            Assert.Equal(0f, logo.Transparencia);

            // Reset goes back to fade-in at zero opacity.
            logo.Reset();
            Assert.Equal(Pantalla.EstadoPantalla.fadeIn, logo.estado);
            Assert.Equal(0f, logo.Transparencia);
        }
    }
}

/// <summary>
/// Checks that the animation player keeps one matrix per bone and gives each bone the transform of
/// its latest keyframe at or before the position. Looping wraps the position, and playing once
/// stops it at the length.
/// </summary>
public class CustomAvatarAnimationPlayerTests
{
    static readonly Matrix Lifted = Matrix.CreateTranslation(0, 1, 0);
    static readonly Matrix Turned = Matrix.CreateRotationY(1);

    /// <summary>
    /// A one-second clip whose keyframes for bone 3 are out of time order (500 ms listed before 100
    /// ms), with one keyframe for bone 49.
    /// </summary>
    static CustomAvatarAnimationPlayer Player()
    {
        List<Keyframe> keyframes = new List<Keyframe>
        {
            new Keyframe { Bone = 3, Time = TimeSpan.FromMilliseconds(500), Transform = Turned },
            new Keyframe { Bone = 3, Time = TimeSpan.FromMilliseconds(100), Transform = Lifted },
            new Keyframe { Bone = 49, Time = TimeSpan.FromMilliseconds(300), Transform = Lifted },
        };
        return new CustomAvatarAnimationPlayer("Test", TimeSpan.FromSeconds(1), keyframes);
    }

    [Fact]
    public void EachBoneTakesItsLatestKeyframeAtOrBeforeThePosition()
    {
        CustomAvatarAnimationPlayer player = Player();
        // There are 71 bones, all at identity before play.
        Assert.Equal(71, player.BoneTransforms.Count);
        Assert.All(player.BoneTransforms, m => Assert.Equal(Matrix.Identity, m));

        // At 300 ms, bone 3 has only its 100 ms keyframe behind it, so it is lifted. Bone 49's
        // keyframe at exactly 300 ms counts, and bone 4 has none.
        player.CurrentPosition = TimeSpan.FromMilliseconds(300);
        Assert.Equal(Lifted, player.BoneTransforms[3]);
        Assert.Equal(Lifted, player.BoneTransforms[49]);
        Assert.Equal(Matrix.Identity, player.BoneTransforms[4]);

        // Moving on 250 ms to 550 ms passes the 500 ms keyframe, so bone 3 is now turned.
        player.Update(TimeSpan.FromMilliseconds(250), false);
        Assert.Equal(Turned, player.BoneTransforms[3]);
        Assert.Equal(Lifted, player.BoneTransforms[49]);
    }

    [Fact]
    public void LoopingWrapsAndPlayingOnceStopsAtTheLength()
    {
        CustomAvatarAnimationPlayer looping = Player();
        // Looping, 900 + 250 = 1150 ms wraps to 150 ms. Bone 3 is lifted again, and bone 49, whose
        // only key is at 300 ms, is back at identity.
        looping.Update(TimeSpan.FromMilliseconds(900), true);
        looping.Update(TimeSpan.FromMilliseconds(250), true);
        Assert.Equal(TimeSpan.FromMilliseconds(150), looping.CurrentPosition);
        Assert.Equal(Lifted, looping.BoneTransforms[3]);
        Assert.Equal(Matrix.Identity, looping.BoneTransforms[49]);

        CustomAvatarAnimationPlayer once = Player();
        // Playing once, the same 1150 ms stops at the one-second length, and bone 3 keeps the 500
        // ms turn.
        once.Update(TimeSpan.FromMilliseconds(900), false);
        once.Update(TimeSpan.FromMilliseconds(250), false);
        Assert.Equal(once.Length, once.CurrentPosition);
        Assert.Equal(Turned, once.BoneTransforms[3]);
    }
}
