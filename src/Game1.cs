/*
 * The game class builds a "menu" and a "game" asset bundle, loads textures and fonts into them,
 * and runs a state machine that starts at the main menu. Each frame it checks for exit input or
 * the static EXIT flag, and it updates the GUI singleton before the current state. It draws the
 * state first and the GUI after it, so buttons appear on top. States reach assets through
 * getBundle, which is passed to them as a BundleRetriever.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace LD38
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D bar;
        Dictionary<string, AssetBundle> bundles;
        StateMachine stateMachine;
        /// <summary>
        /// A static flag that any code can set so that the next Update calls Exit.
        /// </summary>
        public static bool EXIT = false;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void Initialize()
        {
            Window.Title = "Polar Opposites";
            // The bundles must exist before base.Initialize, because that call runs LoadContent,
            // which fills them.
            bundles = new Dictionary<string, AssetBundle>
            {
                {"menu", new AssetBundle() },
                {"game", new AssetBundle() }
            };
            base.Initialize();

            // The state machine is created after base.Initialize so that the viewport is ready and
            // the bundles are loaded before the first state is built.
            stateMachine = new StateMachine();
            stateMachine.Change(new MainMenuState(stateMachine, getBundle, GraphicsDevice.Viewport));
        }
        
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A 1x1 white texture that states stretch and tint to draw solid rectangles such as
            // backdrops and health bars; both bundles share this one instance.
            bar = new Texture2D(GraphicsDevice, 1, 1);
            bar.SetData(new Color[] { Color.White });

            bundles["menu"].AddImage("background", Content.Load<Texture2D>("background"));
            bundles["menu"].AddImage("planet", Content.Load<Texture2D>("planet"));
            bundles["menu"].AddImage("shadow", Content.Load<Texture2D>("planetshadow"));
            bundles["menu"].AddFont("arial32", Content.Load<SpriteFont>("arial32"));

            bundles["game"].AddImage("background", Content.Load<Texture2D>("background"));
            bundles["game"].AddImage("planet", Content.Load<Texture2D>("gamePlanet"));
            bundles["game"].AddImage("player", Content.Load<Texture2D>("player"));
            bundles["game"].AddImage("soldier", Content.Load<Texture2D>("soldier"));
            bundles["game"].AddImage("harvester", Content.Load<Texture2D>("harvester"));
            bundles["game"].AddImage("barracks", Content.Load<Texture2D>("barracks"));
            bundles["game"].AddImage("nexus", Content.Load<Texture2D>("nexus"));
            bundles["game"].AddImage("meteor", Content.Load<Texture2D>("meteor"));
            bundles["game"].AddImage("bullet", Content.Load<Texture2D>("fireball"));

            bundles["game"].AddFont("arial32", Content.Load<SpriteFont>("arial32"));

            bundles["menu"].AddImage("bar", bar);
            bundles["game"].AddImage("bar", bar);
        }

        protected override void UnloadContent()
        {
            // Only bar is disposed here, because it was created directly and not through the
            // ContentManager.
            bar.Dispose();
        }

        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape) || EXIT)
            {
                Exit();
            }

            GUI.GetInstance().Update();
            stateMachine.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            stateMachine.Draw(gameTime, spriteBatch);

            GUI.GetInstance().Draw(spriteBatch);

            base.Draw(gameTime);
        }

        AssetBundle getBundle(string name)
        {
            // Throws KeyNotFoundException for any name other than "menu" or "game".
            return bundles[name];
        }
    }
}
