using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    /// <summary>
    /// A state stack with the top at index 0. Update runs from the top down, and Draw runs
    /// bottom-up so the top is drawn last.
    /// </summary>
    public class StateMachine
    {
        List<State> stack;

        bool dirty;

        /// <summary>
        /// Constructs a new <see cref="StateMachine"/>.
        /// </summary>
        public StateMachine()
        {
            stack = new List<State>();
        }

        /// <summary>
        /// Pushes a new <see cref="State"/> on top of the stack.
        /// </summary>
        /// <param name="top">
        /// The new top of the stack.
        /// </param>
        /// <param name="args">
        /// <see cref="object"/>s to know on which context <paramref name="top"/> was pushed.
        /// </param>
        public void Push(State top, params object[] args)
        {
            // The dirty flag tells a running Update to stop, because the stack changed under the
            // loop.
            dirty = true;
            stack.Insert(0, top);
            top.OnEnter(args);
        }

        /// <summary>
        /// Pops the top of the stack and returns it.
        /// </summary>
        /// <param name="args">
        /// <see cref="object"/>s to know on which context the top was popped.
        /// </param>
        public State Pop(params object[] args)
        {
            dirty = true;

            // Throws on an empty stack. Popping the last state also throws, at stack[0] after the
            // removal.
            State ret = stack[0];
            stack.Remove(ret);
            ret.OnExit();

            stack[0].OnEnterFromPop(args);

            return ret;
        }

        /// <summary>
        /// Returns the top of the stack.
        /// </summary>
        public State Peek()
        {
            return stack[0];
        }

        /// <summary>
        /// Empties and resets the stack.
        /// </summary>
        /// <param name="active">
        /// The new top of the stack.
        /// </param>
        /// <param name="args">
        /// <see cref="object"/>s to know on which context <paramref name="active"/> was pushed.
        /// </param>
        public void Change(State active, params object[] args)
        {
            dirty = true;

            // Exits every stacked state, not just the top, before replacing them all.
            foreach (State s in stack)
                s.OnExit();

            stack.Clear();
            Push(active, args);
        }

        /// <summary>
        /// Used when you want the top to update and for a few other things to also update.
        /// </summary>
        /// <param name="gameTime">
        /// Provides a snapshot of timing values.
        /// </param>
        public void Update(GameTime gameTime)
        {
            dirty = false;
            foreach (State s in stack)
            {
                s.Update(gameTime);

                if (dirty)
                    return;

                if (s.BlocksUpdate)
                    return;
            }
        }

        /// <summary>
        /// Used when you want the whole stack to be drawn.
        /// </summary>
        /// <param name="gameTime">
        /// Provides a snapshot of timing values.
        /// </param>
        /// <param name="spriteBatch">
        /// The object handling batch rendering.
        /// </param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Starts at the topmost state that blocks drawing, or at the bottom when none does.
            int bottom = stack.FindIndex(s => s.BlocksDraw);
            for (int i = bottom < 0 ? stack.Count - 1 : bottom; i >= 0; i--)
            {
                stack[i].Draw(gameTime, spriteBatch);
            }
        }
    }
}
