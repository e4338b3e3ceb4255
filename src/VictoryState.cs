/*
 * Shows a victory message over the menu bundle's bar image, tinted black and stretched to the
 * viewport. Once a click completes, it replaces the whole state stack with a new main menu. The
 * pressed flag stays set across frames until the release that follows the press.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    public class VictoryState : ScreenState
    {
        MouseState previousState;
        bool pressed;

        public VictoryState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine,assetRetriever,viewport)
        {
            assets = assetRetriever("menu");
            // Sampling here means a button already down when the screen opens reads as pressed in
            // both states, so it does not count as a new press.
            previousState = Mouse.GetState();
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
            // Only a click pressed and released here counts, so a press held from the match
            // neither skips this screen nor reaches the menu's buttons.
            MouseState mouseState = Mouse.GetState();
            if (mouseState.LeftButton == ButtonState.Pressed && previousState.LeftButton == ButtonState.Released)
                pressed = true;
            if(pressed && mouseState.LeftButton == ButtonState.Released)
            {
                stateMachine.Change(new MainMenuState(stateMachine, assetRetriever, viewport));
            }
            previousState = mouseState;
        }
    }
}
