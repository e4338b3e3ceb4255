using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public abstract class State
    {
        /// <summary>
        /// Each flag stops states below this one from updating or drawing.
        /// </summary>
        public bool BlocksUpdate;
        public bool BlocksDraw;

        protected StateMachine stateMachine;

        /// <summary>
        ///     Creates a new State.
        /// </summary>
        /// <param name="stateMachine">
        ///     The <see cref="StateMachine"/> exercising control over the <see cref="State"/>.
        /// </param>
        public State(StateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
        }

        public virtual void OnEnter(params object[] args)
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// Called on the state that becomes the top again after a Pop.
        /// </summary>
        public virtual void OnEnterFromPop(params object[] args)
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
        }
    }
}
