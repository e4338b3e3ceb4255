/*
 * Models the world as a ring of logical X positions from 0 to Circumference, split into 20 equal
 * slices, where a building is only placed on a slice with no owner or a dead owner. Update runs
 * every entity, wraps its X, calls OnDeath on the dead, then adds queued entities and removes the
 * dead. The iterating flag diverts additions into the queue so the list is not changed while it is
 * enumerated. Draw turns the planet image by the target's position and places other entities
 * around the circle relative to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    public class Planet
    {
        public Team neutralTeam = new Team("Neutral");
        List<Entity> entities;
        Entity target;

        Texture2D planet;
        int visDiameter; // diameter of drawn circle
        public int Circumference; // logical dimensions
        public float logicalVisualRatio;

        List<Entity> queue = new List<Entity>();

        PlanetSlice[] slices;

        bool iterating;
        AssetBundle assets;

        public Planet(AssetBundle assets)
        {
            this.assets = assets;
            planet = assets.GetImage("planet");
            visDiameter = planet.Width;
            Circumference = 5000;
            // Logical diameter from the circumference: 5000/π truncates to 1591, and dividing it
            // by the image width gives the logical-to-visual scale.
            int diameter = (int)(Circumference / Math.PI);
            logicalVisualRatio = (float)diameter / visDiameter;
            entities = new List<Entity>();
            slices = new PlanetSlice[20];

            // init slices
            int sLength = Circumference / slices.Length;
            for (int i = 0;i < slices.Length; i++)
            {
                // Each slice is 250 wide and starts half a slice before its index. Slice 0 covers
                // -125 to 125 and slice 19 covers 4625 to 4875, so together they cover the whole
                // ring once wrapped.
                slices[i] = new PlanetSlice(i * sLength - sLength / 2, sLength);
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach(Entity e in entities)
            {
                iterating = true;
                e.Update(gameTime);
                // Adding the circumference before the modulo keeps X in [0, Circumference) for an
                // entity that moved left past zero by less than one full circumference.
                e.Position.X += Circumference;
                e.Position.X %= Circumference;
            }
            // OnDeath runs while additions are still queued, so anything it spawns, such as a
            // soldier's ore, is added in this same update.
            foreach(Entity e in entities.Where(x => x.Dead))
            {
                e.OnDeath();
            }
            iterating = false;
            entities.AddRange(queue);
            queue.Clear();
            // cleanup dead
            entities.RemoveAll(x => x.Dead);
        }
        
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Viewport viewport)
        {
            // The planet turns opposite to the target's share of the circumference, so the target
            // stays on top while the ground moves beneath it.
            float rotation = target == null ? 0 : -(float)(target.Position.X / Circumference * Math.PI * 2);
            spriteBatch.Draw(planet, new Rectangle(viewport.Width / 2, (viewport.Height + visDiameter) / 2, visDiameter, visDiameter), planet.Bounds, Color.White, rotation, new Vector2(planet.Width / 2, planet.Height / 2), SpriteEffects.None, 0f);
            // this vector2 works for the player only, I don't know why 34 works
            Vector2 center = new Vector2(viewport.Width / 2, viewport.Height / 2);
            foreach (Entity e in entities)
            {
                Vector2 vec = new Vector2();
                float angle = 0;
                if(e == target)
                {
                    vec = center;
                    vec.Y -= 34 * logicalVisualRatio - e.Position.Y;
                }
                else
                {
                    angle = GetAngleFor(e.Position.X + e.Size.X / 2);
                    vec = GetScreenVecFor(e.Position.Y,e.Size.Y, angle,center);
                }
                e.Draw(gameTime, spriteBatch, vec,angle);
            }
        }

        private float GetAngleFor(float position)
        {
            // Angle in radians relative to the target's centre, with one circumference equal to
            // 2π. An entity 1250 units ahead of the target sits at π/2.
            return (float)((position / Circumference - ((target.Position.X + target.Size.X / 2) / Circumference)) * Math.PI * 2);
        }

        private Vector2 GetScreenVecFor(float y, float height, float angle, Vector2 centerScreen)
        {
            // Radius from the planet centre: the image radius less 30 scaled units, plus half the
            // entity height, minus Y, so a more negative Y draws the entity further out.
            float vecDist = visDiameter / 2 - 30 * logicalVisualRatio + height / 2 - y;

            Vector2 ret;
            // Subtracting π/2 makes angle 0 point straight up. Adding half the diameter to Y moves
            // the origin from the screen centre to the planet centre, which is drawn that far
            // below it.
            ret.X = (float)(Math.Cos(angle - Math.PI / 2) * vecDist);
            ret.Y = (float)(Math.Sin(angle - Math.PI / 2) * vecDist);
            ret += centerScreen;
            ret.Y += visDiameter / 2;
            return ret;
        }

        public void AddEntity(Entity e)
        {
            if (e is Building)
                return; // add building with AddBuilding
            if (iterating)
                queue.Add(e);
            else
                entities.Add(e);
        }

        public bool AddBuilding(Building b, float position) // position is leftmost position
        {
            PlanetSlice slice = GetSliceAt(position);
            // The team's building count rises whether the building is queued or added directly.
            if(slice.Owner == null || slice.Owner.Dead)
            {
                b.SetSlice(slice);
                if (iterating)
                    queue.Add(b);
                else
                    entities.Add(b);
                b.Team.numBuildings++;
                return true;
            }
            return false;
        }

        public void FireBullet(Team team, Vector2 position, int direction, float maxDistance = 800)
        {
            AddEntity(new Bullet(this,assets.GetImage("bullet"),team, position,maxDistance) { effect = direction > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally });
        }

        public void AddOre(float position)
        {
            AddEntity(new Meteor(this, assets.GetImage("meteor"), neutralTeam, new Vector2(position, 0)));
        }

        // defaults to including everything
        public Entity GetNearestEntity(Entity a, matchesCondition m = null)
        {
            // Picks the matching entity other than a with the smallest unsigned wrapped distance.
            // Every such distance is below the starting value of Circumference, so any match is
            // found, ties keep the earlier entity, and null means no match.
            if (m == null)
                m = (Entity b) => { return true; };
            Entity found = null;
            float furthest = Circumference;
            foreach(Entity e in entities)
            {
                if(a != e && m.Invoke(e))
                {
                    float dist = MathUtils.GetWrappedDistance(a.Position.X, e.Position.X, Circumference, false);
                    if(dist < furthest)
                    {
                        found = e;
                        furthest = dist;
                    }
                }
            }
            return found;
        }

        public PlanetSlice GetSliceAt(float pos)
        {
            foreach (PlanetSlice s in slices)
            {
                // Ranges include their start and exclude their end, so adjacent slices never both
                // match and the first hit is the only one.
                if (MathUtils.InWrappedRange(s.Start,s.End,Circumference,pos))
                    return s;
            }
            return null;
        }

        public bool IsSliceBuildable(float pos)
        {
            PlanetSlice slice = GetSliceAt(pos);
            return slice.Owner == null || slice.Owner.Dead;
        }

        public void SetTarget(Entity e)
        {
            target = e;
        }
        
        public delegate bool matchesCondition(Entity b);
    }
}
