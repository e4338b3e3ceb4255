/*
 * A single shared GUI instance keeps a list of buttons and, on each Update, fires their optional
 * callbacks by comparing the current mouse state with the one saved by the previous Update. Draw
 * renders every registered button inside one SpriteBatch Begin/End pair. Call Update once per
 * frame so that enter, exit, press and release are each seen as a change between two polls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LD38
{
    public class GUI
    {
        private List<Button> buttons;
        private MouseState previousState;

        private static GUI _instance;

        private GUI()
        {
            buttons = new List<Button>();
            // Starting from the live state means a cursor already over a button, or a button
            // already held, is not reported as newly entered or pressed on the first Update.
            previousState = Mouse.GetState();
        }

        public static GUI GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GUI();
            }

            return _instance;
        }

        public void Update()
        {
            MouseState mouseState = Mouse.GetState();

            // Iterating over a copy lets callbacks add or remove buttons without breaking the
            // loop; a button removed mid-loop is still processed this frame.
            foreach (Button b in buttons.ToArray())
            {
                Rectangle bounds = b.Bounds;

                if (bounds.Contains(mouseState.Position))
                {
                    if(bounds.Contains(previousState.Position))
                    {
                        b.OnHover?.Invoke();
                    }
                    else
                    {
                        b.OnMouseEnter?.Invoke();
                    }

                    // Clicks are only checked inside the bounds, so releasing outside fires
                    // nothing, and pressing outside then dragging in gives OnHeld without
                    // OnPressed.
                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        if (previousState.LeftButton == ButtonState.Pressed)
                        {
                            b.OnHeld?.Invoke();
                        }
                        else
                        {
                            b.OnPressed?.Invoke();
                        }
                    }
                    else
                    {
                        if (previousState.LeftButton == ButtonState.Pressed)
                        {
                            b.OnReleased?.Invoke();
                        }
                    }
                }
                else if(bounds.Contains(previousState.Position))
                {
                    b.OnMouseExit?.Invoke();
                }
            }

            // Saved after the loop so that every button compares against the same previous poll.
            previousState = mouseState;
        }
        
        public void AddButton(Button b)
        {
            buttons.Add(b);
        }

        public void RemoveButton(Button b)
        {
            buttons.Remove(b);
        }

        public void RemoveAllButtons()
        {
            buttons.Clear();
        }

        /// <summary>
        /// Begin is called here, so this must not run inside another active SpriteBatch batch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            foreach(Button b in buttons)
            {
                b.Draw(spriteBatch);
            }

            spriteBatch.End();
        }
    }
}
