/*
 * The same school model as the plain classes, but with overridable members. Student, Standard,
 * StudentAddress, Teacher and Course refer to each other through id properties, single references
 * and collections. The classes keep no two sides of a link in step themselves: assigning Teacher
 * on a course, for instance, leaves that teacher's Courses as it was.
 */
using System.Collections.Generic;

namespace SchoolPOCOProxyDAL.POCOProxyEntities
{
    // Every member is public and virtual and every collection an ICollection, so that what EF
    // reads comes back as change-tracking, lazy-loading proxies. A new instance creates its
    // collections on first use.

    public class Student
    {
        /// <summary>
        /// Stays null until Courses is first read or set.
        /// </summary>
        private ICollection<Course> _courses;

        public virtual int StudentID { get; set; }
        public virtual string StudentName { get; set; }
        public virtual int StandardId { get; set; }
        public virtual Standard Standard { get; set; }
        public virtual StudentAddress StudentAddress { get; set; }

        public virtual ICollection<Course> Courses
        {
            // A caller gets an empty List rather than null, so Add works on a fresh object; after
            // Courses is set to null, the next read creates a new empty list.
            get { return _courses ?? (_courses = new List<Course>()); }
            // Setting replaces the collection outright; items of the old one are not moved into
            // the new one.
            set { _courses = value; }
        }
    }

    public class Standard
    {
        /// <summary>
        /// Each collection has its own backing field, created separately on its first read.
        /// </summary>
        private ICollection<Student> _students;
        private ICollection<Teacher> _teachers;

        public virtual int StandardId { get; set; }
        public virtual string StandardName { get; set; }
        public virtual string Description { get; set; }

        public virtual ICollection<Student> Students
        {
            get { return _students ?? (_students = new List<Student>()); }
            set { _students = value; }
        }

        public virtual ICollection<Teacher> Teachers
        {
            get { return _teachers ?? (_teachers = new List<Teacher>()); }
            set { _teachers = value; }
        }
    }

    /// <summary>
    /// StudentAddress has no collection, so every member is an auto-property and nothing is created
    /// on read.
    /// </summary>
    public class StudentAddress
    {
        public virtual int StudentID { get; set; }
        public virtual string Address1 { get; set; }
        public virtual string Address2 { get; set; }
        public virtual string City { get; set; }
        public virtual string State { get; set; }
        public virtual Student Student { get; set; }
    }

    public class Teacher
    {
        private ICollection<Course> _courses;

        public virtual int TeacherId { get; set; }
        public virtual string TeacherName { get; set; }
        public virtual int StandardId { get; set; }
        public virtual Standard Standard { get; set; }

        public virtual ICollection<Course> Courses
        {
            get { return _courses ?? (_courses = new List<Course>()); }
            set { _courses = value; }
        }
    }

    public class Course
    {
        private ICollection<Student> _students;

        public virtual int CourseId { get; set; }
        public virtual string CourseName { get; set; }
        public virtual string Location { get; set; }
        public virtual int TeacherId { get; set; }
        public virtual Teacher Teacher { get; set; }

        public virtual ICollection<Student> Students
        {
            get { return _students ?? (_students = new List<Student>()); }
            set { _students = value; }
        }
    }
}
