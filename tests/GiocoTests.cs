/*
 * Tests drive the real Game1 through the Gioco helpers, which run single frames with chosen keys
 * held, read and write private fields by name, and draw to sample back buffer pixels. Most tests
 * place a banana or chilli by hand at a position where it will be caught or fall, run one frame,
 * then check score, lives, the lost or won flags and where the object went to sleep. Because
 * frames go through the game's own Update and Draw, each assertion depends on the per-frame step
 * sizes the game applies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TorsaZa;
using Xunit;

public class GiocoTests
{
    /// <summary>
    /// Scimmia, Sfondo and Vita are the exact colors that the draw checks compare against single
    /// pixels.
    /// </summary>
    static readonly Color Scimmia = new Color(0x8b, 0x5a, 0x2b), Sfondo = new Color(0x8f, 0xd1, 0x8f), Vita = new Color(0xff, 0x69, 0xb4);

    [Fact]
    public void StartsOnTheStartScreenInA1440x900WindowAndEscapeQuits()
    {
        using var g = Gioco.Nuovo();
        Assert.Equal(1440, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
        Assert.Equal(900, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
        var menù = g.Get<Oggetto>("menù");
        Assert.True(menù.vivo);
        // The start screen keeps menù at X -130, whereas the pause screen puts it at the origin.
        Assert.Equal(new Vector2(-130, 0), menù.posizione);
        Assert.True(g.Esce());
    }

    [Fact]
    public void EnterStartsPlayAndDrawsIt()
    {
        using var g = Gioco.Nuovo();
        g.Frame(Keys.Enter);
        Assert.False(g.Get<Oggetto>("menù").vivo);
        // Pixel draws a fresh frame first, so these samples show the play screen that the Enter
        // frame produced.
        Assert.Equal(Scimmia, g.Pixel(780, 810));
        Assert.Equal(Sfondo, g.Pixel(1000, 500));
        Assert.Equal(Vita, g.Pixel(100, 20));
        Assert.Contains(Color.DarkRed, g.Riga(10, 85, 200));
    }

    [Fact]
    public void ArrowsMoveTheMonkeyTenPixelsAndStopAtTheMargins()
    {
        using var g = Gioco.InGioco();
        var scimmie = g.Get<Oggetto>("scimmie");
        g.Frame(Keys.Right);
        Assert.Equal(710, scimmie.posizione.X);
        g.Frame(Keys.Left);
        Assert.Equal(700, scimmie.posizione.X);
        // At X 4 a 10-pixel step left would pass the margin, so the position must stay 4; the
        // right edge is checked in the same way at 1276.
        scimmie.posizione.X = 4;
        g.Frame(Keys.Left);
        Assert.Equal(4, scimmie.posizione.X);
        scimmie.posizione.X = 1436 - 160;
        g.Frame(Keys.Right);
        Assert.Equal(1276, scimmie.posizione.X);
    }

    [Fact]
    public void ACaughtBananaScoresAndSleepsAtTheTop()
    {
        using var g = Gioco.InGioco();
        var banana = g.Get<Oggetto[]>("banane")[0];
        banana.vivo = true;
        // InGioco leaves the monkey at X 700, so a banana at 750, 800 lies inside the catch area
        // that the last test bounds.
        banana.posizione = new Vector2(750, 800);
        g.Frame();
        Assert.Equal(1, g.Get<int>("Punteggio"));
        Assert.False(banana.vivo);
        Assert.Equal(0, banana.posizione.Y);
    }

    [Fact]
    public void EachCaughtChilliCostsTheRightmostLifeAndTheThirdLoses()
    {
        using var g = Gioco.InGioco();
        var peperoncino = g.Get<Oggetto[]>("peperoncini")[0];
        var vite = g.Get<Oggetto[]>("vite");
        for (int preso = 1; preso <= 3; preso++)
        {
            Assert.False(g.Get<bool>("perso"));
            peperoncino.vivo = true;
            peperoncino.posizione = new Vector2(750, 800);
            g.Frame();
            // Lives are taken from the right: the first catch clears vite[2] and leaves vite[1]
            // alive, the second clears vite[1], and the third clears vite[0].
            Assert.Equal(3 - preso, g.Get<int>("nvite"));
            Assert.False(vite[3 - preso].vivo);
            if (preso < 3) Assert.True(vite[2 - preso].vivo);
        }
        Assert.True(g.Get<bool>("perso"));
        // The lost screen is identified by its fill color at the screen centre.
        Assert.Equal(new Color(0xd0, 0x50, 0x50), g.Pixel(700, 450));

        // With one life left, two chillies caught in the same frame lose the game too.
        g.Set("perso", false);
        g.Set("nvite", 1);
        // ultimavita must match nvite less one for the forced state to look like a real one-life
        // game.
        g.Set("ultimavita", 0);
        vite[0].vivo = true;
        foreach (var p in new[] { peperoncino, g.Get<Oggetto[]>("peperoncini")[1] })
        {
            p.vivo = true;
            p.posizione = new Vector2(750, 800);
        }
        g.Frame();
        Assert.True(g.Get<bool>("perso"));
        Assert.False(vite[0].vivo);
    }

    [Fact]
    public void BananasAndChilliesThatReachTheBottomSleepAtTheTop()
    {
        using var g = Gioco.InGioco();
        var banana = g.Get<Oggetto[]>("banane")[1];
        var peperoncino = g.Get<Oggetto[]>("peperoncini")[1];
        banana.vivo = peperoncino.vivo = true;
        // Starting at Y 868, one frame is enough for both objects to be put to sleep and sent back
        // to Y 0.
        banana.posizione = new Vector2(100, 868);
        peperoncino.posizione = new Vector2(300, 868);
        g.Frame();
        Assert.False(banana.vivo || peperoncino.vivo);
        Assert.Equal(0, banana.posizione.Y);
        Assert.Equal(0, peperoncino.posizione.Y);
    }

    [Fact]
    public void PPausesTheFallEnterResumesAndEscapeQuits()
    {
        using var g = Gioco.InGioco();
        var menù = g.Get<Oggetto>("menù");
        var banana = g.Get<Oggetto[]>("banane")[2];
        banana.vivo = true;
        banana.posizione = new Vector2(100, 300);
        g.Frame(Keys.P);
        // The empty frame after P shows the pause holding: the banana stays at 300 until Enter,
        // which resumes it in the same frame and moves it 3 pixels.
        g.Frame();
        Assert.True(menù.vivo);
        Assert.Equal("pausa", menù.texture.Name);
        Assert.Equal(Vector2.Zero, menù.posizione);
        Assert.Equal(300, banana.posizione.Y);
        g.Frame(Keys.Enter);
        Assert.False(menù.vivo);
        Assert.Equal(303, banana.posizione.Y);
        g.Frame(Keys.P);
        // Escape on the pause screen quits, not just on the end screens.
        Assert.True(g.Esce());
    }

    [Fact]
    public void SPlaysTheSoundOnce()
    {
        using var g = Gioco.InGioco();
        Assert.False(g.Get<bool>("suonoattivo"));
        g.Frame(Keys.S);
        Assert.True(g.Get<bool>("suonoattivo"));
    }

    [Fact]
    public void APointEachFrameThePlusKeyIsHeldAndAHundredWins()
    {
        using var g = Gioco.InGioco();
        // Each frame with OemPlus held adds a point: 98 becomes 99 without a win, and the second
        // frame reaches 100 and sets vinto.
        g.Set("Punteggio", 98);
        g.Frame(Keys.OemPlus);
        Assert.False(g.Get<bool>("vinto"));
        g.Frame(Keys.OemPlus);
        Assert.Equal(100, g.Get<int>("Punteggio"));
        Assert.True(g.Get<bool>("vinto"));
        Assert.Equal(new Color(0xe0, 0xc0, 0x40), g.Pixel(700, 450));
    }

    [Theory]
    [InlineData("vinto")]
    [InlineData("perso")]
    public void OnAnEndScreenEnterStartsANewGameAndEscapeQuits(string fine)
    {
        using var g = Gioco.InGioco();
        var vite = g.Get<Oggetto[]>("vite");
        var banane = g.Get<Oggetto[]>("banane");
        var peperoncini = g.Get<Oggetto[]>("peperoncini");
        g.Set(fine, true);
        g.Set("Punteggio", 42);
        g.Set("nvite", 1);
        g.Set("ultimavita", 0);
        vite[1].vivo = vite[2].vivo = false;
        g.Get<Oggetto>("scimmie").posizione.X = 100;
        // Live objects at high indices check that the reset clears the whole arrays, not only
        // their first entries.
        banane[4].vivo = peperoncini[7].vivo = true;
        g.Frame(Keys.Enter);
        Assert.False(g.Get<bool>(fine));
        Assert.Equal(0, g.Get<int>("Punteggio"));
        Assert.Equal(3, g.Get<int>("nvite"));
        Assert.Equal(2, g.Get<int>("ultimavita"));
        Assert.All(vite, v => Assert.True(v.vivo));
        Assert.Equal(700, g.Get<Oggetto>("scimmie").posizione.X);
        Assert.All(banane, b => Assert.False(b.vivo));
        Assert.All(peperoncini, p => Assert.False(p.vivo));
        // The flag is set again because the Enter frame cleared it, so Escape is tested from an
        // end screen.
        g.Set(fine, true);
        Assert.True(g.Esce());
    }

    [Theory]
    [InlineData(750, 795, true)]
    [InlineData(750, 794, false)]
    [InlineData(720, 800, true)]
    [InlineData(719, 800, false)]
    [InlineData(780, 800, true)]
    [InlineData(781, 800, false)]
    [InlineData(750, 870, true)]
    [InlineData(750, 871, false)]
    public void ACatchNeeds135PixelsDepth20PixelInsetsAndNoLowerThan870(int x, int y, bool preso)
    {
        using var g = Gioco.Nuovo();
        // collisione is called directly, with no frame run, against the monkey at its starting
        // position. In each pair of rows, one value sits just inside a boundary and the next just
        // outside it: x 720 and 780 catch while 719 and 781 miss, and y 795 and 870 catch while
        // 794 and 871 miss.
        var banana = new Oggetto { texture = g.Get<Oggetto[]>("banane")[0].texture, posizione = new Vector2(x, y) };
        Assert.Equal(preso, g.collisione(banana, g.Get<Oggetto>("scimmie")));
    }
}
