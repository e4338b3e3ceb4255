/*
 * A team's central building with 100 health that registers itself as the team's nexus; its death
 * marks the team defeated. It fires a 600-range bullet toward the nearest enemy non-bullet entity
 * when the signed wrapped distance from its centre is under 600 and its cooldown has ticked. With
 * no enemy, the 1800 default keeps it from firing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public class Nexus : Building
    {
        public Nexus(Planet planet, Texture2D image, Team team) : base(planet,image,team)
        {
            Health = MaxHealth = 100;
            team.nexus = this;
        }

        public override void Update(GameTime gameTime)
        {
            Entity other = planet.GetNearestEntity(this, (Entity m) =>
            {
                return !(m is Bullet) && Team.AreEnemies(m.Team);
            });
            float dist = 1800;
            if(other != null)
                dist = MathUtils.GetWrappedDistance(Position.X + Size.X / 2, other.Position.X, planet.Circumference, true);

            if (Math.Abs(dist) < 60 * 10 && CanFire.HasTicked(gameTime.TotalGameTime))
            {
                planet.FireBullet(Team,new Vector2(Position.X + Size.X / 2, Position.Y - Size.Y / 2),  dist < 0 ? -1 : 1, 600);
                CanFire.Reset(gameTime.TotalGameTime);
            }
        }

        public override void OnDeath()
        {
            Team.Defeated = true;
        }
    }
}
