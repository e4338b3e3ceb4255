/*
 * The main play screen. It sets up a player team and a red AI team as enemies with starting
 * resources, and a planet holding the player and one Nexus per team at opposite points. Each
 * Update checks both teams for victory, lets the AI try to buy a random building outward from the
 * middle of the circumference, updates the planet, handles selling with the G key, and sometimes
 * drops a meteor. OnEnter adds the HUD and build buttons to the GUI singleton, and OnExit removes
 * every button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LD38
{
    public class GameState : ScreenState
    {
        Planet planet;
        
        Team playerTeam;
        Team aiTeam;

        Player player;

        public GameState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine, assetRetriever, viewport)
        {
            playerTeam = new Team("Player 1");
            aiTeam = new Team("AI 1");
            aiTeam.color = Color.Red;

            // AddEnemy is mutual, so the AI lists the player as an enemy too.
            playerTeam.AddEnemy(aiTeam);

            // A purchase needs resources strictly above NextBuildingCost, not just equal to it.
            playerTeam.numResources = 110;
            aiTeam.numResources = 150;

            assets = assetRetriever("game");
            planet = new Planet(assets);

            player = new Player(planet, assets.GetImage("player"), playerTeam);

            planet.AddEntity(player);

            planet.AddBuilding(new Nexus(planet, assets.GetImage("nexus"), playerTeam), 0);
            // Half the circumference puts the AI Nexus opposite the player's Nexus, which sits at
            // 0.
            planet.AddBuilding(new Nexus(planet, assets.GetImage("nexus"), aiTeam), planet.Circumference / 2);
        }

        public override void Update(GameTime gameTime)
        {
            // Both checks run in the same frame, so if both teams were victorious at once, Change
            // would be called for defeat and then for victory.
            if (aiTeam.IsVictorious())
            {
                stateMachine.Change(new DefeatState(stateMachine, assetRetriever, viewport));
            }

            if (playerTeam.IsVictorious())
            {
                stateMachine.Change(new VictoryState(stateMachine, assetRetriever, viewport));
            }

            // The AI starts at the middle of the circumference and steps one unit per try in a
            // direction picked at random each frame. Starting at 500 with a step of -1, it tries
            // 500, 499 and so on down to 1, and stops at 0.
            float buildLocation = planet.Circumference / 2;
            int addAmount = MathUtils.random.Next(2) < 1 ? -1 : 1;

            // A new Harvester or Barracks is picked with even odds every frame and is discarded if
            // no purchase succeeds.
            Building b = MathUtils.random.Next(2) < 1 ? new Harvester(planet, assets.GetImage("harvester"), aiTeam) : new Barracks(planet, assets.GetImage("barracks"), aiTeam, assets.GetImage("soldier"));
            
            // When the AI cannot afford the building, every try fails the resource test, so the
            // loop walks all the way to the end of the range.
            while (buildLocation > 0 && buildLocation < planet.Circumference && !PurchaseBuilding(b, aiTeam, buildLocation))
            {
                buildLocation += addAmount;
            }

            planet.Update(gameTime);

            if (Keyboard.GetState().IsKeyDown(Keys.G))
            {
                // G sells the player's building under the player's X by setting its health to 0,
                // and refunds a third of the next building's cost, truncated: a cost of 100 gives
                // back 33. The Dead check stops a second refund while G stays held, and a Nexus
                // cannot be sold.
                PlanetSlice s = planet.GetSliceAt(player.Position.X);
                if (s.Owner != null && !s.Owner.Dead && s.Owner.Team == playerTeam && !(s.Owner is Nexus))
                {
                    s.Owner.Health = 0;
                    playerTeam.numResources += (int)(playerTeam.NextBuildingCost * .33f);
                }
            }

            // One chance in 360 per Update; at 60 updates a second, that averages one meteor about
            // every 6 seconds, dropped from Y -500 at a random X from 0 to Circumference - 1.
            if (MathUtils.random.Next(360) < 1)
            {
                planet.AddEntity(new Meteor(planet, assets.GetImage("meteor"), planet.neutralTeam, new Vector2(MathUtils.random.Next(planet.Circumference), -500)));
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // FrontToBack orders sprites by layer depth, so each entity's layer value decides what
            // overlaps what.
            spriteBatch.Begin(SpriteSortMode.FrontToBack);
            spriteBatch.Draw(assets.GetImage("background"), new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            
            planet.Draw(gameTime, spriteBatch, viewport);
            
            spriteBatch.End();
        }

        public override void OnEnter(params object[] args)
        {
            // The buttons are built on entry and not in the constructor, so they exist only while
            // this state is active.
            InitializeButtons();
        }

        public override void OnExit()
        {
            // This clears every button in the GUI, including any that were not added by this
            // state.
            GUI.GetInstance().RemoveAllButtons();
        }

        private void InitializeButtons()
        {
            
            // The empty rectangle gives this button zero size; it only draws the resources over
            // the next building cost at half scale.
            Button MeteorCounter = new Button(new Rectangle());
            MeteorCounter.Draw = (SpriteBatch spriteBatch) =>
            {
                spriteBatch.Draw(assets.GetImage("meteor"), new Rectangle(10, 10, 22, 22), Color.White);
                spriteBatch.DrawString(assets.GetFont("arial32"), playerTeam.numResources + "/" + playerTeam.NextBuildingCost, new Vector2(37, 10), Color.White, 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            GUI.GetInstance().AddButton(MeteorCounter);

            Button HUDPlayerHP = new Button(new Rectangle(10, viewport.Height - 42, 150, 32));
            HUDPlayerHP.Draw = (SpriteBatch spriteBatch) =>
            {
                // Halving the measured size matches the 0.5 draw scale, so the label ends up
                // centred within the bounds.
                Vector2 strMeasurements = assets.GetFont("arial32").MeasureString("HP") / 2;
                spriteBatch.Draw(assets.GetImage("bar"), HUDPlayerHP.Bounds, Color.Black);

                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDPlayerHP.Bounds.Left + 2, HUDPlayerHP.Bounds.Top + 2, HUDPlayerHP.Bounds.Width - 4, HUDPlayerHP.Bounds.Height - 4), Color.LightGray);

                // The green width is Bounds.Width times the health fraction, minus 4; a width of
                // 150 at 5 of 10 health gives 75 - 4 = 71 pixels.
                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDPlayerHP.Bounds.Left + 2, HUDPlayerHP.Bounds.Top + 2, (int)(HUDPlayerHP.Bounds.Width * ((float)player.Health / player.MaxHealth)) - 4, HUDPlayerHP.Bounds.Height - 4), Color.Green);
                spriteBatch.DrawString(assets.GetFont("arial32"), "HP", HUDPlayerHP.Bounds.Location.ToVector2() + ((HUDPlayerHP.Bounds.Size.ToVector2() - strMeasurements) / 2), Color.White, 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            GUI.GetInstance().AddButton(HUDPlayerHP);

            Button HUDNexusHP = new Button(new Rectangle(170, viewport.Height - 42, 175, 32));
            HUDNexusHP.Draw = (SpriteBatch spriteBatch) =>
            {
                Vector2 strMeasurements = assets.GetFont("arial32").MeasureString("NEXUS") / 2;
                spriteBatch.Draw(assets.GetImage("bar"), HUDNexusHP.Bounds, Color.Black);

                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDNexusHP.Bounds.Left + 2, HUDNexusHP.Bounds.Top + 2, HUDNexusHP.Bounds.Width - 4, HUDNexusHP.Bounds.Height - 4), Color.LightGray);

                // Nexus health is read as a value out of 100, while the player bar divides by
                // MaxHealth.
                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDNexusHP.Bounds.Left + 2, HUDNexusHP.Bounds.Top + 2, (int)(HUDNexusHP.Bounds.Width * (playerTeam.NexusHealth / 100f)) - 4, HUDNexusHP.Bounds.Height - 4), Color.Green);
                spriteBatch.DrawString(assets.GetFont("arial32"), "NEXUS", HUDNexusHP.Bounds.Location.ToVector2() + ((HUDNexusHP.Bounds.Size.ToVector2() - strMeasurements) / 2), Color.White, 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            GUI.GetInstance().AddButton(HUDNexusHP);

            Button HUDEnemyHP = new Button(new Rectangle(350, viewport.Height - 42, 200, 32));
            HUDEnemyHP.Draw = (SpriteBatch spriteBatch) =>
            {
                Vector2 strMeasurements = assets.GetFont("arial32").MeasureString("ENEMY NEXUS") / 2;
                spriteBatch.Draw(assets.GetImage("bar"), HUDEnemyHP.Bounds, Color.Black);

                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDEnemyHP.Bounds.Left + 2, HUDEnemyHP.Bounds.Top + 2, HUDEnemyHP.Bounds.Width - 4, HUDEnemyHP.Bounds.Height - 4), Color.LightGray);

                spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(HUDEnemyHP.Bounds.Left + 2, HUDEnemyHP.Bounds.Top + 2, (int)(HUDEnemyHP.Bounds.Width * (aiTeam.NexusHealth / 100f)) - 4, HUDEnemyHP.Bounds.Height - 4), Color.Red);
                spriteBatch.DrawString(assets.GetFont("arial32"), "ENEMY NEXUS", HUDEnemyHP.Bounds.Location.ToVector2() + ((HUDEnemyHP.Bounds.Size.ToVector2() - strMeasurements) / 2), Color.White, 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            GUI.GetInstance().AddButton(HUDEnemyHP);

            Button BuildLabel = new Button(new Rectangle());
            BuildLabel.Draw = (SpriteBatch spriteBatch) =>
            {
                spriteBatch.DrawString(assets.GetFont("arial32"), "Build", new Vector2(viewport.Width - 100, viewport.Height - 100), Color.Black, 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            GUI.GetInstance().AddButton(BuildLabel);

            Button BuildHarvester = new Button(new Rectangle(viewport.Width - 70, viewport.Height - 70, 64, 64));
            // The highlight colour lives in storage and starts transparent, so nothing shows
            // behind the icon until the mouse hovers over it.
            BuildHarvester.storage["color"] = Color.Transparent;
            BuildHarvester.OnHover = () =>
            {
                // Red when the slice at the player's centre cannot be built on, orange when it can
                // but resources do not exceed the cost, and green when both conditions hold.
                BuildHarvester.storage["color"] = planet.IsSliceBuildable(player.Position.X + player.Size.X / 2) ? (playerTeam.numResources > playerTeam.NextBuildingCost ? Color.Green : Color.Orange) : Color.Red;
            };
            BuildHarvester.OnMouseExit = () =>
            {
                BuildHarvester.storage["color"] = Color.Transparent;
            };
            BuildHarvester.OnReleased = () =>
            {
                // Builds at the player's centre X; if the purchase fails, resources stay unchanged
                // and the new Harvester goes unused.
                PurchaseBuilding(new Harvester(planet, assets.GetImage("harvester"), playerTeam), playerTeam, player.Position.X + player.Size.X / 2);
            };
            BuildHarvester.Draw = (SpriteBatch spriteBatch) =>
            {
                spriteBatch.Draw(assets.GetImage("bar"), BuildHarvester.Bounds, (Color)BuildHarvester.storage["color"]);

                spriteBatch.Draw(assets.GetImage("harvester"), BuildHarvester.Bounds, Color.White);
            };
            GUI.GetInstance().AddButton(BuildHarvester);

            Button BuildBarracks = new Button(new Rectangle(viewport.Width - 140, viewport.Height - 70, 64, 64));
            BuildBarracks.storage["color"] = Color.Transparent;
            BuildBarracks.OnHover = () =>
            {
                // The same colour rules as the harvester button, checked at the player's centre X.
                BuildBarracks.storage["color"] = planet.IsSliceBuildable(player.Position.X + player.Size.X / 2) ? (playerTeam.numResources > playerTeam.NextBuildingCost ? Color.Green : Color.Orange) : Color.Red;
            };
            BuildBarracks.OnMouseExit = () =>
            {
                BuildBarracks.storage["color"] = Color.Transparent;
            };
            BuildBarracks.OnReleased = () =>
            {
                // Builds at the player's centre X, like the harvester button, and passes the
                // soldier texture the Barracks will spawn with.
                PurchaseBuilding(new Barracks(planet, assets.GetImage("barracks"), playerTeam, assets.GetImage("soldier")), playerTeam, player.Position.X + player.Size.X / 2);
            };
            BuildBarracks.Draw = (SpriteBatch spriteBatch) =>
            {
                spriteBatch.Draw(assets.GetImage("bar"), BuildBarracks.Bounds, (Color)BuildBarracks.storage["color"]);

                spriteBatch.Draw(assets.GetImage("barracks"), BuildBarracks.Bounds, Color.White);
            };
            GUI.GetInstance().AddButton(BuildBarracks);
        }

        bool PurchaseBuilding(Building b, Team team, float location)
        {
            // AddBuilding is reached only when resources exceed the cost, so a team that cannot
            // pay never places a building. The charge reads NextBuildingCost after AddBuilding has
            // returned true, so the team pays the cost as it stands at that point.
            if (team.numResources > team.NextBuildingCost && planet.AddBuilding(b, location))
            {
                team.numResources -= team.NextBuildingCost;
                return true;
            }
            return false;
        }
    }
}
