/*
 * Shows Entity Framework ObjectContext inserts, updates and deletes of POCO entities where each
 * entity is read in one SchoolDBContext, changed while no context tracks it, and saved through a
 * second context. The Add methods build new object graphs and add only the root, so the whole
 * graph is inserted. The Update and Delete methods find rows by the names that earlier methods
 * wrote, so each set must run in order: AddDemo, then UpdateDemo, then DeleteDemo, and likewise
 * for the OneToOne, OneToMany and ManyToMany sets. Every lookup uses FirstOrDefault and uses the
 * result unchecked, so running a method out of order fails with an exception. Changes reach the
 * database either by attaching the detached object and setting its state, or by loading a fresh
 * copy, copying values with ApplyCurrentValues and comparing child collections by key with the
 * imported Except overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchoolPOCODAL.POCOEntities;
using StudentEFConsoleApp.EntityFramework.ExtensionMethods;

namespace StudentEFConsoleApp
{
    public class POCOInDisconnectedScenario
    {
        public static void AddDemo()
        {
            Student student = new Student();
            student.StudentName = "POCOInDisconnectedScenario student1";

            Standard std = new Standard();
            std.StandardName = "EntityObjectDemo Standard1";

            student.Standard = std;

            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // AddObject on the root puts the reachable Standard into the Added state as well,
                // so SaveChanges inserts a row for both objects without a separate AddObject for
                // the standard.
                context.Students.AddObject(student);

                context.SaveChanges();

                Console.WriteLine("POCOInDisconnectedScenario AddDemo successfull");
            }
        }

        public static void AddOneToOneDemo()
        {
            Student student = new Student();
            student.StudentName = "POCOInDisconnectedScenario student2";

            Standard std = new Standard();
            std.StandardName = "EntityObjectDemo Standard2";

            // The standard name written here is not looked up by any later method in this class.
            student.Standard = std;

            StudentAddress studentAddress = new StudentAddress();
            studentAddress.Address1 = "POCOInDisconnectedScenario Address1";
            studentAddress.Address2 = "POCOInDisconnectedScenario Address2";
            studentAddress.City = "POCOInDisconnectedScenario City1";
            studentAddress.State = "POCOInDisconnectedScenario State1";


            student.StudentAddress = studentAddress;

            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // The student, its new Standard and its StudentAddress are all reached from the
                // root and inserted together. UpdateOneToOneDemo later finds this row by the name
                // "POCOInDisconnectedScenario student2".
                context.Students.AddObject(student);

                context.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario AddOneToOneDemo Successfull");
        }

        public static void AddOneToManyDemo()
        {
            Standard std = new Standard();
            std.StandardName = "POCOInDisconnectedScenario standard3";
            std.Description = "Demo standard";

            Teacher tchr1 = new Teacher();
            tchr1.TeacherName = "POCOInDisconnectedScenario Teacher1";

            Teacher tchr2 = new Teacher();
            tchr2.TeacherName = "POCOInDisconnectedScenario Teacher2";

            Teacher tchr3 = new Teacher();
            tchr3.TeacherName = "POCOInDisconnectedScenario Teacher3";

            // A newly constructed POCO may have a null collection, so one is created before the
            // teachers are added.
            if (std.Teachers == null)
                std.Teachers = new List<Teacher>();

            std.Teachers.Add(tchr1);
            std.Teachers.Add(tchr2);
            std.Teachers.Add(tchr3);

            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // Adding the standard inserts it and all three teachers in one SaveChanges.
                // UpdateOneToManyDemo and DeleteOneToManyDemo rely on these three teacher rows
                // existing.
                context.Standards.AddObject(std);

                context.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario AddOneToManyDemo Successfull");
        }

        public static void AddManyToManyDemo()
        {
            Student student = new Student();
            student.StudentName = "POCOInDisconnectedScenario student3";

            Standard std = new Standard();
            std.StandardName = "POCOInDisconnectedScenario standard4";
            std.Description = "Demo standard";

            student.Standard = std;

            Course cs1 = new Course();
            cs1.CourseName = "POCOInDisconnectedScenario Course1";
            cs1.Location = "City1";

            Course cs2 = new Course();
            cs2.CourseName = "POCOInDisconnectedScenario Course2";
            cs2.Location = "City2";

            Course cs3 = new Course();
            cs3.CourseName = "POCOInDisconnectedScenario Course3";
            cs3.Location = "City1";

            Teacher teacher = new Teacher();
            teacher.TeacherName = "POCOInDisconnectedScenario teacher1";
            teacher.Standard = std;

            cs1.Teacher = teacher;
            cs2.Teacher = teacher;
            cs3.Teacher = teacher;

            // The same null guard as for Teachers. Adding to the student's Courses creates the
            // many-to-many link rows when the graph is saved.
            if (student.Courses == null)
                student.Courses = new List<Course>();

            student.Courses.Add(cs1);
            student.Courses.Add(cs2);
            student.Courses.Add(cs3);

            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // One AddObject inserts the student, standard4, the three courses and the shared
                // teacher. The teacher is reached through each course and through the standard but
                // is inserted once.
                context.Students.AddObject(student);

                context.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario AddManyToManyDemo Successfull");
        }

        public static void UpdateDemo()
        {
            //dbcontext1

            Student student = null;
            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // The context is disposed at the end of this block, so the returned student is
                // detached and its later edit is not tracked.
                student = context.Students.Where(s => s.StudentName == "POCOInDisconnectedScenario student1").FirstOrDefault();

            }

            student.StudentName = "Updated POCOInDisconnectedScenario student1";

            //dbcontext2
            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // Attach starts tracking the student in the Unchanged state. Without the state
                // change on the next line, SaveChanges would find nothing to write.
                context.Students.Attach(student);
                // Setting Modified marks every scalar property as changed, so the UPDATE writes
                // all columns, not only StudentName.
                context.ObjectStateManager.ChangeObjectState(student, System.Data.EntityState.Modified);
                context.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario UpdateDemo successfull");
        }

        public static void UpdateOneToOneDemo()
        {
            Student student = null;
            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // Include loads the address before the context closes. Lazy loading cannot run
                // after disposal, so without Include the address could be null and the branch
                // below would build a new one.
                student = context.Students.Include("StudentAddress").Where(s => s.StudentName == "POCOInDisconnectedScenario student2").FirstOrDefault();
            }

            student.StudentName = "Updated POCOInDisconnectedScenario student2";

            //studentAddress
            if (student.StudentAddress == null)
                student.StudentAddress = new StudentAddress();

            student.StudentAddress.Address1 = "Updated POCOInDisconnectedScenario Address1";
            student.StudentAddress.Address2 = "Updated POCOInDisconnectedScenario Address2";
            student.StudentAddress.City = "Updated POCOInDisconnectedScenario City";
            student.StudentAddress.State = "Updated POCOInDisconnectedScenario State";

            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // Attach brings in the whole graph, including the address, as Unchanged. Both
                // objects are then marked Modified separately, because setting the student's state
                // does not change the address's state.
                context.Students.Attach(student);
                context.ObjectStateManager.ChangeObjectState(student, System.Data.EntityState.Modified);
                context.ObjectStateManager.ChangeObjectState(student.StudentAddress, System.Data.EntityState.Modified);
                context.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario UpdateOneToOneDemo Successfull");
        }

        public static void UpdateOneToManyDemo()
        {
            IList<Teacher> oldTeachers = null;

            Standard std = null;
            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                // With lazy loading off, Teachers holds only what Include loaded, and reading the
                // collection triggers no further queries.
                context.ContextOptions.LazyLoadingEnabled = false;

                std = context.Standards.Include("Teachers").Where(s => s.StandardName == "POCOInDisconnectedScenario standard3").FirstOrDefault();

                if (std.Teachers != null)
                    oldTeachers = std.Teachers.ToList();
            }

            std.StandardName = "Updated POCOInDisconnectedScenario standard3";
            std.Description = "Updated standard";

            if (std.Teachers != null)
            {
                // With fewer than two teachers, the collection is left as it is and only the
                // standard's own values change.
                if (std.Teachers.Count >= 2)
                {
                    // Worked case using the three teachers from AddOneToManyDemo: Teacher1 and
                    // Teacher2 are removed, Teacher1 is renamed and added back, so the detached
                    // collection ends as {Teacher3, Teacher1}.
                    Teacher initialTeacher1 = std.Teachers.ElementAt(0);
                    Teacher initialTeacher2 = std.Teachers.ElementAt(1);
                    std.Teachers.Remove(initialTeacher1);
                    std.Teachers.Remove(initialTeacher2);
                    initialTeacher1.TeacherName = "Updated POCOInDisconnectedScenario Teacher1";
                    std.Teachers.Add(initialTeacher1);
                }
            }

            // A fresh context loads the database copy. It is compared with the detached graph by
            // TeacherId to decide what to insert, update and delete.
            using (var newCtx = new SchoolPOCODAL.SchoolDBContext())
            {
                newCtx.ContextOptions.LazyLoadingEnabled = false;

                //new Instance - DataBase(from instance)
                Standard dbSTD = newCtx.Standards.Include("Teachers").Where(s => s.StandardId == std.StandardId).FirstOrDefault();

                //list - DataBase
                List<Teacher> dbTeachers = dbSTD.Teachers.ToList(); //teachers from database

                //list -- POCO classes
                List<Teacher> pocoTeachers = std.Teachers.ToList();//teachers from poco class

                //teachers to add - present in poco class but not in database
                var teachersToadd =
                 pocoTeachers.Except(dbTeachers, (tchr) => tchr.TeacherId);

                //teachers to delete - present in database but not in poco classs
                var teachersTodelete =
                 dbSTD.Teachers.Except(
                                       (pocoTeachers)
                                       , (tchr) => tchr.TeacherId
                                      );

                //teachers to update - i.e., all teachers present in database - teachers to delete
                var teachersToUpdate =
                 dbSTD.Teachers.Except(
                                       teachersTodelete,
                                       (tchr) => tchr.TeacherId
                                      );

                // For the worked case nothing is added, because both detached teachers already
                // have database keys. Only teachers with an id not found in the database would be
                // inserted here.
                teachersToadd.ToList().ForEach((t) => newCtx.Teachers.AddObject(t));

                foreach (var t in teachersToUpdate)
                {
                    // These instances were loaded by newCtx. The detached teacher with the same
                    // key carries the edits, so its values are copied on first; marking them
                    // Modified makes SaveChanges write every scalar column for each kept teacher.
                    newCtx.Teachers.Attach(t);
                    // ApplyCurrentValues finds the tracked teacher in the "Teachers" set with the
                    // same key and copies the detached object's scalar values onto it. For the
                    // worked case, Teacher1 gets the updated name and Teacher3 is kept unchanged.
                    newCtx.ApplyCurrentValues("Teachers", pocoTeachers.First(p => p.TeacherId == t.TeacherId));
                    newCtx.ObjectStateManager.ChangeObjectState(t, System.Data.EntityState.Modified);
                }

                //"Standards" - entity set for Standard entity
                newCtx.ApplyCurrentValues("Standards", std);

                // For the worked case, Teacher2 is in the database but no longer in the detached
                // collection, so it is deleted. The standard's values were copied onto dbSTD just
                // above.
                teachersTodelete.ToList().ForEach((t) => newCtx.Teachers.DeleteObject(t));

                //commit
                newCtx.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario UpdateOneToMany Successfull");
        }

        public static void UpdateManyToManyDemo()
        {
            //student poco class
            Student student = null;
            using (var context = new SchoolPOCODAL.SchoolDBContext())
            {
                context.ContextOptions.LazyLoadingEnabled = false;

                //student
                student = context.Students.Include("Courses").Where(s => s.StudentName == "POCOInDisconnectedScenario student3").FirstOrDefault();
            }

            student.StudentName = "Updated POCOInDisconnectedScenario student3";

            //course - childCollection
            if (student.Courses != null)
            {
                var cs = student.Courses.FirstOrDefault();
                student.Courses.Remove(cs);
            }

            using (var newCtx = new SchoolPOCODAL.SchoolDBContext())
            {
                newCtx.ContextOptions.LazyLoadingEnabled = false;

                // The database copy is tracked by newCtx. Changes to its Courses collection are
                // what SaveChanges turns into link-row inserts and deletes.
                Student dbStudent = newCtx.Students.Include("Courses").Where(s => s.StudentID == student.StudentID).FirstOrDefault();

                //database list
                var dbCourses = dbStudent.Courses.ToList(); //from database

                //poco class list
                var pocoCourses = student.Courses.ToList(); //from poco class

                // Copies the detached student's scalar values, here the new name, onto dbStudent.
                newCtx.ApplyCurrentValues("Students", student);
                

                //to insert database - present in poco but not in database
                var coursesToInsert = pocoCourses.Except(dbCourses, (cs) => cs.CourseId).ToList();

                //to delete database - present in database but not poco class - (basically detached ones)
                var coursesToDelete = dbCourses.Except(pocoCourses, (cs) => cs.CourseId).ToList();

                // Removing from the tracked dbStudent.Courses deletes only the student-course
                // link. Course rows stay. For the three courses from AddManyToManyDemo, the one
                // removed above is the only entry in coursesToDelete.
                coursesToInsert.ForEach((cs) => dbStudent.Courses.Add(cs));
                coursesToDelete.ForEach((cs) => dbStudent.Courses.Remove(cs));

                newCtx.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario UpdateManyToManyDemo Successfull");
        }

        public static void DeleteDemo()
        {
            Student student = null;

            using (var context1 = new SchoolPOCODAL.SchoolDBContext())
            {
                student = context1.Students.Where(s => s.StudentName == "Updated POCOInDisconnectedScenario student1").FirstOrDefault();
            }

            using (var context2 = new SchoolPOCODAL.SchoolDBContext())
            {
                //to activate change tracking on student
                context2.Students.Attach(student);
                // DeleteObject needs a tracked entity, which is why Attach comes first. It marks
                // the student Deleted, so SaveChanges issues a DELETE for its row.
                context2.Students.DeleteObject(student);
                context2.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario DeleteDemoInDisconnectedScenario successfull");
        }

        public static void DeleteOneToOneDemo()
        {
            Student student = null;

            using (var context1 = new SchoolPOCODAL.SchoolDBContext())
            {
                // This name only exists after UpdateOneToOneDemo has run. Include loads the
                // address that is deleted below.
                student = context1.Students.Include("StudentAddress").Where(s => s.StudentName == "Updated POCOInDisconnectedScenario student2").FirstOrDefault();
            }

            using (var context2 = new SchoolPOCODAL.SchoolDBContext())
            {
                //to activate change tracking on student
                context2.StudentAddresses.Attach(student.StudentAddress);
                // Only the address is deleted. The student row stays and is no longer linked to an
                // address.
                context2.StudentAddresses.DeleteObject(student.StudentAddress);
                context2.SaveChanges();

                Console.WriteLine("POCOInDisconnectedScenario DeleteOneToOneDemo Successfull");
            }
        }

        public static void DeleteOneToManyDemo()
        {
            Standard std = null;
            using (var context1 = new SchoolPOCODAL.SchoolDBContext())
            {
                //For delete case, we require both principal entity and its child entities
                context1.ContextOptions.LazyLoadingEnabled = false;

                //get the standard object
                std = context1.Standards.Include("Teachers").Where(s => s.StandardName == "Updated POCOInDisconnectedScenario standard3")
                                                    .FirstOrDefault();

            }

            using (var context2 = new SchoolPOCODAL.SchoolDBContext())
            {
                //teacher to be deleted
                Teacher tchr = std.Teachers.FirstOrDefault();

                // Attaching the teacher can also bring its related standard and the other loaded
                // teachers into the context as Unchanged. Only this teacher is then marked
                // Deleted.
                context2.Teachers.Attach(tchr);
                context2.Teachers.DeleteObject(tchr);
                context2.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario DeleteOneToManyDemo Successfull");
        }

        public static void DeleteManyToManyDemo()
        {
            Student student = null;
            using (var context1 = new SchoolPOCODAL.SchoolDBContext())
            {
                context1.ContextOptions.LazyLoadingEnabled = false;

                student = context1.Students.Include("Courses").Where(s => s.StudentName == "Updated POCOInDisconnectedScenario student3").FirstOrDefault();
            }

            // The first course is removed from the detached copy. The comparison below turns that
            // difference into a link deletion.
            var cs = student.Courses.FirstOrDefault();
            student.Courses.Remove(cs);

            using (var context2 = new SchoolPOCODAL.SchoolDBContext())
            {
                // The database copy is loaded again, in this context, so that removing from its
                // collection is tracked.
                Student dbStudent = context2.Students.Include("Courses").Where(s => s.StudentID == student.StudentID).FirstOrDefault();


                // Courses in the database but missing from the detached list, keyed by CourseId.
                // ToList builds the list before any removal, so dbStudent.Courses is not changed
                // while it is still being read.
                var coursesTodelete = dbStudent.Courses.Except((student.Courses), (course) => course.CourseId).ToList();
                coursesTodelete.ForEach((course) => dbStudent.Courses.Remove(course));

                // Only the link rows for the removed courses are deleted. The course rows
                // themselves remain.
                context2.SaveChanges();
            }

            Console.WriteLine("POCOInDisconnectedScenario DeleteManyToManyDemo Successfull");
        }
    }
}
