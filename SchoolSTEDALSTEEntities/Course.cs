/*
 * A course that tracks its own changes. Each setter records changes in an ObjectChangeTracker that
 * is serialized with the object. The course also keeps its links with Teacher and Student in step
 * from its own side. Setting Teacher updates that teacher's Courses and this course's TeacherId,
 * and adding to or removing from Students updates each student's Courses. When tracking is on,
 * original values and collection changes are recorded as well. Tracking starts after
 * deserialization or through StartTracking, and while deserializing all fixup is skipped. Moving
 * to Deleted clears every link.
 */
namespace SchoolSTEDAL.STEEntities
{
    /// <summary>
    /// KnownType lets the data-contract serializer accept the Student and Teacher objects reached
    /// from a course; IsReference writes each object once, so the cycles between course, teacher
    /// and students can be serialized.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(Student))]
    [System.Runtime.Serialization.KnownType(typeof(Teacher))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class Course : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CourseId
        {
            get { return _courseId; }
            set
            {
                // An equal value returns early, so writing an unchanged value neither marks the
                // course Modified nor raises PropertyChanged.
                if (_courseId != value)
                {
                    // A key may change only before tracking starts or while the course is Added; a
                    // tracked course that is Unchanged, Modified or Deleted throws instead.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'CourseId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _courseId = value;
                    OnPropertyChanged("CourseId");
                }
            }
        }
        private int _courseId;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CourseName
        {
            get { return _courseName; }
            set
            {
                if (_courseName != value)
                {
                    _courseName = value;
                    OnPropertyChanged("CourseName");
                }
            }
        }
        private string _courseName;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location
        {
            get { return _location; }
            set
            {
                if (_location != value)
                {
                    _location = value;
                    OnPropertyChanged("Location");
                }
            }
        }
        private string _location;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TeacherId
        {
            get { return _teacherId; }
            set
            {
                if (_teacherId != value)
                {
                    // Recorded before the write so the tracker can keep the old id; it keeps only
                    // the first original, and nothing while Added or untracked.
                    ChangeTracker.RecordOriginalValue("TeacherId", _teacherId);
                    // While deserializing, the id is taken as sent and the reference is left
                    // alone.
                    if (!IsDeserializing)
                    {
                        // A teacher whose id no longer matches is dropped: with a teacher of id 5
                        // attached, setting TeacherId to 7 sets Teacher to null, while setting it
                        // to 5 keeps the teacher.
                        if (Teacher != null && Teacher.TeacherId != value)
                        {
                            // This goes through the Teacher setter, so FixupTeacher takes the
                            // course out of the old teacher's Courses and records the old
                            // reference.
                            Teacher = null;
                        }
                    }
                    _teacherId = value;
                    OnPropertyChanged("TeacherId");
                }
            }
        }
        private int _teacherId;
    
        #endregion
        #region Navigation Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Teacher Teacher
        {
            get { return _teacher; }
            set
            {
                // Only a different object counts as a change; assigning the same teacher again
                // does nothing.
                if (!ReferenceEquals(_teacher, value))
                {
                    var previousValue = _teacher;
                    // The field is written before fixup, so FixupTeacher sees the new teacher
                    // through Teacher and gets the old one as its argument.
                    _teacher = value;
                    FixupTeacher(previousValue);
                    // Navigation changes raise PropertyChanged without marking the course
                    // Modified; that happens through the TeacherId change that fixup makes.
                    OnNavigationPropertyChanged("Teacher");
                }
            }
        }
        private Teacher _teacher;
    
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
                    // Replacing the collection raises no CollectionChanged for its items, so it is
                    // allowed only before tracking starts, when nothing would be recorded anyway.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves to the new collection, so the old one no longer drives
                    // fixup of this course.
                    if (_students != null)
                    {
                        _students.CollectionChanged -= FixupStudents;
                    }
                    _students = value;
                    if (_students != null)
                    {
                        _students.CollectionChanged += FixupStudents;
                    }
                    OnNavigationPropertyChanged("Students");
                }
            }
        }
        private TrackableCollection<Student> _students;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // An Added course stays Added and a Deleted one stays Deleted; any other state becomes
            // Modified, which the tracker ignores while tracking is off.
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
        /// Explicit implementation: subscribers reach the event only through an
        /// INotifyPropertyChanged reference.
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
        /// The tracker is a data member, so its state, original values and collection changes
        /// travel with the course; ChangeTrackingEnabled is not a data member and is switched on
        /// again after deserialization.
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
            // Moving the handler to the new tracker keeps deletion clearing the links after a
            // tracker is set, as the serializer does when it rebuilds the course.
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
            // The event fires before the tracker stores the new state, so removals made while
            // clearing are recorded against the old state.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // While this is set, both fixup methods return at once and the TeacherId setter leaves
            // Teacher alone, so the serializer fills each end of a link by itself.
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Every course received through the serializer starts tracked.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Both steps go through fixup, so the teacher's and each student's Courses lose this
            // course as well.
            Teacher = null;
            Students.Clear();
        }

        #endregion
        #region Association Fixup
        
        private void FixupTeacher(Teacher previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            // The course leaves the previous teacher's Courses first, so moving it between
            // teachers leaves it in one list only.
            if (previousValue != null && previousValue.Courses.Contains(this))
            {
                previousValue.Courses.Remove(this);
            }
            
            if (Teacher != null)
            {
                if (!Teacher.Courses.Contains(this))
                {
                    Teacher.Courses.Add(this);
                }
                // The id follows the reference: assigning a teacher with id 4 sets TeacherId to 4,
                // which records the old id and may mark the course Modified; that setter finds
                // Teacher already matching and keeps it.
                if (TeacherId != Teacher.TeacherId) 
                {
                    TeacherId = Teacher.TeacherId;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original drops the record as if nothing changed: going
                // from teacher A to B and back to A stores A and then removes it. Otherwise only
                // the first previous teacher is kept.
                if (ChangeTracker.OriginalValues.ContainsKey("Teacher")
                    && (ChangeTracker.OriginalValues["Teacher"] == Teacher))
                {
                    ChangeTracker.OriginalValues.Remove("Teacher");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Teacher", previousValue);
                }
                // A newly attached teacher starts tracking too, so its own later changes are
                // recorded.
                if (Teacher != null && !Teacher.ChangeTracker.ChangeTrackingEnabled)
                {
                    Teacher.StartTracking();
                }
            }
        }
                
        /// <summary>
        /// Runs on every change to Students, including each single removal made by Clear.
        /// </summary>
        private void FixupStudents(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // A replace sets both NewItems and OldItems, so the added student is linked before the
            // removed one is unlinked.
            if (e.NewItems != null)
            {
                foreach (Student item in e.NewItems)
                {
                    // The student gets this course only if it lacks it, so a student that is
                    // already linked is left as it is.
                    if (!item.Courses.Contains(this))
                    {
                        item.Courses.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // A student removed earlier and now added back cancels that removal in the
                        // tracker instead of being recorded as added.
                        ChangeTracker.RecordAdditionToCollectionProperties("Students", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Student item in e.OldItems)
                {
                    // A removed student loses this course only if it still holds it.
                    if (item.Courses.Contains(this))
                    {
                        item.Courses.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A student added earlier in the same tracked session is simply forgotten
                        // rather than recorded as removed.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Students", item);
                    }
                }
            }
        }

        #endregion
    }
}
