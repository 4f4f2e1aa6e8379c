/*
 * Holds a student's address as a self-tracking entity that the data contract serializer carries
 * with its reference identity kept. Each scalar setter reports through OnPropertyChanged, which
 * marks the shared ChangeTracker Modified unless it is Added or Deleted, and then raises
 * PropertyChanged. The Student setter instead runs FixupStudent, which points the student back at
 * this address, copies the student's key into StudentID and records the previous student as an
 * original value. The tracker is created on first use and subscribed so that a move to Deleted
 * clears the Student reference. Fixup is skipped while deserializing, and tracking is switched on
 * once deserialization ends.
 */
namespace SchoolSTEDAL.STEEntities
{
    [System.Runtime.Serialization.KnownType(typeof(Student))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class StudentAddress : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StudentID
        {
            get { return _studentID; }
            set
            {
                // Assigning the current value does nothing: there is no key check, no state change
                // and no event.
                if (_studentID != value)
                {
                    // The key may change only while tracking is off or the entity is Added. For
                    // example, a tracked Unchanged address going from 5 to 6 throws here and keeps
                    // 5.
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
        public string Address1
        {
            get { return _address1; }
            set
            {
                if (_address1 != value)
                {
                    _address1 = value;
                    OnPropertyChanged("Address1");
                }
            }
        }
        private string _address1;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Address2
        {
            get { return _address2; }
            set
            {
                if (_address2 != value)
                {
                    _address2 = value;
                    OnPropertyChanged("Address2");
                }
            }
        }
        private string _address2;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string City
        {
            get { return _city; }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged("City");
                }
            }
        }
        private string _city;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }
        private string _state;
    
        #endregion
        #region Navigation Properties
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Student Student
        {
            get { return _student; }
            set
            {
                // Compared by reference, so assigning a distinct Student object with the same key
                // still runs fixup.
                if (!ReferenceEquals(_student, value))
                {
                    // The old value is kept so that FixupStudent can unlink it from this address
                    // and record it as the original.
                    var previousValue = _student;
                    _student = value;
                    FixupStudent(previousValue);
                    // Navigation changes raise the event without going through OnPropertyChanged,
                    // so they do not themselves set the state to Modified.
                    OnNavigationPropertyChanged("Student");
                }
            }
        }
        private Student _student;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted take precedence, so an edit to a new or deleted address leaves its
            // state unchanged and an insert is not turned into an update.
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
                // Created on first read, so the setters and OnPropertyChanged always find a
                // tracker, and the state handler is attached at that moment.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the new one, so only the current
                // tracker's state changes clear navigation properties.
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
            // Only a move to Deleted acts here, and it drops the Student reference so that the
            // deleted address no longer links to a student.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }

        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // Set before any members are filled in, so the Student setter's fixup does not run
            // against a half-built graph.
            IsDeserializing = true;
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on after deserialization, so the receiver's edits from this point
            // on are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            Student = null;
        }

        /// <summary>
        /// Hooked to the owning student's tracker: the address cannot outlive its student.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted marks this address Deleted as well; other state changes are
            // ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
        #region Association Fixup
        
        private void FixupStudent(Student previousValue)
        {
            // During deserialization both ends come from the stream, so no back-reference, key
            // copy or original value is written here.
            if (IsDeserializing)
            {
                return;
            }
            // The old student is unlinked only if it still points to this address, so an old
            // student that has already been given another address keeps that address.
            if (previousValue != null && ReferenceEquals(previousValue.StudentAddress, this))
            {
                previousValue.StudentAddress = null;
            }
            if (Student != null)
            {
                Student.StudentAddress = this;
                // The address shares its student's key.
                if (StudentID != Student.StudentID)
                {
                    // Example: an untracked or Added address assigned to student 7 gets StudentID
                    // 7. The same assignment on a tracked Unchanged address with another key
                    // throws in the StudentID setter.
                    StudentID = Student.StudentID;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original drops the record, and any other change
                // records previousValue instead. For example, student A to B records A, and B back
                // to A finds A and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Student")
                    && (ChangeTracker.OriginalValues["Student"] == Student))
                {
                    ChangeTracker.OriginalValues.Remove("Student");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Student", previousValue);
                }
                // The new student starts tracking too, so changes on both ends of the link are
                // recorded.
                if (Student != null && !Student.ChangeTracker.ChangeTrackingEnabled)
                {
                    Student.StartTracking();
                }
            }
        }

        #endregion
    }
}
