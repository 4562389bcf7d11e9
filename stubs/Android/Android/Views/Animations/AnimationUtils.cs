// Stand-in for Xamarin.Android's Android.Views.Animations.AnimationUtils: an animation read from
// the part's anim resource (Resources/anim/NAME.xml), with its duration (the longest of a set's)
// and, for an alpha animation, its end alpha.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Views.Animations
{
    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            if (!ResourceIdManager.TryGetName(id, out var kind, out var name) || kind != "Animation")
            {
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is no animation");
            }

            var file = "Resources/anim/" + name + ".xml";
            var part = ResourceIdManager.Parts.FirstOrDefault(p => p.GetManifestResourceNames().Contains(file))
                ?? throw new Resources.NotFoundException("No part embeds " + file);
            XElement root;
            using (var stream = part.GetManifestResourceStream(file))
            {
                root = XDocument.Load(stream).Root;
            }

            XNamespace android = Resources.AndroidNamespace;
            Func<XElement, string, float> number = (e, attribute) => float.Parse((string)e.Attribute(android + attribute) ?? "0", CultureInfo.InvariantCulture);
            var animation = root.Name.LocalName == "alpha" ? new AlphaAnimation(number(root, "fromAlpha"), number(root, "toAlpha")) : (Animation)new LoadedAnimation();
            animation.Duration = (long)root.DescendantsAndSelf().Max(e => number(e, "duration") + number(e, "startOffset"));
            animation.FillAfter = (string)root.Attribute(android + "fillAfter") == "true";
            return animation;
        }

        /// <summary>An animation that changes nothing that the stand-in keeps (a move, a scale).</summary>
        sealed class LoadedAnimation : Animation
        {
        }
    }
}
