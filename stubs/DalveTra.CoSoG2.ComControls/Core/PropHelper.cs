// Stand-in for the framework's property helper: a value store whose Set raises its owner's own
// PropertyChanged event with the property's name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DalveTra.Core.PropHelper
{
    public class NotifyProperty
    {
        private readonly object owner;
        private readonly Dictionary<string, object> values = new();

        public NotifyProperty(object owner)
        {
            this.owner = owner;
        }

        public T Get<T>(T defaultValue, [CallerMemberName] string propertyName = null)
        {
            lock (values)
                return values.TryGetValue(propertyName, out object value) && value is T typed ? typed : defaultValue;
        }

        public void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            lock (values)
            {
                if (values.TryGetValue(propertyName, out object old) && Equals(old, value))
                    return;
                values[propertyName] = value;
            }
            RaiseOwnersPropertyChanged(propertyName);
        }

        // The owners declare PropertyChanged as a field-like event, so its delegate is read from the
        // backing field of the most derived class that declares one.
        private void RaiseOwnersPropertyChanged(string propertyName)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField("PropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field?.GetValue(owner) is PropertyChangedEventHandler handler)
                {
                    handler(owner, new PropertyChangedEventArgs(propertyName));
                    return;
                }
            }
        }
    }

    public class PropObservableEventArgs<T> : EventArgs
    {
        public PropObservableEventArgs(T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }

    /// <summary>A value that reports each change through PropObservableChanged.</summary>
    public class PropObservable<T>
    {
        private T value;

        public event EventHandler<PropObservableEventArgs<T>> PropObservableChanged;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                PropObservableChanged?.Invoke(this, new PropObservableEventArgs<T>(value));
            }
        }
    }
}
