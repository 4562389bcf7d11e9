/*
 * Contract for finding, at runtime, the Type used as the splash view.
 */
using System;

namespace Phoenix.Platform.Droid
{
    public interface IPhxSplashViewTypeFinder
    {
        Type GetSplashViewType();
    }
}
