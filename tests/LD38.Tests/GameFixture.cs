using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace LD38.Tests
{
    /// <summary>
    /// Starts the real game for one frame (Initialize and LoadContent on the built content), then
    /// fills the "menu" and "game" bundles the way Game1 does. All of it runs on this one thread,
    /// as MonoGame's GL calls must; tests later only read the textures' sizes.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game;
        public AssetBundle Menu = new AssetBundle();
        public AssetBundle Assets = new AssetBundle();

        public GameFixture()
        {
            Game = new Game1();
            Game.RunOneFrame();

            Menu.AddFont("arial32", Game.Content.Load<SpriteFont>("arial32"));
            Assets.AddFont("arial32", Game.Content.Load<SpriteFont>("arial32"));
            foreach (string name in new[] { "background", "player", "soldier", "harvester", "barracks", "nexus", "meteor" })
                Assets.AddImage(name, Game.Content.Load<Texture2D>(name));
            Assets.AddImage("planet", Game.Content.Load<Texture2D>("gamePlanet"));
            Assets.AddImage("bullet", Game.Content.Load<Texture2D>("fireball"));
        }

        public AssetBundle GetBundle(string name)
        {
            return name == "menu" ? Menu : Assets;
        }

        /// <summary>
        /// Updates the planet in 1/60 s frames from game time <paramref name="from"/> for the
        /// given seconds, and returns the game time reached.
        /// </summary>
        public static double Run(Planet planet, double from, double seconds)
        {
            double step = 1 / 60.0;
            double t = from;
            for (; t < from + seconds; t += step)
                planet.Update(new GameTime(TimeSpan.FromSeconds(t + step), TimeSpan.FromSeconds(step)));
            return t;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
