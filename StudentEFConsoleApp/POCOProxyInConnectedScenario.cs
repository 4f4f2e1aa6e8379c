using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Objects;
using System.Data.EntityClient;

using SchoolPOCOProxyDAL.POCOProxyEntities;
using SchoolPOCOProxyDAL;

using System.Data.SqlClient;

namespace StudentEFConsoleApp
{
    /// <summary>
    /// Demonstrates add, update and delete where each method loads, changes and saves its entities
    /// inside one SchoolDBContext, so the context tracks every change until SaveChanges.
    /// </summary>
    public class POCOProxyInConnectedScenario
    {
        /// <summary>
        /// Adding only the student also inserts the new standard, because AddObject pulls every
        /// related object reachable from the student into the context.
        /// </summary>
        public static void AddDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student std = new Student();
                std.StudentName = "POCOProxyInConnectedScenario Student1";

                //Create new Standard Entity object
                Standard standard = new Standard();
                standard.StandardName = "POCOProxyInConnectedScenario Standard1";

                //assign standard reference to student
                std.Standard = standard;

                //Call AddObject to add new Student entity object in context 
                //this registers the changes in context
                ctx.Students.AddObject(std);

                // Both rows are written in one call; the standard is inserted before the student
                // so the student can carry its key.
                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInConnectedScenario AddDemo successfull");
            }
        }
        
        /// <summary>
        /// Saves a new student together with a new standard and a new address through a single
        /// AddObject on the student.
        /// </summary>
        public static void AddOneToOneDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student std = new Student();
                std.StudentName = "POCOProxyInConnectedScenario Student2";

                //Create new Standard Entity object
                Standard standard = new Standard();
                standard.StandardName = "POCOProxyInConnectedScenario Standard2";

                //assign standard reference to student
                std.Standard = standard;

                //add student address to student
                StudentAddress stdAddr = new StudentAddress();
                stdAddr.Address1 = "Address1";
                stdAddr.Address2 = "Address2";
                stdAddr.City = "City1";
                stdAddr.State = "State1";
                
                //assoicate stdAddress to student
                std.StudentAddress = stdAddr;
                
                //Call AddObject to add new Student entity object in context 
                //this registers the changes in context
                ctx.Students.AddObject(std);

                // Three inserts go out here: standard, student and address, in an order the
                // context picks from the relationships.
                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInConnectedScenario AddOneToOneDemo Successfull");
            }
                
        }

        /// <summary>
        /// Inserts one standard and three teachers; the teachers are reached only through
        /// std.Teachers.
        /// </summary>
        public static void AddOneToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Standard Entity object
                Standard std = new Standard();
                std.StandardName = "POCOProxyInConnectedScenario standard3";
                std.Description = "Demo std";

                //create new teachers
                Teacher teacher1 = new Teacher();
                teacher1.TeacherName = "POCOProxyInConnectedScenario Teacher1";
                
                Teacher teacher2 = new Teacher();
                teacher2.TeacherName = "POCOProxyInConnectedScenario Teacher2";

                Teacher teacher3 = new Teacher();
                teacher3.TeacherName = "POCOProxyInConnectedScenario Teacher3";

                //assoicate teacher with std
                std.Teachers.Add(teacher1);
                std.Teachers.Add(teacher2);
                std.Teachers.Add(teacher3);

                //Call AddObject to add new Standard entity object in context 
                //this registers the changes in context
                ctx.Standards.AddObject(std);

                // Each teacher gets the key of the new standard at save time, so none of them
                // needs its StandardId set by hand.
                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInConnectedScenario AddOneToManyDemo Successfull");
            }
        }

        /// <summary>
        /// Builds a student with three courses that share one teacher, and that teacher belongs to
        /// the same new standard as the student.
        /// </summary>
        public static void AddManyToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student student = new Student();
                student.StudentName = "POCOProxyInConnectedScenario Student3";

                Standard std = new Standard();
                std.StandardName = "POCOProxyInConnectedScenario standard4";
                std.Description = "Demo standard";

                //assign standard reference to student
                student.Standard = std;

                //create new courses

                Course course1 = new Course();
                course1.CourseName = "POCOProxyInConnectedScenario Course1";
                course1.Location = "City1";

                Course course2 = new Course();
                course2.CourseName = "POCOProxyInConnectedScenario Course2";
                course2.Location = "City2";

                Course course3 = new Course();
                course3.CourseName = "POCOProxyInConnectedScenario Course3";
                course3.Location = "City1";

                Teacher teacher1 = new Teacher();
                teacher1.TeacherName = "POCOProxyInConnectedScenario teacher1";
                teacher1.Standard = std;

                // All three courses point to the same teacher object, so only one teacher row is
                // inserted.
                course1.Teacher = teacher1;
                course2.Teacher = teacher1;
                course3.Teacher = teacher1;

                //add courses to student's course list
                if (student.Courses == null)
                    student.Courses = new List<Course>();

                student.Courses.Add(course1);
                student.Courses.Add(course2);
                student.Courses.Add(course3);

                //Call AddObject to add new Student entity object in context 
                //this registers the changes in context
                ctx.Students.AddObject(student);

                // Besides the entity rows, one link row is written for each course in
                // student.Courses, three in this case.
                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInConnectedScenario AddManyToManyDemo Successfull");

        }

        
        /// <summary>
        /// Depends on AddDemo having saved Student1 first; if no student has that name,
        /// FirstOrDefault returns null and the next line throws.
        /// </summary>
        public static void UpdateDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "POCOProxyInConnectedScenario Student1").FirstOrDefault<Student>();
                student.StudentName = "Updated POCOProxyInConnectedScenario Student1";
               
                // The context is still tracking the loaded student, so the name change is found
                // without marking any state by hand.
                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInConnectedScenario UpdateDemo successfull");
        }

        /// <summary>
        /// Needs the student and address saved by AddOneToOneDemo; a missing student or address
        /// makes the following lines throw.
        /// </summary>
        public static void UpdateOneToOneDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student std = ctx.Students.Where(s=>s.StudentName== "POCOProxyInConnectedScenario Student2").FirstOrDefault<Student>();
                
                //update student name
                std.StudentName = "Updated POCOProxyInConnectedScenario Student2";

                //update the properties of StudentAddress
                StudentAddress stdAddress = std.StudentAddress;
                stdAddress.Address1 = "Address2";
                stdAddress.Address2 = "Address2";
                stdAddress.City = "City2";
                stdAddress.State = "State2";

                //update student's studentaddress reference
                std.StudentAddress = stdAddress;

                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInConnectedScenario UpdateOneToOneDemo Successfull");
            }
        }

        /// <summary>
        /// Deletes one teacher, adds a new teacher, and moves a teacher from another standard into
        /// this one, all in a single save.
        /// </summary>
        public static void UpdateOneToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Standard std = ctx.Standards.Where(s => s.StandardName == "POCOProxyInConnectedScenario standard3").FirstOrDefault<Standard>();
                std.StandardName = "Updated POCOProxyInConnectedScenario standard3";
                std.Description = "Updated standard";
                
                //Find the first teacher from collection
                Teacher teacher1 = std.Teachers.FirstOrDefault<Teacher>();
                //Mark the teacher1 for delete
                if (teacher1 != null)
                    ctx.Teachers.DeleteObject(teacher1);


                //Below we first add a new teacher, 
                Teacher teacher2 = new Teacher();
                teacher2.TeacherName = "POCOProxyInConnectedScenario New Teacher";
                
                //associate teacher2 with standard
                std.Teachers.Add(teacher2);

                //Get a Teacher of another standard using LINQ-To-Entity
                Teacher teacher5 = ctx.Teachers.Where(t => t.StandardId != std.StandardId).FirstOrDefault<Teacher>();
                       

                //Below we associate existing teacher5 with standard
                //So teacher5 will be now child of current std, and parent of teacher5 will be replaced with current std
                if (teacher5 != null)
                    std.Teachers.Add(teacher5);


                // The delete, the insert and the re-parenting of teacher5 are all sent in this one
                // SaveChanges.
                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInConnectedScenario UpdateOneToManyDemo Successfull");
            }
        }

        /// <summary>
        /// Removing a course from the collection deletes only the student-course link row, not the
        /// course itself.
        /// </summary>
        public static void UpdateManyToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "POCOProxyInConnectedScenario Student3").FirstOrDefault<Student>();

                student.StudentName = "Updated POCOProxyInConnectedScenario Student3";

                Course course1 = student.Courses.FirstOrDefault<Course>();

                //Remove the first course from student1's course list
                //So we have removed POCOProxyInConnectedScenario Course1 from student
                student.Courses.Remove(course1);

                ctx.SaveChanges();
            }

            Console.WriteLine("POCOProxyInConnectedScenario UpdateManyToManyDemo Successfull");
        }

        /// <summary>
        /// Looks up the name that UpdateDemo set, so it must run after UpdateDemo.
        /// </summary>
        public static void DeleteDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "Updated POCOProxyInConnectedScenario Student1").FirstOrDefault<Student>();
                ctx.Students.DeleteObject(student);
                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInConnectedScenario DeleteDemo successfull");
        }

        /// <summary>
        /// Deletes only the address row; the student row stays.
        /// </summary>
        public static void DeleteOneToOneDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student std = ctx.Students.Where(s=>s.StudentName== "Updated POCOProxyInConnectedScenario Student2").FirstOrDefault<Student>();
                //Mark the student address of student for delete
                StudentAddress stdAddress = std.StudentAddress;

                ctx.StudentAddresses.DeleteObject(stdAddress);

                ctx.SaveChanges();
                Console.WriteLine("POCOProxyInConnectedScenario DeleteOneToOneDemo Successfull");
            }
        }

        /// <summary>
        /// Works on the standard renamed by UpdateOneToManyDemo; if that standard has no teachers,
        /// nothing is deleted.
        /// </summary>
        public static void DeleteOneToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Standard std = ctx.Standards.Where(s => s.StandardName == "Updated POCOProxyInConnectedScenario standard3").FirstOrDefault<Standard>();
                
                //Find the first teacher from collection
                Teacher teacher1 = std.Teachers.FirstOrDefault<Teacher>();
                
                //Mark the teacher1 for delete
                if (teacher1 != null)
                    ctx.Teachers.DeleteObject(teacher1);

                ctx.SaveChanges();
                Console.WriteLine("POCOProxyInConnectedScenario DeleteOneToManyDemo Successfull");
            }
        }

        /// <summary>
        /// Takes away one more course link from the student renamed by UpdateManyToManyDemo; the
        /// student and the course rows are left in place.
        /// </summary>
        public static void DeleteManyToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "Updated POCOProxyInConnectedScenario Student3").FirstOrDefault<Student>();
                Course course1 = student.Courses.FirstOrDefault<Course>();

                //Remove the first course from student1's course list
                //So we have removed POCOProxyInConnectedScenario Course1 from student
                student.Courses.Remove(course1);


                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInConnectedScenario DeleteManyToManyDemo Successfull");

        }
    }
}
