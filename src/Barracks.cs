/*
 * A building that adds a Soldier of its own team at its own position whenever its cooldown has
 * passed, and that starts with 10 health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LD38
{
    public class Barracks : Building
    {
        Cooldown spawnSoldier;
        Texture2D soldier;

        public Barracks(Planet planet, Texture2D image, Team team, Texture2D soldier) : base(planet, image, team)
        {
            // The cooldown starts at time zero with 5 seconds, so a barracks placed after 5
            // seconds of game time spawns on its first update.
            spawnSoldier = new Cooldown(TimeSpan.Zero, 5);
            this.soldier = soldier;

            Health = MaxHealth = 10;
        }

        public override void Update(GameTime gameTime)
        {
            if (spawnSoldier.HasTicked(gameTime.TotalGameTime))
            {
                planet.AddEntity(new Soldier(planet, soldier, Team)
                {
                    Position = Position
                });
                // Resetting to the current time spaces each later soldier more than 5 seconds
                // after the one before.
                spawnSoldier.Reset(gameTime.TotalGameTime);
            }
        }
    }
}
