using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// One option of a list the user picks from: its text, the value it stands for
    /// (<see cref="Identifier"/>) and its selection state. Every property raises a change.
    /// </summary>
    public partial class Selection<T> : MvxNotifyPropertyChanged
    {
        private IFormattedText _title;
        private IFormattedText _prompt;
        private T _identifier;
        private bool _selected;
        private bool _enabled = true;
        private bool _highlighted;
        private List<Selection<T>> _subOptions;
        private bool _showSuboptionSelection;

        public IFormattedText Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>Secondary text shown with the option.</summary>
        public IFormattedText Prompt
        {
            get { return _prompt; }
            set { SetProperty(ref _prompt, value); }
        }

        public T Identifier
        {
            get { return _identifier; }
            set { SetProperty(ref _identifier, value); }
        }

        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        /// <summary>False shows the option but does not let it be picked; true by default.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value); }
        }

        public bool Highlighted
        {
            get { return _highlighted; }
            set { SetProperty(ref _highlighted, value); }
        }

        /// <summary>Options nested under this one, or null.</summary>
        public List<Selection<T>> SubOptions
        {
            get { return _subOptions; }
            set { SetProperty(ref _subOptions, value); }
        }

        /// <summary>Whether picking this option opens a picker of its <see cref="SubOptions"/>.</summary>
        public bool ShowSuboptionSelection
        {
            get { return _showSuboptionSelection; }
            set { SetProperty(ref _showSuboptionSelection, value); }
        }
    }
}
