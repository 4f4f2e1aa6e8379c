/*
 * A standard that tracks its own changes and holds its students and teachers. Key and text setters
 * record changes in an ObjectChangeTracker that is serialized with the object. Both collections
 * keep each member's Standard reference pointing here. Adding a student or teacher sets its
 * Standard to this standard; removing one clears its Standard only if it still points here. While
 * tracking, additions and removals are recorded per collection. Marking the standard Deleted
 * empties both collections, and fixup is skipped until deserialization finishes.
 */
namespace SchoolSTEDAL.STEEntities
{
    /// <summary>
    /// Student and Teacher are declared to the serializer because they appear in the collections;
    /// IsReference lets the cycles between a standard and its students and teachers be written once
    /// each.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(Student))]
    [System.Runtime.Serialization.KnownType(typeof(Teacher))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class Standard : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StandardId
        {
            get { return _standardId; }
            set
            {
                if (_standardId != value)
                {
                    // Once tracked, a standard's key is fixed unless it is still Added: changing
                    // StandardId from 2 to 3 on an Unchanged standard throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'StandardId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _standardId = value;
                    OnPropertyChanged("StandardId");
                }
            }
        }
        private int _standardId;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StandardName
        {
            get { return _standardName; }
            set
            {
                // Strings compare by value here, so writing an equal name does not mark the
                // standard Modified.
                if (_standardName != value)
                {
                    _standardName = value;
                    OnPropertyChanged("StandardName");
                }
            }
        }
        private string _standardName;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        private string _description;
    
        #endregion
        #region Navigation Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Student> Students
        {
            get
            {
                // Created on first read with its handler attached, so every change made through
                // the getter reaches FixupStudents.
                if (_students == null)
                {
                    _students = new TrackableCollection<Student>();
                    _students.CollectionChanged += FixupStudents;
                }
                return _students;
            }
            set
            {
                if (!ReferenceEquals(_students, value))
                {
                    // A replaced collection raises no CollectionChanged for its items, so
                    // replacing it is refused once tracking is on.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_students != null)
                    {
                        _students.CollectionChanged -= FixupStudents;
                    }
                    _students = value;
                    // Null may be set; the next read of Students then creates a fresh empty
                    // collection.
                    if (_students != null)
                    {
                        _students.CollectionChanged += FixupStudents;
                    }
                    OnNavigationPropertyChanged("Students");
                }
            }
        }
        private TrackableCollection<Student> _students;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Teacher> Teachers
        {
            get
            {
                // Teachers follows the same pattern, with FixupTeachers as its handler.
                if (_teachers == null)
                {
                    _teachers = new TrackableCollection<Teacher>();
                    _teachers.CollectionChanged += FixupTeachers;
                }
                return _teachers;
            }
            set
            {
                if (!ReferenceEquals(_teachers, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_teachers != null)
                    {
                        _teachers.CollectionChanged -= FixupTeachers;
                    }
                    _teachers = value;
                    if (_teachers != null)
                    {
                        _teachers.CollectionChanged += FixupTeachers;
                    }
                    OnNavigationPropertyChanged("Teachers");
                }
            }
        }
        private TrackableCollection<Teacher> _teachers;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted states are kept; any other state becomes Modified, which the
            // tracker ignores while tracking is off.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: the event is reachable only through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// The tracker travels with the standard; tracking itself does not and is switched on again
        /// after deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                // Reattaching the handler keeps deletion clearing the collections after a tracker
                // is set, as the serializer does.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Runs before the new state is stored, so each removal is recorded against the old
            // state.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // While set, both fixup methods return at once, leaving the serializer to fill each
            // end of a link.
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Every standard received through the serializer starts tracked.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Each Clear removes items one by one, so every student and teacher loses its Standard
            // if it still points here and, while tracking, is recorded as removed.
            Students.Clear();
            Teachers.Clear();
        }

        #endregion
        #region Association Fixup
        
        /// <summary>
        /// Runs on every change to Students, including each single removal made by Clear.
        /// </summary>
        private void FixupStudents(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                // An added student takes this standard as its reference, which also sets its
                // StandardId.
                foreach (Student item in e.NewItems)
                {
                    item.Standard = this;
                    // An untracked student added to a tracked standard starts tracking before its
                    // addition is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Adding back a student removed earlier cancels that removal instead of
                        // recording an addition.
                        ChangeTracker.RecordAdditionToCollectionProperties("Students", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Student item in e.OldItems)
                {
                    // A student that has already moved to another standard keeps it; clearing it
                    // here would undo that move.
                    if (ReferenceEquals(item.Standard, this))
                    {
                        item.Standard = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A student added earlier in the same tracked session is forgotten rather
                        // than recorded as removed.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Students", item);
                    }
                }
            }
        }

        /// <summary>
        /// Works as FixupStudents does, for the Teachers collection.
        /// </summary>
        private void FixupTeachers(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // NewItems is handled before OldItems, so in a replace the new teacher is linked
            // before the old one is unlinked.
            if (e.NewItems != null)
            {
                foreach (Teacher item in e.NewItems)
                {
                    item.Standard = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Teachers", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Teacher item in e.OldItems)
                {
                    // Only a teacher still pointing here loses its Standard, so one that has moved
                    // on keeps its new standard.
                    if (ReferenceEquals(item.Standard, this))
                    {
                        item.Standard = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A removal cancels an addition recorded for the same teacher; otherwise
                        // it is remembered once per teacher.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Teachers", item);
                    }
                }
            }
        }

        #endregion
    }
}
