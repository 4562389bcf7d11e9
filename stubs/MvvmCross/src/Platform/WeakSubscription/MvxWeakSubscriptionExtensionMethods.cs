// Stand-in for MvvmCross 5 (MvvmCross.Platform.WeakSubscription): the WeakSubscribe extensions.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using MvvmCross.Platform.Core;

namespace MvvmCross.Platform.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensionMethods
    {
        /// <summary>Passes on every property change.</summary>
        public static MvxNotifyPropertyChangedEventSubscription WeakSubscribe(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> eventHandler)
        {
            return new MvxNotifyPropertyChangedEventSubscription(source, null, eventHandler);
        }

        public static MvxNotifyPropertyChangedEventSubscription WeakSubscribe(this INotifyPropertyChanged source, string propertyName, EventHandler<PropertyChangedEventArgs> eventHandler)
        {
            return new MvxNotifyPropertyChangedEventSubscription(source, propertyName, eventHandler);
        }

        public static MvxNotifyPropertyChangedEventSubscription WeakSubscribe<TProperty>(this INotifyPropertyChanged source, Expression<Func<TProperty>> property, EventHandler<PropertyChangedEventArgs> eventHandler)
        {
            return new MvxNotifyPropertyChangedEventSubscription(source, MvxPropertyNameHelper.GetPropertyName(property), eventHandler);
        }
    }
}
