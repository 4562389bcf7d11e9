// Stand-in for the support library's transitions (Android.Support.Transitions): a transition set of
// bounds changes begun on a scene; nothing is drawn, so the scene's next changes apply at once.
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.Transitions
{
    public abstract partial class Transition : Java.Lang.Object
    {
        public long Duration { get; private set; } = -1;

        public virtual Transition SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }
    }

    public partial class ChangeBounds : Transition
    {
    }

    public partial class TransitionSet : Transition
    {
        readonly List<Transition> _transitions = new List<Transition>();

        public TransitionSet AddTransition(Transition transition)
        {
            _transitions.Add(transition);
            return this;
        }
    }

    public static partial class TransitionManager
    {
        /// <summary>The scene's changes until the next frame would animate with the transition.</summary>
        public static void BeginDelayedTransition(ViewGroup sceneRoot, Transition transition)
        {
        }
    }
}
