// Part of the stand-in for the game's engine (see README.md): state machines and entities.
using System.Collections.Generic;

namespace Engine.Logic
{
    public struct TState
    {
        public delegate void EnterCallback();
        public delegate int LoopCallback(TTime elapsed);
        public delegate void LeaveCallback();

        internal int Id;
        internal EnterCallback Enter;
        internal LoopCallback Loop;
        internal LeaveCallback Leave;

        public TState(int id, EnterCallback enter, LoopCallback loop, LeaveCallback leave)
        {
            Id = id;
            Enter = enter;
            Loop = loop;
            Leave = leave;
        }
    }

    /// <summary>
    /// Runs the loop callback of the current state each update; a different id returned by it
    /// leaves the state and enters that one.
    /// </summary>
    public class CStateMachine
    {
        private Dictionary<int, TState> mStates = new Dictionary<int, TState>();

        public int CurrentStateId { get; private set; } = -1;

        /// <summary>
        /// Time spent in the current state.
        /// </summary>
        public TTime CurrentStateLoopTime { get; private set; }

        public void AddState(TState state)
        {
            mStates[state.Id] = state;
        }

        public void Begin(int id)
        {
            CurrentStateId = -1;
            ChangeState(id);
        }

        public void ChangeState(int id)
        {
            if (mStates.ContainsKey(CurrentStateId))
            {
                mStates[CurrentStateId].Leave?.Invoke();
            }
            CurrentStateId = id;
            CurrentStateLoopTime = default(TTime);
            mStates[id].Enter?.Invoke();
        }

        public void Update(TTime elapsed)
        {
            if (mStates.ContainsKey(CurrentStateId))
            {
                CurrentStateLoopTime += elapsed;
                int next = mStates[CurrentStateId].Loop(elapsed);
                if (next != CurrentStateId)
                {
                    ChangeState(next);
                }
            }
        }
    }

    public class CEntity
    {
        internal int EntityId;

        public CEntity(int entityId)
        {
            EntityId = entityId;
        }

        public virtual void Update(TTime elapsed)
        {
        }
    }
}
