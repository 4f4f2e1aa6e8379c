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
    /// Same steps as the connected demos, but each update loads entities in one context, changes
    /// them after that context is disposed, and saves them in a new context.
    /// </summary>
    class POCOProxyInDisconnectedScenarioWithoutInclude
    {
        public static void AddDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student std = new Student();
                std.StudentName = "POCOProxyInDisconnectedScenario Student1";

                //Create new Standard Entity object
                Standard standard = new Standard();
                standard.StandardName = "POCOProxyInDisconnectedScenario Standard1";

                //assign standard reference to student
                std.Standard = standard;

                //Call AddObject to add new Student entity object in context 
                //this registers the changes in context
                ctx.Students.AddObject(std);

                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInDisconnectedScenario AddDemo successfull");
            }
        }

        public static void AddOneToOneDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student std = new Student();
                std.StudentName = "POCOProxyInDisconnectedScenario Student2";

                //Create new Standard Entity object
                Standard standard = new Standard();
                standard.StandardName = "POCOProxyInDisconnectedScenario Standard2";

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

                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInDisconnectedScenario AddOneToOneDemo Successfull");
            }

        }

        public static void AddOneToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Standard Entity object
                Standard std = new Standard();
                std.StandardName = "POCOProxyInDisconnectedScenario standard3";
                std.Description = "Demo std";

                //create new teachers
                Teacher teacher1 = new Teacher();
                teacher1.TeacherName = "POCOProxyInDisconnectedScenario Teacher1";

                Teacher teacher2 = new Teacher();
                teacher2.TeacherName = "POCOProxyInDisconnectedScenario Teacher2";

                Teacher teacher3 = new Teacher();
                teacher3.TeacherName = "POCOProxyInDisconnectedScenario Teacher3";

                //assoicate teacher with std
                std.Teachers.Add(teacher1);
                std.Teachers.Add(teacher2);
                std.Teachers.Add(teacher3);

                //Call AddObject to add new Standard entity object in context 
                //this registers the changes in context
                ctx.Standards.AddObject(std);

                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInDisconnectedScenario AddOneToManyDemo Successfull");
            }
        }

        public static void AddManyToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                //Create new Student Entity object
                Student student = new Student();
                student.StudentName = "POCOProxyInDisconnectedScenario Student3";

                Standard std = new Standard();
                std.StandardName = "POCOProxyInDisconnectedScenario standard4";
                std.Description = "Demo standard";

                //assign standard reference to student
                student.Standard = std;

                //create new courses

                Course course1 = new Course();
                course1.CourseName = "POCOProxyInDisconnectedScenario Course1";
                course1.Location = "City1";

                Course course2 = new Course();
                course2.CourseName = "POCOProxyInDisconnectedScenario Course2";
                course2.Location = "City2";

                Course course3 = new Course();
                course3.CourseName = "POCOProxyInDisconnectedScenario Course3";
                course3.Location = "City1";

                Teacher teacher1 = new Teacher();
                teacher1.TeacherName = "POCOProxyInDisconnectedScenario teacher1";
                teacher1.Standard = std;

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

                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInDisconnectedScenario AddManyToManyDemo Successfull");

        }


        /// <summary>
        /// The student is changed while no context tracks it, so the save has to be told the entity
        /// changed.
        /// </summary>
        public static void UpdateDemo()
        {

            Student student;
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                student = ctx.Students.Where(s => s.StudentName == "POCOProxyInDisconnectedScenario Student1").FirstOrDefault<Student>();
            }

            //detached student so no change detected
            student.StudentName = "Updated POCOProxyInDisconnectedScenario Student1";

            //Disconnected approach
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                // Attach adds the student as Unchanged; without the next line SaveChanges would
                // write nothing.
                ctx.Students.Attach(student);
                // Setting Modified makes the UPDATE include every scalar column of the student,
                // not only the name.
                ctx.ObjectStateManager.ChangeObjectState(student, EntityState.Modified);

                ctx.SaveChanges();
                Console.WriteLine("POCOProxyInDisconnectedScenario UpdateDemo successfull");
            }

        }

        /// <summary>
        /// Changes the student and its address while detached, then saves them through a new
        /// context.
        /// </summary>
        public static void UpdateOneToOneDemo()
        {
            Student std;
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                // The student address is read after this context is disposed, so it is loaded
                // here while the context can still query.
                std = ctx.Students.Where(s => s.StudentName == "POCOProxyInDisconnectedScenario Student2").FirstOrDefault<Student>();
                ctx.LoadProperty(std, s => s.StudentAddress);
            }
            //update student name
            std.StudentName = "Updated POCOProxyInDisconnectedScenario Student2";

            //get the std address of student
            StudentAddress stdAddress = std.StudentAddress;
                
             //update the properties of stdAddress object
            stdAddress.Address1 = "Address2";
            stdAddress.Address2 = "Address2";
            stdAddress.City = "City2";
            stdAddress.State = "State2";

            //update studentaddress reference of student
            std.StudentAddress = stdAddress;
                
            
            //Disconnected approach
            using (SchoolDBContext ctx = new SchoolDBContext())
            {

                //attach the student entity
                //After attach because student is not detected any change becuase student.StudentName is also updated when change state of stdAddress
                ctx.Students.Attach(std);

                //change student entity State to Modified explicitly
                //Attach brought stdAddress in as Unchanged, so it is marked Modified too, or its edits are not saved
                ctx.ObjectStateManager.ChangeObjectState(std, EntityState.Modified);
                ctx.ObjectStateManager.ChangeObjectState(stdAddress, EntityState.Modified);

                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInDisconnectedScenario UpdateOneToOneDemo Successfull");
            }
        }

        /// <summary>
        /// Detached changes to a standard: one teacher is cut off from it, one new teacher is
        /// added, and one teacher from another standard is moved in.
        /// </summary>
        public static void UpdateOneToManyDemo()
        {
            Standard std;
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                std = ctx.Standards.Where(s => s.StandardName == "POCOProxyInDisconnectedScenario standard3").FirstOrDefault<Standard>();
                ctx.LoadProperty(std, s => s.Teachers);
            }

            std.StandardName = "Updated POCOProxyInDisconnectedScenario standard3";
            std.Description = "Updated standard";

            //Find the first teacher from collection
            Teacher teacher1 = std.Teachers.FirstOrDefault<Teacher>();
            //Detach the teacher1 from standard
            if (teacher1 != null)
                //teacher1 is not deleted becuase of update other wise it essential why we retrive the  student with include statement in above code 
                // In teacher object parnet reference standard object is still in built Mode.  
                teacher1.Standard = null;

            //Below we first add a new teacher, 
            Teacher teacher2 = new Teacher();
            teacher2.TeacherName = "POCOProxyInDisconnectedScenario New Teacher";

            //associate teacher2 with standard
            std.Teachers.Add(teacher2);

                
            //Disconnected approach
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                // This is run on the new context before std is attached, so teacher5 is tracked by
                // this context; if no teacher has a different StandardId, it is null and no teacher
                // is moved.
                Teacher teacher5 = ctx.Teachers.Where(t => t.StandardId != std.StandardId).FirstOrDefault<Teacher>();
                 //If I don't do this then entity framework tried to update std.StandardId to null.
                 //Below I am forcibly attching existing std to the context and resend the teacher5 that was modified any further
                // std is attached first: a relationship can only be added between entities that
                // the same context tracks. Attaching std also brings in every teacher in its
                // collection, including the new teacher2, which has no key yet.
                ctx.Standards.Attach(std);
                if (teacher5 != null)
                {
                    ctx.Teachers.Attach(teacher5);
                    std.Teachers.Add(teacher5);
                }
                // The standard is marked Modified and the new teacher2 Added, so that it is
                // inserted; the other teachers keep whatever state Attach gave them.
                ctx.ObjectStateManager.ChangeObjectState(std, EntityState.Modified);
                ctx.ObjectStateManager.ChangeObjectState(teacher2, EntityState.Added);
                ctx.SaveChanges();

                Console.WriteLine("POCOProxyInDisconnectedScenario UpdateOneToManyDemo Successfull");
            }
        }

        /// <summary>
        /// The course is removed while the student is detached, so the new context has no earlier
        /// link to compare with.
        /// </summary>
        public static void UpdateManyToManyDemo()
        {
            Student student;
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                student = ctx.Students.Where(s => s.StudentName == "POCOProxyInDisconnectedScenario Student3").FirstOrDefault<Student>();
                ctx.LoadProperty(student, s => s.Courses);
            }

            student.StudentName = "Updated POCOProxyInDisconnectedScenario Student3";

            Course course1 = student.Courses.FirstOrDefault<Course>();

            //Remove the first course from student1's course list
           
            //So we have removed POCOProxyInDisconnectedScenario Course1 from student
            //For poco its not a proper way to remove because many to may relationship is not broke yet.
            //this is not proper way to remove any single item from collection for many to many relationship otherwise it will remove the entity from the context.
            student.Courses.Remove(course1);


            //Disconnected approach
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                // Attach treats the current Courses collection as the saved state, so the removed
                // course is not there to unlink: its link is attached and marked Deleted here.
                ctx.Students.Attach(student);
                ctx.ObjectStateManager.ChangeObjectState(student, EntityState.Modified);
                ctx.Courses.Attach(course1);
                ctx.ObjectStateManager.ChangeRelationshipState(student, course1, s => s.Courses, EntityState.Deleted);

                ctx.SaveChanges();
                Console.WriteLine("POCOProxyInDisconnectedScenario UpdateManyToManyDemo Successfull");
            }

        }

        /// <summary>
        /// Loads and deletes in the same context, so it does not use the detached pattern.
        /// </summary>
        public static void DeleteDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario Student1").FirstOrDefault<Student>();
                ctx.Students.DeleteObject(student);
                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInDisconnectedScenario DeleteDemo successfull");


        }

        /// <summary>
        /// Looks for the name that UpdateOneToOneDemo set; if no student has it, std is null and
        /// the next line throws.
        /// </summary>
        public static void DeleteOneToOneDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student std = ctx.Students.Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario Student2").FirstOrDefault<Student>();
                //Mark the student address of student for delete
                StudentAddress stdAddress = std.StudentAddress;
                ctx.StudentAddresses.DeleteObject(stdAddress);

                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInDisconnectedScenario DeleteOneToOneDemo Successfull");
        }

        /// <summary>
        /// Works on the standard renamed by UpdateOneToManyDemo and deletes at most one of its
        /// teachers.
        /// </summary>
        public static void DeleteOneToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Standard std = ctx.Standards.Where(s => s.StandardName == "Updated POCOProxyInDisconnectedScenario standard3").FirstOrDefault<Standard>();

                //Find the first teacher from collection
                Teacher teacher1 = std.Teachers.FirstOrDefault<Teacher>();

                //Mark the teacher1 for delete
                if (teacher1 != null)
                    ctx.Teachers.DeleteObject(teacher1);

                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInDisconnectedScenario DeleteOneToManyDemo Successfull");
        }

        /// <summary>
        /// Removing the course from a tracked student deletes only the link row between them.
        /// </summary>
        public static void DeleteManyToManyDemo()
        {
            using (SchoolDBContext ctx = new SchoolDBContext())
            {
                Student student = ctx.Students.Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario Student3").FirstOrDefault<Student>();
                Course course1 = student.Courses.FirstOrDefault<Course>();

                //Remove the first course from student1's course list
                //So we have removed POCOProxyInDisconnectedScenario Course1 from student
                student.Courses.Remove(course1);


                ctx.SaveChanges();
            }
            Console.WriteLine("POCOProxyInDisconnectedScenario DeleteManyToManyDemo Successfull");
        }
    }
}
