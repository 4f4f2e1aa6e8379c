/*
 * Reads student and standard graphs in a fresh context and saves graphs sent back by a client,
 * with each call using its own context that is disposed at the end. Reads call StartTracking after
 * the query, so the returned entities are Unchanged with tracking on. Saves apply the tracked
 * states to a new context and then commit them.
 */
using System.Linq;
using SchoolSTEDAL;
using SchoolSTEDAL.STEEntities;

namespace SchoolService
{
    /// <summary>
    /// Sends self-tracking entities to the client and saves what the client sends back.
    /// </summary>
    public class SchoolService : ISchoolService
    {
        public Student GetStudent(string name)
        {
            using (var context = new SchoolDBEntities())
            {
                var student = context.Students.Include("Standard").Include("StudentAddress").Include("Courses")
                                     .Where(s => s.StudentName == name).FirstOrDefault();
                // When no student matches, FirstOrDefault gives null and null is returned.
                context.StartTracking();
                return student;
            }
        }

        public void UpdateStudent(Student student)
        {
            Save(student);
        }

        public Standard GetStandard(string standardName)
        {
            using (var context = new SchoolDBEntities())
            {
                var standard = context.Standards.Where(s => s.StandardName == standardName).FirstOrDefault();
                context.StartTracking();
                return standard;
            }
        }

        public void UpdateStandard(Standard standard)
        {
            Save(standard);
        }

        private static void Save(IObjectWithChangeTracker entity)
        {
            using (var context = new SchoolDBEntities())
            {
                context.ApplyChanges(entity);
                context.SaveChanges();
            }
        }
    }
}
