/*
 * Per-team state: name, colour, resource and building counts, the defeat flag, and the nexus whose
 * health is reported, 0 when none is set. Adding or removing an enemy repeats the call on the
 * other team, so enmity stays symmetric, and the Contains check stops the recursion after one
 * round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace LD38
{
    public class Team
    {
        public string name;
        public Color color = Color.White;
        public int numResources;
        public int numBuildings;
        public List<Team> enemies;
        public int NexusHealth { get {
                if (nexus == null)
                    return 0;
                return nexus.Health;
            } }
        public bool Defeated;

        public Nexus nexus { private get; set; }
        /// <summary>
        /// Cost is 100 * 1.03^(buildings - 1), truncated: 97 with none, 100 with one and 134 with
        /// eleven.
        /// </summary>
        public int NextBuildingCost { get { return (int)(100 * Math.Pow(1.03,numBuildings - 1)); } }

        public Team(string name)
        {
            enemies = new List<Team>();
            this.name = name;
        }

        public void AddEnemy(Team team)
        {
            // no dupes, no self
            if (!enemies.Contains(team) && team != this)
            {
                enemies.Add(team);
                team.AddEnemy(this);
            }
        }

        public void RemoveEnemy(Team team)
        {
            if (enemies.Contains(team))
            {
                enemies.Remove(team);
                team.RemoveEnemy(this);
            }
        }

        public bool AreEnemies(Team team)
        {
            return enemies.Contains(team);
        }

        public bool IsVictorious()
        {
            // A team with no enemies counts as victorious.
            foreach(Team t in enemies)
            {
                if (!t.Defeated)
                    return false;
            }
            return true;
        }
    }
}
