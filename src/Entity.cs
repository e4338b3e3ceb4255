/*
 * The base for every object on a planet: it holds position, size, health, team, facing and a fire
 * cooldown, and it provides drawing in team colour and a collision test that wraps around the
 * circumference. Size is the texture size scaled by the planet's logical-to-visual ratio. An
 * entity counts as dead once its health is zero or below, or once a subclass sets the dead flag.
 * OnDeath does nothing here, so subclasses override it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LD38
{
    public abstract class Entity
    {
        public Vector2 Position, Size;

        public int Health;
        public Team Team { get; protected set; }
        public int MaxHealth { get; protected set; }

        public SpriteEffects effect = SpriteEffects.None;
        public int Direction
        {
            get
            {
                // Unflipped gives 1 and any other sprite effect gives -1; Bullet multiplies its
                // horizontal speed by this value.
                return effect == SpriteEffects.None ? 1 : -1;
            }
        }

        protected float layer = .3f;
        protected Color color = Color.White;
        protected bool dead = false;
        

        public bool Dead
        {
            get
            {
                return Health <= 0 || dead;
            }
        }

        protected Planet planet;
        protected Texture2D image;

        public Cooldown CanFire;

        public Entity(Planet planet, Texture2D image, Team team)
        {
            this.planet = planet;
            this.image = image;
            Team = team;

            Size = new Vector2(image.Width, image.Height);
            Size *= planet.logicalVisualRatio;

            Health = MaxHealth = 1;

            // The cooldown starts at time zero with a 1 second period, so the first shot is
            // possible once game time passes 1 second.
            CanFire = new Cooldown(TimeSpan.Zero, 1f);
        }

        public abstract void Update(GameTime gameTime);

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 screenPosition, float rotation)
        {
            // The sprite is tinted with the team colour, rotated by the caller's angle about half
            // its size, and sorted by its layer depth.
            spriteBatch.Draw(image, new Rectangle(screenPosition.ToPoint(), Size.ToPoint()), image.Bounds, Team.color, rotation, Size / 2, effect, layer);
        }

        /// <summary>
        /// Overlap is checked both ways with wrap-around at the circumference, so spans crossing
        /// the zero point still collide; the entity must also be lower than the other's top,
        /// as Y grows downwards.
        /// </summary>
        public bool IsColliding(Entity b)
        {
            return (MathUtils.InWrappedRange(Position.X, Position.X + Size.X, planet.Circumference, b.Position.X) || MathUtils.InWrappedRange(b.Position.X, b.Position.X + b.Size.X, planet.Circumference, Position.X)) && Position.Y > -b.Size.Y;
        }

        public virtual void OnDeath()
        {

        }
    }
}
