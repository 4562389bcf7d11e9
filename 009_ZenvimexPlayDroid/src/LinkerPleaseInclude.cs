/*
 * Keeps members that MvvmCross binding reaches only by reflection from being removed by the
 * Xamarin linker. Each method reads, writes or subscribes to a member so that the linker sees a
 * static reference to it. What the handlers or assignments do at run time does not matter; only
 * the reference is needed.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Support.V7.Widget;
using Zenvimex.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// Covers widget events and properties, collection and property change notification, commands,
    /// the property injector, the OZTAMService type, drawable loading, and console colours.
    /// </summary>
    public class LinkerPleaseInclude
    {
        public void Include(Android.Widget.Button button)
        {
            // Adding an empty string forces both the getter and the setter of Text to be
            // referenced.
            button.Click += (s, e) => { button.Text = button.Text + ""; };
        }

        public void Include(Android.Widget.ProgressBar progressBar)
        {
            progressBar.Progress = progressBar.Progress;
        }

        public void Include(Android.Widget.CheckBox checkBox)
        {
            // Toggling inside the handler references both the CheckedChange event and the Checked
            // getter and setter.
            checkBox.CheckedChange += (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs args) => { checkBox.Checked = !checkBox.Checked; };
        }

        public void Include(Android.Widget.Switch @switch)
        {
            @switch.CheckedChange += (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs args) => { @switch.Checked = !@switch.Checked; };
        }

        public void Include(Android.Views.View view)
        {
            view.Click += (s, e) => { view.ContentDescription = view.ContentDescription + ""; };
        }

        public void Include(Android.Widget.TextView text)
        {
            text.TextChanged += (object sender, Android.Text.TextChangedEventArgs args) => { text.Text = text.Text + ""; };
            text.Hint = text.Hint + "";
        }

        public void Include(Android.Widget.CheckedTextView text)
        {
            text.TextChanged += (object sender, Android.Text.TextChangedEventArgs args) => { text.Text = text.Text + ""; };
            text.Hint = text.Hint + "";
        }

        public void Include(Android.Widget.CompoundButton cb)
        {
            cb.CheckedChange += (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs args) => { cb.Checked = !cb.Checked; };
        }

        public void Include(Android.Widget.SeekBar sb)
        {
            // Reads and writes Progress inside the handler so that the event and both accessors
            // are kept.
            sb.ProgressChanged += (object sender, Android.Widget.SeekBar.ProgressChangedEventArgs args) => { sb.Progress = sb.Progress + 1; };
        }

        public void Include(Android.App.Activity act)
        {
            act.Title = act.Title + "";
        }

        public void Include(Android.Widget.SearchView searchView)
        {
            // Covers SetQuery and both query events that a SearchView binding may use.
            searchView.SetQuery("", false);

            searchView.QueryTextChange += (object sender, Android.Widget.SearchView.QueryTextChangeEventArgs args) =>
            {
                searchView.SetQuery("", false);
            };

            searchView.QueryTextFocusChange += (object sender, Android.Views.View.FocusChangeEventArgs e) =>
            {
                searchView.SetQuery("", false);
            };
        }

        public void Include(System.Collections.Specialized.INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) => { };
        }

        public void Include(System.Windows.Input.ICommand command)
        {
            // References CanExecuteChanged, CanExecute and Execute together, which are the members
            // a command binding calls.
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // Constructing an instance keeps the parameterless constructor that the IoC container
            // creates by reflection.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (object sender, PropertyChangedEventArgs e) => { if (e.PropertyName == "") { } };
        }

        public void Include(OZTAMService service)
        {
            // Keeps HaltProgress on the service type.
            service.HaltProgress();
        }

        public void Include(MvxAppCompatActivity a)
        {
            // Keeps the drawable manager lookup and the View constructor and Id setter that are
            // used with AppCompat activities.
            var drawableManager = new Android.Support.V7.Widget.AppCompatDrawableManager();
            drawableManager.GetDrawable(a, 0);

            new Android.Views.View(a).Id = 1;
        }
        
        /// <summary>
        /// Keeps the Console writes and the ForegroundColor getter and setter for each colour value
        /// listed.
        /// </summary>
        public void Include(ConsoleColor color)
        {
            Console.Write("");
            Console.WriteLine("");
            color = Console.ForegroundColor;


            Console.ForegroundColor = ConsoleColor.Red;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.ForegroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.ForegroundColor = ConsoleColor.DarkGray;
        }
    }
}
