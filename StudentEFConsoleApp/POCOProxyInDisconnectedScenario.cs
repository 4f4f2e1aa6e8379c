/*
 * Shows inserts, updates and deletes where the entities are loaded in one SchoolDBContext, changed
 * after that context is disposed, and saved through a second context. The Add methods build a
 * whole object graph in memory and pass only its root to AddObject, so the related new objects are
 * inserted along with it. The Update and Delete methods turn off lazy loading and use Include to
 * fetch everything they need before the first context closes. They then either Attach the detached
 * objects and set their state by hand, or reload a tracked copy and compare the detached
 * collections with it by key. Each lookup uses a name written by an earlier Add or Update method,
 * so the methods must run in the order Program.Main calls them.
 */
using StudentEFConsoleApp.EntityFramework.ExtensionMethods;
using SchoolPOCOProxyDAL;
using SchoolPOCOProxyDAL.POCOProxyEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;

namespace StudentEFConsoleApp
{
   public class POCOProxyInDisconnectedScenario
    {
       public static void AddDemo()
       {
           Student student = new Student { StudentName = "POCOProxyInDisconnectedScenario student1" };

           var standard = new Standard { StandardName = "POCOProxyInDisconnectedScenario Standard1" };
           // The standard is reachable from the student, so AddObject below marks both as Added
           // and SaveChanges inserts the standard row before the student row that refers to it.
           student.Standard = standard;

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.Students.AddObject(student);
               dbContext.SaveChanges();

               Console.WriteLine("POCOProxyInDisconnectedScenario AddDemo successfull");
           }
       }

       public static void AddOneToOneDemo()
       {
          var student = new Student { StudentName = "POCOProxyInDisconnectedScenario student2" };

          var standard = new Standard { StandardName = "POCOProxyInDisconnectedScenario Standard2" };
          student.Standard = standard;

           var studentAddress = new StudentAddress
           {
               Address1 = "POCOProxyInDisconnectedScenario Address1",
               Address2 = "POCOProxyInDisconnectedScenario Address2",
               City = "POCOProxyInDisconnectedScenario City1",
               State = "POCOProxyInDisconnectedScenario State1"
           };

           // The address hangs off the new student, so it is inserted in the same SaveChanges as
           // the dependent side of the one-to-one link.
           student.StudentAddress = studentAddress;

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.Students.AddObject(student);
               dbContext.SaveChanges();

               Console.WriteLine("POCOProxyInDisconnectedScenario AddOneToOneDemo Successfull");
           }
       }

       public static void AddOneToManyDemo()
       {
           var standard = new Standard
           {
               StandardName = "POCOProxy disconnected standard",
               Description = "Demo standard"
           };
           var teacher1 = new Teacher { TeacherName = "POCOProxy disconnected Teacher1" };
           var teacher2 = new Teacher { TeacherName = "POCOProxy disconnected Teacher2" };
           var teacher3 = new Teacher { TeacherName = "POCOProxy disconnected Teacher3" };

           // The teachers are reachable only through the standard, so adding the standard at the
           // next AddObject is what gets all three inserted.
           standard.Teachers.Add(teacher1);
           standard.Teachers.Add(teacher2);
           standard.Teachers.Add(teacher3);

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.Standards.AddObject(standard);
               dbContext.SaveChanges();

               Console.WriteLine("POCOProxyInDisconnectedScenario AddOneToManyDemo Successfull");
           }
       }

       public static void AddManyToManyDemo()
       {
           var student = new Student { StudentName = "POCOProxyInDisconnectedScenario student3" };

           var standard = new Standard
           {
               StandardName = "POCOProxyInDisconnectedScenario standard4",
               Description = "Demo standard"
           };
           student.Standard = standard;

           var course1 = new Course { CourseName = "Course1 POCOProxyInDisconnectedScenario student2", Location = "City1" };
           var course2 = new Course { CourseName = "Course2 POCOProxyInDisconnectedScenario student2", Location = "City2" };
           var course3 = new Course { CourseName = "Course3 POCOProxyInDisconnectedScenario student2", Location = "City1" };

           // The teacher points at the same standard object as the student, so only one standard
           // row is inserted and both rows share its key.
           var teacher = new Teacher { TeacherName = "POCOProxyInDisconnectedScenario teacher1", Standard = standard };
           course1.Teacher = teacher;
           course2.Teacher = teacher;
           course3.Teacher = teacher;

           student.Courses.Add(course1);
           student.Courses.Add(course2);
           student.Courses.Add(course3);

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.Students.AddObject(student);
               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario AddManyToManyDemo Successfull");
       }


       public static void UpdateDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               // With lazy loading off, navigation properties hold only what the query loaded, so
               // using them after the context is disposed does not try to query through a closed
               // context.
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               // This depends on AddDemo having stored this name; with no match, FirstOrDefault
               // leaves student null.
               student = dbContext.Students.Where(s => s.StudentName == "POCOProxyInDisconnectedScenario student1").FirstOrDefault();
           }

           // No context tracks this change, so the second context cannot tell which properties
           // differ from the database.
           student.StudentName = "Updated POCOProxyInDisconnectedScenario student1";
           using (var dbContext = new SchoolDBContext())
           {
               // Attach adds the student as Unchanged, and SaveChanges would then write nothing.
               // Marking it Modified flags every scalar property, so the UPDATE writes all
               // columns, including the new name.
               dbContext.Students.Attach(student);
               dbContext.ObjectStateManager.ChangeObjectState(student, EntityState.Modified);
               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario UpdateDemo successfull");
       }

       public static void UpdateOneToOneDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               // Include brings the address back in the same query, which is the only way it gets
               // filled while lazy loading is off.
               student = dbContext.Students
                                  .Include("StudentAddress")
                                  .Where(s => s.StudentName == "POCOProxyInDisconnectedScenario student2").FirstOrDefault();
           }

           student.StudentName = "Updated POCOProxyInDisconnectedScenario student2";
           student.StudentAddress.Address1 = "Updated POCOProxyInDisconnectedScenario Address1";
           student.StudentAddress.Address2 = "Updated POCOProxyInDisconnectedScenario Address2";
           student.StudentAddress.City = "Updated POCOProxyInDisconnectedScenario City";
           student.StudentAddress.State = "Updated POCOProxyInDisconnectedScenario State";

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.Students.Attach(student);
               dbContext.ObjectStateManager.ChangeObjectState(student, EntityState.Modified);
               // Attaching the student also attaches the address it refers to, but each entity
               // keeps its own state, so the address must be marked Modified separately or its new
               // values are not saved.
               dbContext.ObjectStateManager.ChangeObjectState(student.StudentAddress, EntityState.Modified);
               dbContext.SaveChanges();

           }

           Console.WriteLine("POCOProxyInDisconnectedScenario UpdateOneToOneDemo Successfull");
       }


       public static void UpdateOneToManyDemo()
       {
           Standard std = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               // Teachers are loaded eagerly here so that the detached standard carries its full
               // teacher list into the edits below.
               std = dbContext.Standards
                              .Include("Teachers")
                              .Where(s => s.StandardName == "POCOProxy disconnected standard").FirstOrDefault();
           }

           std.StandardName = "Updated POCOProxy disconnected standard";
           std.Description = "Updated standard";

           // These removals and additions change only the in-memory list. Nothing reaches the
           // database until the list is compared with the stored one in the second context.
           if (std.Teachers != null)
           {
               if (std.Teachers.Count >= 2)
               {
                   var teacher1 = std.Teachers.ElementAt(0);
                   var teacher2 = std.Teachers.ElementAt(1);

                   //delete first 2 teacher from standard
                   std.Teachers.Remove(teacher1);
                   std.Teachers.Remove(teacher2);

                   //update first teacher
                   teacher1.TeacherName = "Updated POCOInDisconnectedScenario Teacher1";

                   //reassign first updated teacher to standard
                   std.Teachers.Add(teacher1);
               }
           }

           //add new teacher in standard
           var teacher = new Teacher { TeacherName = "New POCOProxy disconnected Teacher" };
           std.Teachers.Add(teacher);

           using (var newCtx = new SchoolDBContext())
           {
               // dbStd is the tracked copy. All relationship changes are applied to it rather than
               // to the detached std.
               var dbStd = newCtx.Standards.Where(s => s.StandardId == std.StandardId).FirstOrDefault();

               var presentTeachers = std.Teachers.ToList();
               var dbTeachers = dbStd.Teachers.ToList();

               // Teachers are compared by TeacherId. Example: the database holds A, B and C. After
               // the edits above the detached list holds C, A and the new teacher, whose TeacherId
               // is still 0. That gives added = {new}, deleted = {B}, and modified = {A, C}.
               var addedTeachers = presentTeachers.Except(dbTeachers, tchr => tchr.TeacherId);
               var deletedTeachers = dbTeachers.Except(presentTeachers, tchr => tchr.TeacherId);
               // These are teachers present both in the database and in the detached list, which
               // are the only ones that can carry edits. The detached teacher's values are copied
               // onto the tracked one, which is marked Modified so its scalar values are written.
               var modifiedTeachers = dbTeachers.Except(deletedTeachers, tchr => tchr.TeacherId);

               // ToList snapshots the added set. Each is added through the tracked dbStd, so the
               // detached std it still refers to is not inserted as a second standard.
               addedTeachers.ToList().ForEach(t => dbStd.Teachers.Add(t));

               foreach (var t in modifiedTeachers)
               {
                   newCtx.Teachers.Attach(t);
                   // The First lookup cannot come up empty, because each modified teacher was
                   // taken from the database list minus the deleted ones, so a detached teacher
                   // with the same key exists.
                   newCtx.ApplyCurrentValues("Teachers", presentTeachers.First(p => p.TeacherId == t.TeacherId));
                   newCtx.ObjectStateManager.ChangeObjectState(t, EntityState.Modified);
               }

               // This copies only the scalar values, the new StandardName and Description, onto
               // the tracked standard with the same key. It leaves the relationships alone, which
               // is why the teacher collection is compared by hand above.
               newCtx.ApplyCurrentValues("Standards", std);

               // Teachers dropped from the detached list are deleted as rows, not just unlinked
               // from the standard. In the example above, B is deleted.
               deletedTeachers.ToList().ForEach(t => newCtx.Teachers.DeleteObject(t));

               // A single SaveChanges writes the inserted teacher, the updated teachers and
               // standard, and the deleted teacher together.
               newCtx.SaveChanges();

               Console.WriteLine("POCOProxyInDisconnectedScenario UpdateOneToManyDemo Successfull");
           }
       }


       public static void UpdateManyToManyDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               student = dbContext.Students
                                  .Include("Courses")
                                  .Where(s => s.StudentName == "POCOProxyInDisconnectedScenario student3")
                                  .FirstOrDefault();
           }

           student.StudentName = "Updated POCOProxyInDisconnectedScenario student3";

           //remove first course from student
           var course = student.Courses.FirstOrDefault();
           // The course is removed only from the detached collection. The second context finds the
           // removal by comparing course keys.
           student.Courses.Remove(course);

           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               //get current student and its all courses
               var dbStudent = dbContext.Students
                                        .Include("Courses")
                                        .Where(s => s.StudentID == student.StudentID)
                                        .FirstOrDefault();

               var presentCourses = student.Courses.ToList();
               var dbCourses = dbStudent.Courses.ToList();

               // This copies the detached student's scalar values, here the new name, onto the
               // tracked dbStudent with the same key.
               dbContext.ApplyCurrentValues("Students", student); //update student

               // Example: the database links courses 1, 2 and 3. The first one was removed above,
               // leaving 2 and 3. So addedCourses is empty and deletedCourses is {1}. Removing
               // course 1 from dbStudent.Courses deletes only the link between student and course;
               // the course row itself stays.
               var addedCourses = presentCourses.Except(dbCourses, cs => cs.CourseId).ToList();
               var deletedCourses = dbCourses.Except(presentCourses, cs => cs.CourseId).ToList();

               addedCourses.ForEach(cs => dbStudent.Courses.Add(cs));
               deletedCourses.ForEach(cs => dbStudent.Courses.Remove(cs));

               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario UpdateManyToManyDemo Successfull");
       }


       public static void DeleteDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               // Only the student row is loaded; no related data is needed to delete it.
               student = dbContext.Students.Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario student1").FirstOrDefault();
           }

           using (var dbContext = new SchoolDBContext())
           {
               // DeleteObject works only on an entity the context is tracking, so the detached
               // student must be attached first.
               dbContext.Students.Attach(student);
               dbContext.Students.DeleteObject(student);

               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario DeleteDemoInDisconnectedScenario successfull");
       }

       public static void DeleteOneToOneDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               // Lazy loading stays on in this context, but Include already fills StudentAddress
               // before the context is disposed.
               student = dbContext.Students
                                  .Include("StudentAddress")
                                  .Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario student2").FirstOrDefault();
           }

           using (var dbContext = new SchoolDBContext())
           {
               // Only the address is marked for deletion. The student row stays, without its
               // address.
               dbContext.StudentAddresses.Attach(student.StudentAddress);
               dbContext.StudentAddresses.DeleteObject(student.StudentAddress);

               dbContext.SaveChanges();

               Console.WriteLine("POCOProxyInDisconnectedScenario DeleteOneToOneDemo Successfull");
           }
       }


       public static void DeleteOneToManyDemo()
       {
           Standard std = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               std = dbContext.Standards
                              .Include("Teachers")
                              .Where(s => s.StandardName == "Updated POCOProxy disconnected standard").FirstOrDefault();
           }

           using (var dbContext = new SchoolDBContext())
           {
               // This takes whichever teacher the Include query returned first. With no teachers,
               // FirstOrDefault gives null.
               var teacher = std.Teachers.FirstOrDefault();
               dbContext.Teachers.Attach(teacher);
               dbContext.Teachers.DeleteObject(teacher);

               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario DeleteOneToManyDemo Successfull");
       }


       public static void DeleteManyToManyDemo()
       {
           Student student = null;
           using (var dbContext = new SchoolDBContext())
           {
               dbContext.ContextOptions.LazyLoadingEnabled = false;

               student = dbContext.Students
                                  .Include("Courses")
                                  .Where(s => s.StudentName == "Updated POCOProxyInDisconnectedScenario student3")
                                  .FirstOrDefault();
           }

           //remove first course from student
           var course = student.Courses.FirstOrDefault();
           student.Courses.Remove(course);

           using (var dbContext = new SchoolDBContext())
           {
               //get current student and its all courses
               var dbStudent = dbContext.Students
                                        .Include("Courses")
                                        .Where(s => s.StudentID == student.StudentID)
                                        .FirstOrDefault();

               // Only deletions are computed here. Courses linked in the database but missing from
               // the detached list are unlinked, and any courses added to the detached list are
               // ignored.
               var deletedCourses = dbStudent.Courses.Except(student.Courses, cs => cs.CourseId).ToList();
               deletedCourses.ForEach(cs => dbStudent.Courses.Remove(cs));

               dbContext.SaveChanges();
           }

           Console.WriteLine("POCOProxyInDisconnectedScenario DeleteManyToManyDemo Successfull");
       }
    }
}
