/*
 * Fills the jump bar with one centred text label per letter from A to Z, plus "#", for 27 labels
 * in all. Each label carries its own letter as its tag. All three constructors lead to the
 * three-argument one, which adds the labels once.
 */
using Android.Util;
using Android.Widget;
using Android.Content;
using Android.Views;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    class AZJumpBar : JumpBar
    {
        public AZJumpBar(Context context) : this(context, null)
        {
        }

        public AZJumpBar(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AZJumpBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
            CommonInit();
        }


        private void CommonInit()
        {
            string[] alphas = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "#"};
            foreach (var alpha in alphas) {
                
                    var myTextViewObj = new PhxTextView(Context);
                    LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    param.Gravity = GravityFlags.Center;
                    // Every label gets the same weight, so the 27 labels share the bar's length
                    // evenly.
                    param.Weight = 1f;
                    myTextViewObj.LayoutParameters = param;
                    myTextViewObj.Text = alpha;
                    myTextViewObj.Gravity = GravityFlags.Center;
                    // The tag holds the same string as the text, so code that has one of the child
                    // views can read its letter from the tag.
                    myTextViewObj.Tag = alpha;
                    AddView(myTextViewObj);
            }
        }

    }
}
