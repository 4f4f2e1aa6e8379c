/*
 * Plain classes for the school model. A student has a standard, an address and courses; a teacher
 * belongs to a standard and gives courses; a course has one teacher and many students. Each link
 * is held by an id property, a reference or a collection. No setter updates the other side of a
 * link or keeps an id such as StandardId equal to its reference.
 */
using System.Collections.Generic;

namespace SchoolPOCODAL.POCOEntities
{
    public class Student
    {
        public int StudentID { get; set; }
        public string StudentName { get; set; }
        public int StandardId { get; set; }
        public Standard Standard { get; set; }
        public StudentAddress StudentAddress { get; set; }
        /// <summary>
        /// Collections are never created here, so on a new instance Courses and the other
        /// collections are null until assigned.
        /// </summary>
        public ICollection<Course> Courses { get; set; }
    }

    public class Standard
    {
        public int StandardId { get; set; }
        public string StandardName { get; set; }
        public string Description { get; set; }
        public ICollection<Student> Students { get; set; }
        public ICollection<Teacher> Teachers { get; set; }
    }

    public class StudentAddress
    {
        /// <summary>
        /// StudentAddress carries no id besides StudentID, which sits beside the Student reference;
        /// nothing here keeps them equal.
        /// </summary>
        public int StudentID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public Student Student { get; set; }
    }

    public class Teacher
    {
        public int TeacherId { get; set; }
        public string TeacherName { get; set; }
        public int StandardId { get; set; }
        public Standard Standard { get; set; }
        public ICollection<Course> Courses { get; set; }
    }

    public class Course
    {
        public int CourseId { get; set; }
        public string CourseName { get; set; }
        public string Location { get; set; }
        public int TeacherId { get; set; }
        public Teacher Teacher { get; set; }
        public ICollection<Student> Students { get; set; }
    }
}
