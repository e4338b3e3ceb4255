/*
 * Each time its cooldown ticks, the harvester adds one resource to its team. It then resets the
 * cooldown at the current total game time, so the next tick is measured from that moment.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    public class Harvester : Building
    {
        Cooldown addResource;

        public Harvester(Planet planet, Texture2D image, Team team) : base(planet, image, team)
        {
            addResource = new Cooldown(TimeSpan.Zero, .5f);
            Health = MaxHealth = 10;
        }

        public override void Update(GameTime gameTime)
        {
            if (addResource.HasTicked(gameTime.TotalGameTime))
            {
                addResource.Reset(gameTime.TotalGameTime);
                Team.numResources++;
            }
        }
    }
}
