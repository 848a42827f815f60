using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TacticalSpacePC.GameState
{
    /// <summary>
    /// A stack of states: only the top one is updated and drawn.
    /// </summary>
    public class GameStateManager
    {
        private readonly Stack<GameState> _states = new Stack<GameState>();

        public GameState CurrentState
        {
            get { return _states.Count > 0 ? _states.Peek() : null; }
        }

        public void Push(GameState state)
        {
            if (CurrentState != null)
            {
                CurrentState.OnLeaving();
            }
            _states.Push(state);
            state.OnEntered();
        }

        /// <summary>
        /// Leaves the top state and enters the one under it again.
        /// </summary>
        public void Pop()
        {
            _states.Pop().OnLeaving();
            if (CurrentState != null)
            {
                CurrentState.OnEntered();
            }
        }

        public void Update(GameTime gameTime)
        {
            if (CurrentState != null)
            {
                CurrentState.Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (CurrentState != null)
            {
                CurrentState.Draw(gameTime);
            }
        }
    }
}
