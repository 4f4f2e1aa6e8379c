/*
 * Runs a set of create, update and delete demonstrations against the school database through the
 * SchoolDBEntities context, each static method opening and disposing its own context. The Add
 * methods build new entity graphs with CreateObject, link them through navigation properties, add
 * the root object and save everything with one SaveChanges call. The Update and Delete methods
 * find rows again by the exact names that earlier methods wrote, so they depend on call order:
 * Add, then Update, then Delete for each kind of relationship. Each method writes a success line
 * to the console after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchoolDAL;
namespace StudentEFConsoleApp
{
    /// <summary>
    /// Demo methods share no state; the only thing passed from one call to the next is the data
    /// saved in the database, found again by name.
    /// </summary>
    public class EntityObjectDemo
    {
        /// <summary>
        /// This method will add single entity to database.
        /// </summary>
        public static void AddDemo()
        {
            // A new context per method means no tracked entity survives between methods, which is
            // why later methods re-query by name.
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                // CreateObject builds the entity instance through the context rather than with
                // new.
                Student student = context.CreateObject<Student>();
                Standard standard = context.CreateObject<Standard>();
                standard.StandardName = "EntityObjectDemo Standard1";
                student.StudentName = "EntityObjectDemo Student1";
                student.Standard = standard;
                // Adding the student also adds the standard reached through its Standard property,
                // so SaveChanges inserts both rows.
                context.Students.AddObject(student);
                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo AddDemo successfull");
            }
        }

        /// <summary>
        /// The student is the root of a graph holding one standard and one address, and all three
        /// are saved together.
        /// </summary>
        public static void AddOneToOneDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.CreateObject<Student>();
                student.StudentName = "EntityObjectDemo Student2";

                Standard standard = context.CreateObject<Standard>();
                standard.StandardName = "EntityObjectDemo Standard2";
                student.Standard = standard;

                StudentAddress address = context.CreateObject<StudentAddress>();
                address.Address1 = "Address1";
                address.Address2 = "Address2";
                address.City = "City1";
                address.State = "State1";
                // The address is linked only through the student's navigation property; it is
                // never added to a set directly.
                student.StudentAddress = address;

                context.Students.AddObject(student);
                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo AddOneToOneDemo Successfull");
            }
        }
        /// <summary>
        /// Here the standard is the root, and its three teachers are reached through the Teachers
        /// collection.
        /// </summary>
        public static void AddOneToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Standard standard = context.CreateObject<Standard>();
                standard.StandardName = "EntityObjectDemo standard3";
                standard.Description = "Demo std";

                Teacher teacher1 = context.CreateObject<Teacher>();
                teacher1.TeacherName = "EntityObjectDemo Teacher1";
                Teacher teacher2 = context.CreateObject<Teacher>();
                teacher2.TeacherName = "EntityObjectDemo Teacher2";
                Teacher teacher3 = context.CreateObject<Teacher>();
                teacher3.TeacherName = "EntityObjectDemo Teacher3";

                standard.Teachers.Add(teacher1);
                standard.Teachers.Add(teacher2);
                standard.Teachers.Add(teacher3);

                // Adding the standard brings in the three teachers already placed in its Teachers
                // collection.
                context.Standards.AddObject(standard);
                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo AddOneToManyDemo Successfull");
            }
        }
        /// <summary>
        /// One student is linked to three courses, and all three share one teacher who belongs to
        /// the same new standard as the student.
        /// </summary>
        public static void AddManyToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.CreateObject<Student>();
                Standard standard = context.CreateObject<Standard>();
                standard.StandardName = "EntityObjectDemo Standard3";
                student.StudentName = "EntityObjectDemo Student3";
                student.Standard = standard;

                Course course1 = context.CreateObject<Course>();
                course1.CourseName = "EntityObjectDemo Course1";
                course1.Location = "City1";

                Course course2 = context.CreateObject<Course>();
                course2.CourseName = "EntityObjectDemo Course2";
                course2.Location = "City2";

                Course course3 = context.CreateObject<Course>();
                course3.CourseName = "EntityObjectDemo Course3";
                course3.Location = "City1";

                Teacher teacher1 = context.CreateObject<Teacher>();
                teacher1.TeacherName = "EntityObjectDemo teacher1";
                teacher1.Standard = standard;
                course1.Teacher = teacher1;
                course2.Teacher = teacher1;
                course3.Teacher = teacher1;

                // Adding to Courses records student-course links, which are saved along with the
                // new rows.
                student.Courses.Add(course1);
                student.Courses.Add(course2);
                student.Courses.Add(course3);

                context.Students.AddObject(student);
                context.SaveChanges();
            }
            // Printed after the context is disposed, so it runs only if SaveChanges did not throw.
            Console.WriteLine("EntityObjectDemo AddManyToManyDemo Successfull");
        }
        /// <summary>
        /// Expects AddDemo to have run first, so that a student named "EntityObjectDemo Student1"
        /// exists.
        /// </summary>
        public static void UpdateDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.Students.Where(s => s.StudentName == "EntityObjectDemo Student1").FirstOrDefault();
                // The student is tracked by the context, so changing the property is enough for
                // SaveChanges to write an update.
                student.StudentName = "Updated EntityObjectDemo Student1";
                context.SaveChanges();
            }
            Console.WriteLine("EntityObjectDemo UpdateDemo successfull");
        }
        /// <summary>
        /// Expects AddOneToOneDemo's student; this renames it and rewrites every field of its
        /// address.
        /// </summary>
        public static void UpdateOneToOneDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.Students.Where(s => s.StudentName == "EntityObjectDemo Student2").FirstOrDefault();
                student.StudentName = "Updated EntityObjectDemo Student2";

                // The address is reached through the tracked student, and changes to its
                // properties are saved by the same SaveChanges call.
                StudentAddress address = student.StudentAddress;
                address.Address1 = "Updated EntityObjectDemo Address2";
                address.Address2 = "Updated EntityObjectDemo Address2";
                address.City = "Updated EntityObjectDemo City2";
                address.State = "Updated EntityObjectDemo State2";
                student.StudentAddress = address;

                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo UpdateOneToOneDemo Successfull");
            }
        }
        /// <summary>
        /// Works on the standard saved by AddOneToManyDemo under the lower-case name
        /// "EntityObjectDemo standard3".
        /// </summary>
        public static void UpdateOneToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                // Include loads the Teachers collection in the same query as the standard.
                Standard standard = context.Standards.Include("Teachers").
                                          Where(s => s.StandardName == "EntityObjectDemo standard3").FirstOrDefault();
                standard.StandardName = "Updated EntityObjectDemo standard3";
                standard.Description = "Updated";

                Teacher teacher = context.CreateObject<Teacher>();
                teacher.TeacherName = "EntityObjectDemo new Teacher";
                // A teacher added to a tracked standard's collection is inserted on save and
                // linked to that standard.
                standard.Teachers.Add(teacher);

                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo UpdateOneToManyDemo Successfull");
            }
        }
        /// <summary>
        /// Renames AddManyToManyDemo's student and unlinks one of its courses.
        /// </summary>
        public static void UpdateManyToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                // Courses is loaded with the student so FirstOrDefault below can pick one of the
                // linked courses.
                Student student = context.Students.Include("Courses").
                                    Where(s => s.StudentName == "EntityObjectDemo Student3").FirstOrDefault();
                student.StudentName = "Updated EntityObjectDemo Student3";
                var course = student.Courses.FirstOrDefault();
                // Remove on the collection breaks the link between student and course; the course
                // entity is not passed to DeleteObject.
                student.Courses.Remove(course);
                context.SaveChanges();
            }
            Console.WriteLine("EntityObjectDemo UpdateManyToManyDemo Successfull");
        }
        /// <summary>
        /// Expects UpdateDemo to have renamed the student to "Updated EntityObjectDemo Student1".
        /// </summary>
        public static void DeleteDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.Students.Where(s => s.StudentName == "Updated EntityObjectDemo Student1").FirstOrDefault();
                // DeleteObject marks the student for deletion, and SaveChanges issues the delete.
                context.Students.DeleteObject(student);
                context.SaveChanges();
            }
            Console.WriteLine("EntityObjectDemo DeleteDemo successfull");
        }
        /// <summary>
        /// Expects UpdateOneToOneDemo's renamed student; only its address is deleted, and the
        /// student row is left in place.
        /// </summary>
        public static void DeleteOneToOneDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.Students.Include("StudentAddress").
                                    Where(s => s.StudentName == "Updated EntityObjectDemo Student2").FirstOrDefault();
                StudentAddress address = student.StudentAddress;
                // The address is deleted through its own set, not through the student.
                context.StudentAddresses.DeleteObject(address);
                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo DeleteOneToOneDemo Successfull");
            }

        }
        /// <summary>
        /// Looks up the renamed standard from UpdateOneToManyDemo and deletes the first teacher in
        /// its Teachers collection.
        /// </summary>
        public static void DeleteOneToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Standard standard = context.Standards.
                                            Where(s => s.StandardName == "Updated EntityObjectDemo standard3").FirstOrDefault();
                // No Include is used here, so Teachers is read from the standard without being
                // named in the query.
                var teacher = standard.Teachers.FirstOrDefault();
                context.Teachers.DeleteObject(teacher);
                context.SaveChanges();
                Console.WriteLine("EntityObjectDemo DeleteOneToManyDemo Successfull");
            }
        }
        /// <summary>
        /// Expects the student renamed by UpdateManyToManyDemo, and unlinks another one of its
        /// courses.
        /// </summary>
        public static void DeleteManyToManyDemo()
        {
            using (SchoolDBEntities context = new SchoolDBEntities())
            {
                Student student = context.Students.
                                            Where(s => s.StudentName == "Updated EntityObjectDemo Student3").FirstOrDefault();
                var course = student.Courses.FirstOrDefault();
                // As in UpdateManyToManyDemo, this removes the student-course link rather than
                // deleting the course.
                student.Courses.Remove(course);
                context.SaveChanges();
            }
            Console.WriteLine("EntityObjectDemo DeleteManyToManyDemo Successfull");
        }

    }
}
