/*
 * Answers the MELVOTRAActivator's CanResolve and Resolve calls by passing each one on to the
 * MvvmCross Mvx container.
 */
using OBSAFEN.Core;
using MvvmCross.Platform;

namespace Zenvimex.Core
{
    public class CoreMELVOTRAActivator : MELVOTRAActivator, IXSUActivator
    {
        public override bool CanResolve<T>()
        {
            return Mvx.CanResolve<T>();
        }

        public override T Resolve<T>()
        {
            return Mvx.Resolve<T>();
        }
    }
}
