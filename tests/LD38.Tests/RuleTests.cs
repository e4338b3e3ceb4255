/*
 * Checks two rules that need no loaded content: wrapped distance on a circle and the state
 * machine's stack behaviour. These tests build their own objects and use no shared fixture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace LD38.Tests
{
    public class RuleTests
    {
        [Fact]
        public void WrappedDistance_IsTheShortWayRoundZero_BothWays()
        {
            // On a circle of 5000, going from 4900 to 100 the short way runs forward through zero
            // for 200; the reverse call gives -200, so the sign gives the direction.
            Assert.Equal(200, MathUtils.GetWrappedDistance(4900, 100, 5000, true));
            Assert.Equal(-200, MathUtils.GetWrappedDistance(100, 4900, 5000, true));
        }

        /// <summary>
        /// Counts its Update and Draw calls and can run an action inside Update, which lets a test
        /// change the stack in the middle of an update.
        /// </summary>
        class CountingState : State
        {
            public int Updates, Draws;
            public Action OnUpdate;

            public CountingState(StateMachine stateMachine) : base(stateMachine)
            {
            }

            public override void Update(GameTime gameTime)
            {
                Updates++;
                OnUpdate?.Invoke();
            }

            public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
            {
                Draws++;
            }
        }

        [Fact]
        public void StateMachine_UpdatesEachNonBlockingState_StopsWhenTheStackChanges_AndDrawsAboveABlockingState()
        {
            StateMachine machine = new StateMachine();
            CountingState bottom = new CountingState(machine);
            CountingState top = new CountingState(machine);
            machine.Change(bottom);
            machine.Push(top);

            machine.Update(new GameTime());
            Assert.Equal(1, top.Updates);
            Assert.Equal(1, bottom.Updates);

            CountingState next = new CountingState(machine);
            // Changing the stack from inside the top state's update must stop the loop, so bottom
            // is not updated a second time.
            top.OnUpdate = () => machine.Change(next);
            machine.Update(new GameTime());
            Assert.Equal(1, bottom.Updates);
            Assert.Same(next, machine.Peek());

            machine.Update(new GameTime());
            Assert.Equal(1, next.Updates);

            // Drawing starts at the topmost blocking state: next, below it, is skipped, while
            // blocking and above are drawn. A null SpriteBatch is enough because these states
            // never use it.
            CountingState blocking = new CountingState(machine) { BlocksDraw = true };
            CountingState above = new CountingState(machine);
            machine.Push(blocking);
            machine.Push(above);
            machine.Draw(new GameTime(), null);
            Assert.Equal(0, next.Draws);
            Assert.Equal(1, blocking.Draws);
            Assert.Equal(1, above.Draws);
        }
    }
}
