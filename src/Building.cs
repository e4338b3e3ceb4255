/*
 * The base for buildings: claiming a slice marks this building as its owner and centres it in the
 * slice, and death lowers the team's building count and drops ore at its X.
 */
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public abstract class Building : Entity
    {
        public Building(Planet planet, Texture2D image, Team team) : base(planet, image, team)
        {
            layer = .1f;
        }

        public void SetSlice(PlanetSlice slice)
        {
            slice.Owner = this;
            // A slice starting at 100 with length 40 and a building 20 wide gives X = 100 + (40 -
            // 20) / 2 = 110.
            Position.X = slice.Start + ((slice.Length - Size.X) / 2);
        }

        public override void OnDeath()
        {
            Team.numBuildings--;
            planet.AddOre(Position.X);
        }
    }
}
