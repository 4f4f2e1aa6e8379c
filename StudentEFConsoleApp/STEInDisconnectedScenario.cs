using System;
using System.ServiceModel;
using SchoolService;
using SchoolSTEDAL.STEEntities;

namespace StudentEFConsoleApp
{
    /// <summary>
    /// The same steps through the WCF SchoolService: the self-tracking entities carry their own
    /// changes to the service, which saves them. Each method opens its own channel.
    /// </summary>
    public class STEInDisconnectedScenario
    {
        public static void AddDemo()
        {
            Student student = new Student { StudentName = "STEInDisconnectedScenario student1" };
            student.Standard = new Standard { StandardName = "STEInDisconnectedScenario Standard1" };

            // A new entity is Added until the service saves it, so the standard is inserted too.
            Call(service => service.UpdateStudent(student));

            Console.WriteLine("STEInDisconnectedScenario AddDemo successfull");
        }

        public static void UpdateDemo()
        {
            Call(service =>
            {
                // What the service returns is tracked from here on, so the rename marks it Modified.
                Student student = service.GetStudent("STEInDisconnectedScenario student1");
                student.StudentName = "Updated STEInDisconnectedScenario student1";
                service.UpdateStudent(student);

                Standard standard = service.GetStandard("STEInDisconnectedScenario Standard1");
                standard.StandardName = "Updated STEInDisconnectedScenario Standard1";
                standard.Description = "Updated standard";
                service.UpdateStandard(standard);
            });

            Console.WriteLine("STEInDisconnectedScenario UpdateDemo successfull");
        }

        public static void DeleteDemo()
        {
            Call(service =>
            {
                Student student = service.GetStudent("Updated STEInDisconnectedScenario student1");
                service.UpdateStudent(student.MarkAsDeleted());
            });

            Console.WriteLine("STEInDisconnectedScenario DeleteDemo successfull");
        }

        private static void Call(Action<ISchoolService> steps)
        {
            using (var factory = new ChannelFactory<ISchoolService>("SchoolService"))
            {
                steps(factory.CreateChannel());
            }
        }
    }
}
