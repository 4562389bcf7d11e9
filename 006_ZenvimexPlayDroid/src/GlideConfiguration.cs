/*
 * Registers an IGlideModule under a fixed Java name; ApplyOptions and RegisterComponents leave the
 * Glide builder and registry unchanged, so Glide keeps its defaults.
 */
using Android.Content;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load.Engine.Cache;
using Com.Bumptech.Glide.Load.Model;
using Cirrious.CrossCore;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Load;
using Phoenix.Core;
using Com.Bumptech.Glide.Load.Model.Stream;

namespace Zenvimex.Play.Droid
{
    [Android.Runtime.Register("zenvimex.play.droid.GlideConfiguration")]
    public class GlideConfiguration : Java.Lang.Object, Com.Bumptech.Glide.Module.IGlideModule
    {
        public GlideConfiguration()
        {
        }

        public void ApplyOptions(Context p0, GlideBuilder builder)
        {
        }

        public void RegisterComponents(Context p0, Glide p1)
        {
        }
	}
}
