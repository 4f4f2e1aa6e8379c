using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace SchoolSTEDAL.STEEntities
{
    /// <summary>
    /// An entity that carries its own change tracker across tiers.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }

    public enum ObjectState
    {
        Unchanged = 0x1,
        Added = 0x2,
        Modified = 0x4,
        Deleted = 0x8
    }

    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }

    /// <summary>
    /// Records an entity's state, the original values of what changed and the items added to and
    /// removed from its collections. Tracking itself is not sent: each side turns it on.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        [DataMember]
        private ObjectState _objectState = ObjectState.Added;
        [DataMember]
        private Dictionary<string, object> _originalValues;
        [DataMember]
        private Dictionary<string, List<object>> _objectsAddedToCollectionProperties;
        [DataMember]
        private Dictionary<string, List<object>> _objectsRemovedFromCollectionProperties;

        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        public bool ChangeTrackingEnabled { get; set; }

        /// <summary>
        /// A new entity starts Added; the state changes only while tracking is on.
        /// </summary>
        public ObjectState State
        {
            get { return _objectState; }
            set
            {
                if (ChangeTrackingEnabled)
                {
                    if (ObjectStateChanging != null)
                    {
                        ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = value });
                    }
                    _objectState = value;
                }
            }
        }

        public Dictionary<string, object> OriginalValues
        {
            get { return _originalValues ?? (_originalValues = new Dictionary<string, object>()); }
        }

        public Dictionary<string, List<object>> ObjectsAddedToCollectionProperties
        {
            get { return _objectsAddedToCollectionProperties ?? (_objectsAddedToCollectionProperties = new Dictionary<string, List<object>>()); }
        }

        public Dictionary<string, List<object>> ObjectsRemovedFromCollectionProperties
        {
            get { return _objectsRemovedFromCollectionProperties ?? (_objectsRemovedFromCollectionProperties = new Dictionary<string, List<object>>()); }
        }

        /// <summary>
        /// Keeps the first original value of a property: later changes do not overwrite it.
        /// </summary>
        public void RecordOriginalValue(string propertyName, object value)
        {
            if (ChangeTrackingEnabled && _objectState != ObjectState.Added && !OriginalValues.ContainsKey(propertyName))
            {
                OriginalValues[propertyName] = value;
            }
        }

        /// <summary>
        /// An addition cancels a recorded removal of the same item, and the other way round.
        /// </summary>
        public void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (ChangeTrackingEnabled && !Forget(ObjectsRemovedFromCollectionProperties, propertyName, value))
            {
                Remember(ObjectsAddedToCollectionProperties, propertyName, value);
            }
        }

        public void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (ChangeTrackingEnabled && !Forget(ObjectsAddedToCollectionProperties, propertyName, value))
            {
                Remember(ObjectsRemovedFromCollectionProperties, propertyName, value);
            }
        }

        private static bool Forget(Dictionary<string, List<object>> records, string propertyName, object value)
        {
            List<object> items;
            return records.TryGetValue(propertyName, out items) && items.Remove(value);
        }

        private static void Remember(Dictionary<string, List<object>> records, string propertyName, object value)
        {
            List<object> items;
            if (!records.TryGetValue(propertyName, out items))
            {
                records[propertyName] = items = new List<object>();
            }
            if (!items.Contains(value))
            {
                items.Add(value);
            }
        }
    }

    /// <summary>
    /// A collection that holds each item once and removes items one by one on Clear, so that the
    /// owner's fixup sees every removal.
    /// </summary>
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }

    public static class ObjectWithChangeTrackerExtensions
    {
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        public static T MarkAsDeleted<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Deleted;
            return trackingItem;
        }
    }
}
