// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.BindingContext): the binding context that is
// inflating on this thread, for views and adapters made without one.
using System;
using System.Collections.Generic;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public static class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic]
        private static Stack<IMvxAndroidBindingContext> _contexts;

        /// <summary>The innermost binding inflation's context on this thread; null outside one.</summary>
        public static IMvxAndroidBindingContext Current()
        {
            return _contexts != null && _contexts.Count > 0 ? _contexts.Peek() : null;
        }

        internal static IDisposable Push(IMvxAndroidBindingContext context)
        {
            (_contexts ?? (_contexts = new Stack<IMvxAndroidBindingContext>())).Push(context);
            return new Popper();
        }

        private sealed class Popper : IDisposable
        {
            private bool _popped;

            public void Dispose()
            {
                if (!_popped)
                {
                    _popped = true;
                    _contexts.Pop();
                }
            }
        }
    }
}
