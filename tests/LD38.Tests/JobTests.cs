/*
 * Tests single game jobs end to end, each on a fresh planet. xUnit builds a new JobTests for every
 * fact, so the planet and both teams start clean, while the shared GameFixture supplies the loaded
 * textures. Each test places buildings or units, advances time with GameFixture.Run in 1/60 s
 * steps, and then checks health, resources, spawned entities or victory. Tests that run in two
 * phases pass the time returned by the first Run into the second, so game time keeps rising.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace LD38.Tests
{
    /// <summary>
    /// One test a job of the game, each through the classes that GameState joins: a planet, the
    /// player's team and the AI's, each an enemy of the other.
    /// </summary>
    [Collection("Game")]
    public class JobTests
    {
        GameFixture f;
        Planet planet;
        Team playerTeam = new Team("Player 1");
        Team aiTeam = new Team("AI 1");

        public JobTests(GameFixture fixture)
        {
            f = fixture;
            planet = new Planet(f.Assets);
            // Only one AddEnemy call is made here; the tests rely on the player's shots and
            // buildings treating the AI team as their enemy.
            playerTeam.AddEnemy(aiTeam);
        }

        Texture2D Image(string name)
        {
            return f.Assets.GetImage(name);
        }

        /// <summary>
        /// Asserting the placement means a test that builds on an occupied slice fails at this
        /// point rather than later on.
        /// </summary>
        Harvester BuildHarvester(Team team, float position)
        {
            Harvester h = new Harvester(planet, Image("harvester"), team);
            Assert.True(planet.AddBuilding(h, position));
            return h;
        }

        /// <summary>
        /// Returns the nearest entity of type T, or null when there is none; tests use null to show
        /// that a soldier or meteor is absent.
        /// </summary>
        Entity Nearest<T>(Entity from)
        {
            return planet.GetNearestEntity(from, (Entity e) => e is T);
        }

        [Fact]
        public void NewGame_FromTheMenuStartsAMatchThatKeepsRunning()
        {
            StateMachine stateMachine = new StateMachine();
            Viewport viewport = new Viewport(0, 0, 800, 480);
            // The menu state is entered first and then replaced by the match; f.GetBundle hands
            // out the menu bundle or the game bundle by name.
            stateMachine.Change(new MainMenuState(stateMachine, f.GetBundle, viewport));
            stateMachine.Change(new GameState(stateMachine, f.GetBundle, viewport));

            // 120 frames at 1/60 s each make two seconds of play, with total time frame/60 passed
            // on each frame.
            for (int frame = 1; frame <= 120; frame++)
                stateMachine.Update(new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0)));

            Assert.IsType<GameState>(stateMachine.Peek());
        }

        [Fact]
        public void Shot_HurtsTheFirstEnemyItMeetsWithin800_NotAFriendNorOneFurther()
        {
            Harvester friend = BuildHarvester(playerTeam, 250);
            Harvester first = BuildHarvester(aiTeam, 500);
            Harvester second = BuildHarvester(aiTeam, 750);
            Harvester beyondRange = BuildHarvester(aiTeam, 4000);

            // One shot each way from x 0 with range 800. The rightward shot must pass the friend
            // at 250, stop at the AI harvester at 500, and leave the one at 750 untouched. The
            // leftward shot must not reach the harvester at 4000.
            planet.FireBullet(playerTeam, new Vector2(0, -32), 1, 800);
            planet.FireBullet(playerTeam, new Vector2(0, -32), -1, 800);
            GameFixture.Run(planet, 0, 2.5);

            Assert.Equal(10, friend.Health);
            Assert.Equal(9, first.Health);
            Assert.Equal(10, second.Health);
            Assert.Equal(10, beyondRange.Health);
        }

        [Fact]
        public void Build_TakesAFreeSliceOnly_AndRaisesThePrice()
        {
            planet.AddBuilding(new Nexus(planet, Image("nexus"), playerTeam), 0);
            // With only the nexus built, the next building costs 100; one harvester raises this to
            // 103.
            Assert.Equal(100, playerTeam.NextBuildingCost);

            BuildHarvester(playerTeam, 1000);
            Assert.Equal(103, playerTeam.NextBuildingCost);

            // 1050 lies inside the slice taken by the harvester at 1000, so both the query and a
            // barracks placed there fail.
            Assert.False(planet.IsSliceBuildable(1050));
            Assert.False(planet.AddBuilding(new Barracks(planet, Image("barracks"), playerTeam, Image("soldier")), 1050));
            // The nexus's slice reaches across zero.
            Assert.False(planet.AddBuilding(new Harvester(planet, Image("harvester"), playerTeam), 4990));
            // Only the nexus and the first harvester are counted; failed placements add nothing.
            Assert.Equal(2, playerTeam.numBuildings);
        }

        [Fact]
        public void Harvester_EarnsOneOreEachHalfSecond()
        {
            BuildHarvester(playerTeam, 1000);

            GameFixture.Run(planet, 0, 10);

            // Ten seconds at one ore per half second gives 20; the lower bound allows up to two
            // ticks to be lost to frame stepping.
            Assert.InRange(playerTeam.numResources, 18, 20);
        }

        [Fact]
        public void Barracks_SpawnsASoldierAfterFiveSeconds()
        {
            Barracks barracks = new Barracks(planet, Image("barracks"), playerTeam, Image("soldier"));
            planet.AddBuilding(barracks, 1000);

            // Run returns the time it reached, so the second phase goes on from about 4.9 s to
            // about 5.3 s and crosses the five-second mark.
            double t = GameFixture.Run(planet, 0, 4.9);
            Assert.Null(Nearest<Soldier>(barracks));

            GameFixture.Run(planet, t, 0.4);
            Entity soldier = Nearest<Soldier>(barracks);
            Assert.NotNull(soldier);
            Assert.Same(playerTeam, soldier.Team);
        }

        [Fact]
        public void Soldier_ShootsAnEnemyInRange_AndBacksOffWhenUnder100()
        {
            Harvester target = BuildHarvester(aiTeam, 1250);
            // Placed 200 to the left of its target, within firing range but more than 100 away, so
            // it shoots instead of backing off.
            Soldier shooter = new Soldier(planet, Image("soldier"), playerTeam) { Position = new Vector2(target.Position.X - 200, 0) };
            planet.AddEntity(shooter);

            GameFixture.Run(planet, 0, 3);
            Assert.Equal(9, target.Health);

            // A new planet resets the scene for the second half, while the two teams carry over.
            planet = new Planet(f.Assets);
            Harvester near = BuildHarvester(aiTeam, 1250);
            Soldier coward = new Soldier(planet, Image("soldier"), playerTeam) { Position = new Vector2(near.Position.X - 50, 0) };
            planet.AddEntity(coward);

            GameFixture.Run(planet, 0, 1);
            // Starting only 50 away, the soldier must have moved to more than 100 from the
            // harvester within one second.
            Assert.True(near.Position.X - coward.Position.X > 100);
        }

        [Fact]
        public void Nexus_ShootsTheNearestEnemyWithin600Only()
        {
            planet.AddBuilding(new Nexus(planet, Image("nexus"), playerTeam), 0);
            // The far harvester stays unhurt for 3 s, which shows it lies outside the nexus's
            // reach.
            Harvester far = BuildHarvester(aiTeam, 4250);

            double t = GameFixture.Run(planet, 0, 3);
            Assert.Equal(10, far.Health);

            Harvester near = BuildHarvester(aiTeam, 500);
            // Once a harvester at 500 is within reach it is hit, while the far one still takes no
            // damage.
            GameFixture.Run(planet, t, 1.5);
            Assert.True(near.Health < 10);
            Assert.Equal(10, far.Health);
        }

        [Fact]
        public void DestroyedBuildingAndSoldier_DropOre_AndTheSliceIsFreed()
        {
            Harvester h = BuildHarvester(playerTeam, 1000);
            Soldier soldier = new Soldier(planet, Image("soldier"), aiTeam) { Position = new Vector2(3000, 0) };
            planet.AddEntity(soldier);

            // Health is set straight to zero; a single frame of Update is enough for the planet to
            // remove both and drop a meteor at each spot.
            h.Health = 0;
            soldier.Health = 0;
            GameFixture.Run(planet, 0, 1 / 60.0);

            Assert.Equal(0, playerTeam.numBuildings);
            Assert.True(planet.IsSliceBuildable(1000));
            // Meteors are found from the dead entities, whose positions keep their last values
            // after removal.
            Assert.InRange(Nearest<Meteor>(h).Position.X, h.Position.X - 1, h.Position.X + 1);
            Assert.InRange(Nearest<Meteor>(soldier).Position.X, 2995, 3005);
        }

        [Fact]
        public void Meteor_HurtsItsBuildingOnce_AndThePlayerPicksItUpFor30()
        {
            Harvester h = BuildHarvester(aiTeam, 1000);
            // A neutral meteor starts 500 above the harvester at 1000; within 9 s it lands, takes
            // one health from the building and remains as a pickup.
            planet.AddEntity(new Meteor(planet, Image("meteor"), planet.neutralTeam, new Vector2(1000, -500)));

            double t = GameFixture.Run(planet, 0, 9);
            Assert.Equal(9, h.Health);
            Assert.NotNull(Nearest<Meteor>(h));

            Player player = new Player(planet, Image("player"), playerTeam) { Position = new Vector2(1000, 0) };
            planet.AddEntity(player);
            // A player standing at the meteor's x collects it within 0.1 s, which adds 30
            // resources.
            GameFixture.Run(planet, t, 0.1);

            Assert.Equal(30, playerTeam.numResources);
            Assert.Null(Nearest<Meteor>(h));
        }

        [Fact]
        public void End_TheTeamWhoseNexusOrPlayerFallsIsDefeated()
        {
            Nexus aiNexus = new Nexus(planet, Image("nexus"), aiTeam);
            // Half the circumference puts the AI nexus on the far side of the circle from zero.
            planet.AddBuilding(aiNexus, planet.Circumference / 2);
            Player player = new Player(planet, Image("player"), playerTeam);
            planet.AddEntity(player);

            double t = GameFixture.Run(planet, 0, 0.1);
            // While the AI nexus stands, the player's team has not won.
            Assert.False(playerTeam.IsVictorious());

            aiNexus.Health = 0;
            t = GameFixture.Run(planet, t, 0.1);
            Assert.True(playerTeam.IsVictorious());
            Assert.False(aiTeam.IsVictorious());

            // After the player falls, the AI team counts as victorious, even though its own nexus
            // fell earlier.
            player.Health = 0;
            GameFixture.Run(planet, t, 0.1);
            Assert.True(aiTeam.IsVictorious());
        }
    }
}
