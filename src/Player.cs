/*
 * The entity the player controls. It makes itself the planet's draw target and has 20 health, and
 * its death marks its team defeated. A nested state machine switches between idle and walking on
 * the arrow or A/D keys, and walking moves it 200 units per second with the sprite flipped to face
 * the way pressed. Holding Space fires an 800-range bullet in its Direction whenever its cooldown
 * has ticked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    public class Player : Entity
    {
        StateMachine control = new StateMachine();
        public Player(Planet planet, Texture2D image, Team team) : base(planet,image,team)
        {
            planet.SetTarget(this);
            control.Change(new IdleState(control, this));
            layer = 1;
            // Shifting left by half the width puts the sprite's centre at X 0.
            Position.X = -Size.X / 2;
            Health = MaxHealth = 20;
        }

        public override void Update(GameTime gameTime)
        {
            if (Dead)
                Team.Defeated = true;
            control.Update(gameTime);
            
            if(Keyboard.GetState().IsKeyDown(Keys.Space) && CanFire.HasTicked(gameTime.TotalGameTime))
            {
                planet.FireBullet(Team,new Vector2(Position.X + Size.X / 2, Position.Y - Size.Y / 2),Direction,800);
                CanFire.Reset(gameTime.TotalGameTime);
            }
        }

        public override void OnDeath()
        {
            Team.Defeated = true;
        }

        abstract class PlayerState : State
        {
            protected Player player;
            public PlayerState(StateMachine stateMachine, Player player) : base(stateMachine)
            {
                this.player = player;
            }
        }

        class IdleState : PlayerState
        {
            public IdleState(StateMachine stateMachine, Player p) : base(stateMachine, p)
            {
            }

            public override void Update(GameTime gameTime)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Right) || Keyboard.GetState().IsKeyDown(Keys.D) || Keyboard.GetState().IsKeyDown(Keys.Left) || Keyboard.GetState().IsKeyDown(Keys.A))
                {
                    stateMachine.Change(new WalkingState(stateMachine, player));
                }
            }
        }

        class WalkingState : PlayerState
        {
            public WalkingState(StateMachine stateMachine, Player p) : base(stateMachine, p)
            {
            }

            public override void Update(GameTime gameTime)
            {
                // Right wins when both directions are held. With neither held it returns to idle,
                // so IdleState only has to detect that some direction key is down.
                if (Keyboard.GetState().IsKeyDown(Keys.Right) || Keyboard.GetState().IsKeyDown(Keys.D))
                {
                    player.Position.X += 200 * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    player.effect = SpriteEffects.None;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Left) || Keyboard.GetState().IsKeyDown(Keys.A))
                {
                    player.Position.X -= 200 * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    player.effect = SpriteEffects.FlipHorizontally;
                }
                else
                    stateMachine.Change(new IdleState(stateMachine, player));
            }
        }
    }
}
