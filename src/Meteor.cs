/*
 * The meteor falls 80 units per second until Y reaches 0, then takes one health, once only, from
 * the building that owned the slice under its spawn X. The nearest colliding entity that is not a
 * building, not a bullet and not on the Neutral team collects it, which gives that entity's team
 * 30 resources and marks the meteor dead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public class Meteor : Entity
    {
        Building toHurt;

        public Meteor(Planet planet, Texture2D image, Team team, Vector2 position) : base(planet,image,team)
        {
            Position = position;
            toHurt = planet.GetSliceAt(position.X).Owner;
            layer = .3f;
        }

        public override void Update(GameTime gameTime)
        {
            if(Position.Y < 0)
            {
                Position.Y += 80 * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            if(Position.Y > 0)
            {
                Position.Y = 0;
            }
            if (Position.Y == 0 && toHurt != null)
            {
                toHurt.Health--;
                toHurt = null;
            }

            Entity other = planet.GetNearestEntity(this, (Entity m) =>
            {
                return IsColliding(m) && !(m is Building) && !(m is Bullet) && m.Team.name != "Neutral";
            });

            if (other != null)
            {
                other.Team.numResources += 30;
                dead = true;
            }
        }
    }
}
