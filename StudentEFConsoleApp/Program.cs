/*
 * Runs each demo family in turn: entity objects, POCO proxies in a connected context, POCO proxies
 * across contexts, and plain POCOs across contexts. It then runs a short add, update and delete
 * sequence against a WCF service using self-tracking entities, and waits for a key. Within each
 * family the calls go add, then update, then delete, because the later methods find their rows by
 * names the earlier ones wrote. Nothing here catches exceptions, so a failing demo stops all the
 * ones after it.
 */
using System;
using System.Linq;
using System.Data.Objects;
using System.Data.EntityClient;

using SchoolPOCOProxyDAL.POCOProxyEntities;
using SchoolDAL;
using SchoolPOCOProxyDAL;
using SchoolPOCODAL.POCOEntities;
namespace StudentEFConsoleApp
{
    class Program
    {
        static void Main(string[] args)
        {
         

            EntityObjectDemo.AddDemo();
            EntityObjectDemo.AddOneToOneDemo();
            EntityObjectDemo.AddOneToManyDemo();
            EntityObjectDemo.AddManyToManyDemo();

            EntityObjectDemo.UpdateDemo();
            EntityObjectDemo.UpdateOneToOneDemo();
            EntityObjectDemo.UpdateOneToManyDemo();
            EntityObjectDemo.UpdateManyToManyDemo();

            EntityObjectDemo.DeleteDemo();
            EntityObjectDemo.DeleteOneToOneDemo();
            EntityObjectDemo.DeleteOneToManyDemo();
            EntityObjectDemo.DeleteManyToManyDemo();

            // A blank line separates the console output of each demo family.
            Console.WriteLine(" ");

            POCOProxyInConnectedScenario.AddDemo();
            POCOProxyInConnectedScenario.AddOneToOneDemo();
            POCOProxyInConnectedScenario.AddOneToManyDemo();
            POCOProxyInConnectedScenario.AddManyToManyDemo();

            POCOProxyInConnectedScenario.UpdateDemo();
            POCOProxyInConnectedScenario.UpdateOneToOneDemo();
            POCOProxyInConnectedScenario.UpdateOneToManyDemo();
            POCOProxyInConnectedScenario.UpdateManyToManyDemo();

            POCOProxyInConnectedScenario.DeleteDemo();
            POCOProxyInConnectedScenario.DeleteOneToOneDemo();
            POCOProxyInConnectedScenario.DeleteOneToManyDemo();
            POCOProxyInConnectedScenario.DeleteManyToManyDemo();

            Console.WriteLine(" ");

            POCOProxyInDisconnectedScenario.AddDemo();
            POCOProxyInDisconnectedScenario.AddOneToOneDemo();
            POCOProxyInDisconnectedScenario.AddOneToManyDemo();
            POCOProxyInDisconnectedScenario.AddManyToManyDemo();
            
            POCOProxyInDisconnectedScenario.UpdateDemo();
            POCOProxyInDisconnectedScenario.UpdateOneToOneDemo();
            POCOProxyInDisconnectedScenario.UpdateOneToManyDemo();
            POCOProxyInDisconnectedScenario.UpdateManyToManyDemo();

            POCOProxyInDisconnectedScenario.DeleteDemo();
            POCOProxyInDisconnectedScenario.DeleteOneToOneDemo();
            POCOProxyInDisconnectedScenario.DeleteOneToManyDemo();
            POCOProxyInDisconnectedScenario.DeleteManyToManyDemo();

            Console.WriteLine(" ");

            POCOInDisconnectedScenario.AddDemo();
            POCOInDisconnectedScenario.AddOneToOneDemo();
            POCOInDisconnectedScenario.AddOneToManyDemo();
            POCOInDisconnectedScenario.AddManyToManyDemo();

            POCOInDisconnectedScenario.UpdateDemo();
            POCOInDisconnectedScenario.UpdateOneToOneDemo();
            POCOInDisconnectedScenario.UpdateOneToManyDemo();
            POCOInDisconnectedScenario.UpdateManyToManyDemo();

            POCOInDisconnectedScenario.DeleteDemo();
            POCOInDisconnectedScenario.DeleteOneToOneDemo();
            POCOInDisconnectedScenario.DeleteOneToManyDemo();
            POCOInDisconnectedScenario.DeleteManyToManyDemo();

            Console.WriteLine(" ");
            Console.WriteLine("Accessing WCF service from STE");
            STEInDisconnectedScenario.AddDemo();
            STEInDisconnectedScenario.UpdateDemo();
            STEInDisconnectedScenario.DeleteDemo();

           

            Console.WriteLine(" ");
            Console.WriteLine("Demo Complete Successfully");
            // This waits for a keypress so the console window stays open to show the results.
            Console.ReadKey();
        }


        private static void CallToStoredProcedure()
        {
        }
    }
}
