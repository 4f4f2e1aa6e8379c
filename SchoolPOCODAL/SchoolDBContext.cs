/*
 * Opens the context on the SchoolDBEntities connection string and exposes one ObjectSet for each
 * plain entity class. Each set is created on first access and reused for the life of the context.
 */
using System.Data.Objects;
using SchoolPOCODAL.POCOEntities;

namespace SchoolPOCODAL
{
    /// <summary>
    /// The school model over plain classes: EF takes snapshots of them, with no proxies.
    /// </summary>
    public class SchoolDBContext : ObjectContext
    {
        private ObjectSet<Student> _students;
        private ObjectSet<Standard> _standards;
        private ObjectSet<Teacher> _teachers;
        private ObjectSet<Course> _courses;
        private ObjectSet<StudentAddress> _studentAddresses;

        /// <summary>
        /// The first argument names a connection string in configuration; the second is the default
        /// container, which is why the set names below carry no container prefix.
        /// </summary>
        public SchoolDBContext() : base("name=SchoolDBEntities", "SchoolDBEntities")
        {
            // With classes that EF does not extend, navigation properties are not loaded on access
            // by this setting; related data must be loaded or included explicitly.
            ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectSet<Student> Students
        {
            // The ?? builds the set once per context; the name passed must match an entity set in
            // the default container.
            get { return _students ?? (_students = CreateObjectSet<Student>("Students")); }
        }

        public ObjectSet<Standard> Standards
        {
            get { return _standards ?? (_standards = CreateObjectSet<Standard>("Standards")); }
        }

        public ObjectSet<Teacher> Teachers
        {
            get { return _teachers ?? (_teachers = CreateObjectSet<Teacher>("Teachers")); }
        }

        public ObjectSet<Course> Courses
        {
            get { return _courses ?? (_courses = CreateObjectSet<Course>("Courses")); }
        }

        public ObjectSet<StudentAddress> StudentAddresses
        {
            get { return _studentAddresses ?? (_studentAddresses = CreateObjectSet<StudentAddress>("StudentAddresses")); }
        }
    }
}
