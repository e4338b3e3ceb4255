/*
 * The screen shown after a loss. It fills the viewport with the menu bundle's "bar" texture tinted
 * black, writes a message, and then replaces itself with a new main menu after a full left click.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace LD38
{
    public class DefeatState : ScreenState
    {
        MouseState previousState;
        bool pressed;

        public DefeatState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine, assetRetriever, viewport) {
            assets = assetRetriever("menu");
            // Reading the mouse here means a button already held when this screen opens counts as
            // held, not as newly pressed, so the click that ended the game cannot trigger the
            // return.
            previousState = Mouse.GetState();
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The bar texture is stretched over the whole viewport and tinted black to serve as
            // the backdrop.
            spriteBatch.Draw(assets.GetImage("bar"), new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black);

            spriteBatch.DrawString(assets.GetFont("arial32"), "Defeat :( Click to continue", new Vector2(10, 10), Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// A left click pressed and released here returns to the menu; a press still down on
        /// entry does not count.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            MouseState mouseState = Mouse.GetState();
            if (mouseState.LeftButton == ButtonState.Pressed && previousState.LeftButton == ButtonState.Released)
                pressed = true;
            if (pressed && mouseState.LeftButton == ButtonState.Released)
            {
                stateMachine.Change(new MainMenuState(stateMachine, assetRetriever, viewport));
            }
            // Saved each frame so the next Update can detect the change from released to pressed.
            previousState = mouseState;
        }
    }
}
