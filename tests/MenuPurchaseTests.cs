/*
 * Checks the main menu's buy option through the Juego harness. In trial mode the option is reached
 * by pressing up then left, and pressing A on it either asks for sign-in or opens the marketplace.
 * In the full game the option is gone, and the same presses land on exit instead. Each test builds
 * and disposes its own Juego, and the last test turns the static Guide.SimulateTrialMode switch
 * off partway through.
 */
using System.Reflection;
using AvatarBaseballJuego;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>The menu's buy option in the trial, and the menu of the full game.</summary>
public class MenuPurchaseTests
{
    [Fact]
    public void BuyingAsksForSignInOrOpensTheMarketplaceAndTheTrialStays()
    {
        // There are three cases: no signed-in gamer and gamer "1:nopurchase" both get the sign-in
        // prompt for pad 1, while gamer "1" gets the marketplace.
        foreach (var (signedIn, answer) in new[] { ((string)null, "guide: sign-in 1 True"), ("1:nopurchase", "guide: sign-in 1 True"), ("1", "guide: marketplace 1") })
        {
            using (Juego juego = new Juego(signedIn))
            {
                juego.ToMenu();
                Assert.Contains("MenuPrincipal/stadiumshop", juego.Screen);
                juego.Press(Buttons.DPadUp);
                juego.Press(Buttons.DPadLeft);
                // Only the "1:nopurchase" gamer sees the privileges notice once the buy option is
                // highlighted.
                Assert.Equal(signedIn == "1:nopurchase", juego.Screen.Contains("MenuPrincipal/privilegios"));
                juego.New();
                juego.Press(Buttons.A);
                Assert.EndsWith(answer, juego.New().Trim());
                // Whatever the guide showed, trial mode is still on afterwards.
                Assert.True(Guide.IsTrialMode);
            }
        }
    }

    [Fact]
    public void BuyOptionIsReachedAndLeftAsLaidOut()
    {
        using (Juego juego = new Juego("1:nopurchase"))
        {
            juego.ToMenu();
            // The notice shows exactly while the buy option is highlighted.
            var walk = new[] { (Buttons.DPadLeft, false), (Buttons.DPadUp, false), (Buttons.DPadUp, true), (Buttons.DPadLeft, true),
                (Buttons.DPadDown, false), (Buttons.DPadUp, true), (Buttons.DPadRight, false), (Buttons.DPadLeft, true) };
            // Each step pairs a press with whether the notice should show after it. The walk
            // enters the buy option with up from below and shows that left keeps it there, down
            // leaves and up returns, and right leaves and left returns.
            foreach (var (move, onBuy) in walk)
            {
                juego.Press(move);
                Assert.Equal(onBuy, juego.Screen.Contains("MenuPrincipal/privilegios"));
            }
        }
    }

    [Fact]
    public void FullGameMenuHasNoBuyOption()
    {
        using (Juego juego = new Juego("1"))
        {
            juego.ToMenu();
            juego.Press(Buttons.DPadUp);
            juego.Press(Buttons.DPadLeft);
            // Trial mode is switched off while the menu is showing, and one tick is enough for the
            // shop to disappear.
            Guide.SimulateTrialMode = false;
            juego.Tick();
            Assert.DoesNotContain("MenuPrincipal/stadiumshop", juego.Screen);
            MenuPrincipal menu = Juego.Get<MenuPrincipal>(juego.Main, "menuPrincipal");
            // The highlight is back on single player, although up and left had moved it onto the
            // buy option.
            Assert.Equal(MenuPrincipal.OpcionMenuPrincipal.SinglePlayer, menu.EstadoMenu);
            // Calling the buy action directly in the full game writes no guide output.
            menu.ActivarMenuCompra();
            Assert.DoesNotContain("guide:", juego.New());

            juego.Press(Buttons.DPadUp);
            juego.Press(Buttons.DPadLeft);
            // In the full game, up then left reaches exit, and a further up stays on exit.
            Assert.Equal(MenuPrincipal.OpcionMenuPrincipal.Salir, menu.EstadoMenu);
            juego.Press(Buttons.DPadUp);
            Assert.Equal(MenuPrincipal.OpcionMenuPrincipal.Salir, menu.EstadoMenu);
            juego.Press(Buttons.A);
            // Waiting a second lets the exit run before the output is checked for the music
            // stopping.
            juego.Wait(1000);
            Assert.Contains("music: stop", juego.New());
        }
    }
}
