using System;
using System.ComponentModel;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[assembly: EdmSchemaAttribute()]
[assembly: EdmRelationshipAttribute("SchoolDBModel", "FK_Course_Teacher", "Teacher", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(SchoolDAL.Teacher), "Course", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SchoolDAL.Course), true)]
[assembly: EdmRelationshipAttribute("SchoolDBModel", "FK_Student_Standard", "Standard", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(SchoolDAL.Standard), "Student", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SchoolDAL.Student), true)]
[assembly: EdmRelationshipAttribute("SchoolDBModel", "FK_StudentAddress_Student", "Student", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(SchoolDAL.Student), "StudentAddress", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(SchoolDAL.StudentAddress), true)]
[assembly: EdmRelationshipAttribute("SchoolDBModel", "FK_Teacher_Standard", "Standard", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(SchoolDAL.Standard), "Teacher", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SchoolDAL.Teacher), true)]
[assembly: EdmRelationshipAttribute("SchoolDBModel", "StudentCourse", "Course", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SchoolDAL.Course), "Student", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(SchoolDAL.Student))]

namespace SchoolDAL
{
    #region Contexts
    
    public class SchoolDBEntities : ObjectContext
    {
        #region Private Fields
    
        private ObjectSet<Course> _Courses;
        private ObjectSet<Standard> _Standards;
        private ObjectSet<Student> _Students;
        private ObjectSet<StudentAddress> _StudentAddresses;
        private ObjectSet<Teacher> _Teachers;

        #endregion
    
        #region Constructors
    
        /// <summary>
        /// Initializes a new SchoolDBEntities object using the connection string found in the 'SchoolDBEntities' section of the application configuration file.
        /// </summary>
        public SchoolDBEntities() : base("name=SchoolDBEntities", "SchoolDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new SchoolDBEntities object.
        /// </summary>
        public SchoolDBEntities(string connectionString) : base(connectionString, "SchoolDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new SchoolDBEntities object.
        /// </summary>
        public SchoolDBEntities(EntityConnection connection) : base(connection, "SchoolDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
    
        #region ObjectSet Properties
    
        public ObjectSet<Course> Courses
        {
            get
            {
                if ((_Courses == null))
                {
                    _Courses = base.CreateObjectSet<Course>("Courses");
                }
                return _Courses;
            }
        }
        
        public ObjectSet<Standard> Standards
        {
            get
            {
                if ((_Standards == null))
                {
                    _Standards = base.CreateObjectSet<Standard>("Standards");
                }
                return _Standards;
            }
        }
        
        public ObjectSet<Student> Students
        {
            get
            {
                if ((_Students == null))
                {
                    _Students = base.CreateObjectSet<Student>("Students");
                }
                return _Students;
            }
        }
        
        public ObjectSet<StudentAddress> StudentAddresses
        {
            get
            {
                if ((_StudentAddresses == null))
                {
                    _StudentAddresses = base.CreateObjectSet<StudentAddress>("StudentAddresses");
                }
                return _StudentAddresses;
            }
        }
        
        public ObjectSet<Teacher> Teachers
        {
            get
            {
                if ((_Teachers == null))
                {
                    _Teachers = base.CreateObjectSet<Teacher>("Teachers");
                }
                return _Teachers;
            }
        }

        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Courses EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCourses(Course course)
        {
            base.AddObject("Courses", course);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Standards EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToStandards(Standard standard)
        {
            base.AddObject("Standards", standard);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Students EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToStudents(Student student)
        {
            base.AddObject("Students", student);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the StudentAddresses EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToStudentAddresses(StudentAddress studentAddress)
        {
            base.AddObject("StudentAddresses", studentAddress);
        }
        
        /// <summary>
        /// Deprecated Method for adding a new object to the Teachers EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToTeachers(Teacher teacher)
        {
            base.AddObject("Teachers", teacher);
        }

        #endregion

    }

    #endregion

    #region Entities
    
    [EdmEntityTypeAttribute(NamespaceName="SchoolDBModel", Name="Course")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Course : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Course object.
        /// </summary>
        /// <param name="courseId">Initial value of the CourseId property.</param>
        /// <param name="teacherId">Initial value of the TeacherId property.</param>
        public static Course CreateCourse(global::System.Int32 courseId, global::System.Int32 teacherId)
        {
            Course course = new Course();
            course.CourseId = courseId;
            course.TeacherId = teacherId;
            return course;
        }
        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 CourseId
        {
            get
            {
                return _CourseId;
            }
            set
            {
                if (_CourseId != value)
                {
                    ReportPropertyChanging("CourseId");
                    _CourseId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("CourseId");
                }
            }
        }
        private global::System.Int32 _CourseId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String CourseName
        {
            get
            {
                return _CourseName;
            }
            set
            {
                ReportPropertyChanging("CourseName");
                _CourseName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CourseName");
            }
        }
        private global::System.String _CourseName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Location
        {
            get
            {
                return _Location;
            }
            set
            {
                ReportPropertyChanging("Location");
                _Location = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Location");
            }
        }
        private global::System.String _Location;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 TeacherId
        {
            get
            {
                return _TeacherId;
            }
            set
            {
                ReportPropertyChanging("TeacherId");
                _TeacherId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TeacherId");
            }
        }
        private global::System.Int32 _TeacherId;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Course_Teacher", "Teacher")]
        public Teacher Teacher
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Teacher>("SchoolDBModel.FK_Course_Teacher", "Teacher").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Teacher>("SchoolDBModel.FK_Course_Teacher", "Teacher").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Teacher> TeacherReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Teacher>("SchoolDBModel.FK_Course_Teacher", "Teacher");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Teacher>("SchoolDBModel.FK_Course_Teacher", "Teacher", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "StudentCourse", "Student")]
        public EntityCollection<Student> Students
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Student>("SchoolDBModel.StudentCourse", "Student");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Student>("SchoolDBModel.StudentCourse", "Student", value);
                }
            }
        }

        #endregion

    }
    
    [EdmEntityTypeAttribute(NamespaceName="SchoolDBModel", Name="Standard")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Standard : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Standard object.
        /// </summary>
        /// <param name="standardId">Initial value of the StandardId property.</param>
        public static Standard CreateStandard(global::System.Int32 standardId)
        {
            Standard standard = new Standard();
            standard.StandardId = standardId;
            return standard;
        }
        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 StandardId
        {
            get
            {
                return _StandardId;
            }
            set
            {
                if (_StandardId != value)
                {
                    ReportPropertyChanging("StandardId");
                    _StandardId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("StandardId");
                }
            }
        }
        private global::System.Int32 _StandardId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String StandardName
        {
            get
            {
                return _StandardName;
            }
            set
            {
                ReportPropertyChanging("StandardName");
                _StandardName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("StandardName");
            }
        }
        private global::System.String _StandardName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private global::System.String _Description;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Student_Standard", "Student")]
        public EntityCollection<Student> Students
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Student>("SchoolDBModel.FK_Student_Standard", "Student");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Student>("SchoolDBModel.FK_Student_Standard", "Student", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Teacher_Standard", "Teacher")]
        public EntityCollection<Teacher> Teachers
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Teacher>("SchoolDBModel.FK_Teacher_Standard", "Teacher");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Teacher>("SchoolDBModel.FK_Teacher_Standard", "Teacher", value);
                }
            }
        }

        #endregion

    }
    
    [EdmEntityTypeAttribute(NamespaceName="SchoolDBModel", Name="Student")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Student : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Student object.
        /// </summary>
        /// <param name="studentID">Initial value of the StudentID property.</param>
        /// <param name="standardId">Initial value of the StandardId property.</param>
        public static Student CreateStudent(global::System.Int32 studentID, global::System.Int32 standardId)
        {
            Student student = new Student();
            student.StudentID = studentID;
            student.StandardId = standardId;
            return student;
        }
        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 StudentID
        {
            get
            {
                return _StudentID;
            }
            set
            {
                if (_StudentID != value)
                {
                    ReportPropertyChanging("StudentID");
                    _StudentID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("StudentID");
                }
            }
        }
        private global::System.Int32 _StudentID;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String StudentName
        {
            get
            {
                return _StudentName;
            }
            set
            {
                ReportPropertyChanging("StudentName");
                _StudentName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("StudentName");
            }
        }
        private global::System.String _StudentName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 StandardId
        {
            get
            {
                return _StandardId;
            }
            set
            {
                ReportPropertyChanging("StandardId");
                _StandardId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("StandardId");
            }
        }
        private global::System.Int32 _StandardId;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Student_Standard", "Standard")]
        public Standard Standard
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Student_Standard", "Standard").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Student_Standard", "Standard").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Standard> StandardReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Student_Standard", "Standard");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Standard>("SchoolDBModel.FK_Student_Standard", "Standard", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_StudentAddress_Student", "StudentAddress")]
        public StudentAddress StudentAddress
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StudentAddress>("SchoolDBModel.FK_StudentAddress_Student", "StudentAddress").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StudentAddress>("SchoolDBModel.FK_StudentAddress_Student", "StudentAddress").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<StudentAddress> StudentAddressReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<StudentAddress>("SchoolDBModel.FK_StudentAddress_Student", "StudentAddress");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<StudentAddress>("SchoolDBModel.FK_StudentAddress_Student", "StudentAddress", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "StudentCourse", "Course")]
        public EntityCollection<Course> Courses
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Course>("SchoolDBModel.StudentCourse", "Course");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Course>("SchoolDBModel.StudentCourse", "Course", value);
                }
            }
        }

        #endregion

    }
    
    [EdmEntityTypeAttribute(NamespaceName="SchoolDBModel", Name="StudentAddress")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class StudentAddress : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new StudentAddress object.
        /// </summary>
        /// <param name="studentID">Initial value of the StudentID property.</param>
        /// <param name="address1">Initial value of the Address1 property.</param>
        /// <param name="city">Initial value of the City property.</param>
        /// <param name="state">Initial value of the State property.</param>
        public static StudentAddress CreateStudentAddress(global::System.Int32 studentID, global::System.String address1, global::System.String city, global::System.String state)
        {
            StudentAddress studentAddress = new StudentAddress();
            studentAddress.StudentID = studentID;
            studentAddress.Address1 = address1;
            studentAddress.City = city;
            studentAddress.State = state;
            return studentAddress;
        }
        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 StudentID
        {
            get
            {
                return _StudentID;
            }
            set
            {
                if (_StudentID != value)
                {
                    ReportPropertyChanging("StudentID");
                    _StudentID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("StudentID");
                }
            }
        }
        private global::System.Int32 _StudentID;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Address1
        {
            get
            {
                return _Address1;
            }
            set
            {
                ReportPropertyChanging("Address1");
                _Address1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Address1");
            }
        }
        private global::System.String _Address1;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Address2
        {
            get
            {
                return _Address2;
            }
            set
            {
                ReportPropertyChanging("Address2");
                _Address2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Address2");
            }
        }
        private global::System.String _Address2;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String City
        {
            get
            {
                return _City;
            }
            set
            {
                ReportPropertyChanging("City");
                _City = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("City");
            }
        }
        private global::System.String _City;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String State
        {
            get
            {
                return _State;
            }
            set
            {
                ReportPropertyChanging("State");
                _State = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("State");
            }
        }
        private global::System.String _State;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_StudentAddress_Student", "Student")]
        public Student Student
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Student>("SchoolDBModel.FK_StudentAddress_Student", "Student").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Student>("SchoolDBModel.FK_StudentAddress_Student", "Student").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Student> StudentReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Student>("SchoolDBModel.FK_StudentAddress_Student", "Student");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Student>("SchoolDBModel.FK_StudentAddress_Student", "Student", value);
                }
            }
        }

        #endregion

    }
    
    [EdmEntityTypeAttribute(NamespaceName="SchoolDBModel", Name="Teacher")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Teacher : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Teacher object.
        /// </summary>
        /// <param name="teacherId">Initial value of the TeacherId property.</param>
        /// <param name="standardId">Initial value of the StandardId property.</param>
        public static Teacher CreateTeacher(global::System.Int32 teacherId, global::System.Int32 standardId)
        {
            Teacher teacher = new Teacher();
            teacher.TeacherId = teacherId;
            teacher.StandardId = standardId;
            return teacher;
        }
        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 TeacherId
        {
            get
            {
                return _TeacherId;
            }
            set
            {
                if (_TeacherId != value)
                {
                    ReportPropertyChanging("TeacherId");
                    _TeacherId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("TeacherId");
                }
            }
        }
        private global::System.Int32 _TeacherId;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String TeacherName
        {
            get
            {
                return _TeacherName;
            }
            set
            {
                ReportPropertyChanging("TeacherName");
                _TeacherName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("TeacherName");
            }
        }
        private global::System.String _TeacherName;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 StandardId
        {
            get
            {
                return _StandardId;
            }
            set
            {
                ReportPropertyChanging("StandardId");
                _StandardId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("StandardId");
            }
        }
        private global::System.Int32 _StandardId;

        #endregion

        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Course_Teacher", "Course")]
        public EntityCollection<Course> Courses
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Course>("SchoolDBModel.FK_Course_Teacher", "Course");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Course>("SchoolDBModel.FK_Course_Teacher", "Course", value);
                }
            }
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("SchoolDBModel", "FK_Teacher_Standard", "Standard")]
        public Standard Standard
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Teacher_Standard", "Standard").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Teacher_Standard", "Standard").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Standard> StandardReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Standard>("SchoolDBModel.FK_Teacher_Standard", "Standard");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Standard>("SchoolDBModel.FK_Teacher_Standard", "Standard", value);
                }
            }
        }

        #endregion

    }

    #endregion

    
}
