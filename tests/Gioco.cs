using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using TorsaZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the real Game1 a frame at a time, with keys held through MonoGame's keyboard list.</summary>
static class Gioco
{
    static readonly FieldInfo tasti = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>Starts a game. Disposing one shuts MonoGame's sound down, so each new game starts it again.</summary>
    public static Game1 Nuovo()
    {
        typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        var g = new Game1 { IsFixedTimeStep = false };
        g.Frame();
        return g;
    }

    public static Game1 InGioco()
    {
        var g = Nuovo();
        g.Frame(Keys.Enter);
        g.Frame();
        return g;
    }

    public static void Frame(this Game1 g, params Keys[] tenuti)
    {
        tasti.SetValue(null, new List<Keys>(tenuti));
        g.RunOneFrame();
    }

    public static T Get<T>(this Game1 g, string nome) => (T)Campo(nome).GetValue(g);

    public static void Set(this Game1 g, string nome, object valore) => Campo(nome).SetValue(g, valore);

    static FieldInfo Campo(string nome) => typeof(Game1).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>Runs a frame with Escape held; true when the game starts to quit.</summary>
    public static bool Esce(this Game1 g)
    {
        bool uscito = false;
        g.Exiting += (s, e) => uscito = true;
        g.Frame(Keys.Escape);
        return uscito;
    }

    /// <summary>Draws a frame and returns a row of the back buffer from x, y.</summary>
    public static Color[] Riga(this Game1 g, int x, int y, int larghezza)
    {
        typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new GameTime() });
        var c = new Color[larghezza];
        g.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, larghezza, 1), c, 0, larghezza);
        return c;
    }

    public static Color Pixel(this Game1 g, int x, int y) => g.Riga(x, y, 1)[0];
}
