/*
 * A projectile that moves 500 units per second in its facing direction and drifts 15 units per
 * second in Y. It dies when Y passes 0, when it has gone past a positive maxDistance, or when it
 * strikes an enemy, which loses 1 health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public class Bullet : Entity
    {
        float distanceTraveled = 0;
        float maxDistance;

        public Bullet(Planet planet, Texture2D image, Team team, Vector2 position, float maxDistance) : base(planet, image, team)
        {
            Position = position;
            this.maxDistance = maxDistance;
            
            Size = new Vector2(12, 4);
            layer = .8f;
        }

        public override void Update(GameTime gameTime)
        {
            // A maxDistance of zero or less means no range limit, so distance is not tracked at
            // all.
            if (maxDistance > 0)
            {
                distanceTraveled += 500 * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            Position.X += 500 * (float)gameTime.ElapsedGameTime.TotalSeconds * Direction;
            Position.Y += 15 * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (Position.Y > 0)
            {
                dead = true;
            }

            if (distanceTraveled > maxDistance && maxDistance > 0)
            {
                dead = true;
            }

            // At most one entity is struck per bullet: the one GetNearestEntity returns among
            // entities that collide with it and belong to an enemy team.
            Entity r = planet.GetNearestEntity(this, (Entity m) => {
                return IsColliding(m) && Team.AreEnemies(m.Team);
            });

            if (r != null)
            {
                r.Health -= 1;
                dead = true;
            }
        }
    }
}
