/*
 * Holds a teacher as a self-tracking entity linked to one Standard and many Courses, serialized
 * with reference identity kept. Scalar setters report through OnPropertyChanged, which marks the
 * shared ChangeTracker Modified unless it is Added or Deleted. Setting Standard runs
 * FixupStandard, which moves this teacher between the standards' Teachers collections, copies the
 * key into StandardId and records the old standard as an original value. Additions to and removals
 * from Courses reach FixupCourses through CollectionChanged; it sets each course's Teacher and
 * records the change. Both fixups are skipped while deserializing, and a move to Deleted clears
 * the Standard and the Courses.
 */
namespace SchoolSTEDAL.STEEntities
{
    [System.Runtime.Serialization.KnownType(typeof(Course))]
    [System.Runtime.Serialization.KnownType(typeof(Standard))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class Teacher : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TeacherId
        {
            get { return _teacherId; }
            set
            {
                if (_teacherId != value)
                {
                    // Keys follow the same rule as in the other entities: they change only when
                    // untracked or Added, and otherwise the setter throws before anything is
                    // assigned.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'TeacherId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _teacherId = value;
                    OnPropertyChanged("TeacherId");
                }
            }
        }
        private int _teacherId;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TeacherName
        {
            get { return _teacherName; }
            set
            {
                if (_teacherName != value)
                {
                    _teacherName = value;
                    OnPropertyChanged("TeacherName");
                }
            }
        }
        private string _teacherName;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StandardId
        {
            get { return _standardId; }
            set
            {
                if (_standardId != value)
                {
                    // The old foreign key is recorded before it is overwritten.
                    ChangeTracker.RecordOriginalValue("StandardId", _standardId);
                    if (!IsDeserializing)
                    {
                        // A Standard whose key no longer matches is dropped, so StandardId and
                        // Standard do not disagree. For example, with Standard 3 set, StandardId =
                        // 4 leaves Standard null, while StandardId = 3 keeps it.
                        if (Standard != null && Standard.StandardId != value)
                        {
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
                // Compared by reference, so assigning the same instance again runs no fixup.
                if (!ReferenceEquals(_standard, value))
                {
                    var previousValue = _standard;
                    _standard = value;
                    FixupStandard(previousValue);
                    OnNavigationPropertyChanged("Standard");
                }
            }
        }
        private Standard _standard;
    
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Course> Courses
        {
            get
            {
                if (_courses == null)
                {
                    // Created on first read and subscribed at once, so every later Add or Remove
                    // goes through FixupCourses.
                    _courses = new TrackableCollection<Course>();
                    _courses.CollectionChanged += FixupCourses;
                }
                return _courses;
            }
            set
            {
                if (!ReferenceEquals(_courses, value))
                {
                    // Swapping the whole collection raises no CollectionChanged, so FixupCourses
                    // would not see or record its items. It is therefore refused while tracking,
                    // and before tracking the handler moves to the new collection.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_courses != null)
                    {
                       _courses.CollectionChanged -= FixupCourses;
                    }
                    _courses = value;
                    if (_courses != null)
                    {
                       _courses.CollectionChanged += FixupCourses;
                    }
                    // As with Standard, this raises PropertyChanged without marking the teacher
                    // Modified.
                    OnNavigationPropertyChanged("Courses");
                }
            }
        }
        private TrackableCollection<Course> _courses;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // An edit to an Added or Deleted teacher keeps that state, so an insert or delete is
            // not turned into an update.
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
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Only a move to Deleted clears the links.
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // Set first so that FixupStandard and FixupCourses return early while members are
            // filled in.
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // After deserialization, edits on the receiving side are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Setting Standard to null goes through FixupStandard, which removes this teacher from
            // that standard's Teachers.
            Standard = null;
            Courses.Clear();
        }

        #endregion
        #region Association Fixup
        
        private void FixupStandard(Standard previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks keep each standard's Teachers from gaining this teacher twice or
            // removing it when it is absent.
            if (previousValue != null && previousValue.Teachers.Contains(this))
            {
                previousValue.Teachers.Remove(this);
            }
            
            if (Standard != null)
            {
                if (!Standard.Teachers.Contains(this))
                {
                    Standard.Teachers.Add(this);
                }
                if (StandardId != Standard.StandardId) 
                {
                    // Standard is already assigned here, so the StandardId setter finds the keys
                    // equal and does not clear it again.
                    StandardId = Standard.StandardId;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original standard drops the record, and any other
                // change records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Standard")
                    && (ChangeTracker.OriginalValues["Standard"] == Standard))
                {
                    ChangeTracker.OriginalValues.Remove("Standard");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Standard", previousValue);
                }
                // The new standard starts tracking, so changes on its side of the link are
                // recorded.
                if (Standard != null && !Standard.ChangeTracker.ChangeTrackingEnabled)
                {
                    Standard.StartTracking();
                }
            }
        }
                
        private void FixupCourses(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, the stream supplies each course's Teacher, so nothing is set or
            // recorded.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (Course item in e.NewItems)
                {
                    // Each added course points back to this teacher even when tracking is off, so
                    // the graph stays linked both ways.
                    item.Teacher = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A course joining a tracked teacher starts its own tracking before the
                        // addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Courses", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Course item in e.OldItems)
                {
                    // A removed course is unlinked only if it still points here, so a course
                    // already moved to another teacher keeps that teacher.
                    if (ReferenceEquals(item.Teacher, this))
                    {
                        item.Teacher = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded only while tracking, like additions.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Courses", item);
                    }
                }
            }
        }

        #endregion
    }
}
