/*
 * Declares a WCF service contract with four operations that return a Student or Standard for a
 * given string and accept one back for update.
 */
using System.ServiceModel;
using SchoolSTEDAL.STEEntities;

namespace SchoolService
{
    [ServiceContract]
    public interface ISchoolService
    {

        [OperationContract]
       Student GetStudent(string name);

        [OperationContract]
      void UpdateStudent(Student student);

        [OperationContract]
         Standard GetStandard(string standardName);

        [OperationContract]
         void UpdateStandard(Standard standard);

    }
}
