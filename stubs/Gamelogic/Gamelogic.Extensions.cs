// Replaces the outside Gamelogic Extensions library, of which src/Gamelogic/Extensions/Obsolete/
// holds one file: only what this project calls, written from its callers.
using System;
using System.Collections.Generic;

namespace Gamelogic.Extensions
{
    /// <summary>
    /// States under labels, each with optional start, update and stop actions.
    /// </summary>
    public class StateMachine<TLabel>
    {
        readonly Dictionary<TLabel, (Action start, Action update, Action stop)> states = new Dictionary<TLabel, (Action, Action, Action)>();
        TLabel current;
        bool hasCurrent;

        public void AddState(TLabel label, Action onStart = null, Action onUpdate = null, Action onStop = null)
            => states[label] = (onStart, onUpdate, onStop);

        /// <summary>
        /// Setting it stops the old state, makes the new one current, then starts it, also when it
        /// is the same state.
        /// </summary>
        public TLabel CurrentState
        {
            get => current;
            set
            {
                if (hasCurrent)
                    states[current].stop?.Invoke();
                current = value;
                hasCurrent = true;
                states[current].start?.Invoke();
            }
        }

        public void Update()
        {
            if (hasCurrent)
                states[current].update?.Invoke();
        }
    }

    public static class GLMathf
    {
        public static int Sign(float x) => Math.Sign(x);

        public static int Sign(int x) => Math.Sign(x);
    }

    public interface IGenerator
    {
        object Next();
    }

    public interface IGenerator<out T>
    {
        T Next();
    }
}

namespace Gamelogic.Extensions.Internal
{
    public class VersionAttribute : Attribute
    {
        public VersionAttribute(int major, int minor, int build)
        {
        }
    }
}
