/*
 * Checks the rows that groups of demo methods leave in PostgreSQL. Run resets the schema and then
 * calls the given steps in order, so each step works on what the earlier ones wrote. The helpers
 * count matching rows by name through Db. Two disconnected groups run only their add and update
 * steps through Run, check that state, and then call the delete steps directly so the same rows
 * carry on. The STE group keeps the WCF service hosted while its steps run.
 */
using System;
using StudentEFConsoleApp;
using Xunit;

namespace School.Tests
{
    /// <summary>
    /// Each demo group runs in Main's order on a fresh schema; the rows it leaves are checked.
    /// </summary>
    public class DemoGroupTests
    {
        /// <summary>
        /// The reset comes first, so no test sees rows left by another. If a step throws, the later
        /// steps are skipped and the test fails with that exception.
        /// </summary>
        private static void Run(params Action[] steps)
        {
            Db.Reset();
            foreach (var step in steps)
            {
                step();
            }
        }

        private static long Students(string name)
        {
            // Identifiers are quoted because PostgreSQL folds unquoted mixed-case names to
            // lowercase.
            return Db.Count("SELECT count(*) FROM \"Student\" WHERE \"StudentName\" = @p0", name);
        }

        private static long Teachers(string standardName)
        {
            // The inner join counts only teachers whose StandardId points at a standard of this
            // name. If no such standard exists, the count is 0.
            return Db.Count("SELECT count(*) FROM \"Teacher\" t JOIN \"Standard\" s ON s.\"StandardId\" = t.\"StandardId\" WHERE s.\"StandardName\" = @p0", standardName);
        }

        private static long Courses(string studentName)
        {
            // Counts rows in the StudentCourse link table, that is, the student's enrollments, not
            // Course rows.
            return Db.Count("SELECT count(*) FROM \"StudentCourse\" l JOIN \"Student\" s ON s.\"StudentID\" = l.\"StudentId\" WHERE s.\"StudentName\" = @p0", studentName);
        }

        private static long Addresses()
        {
            // Counts every address row, not only those of the group under test.
            return Db.Count("SELECT count(*) FROM \"StudentAddress\"");
        }

        private static long Rows(string table, string column, string value)
        {
            // Table and column are pasted into the SQL text inside quotes, and only the value is a
            // parameter. They must therefore be exact, case-sensitive schema names.
            return Db.Count("SELECT count(*) FROM \"" + table + "\" WHERE \"" + column + "\" = @p0", value);
        }

        [Fact]
        public void EntityObjectDemoGroup()
        {
            Run(EntityObjectDemo.AddDemo, EntityObjectDemo.AddOneToOneDemo, EntityObjectDemo.AddOneToManyDemo, EntityObjectDemo.AddManyToManyDemo,
                EntityObjectDemo.UpdateDemo, EntityObjectDemo.UpdateOneToOneDemo, EntityObjectDemo.UpdateOneToManyDemo, EntityObjectDemo.UpdateManyToManyDemo,
                EntityObjectDemo.DeleteDemo, EntityObjectDemo.DeleteOneToOneDemo, EntityObjectDemo.DeleteOneToManyDemo, EntityObjectDemo.DeleteManyToManyDemo);

            // A count of zero also fits a rename that never happened. The paired count of 1 for
            // Student2 is what shows that the update steps ran.
            Assert.Equal(0, Students("Updated EntityObjectDemo Student1"));
            Assert.Equal(1, Students("Updated EntityObjectDemo Student2"));
            Assert.Equal(0, Addresses());
            Assert.Equal(3, Teachers("Updated EntityObjectDemo standard3"));
            Assert.Equal(1, Courses("Updated EntityObjectDemo Student3"));
        }

        [Fact]
        public void POCOProxyInConnectedScenarioGroup()
        {
            Run(POCOProxyInConnectedScenario.AddDemo, POCOProxyInConnectedScenario.AddOneToOneDemo, POCOProxyInConnectedScenario.AddOneToManyDemo, POCOProxyInConnectedScenario.AddManyToManyDemo,
                POCOProxyInConnectedScenario.UpdateDemo, POCOProxyInConnectedScenario.UpdateOneToOneDemo, POCOProxyInConnectedScenario.UpdateOneToManyDemo, POCOProxyInConnectedScenario.UpdateManyToManyDemo,
                POCOProxyInConnectedScenario.DeleteDemo, POCOProxyInConnectedScenario.DeleteOneToOneDemo, POCOProxyInConnectedScenario.DeleteOneToManyDemo, POCOProxyInConnectedScenario.DeleteManyToManyDemo);

            Assert.Equal(0, Students("Updated POCOProxyInConnectedScenario Student1"));
            Assert.Equal(1, Students("Updated POCOProxyInConnectedScenario Student2"));
            Assert.Equal(0, Addresses());
            // Three teachers, one deleted, one added, one moved in from standard4, one deleted.
            Assert.Equal(3, Teachers("Updated POCOProxyInConnectedScenario standard3"));
            // A join count of 0 holds whether this standard lost its teachers or no longer exists
            // under this name.
            Assert.Equal(0, Teachers("POCOProxyInConnectedScenario standard4"));
            Assert.Equal(1, Courses("Updated POCOProxyInConnectedScenario Student3"));
        }

        [Fact]
        public void POCOProxyInDisconnectedScenarioGroup()
        {
            // Only the add and update steps go through Run. This lets the state between updates
            // and deletes be checked before the deletes continue.
            Run(POCOProxyInDisconnectedScenario.AddDemo, POCOProxyInDisconnectedScenario.AddOneToOneDemo, POCOProxyInDisconnectedScenario.AddOneToManyDemo, POCOProxyInDisconnectedScenario.AddManyToManyDemo,
                POCOProxyInDisconnectedScenario.UpdateDemo, POCOProxyInDisconnectedScenario.UpdateOneToOneDemo, POCOProxyInDisconnectedScenario.UpdateOneToManyDemo, POCOProxyInDisconnectedScenario.UpdateManyToManyDemo);

            // The detached renames reach the rows that were loaded, and no second standard is inserted.
            Assert.Equal(0, Rows("Standard", "StandardName", "POCOProxy disconnected standard"));
            Assert.Equal(0, Rows("Teacher", "TeacherName", "POCOProxy disconnected Teacher1"));
            Assert.Equal(3, Teachers("Updated POCOProxy disconnected standard"));

            // The deletes are called directly, because Run would reset the schema and discard the
            // updated rows.
            POCOProxyInDisconnectedScenario.DeleteDemo();
            POCOProxyInDisconnectedScenario.DeleteOneToOneDemo();
            POCOProxyInDisconnectedScenario.DeleteOneToManyDemo();
            POCOProxyInDisconnectedScenario.DeleteManyToManyDemo();

            Assert.Equal(0, Students("Updated POCOProxyInDisconnectedScenario student1"));
            Assert.Equal(1, Students("Updated POCOProxyInDisconnectedScenario student2"));
            Assert.Equal(0, Addresses());
            // A result of 1 shows that the renamed standard outlives the deletes and appears
            // exactly once.
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Standard\" WHERE \"StandardName\" = 'Updated POCOProxy disconnected standard'"));
            Assert.Equal(1, Courses("Updated POCOProxyInDisconnectedScenario student3"));
        }

        [Fact]
        public void POCOInDisconnectedScenarioGroup()
        {
            Run(POCOInDisconnectedScenario.AddDemo, POCOInDisconnectedScenario.AddOneToOneDemo, POCOInDisconnectedScenario.AddOneToManyDemo, POCOInDisconnectedScenario.AddManyToManyDemo,
                POCOInDisconnectedScenario.UpdateDemo, POCOInDisconnectedScenario.UpdateOneToOneDemo, POCOInDisconnectedScenario.UpdateOneToManyDemo, POCOInDisconnectedScenario.UpdateManyToManyDemo);

            // Exactly one row shows that the rename was saved as an update of the existing
            // teacher, not as an extra row.
            Assert.Equal(1, Rows("Teacher", "TeacherName", "Updated POCOInDisconnectedScenario Teacher1"));

            POCOInDisconnectedScenario.DeleteDemo();
            POCOInDisconnectedScenario.DeleteOneToOneDemo();
            POCOInDisconnectedScenario.DeleteOneToManyDemo();
            POCOInDisconnectedScenario.DeleteManyToManyDemo();

            Assert.Equal(0, Students("Updated POCOInDisconnectedScenario student1"));
            Assert.Equal(1, Students("Updated POCOInDisconnectedScenario student2"));
            Assert.Equal(0, Addresses());
            // Three teachers: the update drops the second, the delete the first.
            Assert.Equal(1, Teachers("Updated POCOInDisconnectedScenario standard3"));
            Assert.Equal(1, Courses("Updated POCOInDisconnectedScenario student3"));
        }

        [Fact]
        public void POCOProxyInDisconnectedScenarioWithoutIncludeUpdates()
        {
            // This group runs no delete steps, so it ends with its data in place. The next test's
            // reset clears it.
            Run(POCOProxyInDisconnectedScenarioWithoutInclude.AddDemo, POCOProxyInDisconnectedScenarioWithoutInclude.AddOneToOneDemo, POCOProxyInDisconnectedScenarioWithoutInclude.AddOneToManyDemo, POCOProxyInDisconnectedScenarioWithoutInclude.AddManyToManyDemo,
                POCOProxyInDisconnectedScenarioWithoutInclude.UpdateDemo, POCOProxyInDisconnectedScenarioWithoutInclude.UpdateOneToOneDemo, POCOProxyInDisconnectedScenarioWithoutInclude.UpdateOneToManyDemo, POCOProxyInDisconnectedScenarioWithoutInclude.UpdateManyToManyDemo);

            Assert.Equal(1, Rows("StudentAddress", "City", "City2"));
            Assert.Equal(1, Rows("Teacher", "TeacherName", "POCOProxyInDisconnectedScenario New Teacher"));
            // Two link rows means the many-to-many update left this student with two enrollments.
            Assert.Equal(2, Courses("Updated POCOProxyInDisconnectedScenario Student3"));
        }

        [Fact]
        public void STEInDisconnectedScenarioGroup()
        {
            // The service is hosted at this address while the three steps run. It is disposed
            // before the counts are read.
            using (var host = SchoolServiceTests.OpenHost(new Uri("http://localhost:8741/SchoolServiceTests/")))
            {
                Run(STEInDisconnectedScenario.AddDemo, STEInDisconnectedScenario.UpdateDemo, STEInDisconnectedScenario.DeleteDemo);
            }

            // This counts every student, so it holds only if the group leaves no student rows at
            // all.
            Assert.Equal(0, Db.Count("SELECT count(*) FROM \"Student\""));
            Assert.Equal(1, Db.Count("SELECT count(*) FROM \"Standard\" WHERE \"StandardName\" = 'Updated STEInDisconnectedScenario Standard1' AND \"Description\" = 'Updated standard'"));
        }
    }
}
