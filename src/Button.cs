/*
 * Holds a screen rectangle, a string-keyed bag for per-button state and delegate fields that
 * callers assign for mouse events and for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace LD38
{
    public class Button
    {
        public Rectangle Bounds;
        /// <summary>
        /// Values are stored as object, so readers must cast them back, as GameState does with
        /// Color.
        /// </summary>
        public Dictionary<string, object> storage;

        public Button(Rectangle bounds)
        {
            storage = new Dictionary<string, object>();
            Bounds = bounds;
        }

        public delegate void ButtonStateChange();
        public ButtonStateChange OnHover, OnMouseEnter, OnMouseExit, OnPressed, OnHeld, OnReleased;

        public delegate void DrawToBatch(SpriteBatch spriteBatch);
        public DrawToBatch Draw;
    }
}
