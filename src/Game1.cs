/*
 * Runs a single-screen catching game on a 1440 by 900 back buffer: scimmie moves left and right
 * along the bottom edge while items from two pools of 160 slots fall from the top. Update switches
 * idle slots on at random, moves active ones down, and uses collisione to add a point for each
 * caught banane item or take a life for each caught peperoncini item. The shared flags menù.vivo,
 * perso and vinto pick what Update runs and what Draw shows. LoadContent must run before Update,
 * because positions and bounds are computed from loaded texture sizes. Reaching 100 points wins,
 * losing every life loses, and Enter then resets play.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Media;

namespace TorsaZa
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        SoundEffect suono;
        Boolean suonoattivo;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        int Punteggio;
        SpriteFont testo;
        Oggetto scimmie = new Oggetto();
        /// <summary>
        /// Fixed pools: a slot is reused rather than replaced, by clearing vivo and moving it back
        /// to Y = 0 at a new random X; 160 is repeated as the loop bound in LoadContent, Update and
        /// Draw.
        /// </summary>
        Oggetto[] peperoncini = new Oggetto[160];
        Oggetto[] banane = new Oggetto[160];
        Oggetto menù = new Oggetto();
        Oggetto sfondo = new Oggetto();
        Oggetto haiperso = new Oggetto();
        Oggetto haivinto = new Oggetto();
        Oggetto[] vite = new Oggetto[3];
        KeyboardState tastiera = new KeyboardState();
        KeyboardState tastieraprecedente = new KeyboardState();
        Random random = new Random();
        /// <summary>
        /// nvite decides losing while ultimavita picks which icon in vite to hide, so every reset
        /// sets both.
        /// </summary>
        int ultimavita = 0;
        bool vinto = false;
        bool perso = false;
        int nvite = 3;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            Punteggio = 0;

            // Later bounds are literals tied to these sizes: 5 and 1435 as horizontal margins, 900
            // as the bottom edge and 870 as the fall limit.
            graphics.PreferredBackBufferHeight = 900;
            graphics.PreferredBackBufferWidth = 1440;
            graphics.ApplyChanges();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            suono = Content.Load<SoundEffect>("suono");

            testo = Content.Load<SpriteFont>("Punteggio");

            spriteBatch = new SpriteBatch(GraphicsDevice);


            scimmie.texture = Content.Load<Texture2D>("scimmie");
            // Y = 900 minus the texture height puts the sprite's bottom edge on the bottom of the
            // screen.
            scimmie.posizione = new Vector2(700, 900 - scimmie.texture.Height);
            scimmie.vivo = true;
            scimmie.raggio = scimmie.texture.Height / 2;
            scimmie.centro = new Vector2(scimmie.texture.Width / 2, scimmie.texture.Height / 2);
            scimmie.velocità = 10;


            for (int i = 0; i < 160; i++)
            {
                peperoncini[i] = new Oggetto();
                banane[i] = new Oggetto();

            peperoncini[i].texture = Content.Load<Texture2D>("peperoncino");
            // The upper bound of random.Next is exclusive, so X runs from 5 to 1434 minus the
            // width; a 60-pixel texture gives X from 5 to 1374.
            peperoncini[i].posizione = new Vector2(random.Next(5, 1435 - peperoncini[i].texture.Width), 0);
            peperoncini[i].vivo = false;
            // raggio and centro come from the scimmie texture, not this one; collisione reads only
            // posizione and texture sizes.
            peperoncini[i].raggio = scimmie.texture.Height / 2;
            peperoncini[i].centro = new Vector2(scimmie.texture.Width / 2, scimmie.texture.Height / 2);
            peperoncini[i].velocità = 3;

            banane[i].texture = Content.Load<Texture2D>("banane");
            banane[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);  
            banane[i].vivo = false;
            banane[i].raggio = scimmie.texture.Height / 2;
            banane[i].centro = new Vector2(scimmie.texture.Width / 2, scimmie.texture.Height / 2);
            banane[i].velocità = 3;
            }
            for (int i = 0; i < 3; i++)
            {
                vite[i] = new Oggetto();
                vite[i].texture = Content.Load<Texture2D>("vite");
                // Icons sit 40 pixels apart along the top, at X = 5, 45 and 85.
                vite[i].posizione = new Vector2(5 + (i * 40), 5);
                vite[i].vivo = true;
                vite[i].raggio = scimmie.texture.Height / 2;
                vite[i].centro = new Vector2(scimmie.texture.Width / 2, scimmie.texture.Height / 2);
                vite[i].velocità = 3;

            }

            sfondo.texture = Content.Load<Texture2D>("sfondo");
            sfondo.posizione = new Vector2(0, 0);
            sfondo.vivo = true;


            menù.texture = Content.Load<Texture2D>("Schermatainiziale");
            menù.vivo = true;
            // The start screen is drawn 130 pixels left of the window's edge.
            menù.posizione = new Vector2(-130, 0);
            // ultimavita starts at 2, the last of the three life icons.
            ultimavita = 2;

            haiperso.texture = Content.Load<Texture2D>("perso");
            haiperso.posizione = new Vector2(0, 0);

            haivinto.texture = Content.Load<Texture2D>("vinto");
            haivinto.posizione = new Vector2(0, 0);

            suonoattivo = false;

        }

        private void controllaBordiCadenti(Oggetto fallingdown)
        {
            // At speed 3 from Y = 0, an uncaught item reaches 870 after 290 updates and is
            // switched off and sent back to the top.
            if (fallingdown.posizione.Y >= 870)
            {
                fallingdown.vivo = false;
                fallingdown.posizione = new Vector2(random.Next(5, 1435 - fallingdown.texture.Width), 0);


            }
        }

        public void disegnatore(Oggetto x)
        {
            // Draws at the texture's own size, with the float position truncated to whole pixels.
            Rectangle a = new Rectangle((int)x.posizione.X, (int)x.posizione.Y, x.texture.Width, x.texture.Height);
            spriteBatch.Draw(x.texture, a, Color.White);
        }

        protected override void UnloadContent()
        {
        }

        private void playSound(string path)
        {

            SoundPlayer soundPlayer = new SoundPlayer();


            soundPlayer.SoundLocation = path;
            // Load reads the file at path before Play starts it without waiting for it to end.
            soundPlayer.Load();
            soundPlayer.Play();
        }

        public bool collisione(Oggetto punto, Oggetto omino)
        {
            // True only when all four tests pass: the item's bottom is at least 135 pixels below
            // omino's top, its left edge at least 20 pixels right of omino's left, its right edge
            // at least 20 pixels left of omino's right, and its top no lower than 870. With omino
            // at X = 700 and 200 wide, a 40-wide item counts from X = 720 to 840.
            return !(punto.posizione.Y + punto.texture.Height < omino.posizione.Y + 135 || punto.posizione.X < omino.posizione.X + 20 ||
            punto.posizione.X + punto.texture.Width > omino.posizione.X + omino.texture.Width - 20 || punto.posizione.Y > 870);
        }
        protected override void Update(GameTime gameTime)
        {
            // P, Enter and Escape act only on the frame the key goes down, by comparing with
            // tastieraprecedente.
            tastiera = Keyboard.GetState();

            if (tastiera.IsKeyDown(Keys.P) && tastieraprecedente.IsKeyUp(Keys.P))
            {
                // Pause swaps the menu image for the pause image at X = 0; the start-screen
                // texture is not loaded again.
                menù.texture = Content.Load<Texture2D>("pausa");
                menù.posizione = new Vector2(0, 0);
                menù.vivo = true;

            }

            // This runs before the menu test, so the frame that hides the menu goes straight into
            // play.
            if (tastiera.IsKeyDown(Keys.Enter) && tastieraprecedente.IsKeyUp(Keys.Enter)) menù.vivo = false;
            if (menù.vivo == true)
            {
                // Escape quits from the menu or pause screen only.
                if (tastiera.IsKeyDown(Keys.Escape) && tastieraprecedente.IsKeyUp(Keys.Escape)) this.Exit();
            }
            else if (!perso && !vinto)
            {
                // suonoattivo stops the effect from restarting on every frame that S is held;
                // releasing S clears it for the next press.
                if (tastiera.IsKeyDown(Keys.S) && suonoattivo == false)
                {
                    suono.Play();
                    suonoattivo = true;
                }
                else if (tastiera.IsKeyUp(Keys.S)) suonoattivo = false;
                for (int i = 0; i < 160; i++)
                {
                    // NextDouble is below 1, so an idle banane slot starts falling with chance
                    // about 0.0002 per update, about 0.032 new items per update over 160 slots;
                    // peperoncini uses 0.9999, half that rate.
                    if (random.NextDouble() >= 0.9998)
                    {
                        if (banane[i].vivo == false) banane[i].vivo = true;

                    }
                    if (random.NextDouble() >= 0.9999)
                    {
                        if (peperoncini[i].vivo == false) peperoncini[i].vivo = true;

                    }
                    if (banane[i].vivo == true)
                    {
                        // The item moves before the collision test, so it is tested at its new
                        // height.
                        banane[i].posizione.Y += banane[i].velocità;
                        if (collisione(banane[i], scimmie))
                        {
                            banane[i].vivo = false;
                            // The caught item is reset at once, so controllaBordiCadenti then sees
                            // Y = 0 and leaves it alone.
                            banane[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);
                            Punteggio++;

                        }
                        controllaBordiCadenti(banane[i]);
                        banane[i].centro.Y = banane[i].posizione.Y + banane[i].texture.Height / 2;

                    }
                    if (peperoncini[i].vivo == true)
                    {
                        peperoncini[i].posizione.Y += peperoncini[i].velocità;
                        if (collisione(peperoncini[i], scimmie))
                        {
                            nvite -= 1;
                            peperoncini[i].vivo = false;
                            peperoncini[i].posizione = new Vector2(random.Next(5, 1435 - peperoncini[i].texture.Width), 0);
                            // ultimavita is the index of the rightmost life icon still shown, so
                            // icons disappear from right to left; it is -1 once none is left, and
                            // a second chilli in the frame that takes the last life finds none.
                            if (ultimavita >= 0)
                            {
                                vite[ultimavita].vivo = false;
                                ultimavita -= 1;
                            }
                        }
                        controllaBordiCadenti(peperoncini[i]);
                        peperoncini[i].centro.Y = peperoncini[i].posizione.Y + peperoncini[i].texture.Height / 2;

                    }


                }
                // Starting from X = 700 in steps of 10, moving left stops at X = 0, since 0 fails
                // the X >= 5 test.
                if (tastiera.IsKeyDown(Keys.Right) && scimmie.posizione.X + scimmie.texture.Width <= 1435) scimmie.posizione.X += scimmie.velocità;
                if (tastiera.IsKeyDown(Keys.Left) && scimmie.posizione.X >= 5) scimmie.posizione.X -= scimmie.velocità;
                scimmie.centro.X = scimmie.posizione.X + scimmie.texture.Width / 2;
                // Losing is checked after every slot has moved, so all catches in this frame count
                // first.
                if (nvite <= 0) perso = true;
                tastieraprecedente = tastiera;
            }

            if (vinto && tastiera.IsKeyDown(Keys.Escape)) this.Exit();
            // The win and lose resets match except for the flag they clear: items go back to
            // inactive at the top, lives, icons and score return to their starting values, and the
            // menu stays hidden so play resumes at once.
            if (vinto && tastiera.IsKeyDown(Keys.Enter))
            {
                scimmie.posizione = new Vector2(700, 900 - scimmie.texture.Height);
                scimmie.vivo = true;
                for (int i = 0; i < 160; i++)
                {
                    peperoncini[i].vivo = false;
                    banane[i].vivo = false;
                    banane[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);
                    peperoncini[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);
                }
                for (int i = 0; i < 3; i++)
                {
                    vite[i].vivo = true;
                }
                nvite = 3;
                menù.vivo = false;
                vinto = false;
                ultimavita = 2;
                Punteggio = 0;


            }

            if (perso && tastiera.IsKeyDown(Keys.Escape)) this.Exit();
            if (perso && tastiera.IsKeyDown(Keys.Enter))
            {
                scimmie.posizione = new Vector2(700, 900 - scimmie.texture.Height);
                scimmie.vivo = true;
                for (int i = 0; i < 160; i++)
                {
                    peperoncini[i].vivo = false;
                    banane[i].vivo = false;
                    banane[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);
                    peperoncini[i].posizione = new Vector2(random.Next(5, 1435 - banane[i].texture.Width), 0);
                }
                for (int i = 0; i < 3; i++)
                {
                    vite[i].vivo = true;
                }
                nvite = 3;
                menù.vivo = false;
                perso = false;
                ultimavita = 2;
                Punteggio = 0;
            }
            // Holding OemPlus adds one point on every update, whatever screen is shown.
            if (tastiera.IsKeyDown(Keys.OemPlus)) Punteggio += 1;
            // Once vinto is set, the play branch no longer runs, because it needs both perso and
            // vinto to be false.
            if (Punteggio >= 100) vinto = true;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.White);
            spriteBatch.Begin();
            // One screen is drawn per frame, chosen in the order lose, win, menu, play; in play
            // the background goes first so later sprites draw over it.
            if (perso)
            {
                disegnatore(haiperso);
            }
            else if (vinto) disegnatore(haivinto);
            else if (menù.vivo == true)
            {
                disegnatore(menù);
            }
            else
            {
                disegnatore(sfondo);
                spriteBatch.DrawString(testo, "Punteggio : " + Punteggio, new Vector2(10, 70), Color.DarkRed);
                disegnatore(scimmie);

                for (int i = 0; i < 3; i++)
                {
                    if (vite[i].vivo == true) disegnatore(vite[i]);
                }

                for (int i = 0; i < 160; i++)
                {

                    if (banane[i].vivo == true) disegnatore(banane[i]);
                    if (peperoncini[i].vivo == true) disegnatore(peperoncini[i]);
                }

            }
            spriteBatch.End();
            base.Draw(gameTime);

        }
    }
}
