/*
 * Dialog that shows the IPromptOption choices of a DialogPromptViewModel from the
 * dialog_prompt_view layout, with the base Transparent and CanceledOnTouch flags turned on.
 */
using System;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Go.Core.Droid;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;


namespace Zenvimex.Go.Core.Droid
{
    public class DialogPromptView : BaseDialogFragment<DialogPromptViewModel, IPromptOption>
    {
        public DialogPromptView()
        {
        }

        protected DialogPromptView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override bool Transparent => true;
        protected override bool CanceledOnTouch => true;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base OnCreateDialogView does the inflating; this override only chooses the
            // layout id.
            View view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.dialog_prompt_view);
            return view;
        }
    }
}
