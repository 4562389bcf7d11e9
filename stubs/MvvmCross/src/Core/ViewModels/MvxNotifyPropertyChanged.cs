// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxNotifyPropertyChanged, the
// INotifyPropertyChanged base of view models (raises on the calling thread).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(MvxPropertyNameHelper.GetPropertyName(property));
        }

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            PropertyChanged?.Invoke(this, changedArgs);
        }

        /// <summary>
        /// Stores <paramref name="value"/> and raises the change when it differs from the stored
        /// value; returns whether it did.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
