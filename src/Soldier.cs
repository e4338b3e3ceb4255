/*
 * An AI unit run by its own state machine of wander, fight and flee states, each holding the
 * soldier and reading positions through its planet. Wandering walks 100 units per second in a
 * random direction until an enemy non-bullet entity comes within 400. Fighting holds the enemy
 * between 100 and 300 units away and fires when its cooldown ticks, and fleeing backs off to 300
 * units before wandering again. On death the soldier leaves ore at its X.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public class Soldier : Entity
    {
        public StateMachine behavior;

        public Soldier(Planet planet, Texture2D image, Team team) : base(planet,image,team)
        {
            CanFire = new Cooldown(TimeSpan.Zero, 2);
            behavior = new StateMachine();
            behavior.Change(new WanderState(behavior,this));
            layer = .9f;
        }

        public override void Update(GameTime gameTime)
        {
            behavior.Update(gameTime);
        }

        public override void OnDeath()
        {
            // The ore is a neutral meteor, which a nearby non-neutral unit can collect for 30
            // resources.
            planet.AddOre(Position.X);
        }






        abstract class AIState : State
        {
            protected Soldier entity;
            public AIState(StateMachine stateMachine, Soldier entity) : base(stateMachine)
            {
                this.entity = entity;
            }
        }

        class WanderState : AIState
        {
            public WanderState(StateMachine stateMachine, Soldier entity) : base(stateMachine,entity)
            {
                // Each new wander state picks a random heading, and the facing flag then doubles
                // as the walking direction below.
                entity.effect = MathUtils.random.Next(2) < 1 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }

            public override void Update(GameTime gameTime)
            {
                Entity e = entity.planet.GetNearestEntity(entity, (Entity other) =>
                {
                    return (entity.Team.AreEnemies(other.Team) && !(other is Bullet));
                });
                // Change does not end this method, so the soldier still takes this frame's wander
                // step after switching to fighting.
                if (e != null && MathUtils.GetWrappedDistance(entity.Position.X, e.Position.X, entity.planet.Circumference) < 400)
                {
                    stateMachine.Change(new FightState(stateMachine, entity, e));
                }

                if (entity.effect == SpriteEffects.None)
                    entity.Position.X += 100 * (float)gameTime.ElapsedGameTime.TotalSeconds;
                else
                    entity.Position.X -= 100 * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        class FightState : AIState
        {
            Entity enemy;
            public FightState(StateMachine stateMachine, Soldier entity, Entity enemy) : base(stateMachine, entity)
            {
                this.enemy = enemy;
            }

            public override void Update(GameTime gameTime)
            {
                // Later checks still run after this Change, and each Change clears the stack. The
                // last Change made in an update decides the state that runs next.
                if (enemy.Dead)
                {
                    stateMachine.Change(new WanderState(stateMachine, entity));
                }
                float dist = MathUtils.GetWrappedDistance(entity.Position.X, enemy.Position.X, entity.planet.Circumference,true);
                // Facing follows the sign of the wrapped distance, so the soldier faces the enemy
                // along the shorter way round the ring.
                entity.effect = dist > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                // pay attention to nearer entity if it comes up
                Entity e = entity.planet.GetNearestEntity(entity, (Entity m) =>
                {
                    return (entity.Team.AreEnemies(m.Team) && !(m is Bullet));
                });
                // If a different enemy is now nearest, the soldier flees from that one to 300
                // units apart instead of fighting it.
                if(e != enemy)
                {
                    stateMachine.Change(new FleeState(stateMachine, entity, e, 300));
                }
                // Distance bands: 400 or more returns to wandering, 100 or less flees, above 300
                // closes in at 100 units per second, and between 100 and 300 it fires. For
                // example, an enemy at -350 makes it walk left, and one at 200 draws a shot.
                if(Math.Abs(dist) >= 400)
                {
                    // target too far, go back into wandering
                    stateMachine.Change(new WanderState(stateMachine, entity));
                }
                
                if(Math.Abs(dist) <= 100)
                {
                    // target too close, flee
                    stateMachine.Change(new FleeState(stateMachine, entity, enemy, 300));
                }
                if(Math.Abs(dist) > 300)
                {
                    // approach
                    if (dist > 0)
                    {
                        entity.Position.X += (100 * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                    else
                    {
                        entity.Position.X -= (100 * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                else if(Math.Abs(dist) > 100)
                {
                    // fire if able
                    if (entity.CanFire.HasTicked(gameTime.TotalGameTime))
                    {
                        entity.planet.FireBullet(entity.Team, entity.Position + new Vector2(entity.Size.X / 2, - entity.Size.Y / 2), entity.Direction, 800);
                        entity.CanFire.Reset(gameTime.TotalGameTime);
                    }
                }
            }
        }
        
        class FleeState : AIState
        {
            Entity from;
            float distance;

            public FleeState(StateMachine stateMachine, Soldier entity, Entity from, float distance) : base(stateMachine, entity)
            {
                this.from = from;
                this.distance = distance;
            }

            public override void Update(GameTime gameTime)
            {
                // A null or dead threat ends the flee before the distance is computed from it.
                if(from == null || from.Dead)
                {
                    stateMachine.Change(new WanderState(stateMachine, entity));
                    return;
                }
                float dist = MathUtils.GetWrappedDistance(entity.Position.X, from.Position.X, entity.planet.Circumference,true);
                // A negative signed distance means the threat is to the left, so X grows, and the
                // reverse when it is to the right. Once 300 or more apart, the soldier wanders
                // again with a fresh random heading.
                if (Math.Abs(dist) < distance)
                {
                    if (dist < 0)
                    {
                        entity.Position.X += (100 * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                    else
                    {
                        entity.Position.X -= (100 * (float)gameTime.ElapsedGameTime.TotalSeconds);
                    }
                }
                else
                {
                    stateMachine.Change(new WanderState(stateMachine, entity));
                }
            }
        }
    }
}
