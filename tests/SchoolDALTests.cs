using System.Linq;
using SchoolDAL;
using Xunit;

namespace School.Tests
{
    public class SchoolDALTests
    {
        [Fact]
        public void AddsReadsUpdatesAndDeletesThroughSchoolDBEntities()
        {
            Db.Reset();
            using (var context = new SchoolDBEntities())
            {
                var student = new Student { StudentName = "S1", Standard = new Standard { StandardName = "Std1" } };
                student.StudentAddress = new StudentAddress { Address1 = "A1", City = "C1", State = "ST" };
                student.Standard.Teachers.Add(new Teacher { TeacherName = "T1" });
                student.Courses.Add(new Course { CourseName = "C1", Teacher = student.Standard.Teachers.First() });
                context.Students.AddObject(student);
                context.SaveChanges();
            }
            using (var context = new SchoolDBEntities())
            {
                var standard = context.Standards.Include("Teachers").Single(s => s.StandardName == "Std1");
                Assert.Equal("T1", standard.Teachers.Single().TeacherName);
                var student = context.Students.Include("Courses").Single(s => s.StudentName == "S1");
                Assert.Equal("C1", student.Courses.Single().CourseName);
                Assert.Equal("A1", student.StudentAddress.Address1);
                student.StudentName = "S2";
                student.Courses.Clear();
                context.SaveChanges();
            }
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Student\" WHERE \"StudentName\" = @p0", "S2"));
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"StudentCourse\""));
            using (var context = new SchoolDBEntities())
            {
                var student = context.Students.Single(s => s.StudentName == "S2");
                context.StudentAddresses.DeleteObject(student.StudentAddress);
                context.Students.DeleteObject(student);
                context.SaveChanges();
            }
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"Student\""));
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"StudentAddress\""));
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Course\""));
        }
    }
}
