/*
 * Title screen where a planet image slides right at 120 pixels per second and bobs on a sine wave
 * behind the title and two text buttons. The buttons are created and registered with the shared
 * GUI on entering the state, and all GUI buttons are removed on exit. Each button keeps its text
 * colour in its storage: hover sets it to gray, mouse exit sets it to white, and its draw handler
 * reads it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public class MainMenuState : ScreenState
    {
        Vector2 planetPos;
        public MainMenuState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine, assetRetriever, viewport)
        {
            assets = assetRetriever("menu");
            planetPos = new Vector2();
        }

        /// <summary>
        /// Button n sits in a column starting at y=200, with each row offset by the half text
        /// height plus 14. The hit box is half the measured size because the text is drawn at scale
        /// .5. For example, text measuring 160x40 gets an 80x20 box centred horizontally.
        /// </summary>
        private Button InitializeButton(string text, int index)
        {
            SpriteFont font = assets.GetFont("arial32");
            Vector2 size = font.MeasureString(text);
            size /= 2;
            Vector2 pos = new Vector2((viewport.Width - size.X) / 2, 200 + index * (size.Y + 14));
            Button ret = new Button(new Rectangle(pos.ToPoint(), size.ToPoint()));
            ret.storage["color"] = Color.White;
            ret.OnHover += () =>
            {
                ret.storage["color"] = Color.Gray;
            };
            ret.OnMouseExit += () =>
            {
                ret.storage["color"] = Color.White;
            };
            ret.Draw += (SpriteBatch spriteBatch) =>
            {
                spriteBatch.DrawString(font, text, pos, (Color)ret.storage["color"], 0, new Vector2(), .5f, SpriteEffects.None, 0);
            };
            return ret;
        }

        public override void Update(GameTime gameTime)
        {
            planetPos.X += 120 * (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Once X passes the right edge, the planet restarts at x=-128, off the left side, and
            // slides back in.
            if(planetPos.X > viewport.Width)
            {
                planetPos.X = -128;
            }
            // Y swings 80 pixels above and below 300, repeating every 2π seconds of total game
            // time.
            planetPos.Y = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * 80 + 300;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Vector2 titlePos = new Vector2((viewport.Width - assets.GetFont("arial32").MeasureString("Polar Opposites!").X) / 2, 100);
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp);
            spriteBatch.Draw(assets.GetImage("background"), Vector2.Zero, Color.White);
            spriteBatch.Draw(assets.GetImage("planet"), planetPos, Color.White);
            spriteBatch.DrawString(assets.GetFont("arial32"), "Polar Opposites!", titlePos, Color.Thistle);
            spriteBatch.End();
        }

        public override void OnEnter(params object[] args)
        {
            // start game
            Button button = InitializeButton("New Game", 0);
            button.OnReleased += () =>
            {
                stateMachine.Change(new GameState(stateMachine, assetRetriever, viewport));
            };

            // quit game
            Button button2 = InitializeButton("Exit", 1);
            button2.OnReleased += () =>
            {
                Game1.EXIT = true;
            };


            GUI.GetInstance().AddButton(button);
            GUI.GetInstance().AddButton(button2);
        }

        public override void OnExit()
        {
            GUI.GetInstance().RemoveAllButtons();
        }
    }
}
