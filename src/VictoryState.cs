using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    /// <summary>
    /// End screen. Any left click returns to the main menu.
    /// </summary>
    public class VictoryState : ScreenState
    {
        public VictoryState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine,assetRetriever,viewport)
        {
            assets = assetRetriever("menu");
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(0,0,viewport.Width,viewport.Height), Color.Black);
            spriteBatch.DrawString(assets.GetFont("arial32"), "Victory! Click to continue",new Vector2(10,10),Color.White);
            spriteBatch.End();
        }

        public override void Update(GameTime gameTime)
        {
            // Checks whether the button is down, not whether it was just pressed. The same held
            // click could reach the menu on the next frame.
            if(Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                stateMachine.Change(new MainMenuState(stateMachine, assetRetriever, viewport));
            }
        }
    }
}
