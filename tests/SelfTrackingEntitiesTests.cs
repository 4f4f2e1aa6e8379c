/*
 * Exercises the self-tracking entity classes in memory, without any database. The tests cover key
 * changes that are refused once an entity counts as read, and fix-up that keeps references,
 * foreign keys and both collection sides in agreement. They also check that MarkAsDeleted detaches
 * a student, deletes its address and records what it removed. AsRead makes entities look freshly
 * loaded by starting tracking and forcing the Unchanged state.
 */
using System;
using SchoolSTEDAL.STEEntities;
using Xunit;

namespace School.Tests
{
    public class SelfTrackingEntitiesTests
    {
        private static void AsRead(params IObjectWithChangeTracker[] entities)
        {
            foreach (var entity in entities)
            {
                entity.StartTracking();
                entity.ChangeTracker.State = ObjectState.Unchanged;
            }
        }

        [Fact]
        public void AKeyChangesOnlyWhileUntrackedOrAdded()
        {
            var student = new Student { StudentID = 1 };
            student.StartTracking();
            student.StudentID = 2;
            AsRead(student);
            // Once the entity counts as read, setting its key throws, and the key keeps the value
            // 2 set before AsRead.
            Assert.Throws<InvalidOperationException>(() => student.StudentID = 3);
            Assert.Equal(2, student.StudentID);
        }

        [Fact]
        public void ReferencesForeignKeysAndCollectionsKeepBothSidesInStep()
        {
            var standard = new Standard { StandardId = 5 };
            var student = new Student { Standard = standard };
            // Setting the reference copies the key 5 into StandardId and adds the student to the
            // standard's Students.
            Assert.Equal(5, student.StandardId);
            Assert.Contains(student, standard.Students);

            // A foreign key that no longer matches clears the reference and takes the student out
            // of the old collection.
            student.StandardId = 6;
            Assert.Null(student.Standard);
            Assert.DoesNotContain(student, standard.Students);

            var course = new Course();
            student.Courses.Add(course);
            Assert.Contains(student, course.Students);
            // Removing from either side of the many-to-many also removes the entry from the other
            // side.
            course.Students.Remove(student);
            Assert.Empty(student.Courses);
        }

        [Fact]
        public void MarkAsDeletedClearsTheLinksAndDeletesTheAddress()
        {
            var standard = new Standard();
            var address = new StudentAddress();
            var course = new Course();
            var student = new Student { Standard = standard, StudentAddress = address };
            student.Courses.Add(course);
            AsRead(student, standard, address, course);

            student.MarkAsDeleted();

            Assert.Equal(ObjectState.Deleted, student.ChangeTracker.State);
            Assert.Empty(standard.Students);
            Assert.Empty(course.Students);
            Assert.Null(address.Student);
            Assert.Equal(ObjectState.Deleted, address.ChangeTracker.State);
            // The removed address stays reachable through OriginalValues, and the removed course
            // through the removed-objects record, under their property names.
            Assert.Same(address, student.ChangeTracker.OriginalValues["StudentAddress"]);
            Assert.Contains(course, student.ChangeTracker.ObjectsRemovedFromCollectionProperties["Courses"]);
        }
    }
}
