/*
 * Student entity that tracks its own changes: it holds scalar fields, a reference to a Standard, a
 * one-to-one StudentAddress and a many-to-many Courses collection, and reports every change
 * through INotifyPropertyChanged and its ObjectChangeTracker. Assigning a navigation property or
 * editing Courses runs a fixup method. The fixup updates the other side of the relationship,
 * copies foreign keys, records original values or collection changes, and starts tracking on the
 * related entity. During data-contract deserialization the IsDeserializing flag turns these fixups
 * off. OnDeserialized then switches tracking on, so loading the object is not recorded as an edit.
 * When the tracker moves to Deleted, the student's relationships are cleared.
 */
namespace SchoolSTEDAL.STEEntities
{
    /// <summary>
    /// The KnownType entries let the data contract serializer accept the related entity types
    /// inside a Student graph. IsReference=true keeps object identity, so cyclic links such as
    /// Student to Standard and back serialize once.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(StudentAddress))]
    [System.Runtime.Serialization.KnownType(typeof(Course))]
    [System.Runtime.Serialization.KnownType(typeof(Standard))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class Student : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StudentID
        {
            get { return _studentID; }
            set
            {
                if (_studentID != value)
                {
                    // A key change is allowed only while tracking is off or the object is Added.
                    // For example, a tracked Unchanged student whose StudentID changes from 5 to 6
                    // throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'StudentID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _studentID = value;
                    OnPropertyChanged("StudentID");
                }
            }
        }
        private int _studentID;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StudentName
        {
            get { return _studentName; }
            set
            {
                if (_studentName != value)
                {
                    _studentName = value;
                    OnPropertyChanged("StudentName");
                }
            }
        }
        private string _studentName;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StandardId
        {
            get { return _standardId; }
            set
            {
                if (_standardId != value)
                {
                    // The old foreign key is recorded before it is overwritten, so changing
                    // StandardId from 1 to 2 records 1.
                    ChangeTracker.RecordOriginalValue("StandardId", _standardId);
                    // Outside deserialization, a loaded Standard whose key no longer matches is
                    // dropped, so the reference and the foreign key never disagree.
                    if (!IsDeserializing)
                    {
                        if (Standard != null && Standard.StandardId != value)
                        {
                            // Setting Standard to null runs FixupStandard, which takes this
                            // student out of the old Standard's Students.
                            Standard = null;
                        }
                    }
                    _standardId = value;
                    OnPropertyChanged("StandardId");
                }
            }
        }
        private int _standardId;
    
        #endregion
        #region Navigation Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Standard Standard
        {
            get { return _standard; }
            set
            {
                // The check compares references, so assigning the same instance does nothing and
                // runs no fixup.
                if (!ReferenceEquals(_standard, value))
                {
                    var previousValue = _standard;
                    _standard = value;
                    // Fixup runs after the field is set because FixupStandard reads Standard as
                    // the new value and gets the old one as an argument.
                    FixupStandard(previousValue);
                    OnNavigationPropertyChanged("Standard");
                }
            }
        }
        private Standard _standard;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StudentAddress StudentAddress
        {
            get { return _studentAddress; }
            set
            {
                if (!ReferenceEquals(_studentAddress, value))
                {
                    var previousValue = _studentAddress;
                    _studentAddress = value;
                    FixupStudentAddress(previousValue);
                    OnNavigationPropertyChanged("StudentAddress");
                }
            }
        }
        private StudentAddress _studentAddress;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Course> Courses
        {
            get
            {
                // The collection is created on first read with FixupCourses attached, so courses
                // added through the getter stay in sync with the course side.
                if (_courses == null)
                {
                    _courses = new TrackableCollection<Course>();
                    _courses.CollectionChanged += FixupCourses;
                }
                return _courses;
            }
            set
            {
                if (!ReferenceEquals(_courses, value))
                {
                    // Swapping the whole collection raises no per-item events, so it is allowed
                    // only while tracking is off, such as before OnDeserialized.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so the old
                    // collection no longer triggers fixups for this student.
                    if (_courses != null)
                    {
                       _courses.CollectionChanged -= FixupCourses;
                    }
                    _courses = value;
                    if (_courses != null)
                    {
                       _courses.CollectionChanged += FixupCourses;
                    }
                    OnNavigationPropertyChanged("Courses");
                }
            }
        }
        private TrackableCollection<Course> _courses;

        #endregion
        #region ChangeTracking
        
        /// <summary>
        /// A scalar change marks the object Modified, unless it is Added or Deleted; those states
        /// are kept so it still counts as an insert or a delete.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// State is left alone here; relationship changes are recorded by the fixup methods through
        /// OriginalValues and the collection records.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The interface event stores its subscribers in the private _propertyChanged event, which
        /// both notify methods raise.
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
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access with HandleObjectStateChanging attached, so
            // any path that reads it gets delete handling.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler moves from the old tracker to the new one. If null is assigned, the
            // getter creates a fresh tracker on the next read.
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted clears the relationships; other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// The flag is true between OnDeserializing and OnDeserialized, and the StandardId setter
        /// and all three fixup methods check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after every member is loaded, so the setter calls made by the
            // serializer are not recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each assignment runs its fixup, so the student leaves its Standard's Students and its
        /// address is detached. Courses is cleared through the collection so its change event
        /// reaches FixupCourses.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Standard = null;
            StudentAddress = null;
            Courses.Clear();
        }

        #endregion
        #region Association Fixup
        
        private void FixupStandard(Standard previousValue)
        {
            // During deserialization both sides of the link come from the serialized graph, so no
            // fixup is done.
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks keep the inverse collection free of duplicates.
            if (previousValue != null && previousValue.Students.Contains(this))
            {
                previousValue.Students.Remove(this);
            }
            
            if (Standard != null)
            {
                if (!Standard.Students.Contains(this))
                {
                    Standard.Students.Add(this);
                }
                // The key is copied from the reference; for example, a Standard with StandardId 3
                // sets StandardId to 3. The StandardId setter then finds that Standard matches and
                // keeps it.
                if (StandardId != Standard.StandardId) 
                {
                    StandardId = Standard.StandardId;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new value equals the recorded original, the change has been undone and
                // the entry is removed; otherwise the previous value is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Standard")
                    && (ChangeTracker.OriginalValues["Standard"] == Standard))
                {
                    ChangeTracker.OriginalValues.Remove("Standard");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Standard", previousValue);
                }
                // The newly linked entity starts tracking so its own later edits are recorded.
                if (Standard != null && !Standard.ChangeTracker.ChangeTrackingEnabled)
                {
                    Standard.StartTracking();
                }
            }
        }
                
        private void FixupStudentAddress(StudentAddress previousValue)
        {
            // The cascade-delete handler moves from the old address to the new one before the
            // deserializing check, so it is wired even for a graph being loaded.
            if (previousValue != null)
            {
                ChangeTracker.ObjectStateChanging -= previousValue.HandleCascadeDelete;
            }
            if (StudentAddress != null)
            {
                ChangeTracker.ObjectStateChanging += this.StudentAddress.HandleCascadeDelete;
            }
            
            if (IsDeserializing)
            {
                return;
            }
            // The old address's back reference is cleared only if it still points at this student.
            if (previousValue != null && ReferenceEquals(previousValue.Student, this))
            {
                previousValue.Student = null;
            }
            
            if (StudentAddress != null)
            {
                StudentAddress.Student = this;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("StudentAddress")
                    && (ChangeTracker.OriginalValues["StudentAddress"] == StudentAddress))
                {
                    ChangeTracker.OriginalValues.Remove("StudentAddress");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("StudentAddress", previousValue);
                    // When tracking is on, an address replaced or removed here is marked deleted,
                    // unless it was Added; an Added address is just dropped.
                    if ((previousValue != null) && (previousValue.ChangeTracker.State != ObjectState.Added))
                    {
                        previousValue.MarkAsDeleted();
                    }
                }
                if (StudentAddress != null && !StudentAddress.ChangeTracker.ChangeTrackingEnabled)
                {
                    StudentAddress.StartTracking();
                }
            }
        }
        
        private void FixupCourses(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // For each added course, this student is added to course.Students if missing. When
            // tracking is on, the course starts tracking and the addition is recorded under
            // "Courses".
            if (e.NewItems != null)
            {
                foreach (Course item in e.NewItems)
                {
                    if (!item.Students.Contains(this))
                    {
                        item.Students.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Courses", item);
                    }
                }
            }

            // Removed courses mirror this: the student leaves course.Students, and the removal is
            // recorded when tracking is on.
            if (e.OldItems != null)
            {
                foreach (Course item in e.OldItems)
                {
                    if (item.Students.Contains(this))
                    {
                        item.Students.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Courses", item);
                    }
                }
            }
        }

        #endregion
    }
}
