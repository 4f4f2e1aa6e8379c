/*
 * Hosts the WCF school service on a local HTTP address and calls it through a client channel,
 * sending self-tracking entities over the wire. The test saves a whole graph (student, standard,
 * address, course and teacher) in one UpdateStudent call. It then reads the graph back, renames
 * the student, updates the standard and deletes the student. Rows are counted through Db between
 * the calls and after the host closes. DemoGroupTests reuses OpenHost at the same address, which
 * works because tests never run in parallel.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using SchoolService;
using SchoolSTEDAL.STEEntities;
using Xunit;

namespace School.Tests
{
    public class SchoolServiceTests
    {
        /// <summary>
        /// Mono's ServiceHost.Open leaves an ambient transaction on the thread that opens it, so it
        /// is opened on a thread of its own: the test's own database reads stay outside it.
        /// </summary>
        internal static ServiceHost OpenHost(Uri address)
        {
            var host = new ServiceHost(typeof(SchoolService.SchoolService), address);
            // The empty relative address puts the endpoint at the base address itself.
            host.AddServiceEndpoint(typeof(ISchoolService), new BasicHttpBinding(), "");
            var opener = new Thread(() => host.Open());
            opener.Start();
            // Joining waits until Open has finished, so the endpoint is listening before the
            // caller sends its first request.
            opener.Join();
            return host;
        }

        [Fact]
        public void AddsReadsUpdatesAndDeletesAStudentThroughTheService()
        {
            Db.Reset();
            var address = new Uri("http://localhost:8741/SchoolServiceTests/");
            using (var host = OpenHost(address))
            {
                var factory = new ChannelFactory<ISchoolService>(new BasicHttpBinding(), new EndpointAddress(address));
                ISchoolService service = factory.CreateChannel();

                var student = new Student { StudentName = "STE1", Standard = new Standard { StandardName = "STE Standard" } };
                student.StudentAddress = new StudentAddress { Address1 = "A1", City = "C1", State = "S1" };
                // The teacher shares the student's Standard instance, and the final single
                // Standard row relies on both references saving as one row.
                student.Courses.Add(new Course { CourseName = "C1", Teacher = new Teacher { TeacherName = "T1", Standard = student.Standard } });
                service.UpdateStudent(student);
                // Reading back yields an entity carrying its stored keys, so the rename that
                // follows updates the existing row.
                student = service.GetStudent("STE1");
                Assert.Equal("STE Standard", student.Standard.StandardName);
                Assert.Equal("C1", student.Courses.Single().CourseName);
                student.StudentName = "STE2";
                service.UpdateStudent(student);
                Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Student\" WHERE \"StudentName\" = 'STE2'"));

                var standard = service.GetStandard("STE Standard");
                standard.Description = "Updated";
                service.UpdateStandard(standard);
                Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Standard\" WHERE \"Description\" = 'Updated'"));

                // MarkAsDeleted returns the entity, so the deletion is sent in one call. The final
                // counts expect the student, address and link rows gone, with the course and
                // standard kept.
                service.UpdateStudent(service.GetStudent("STE2").MarkAsDeleted());
                // The factory is closed inside the using block, so the client side shuts down
                // before the host is disposed.
                factory.Close();
            }
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"Student\""));
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"StudentAddress\""));
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"StudentCourse\""));
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Course\""));
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Standard\""));
        }
    }
}
