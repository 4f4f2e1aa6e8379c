// Stand-in: the ADO.NET provider factory of a small Entity Framework 4 provider for PostgreSQL
// (no served package has one). Connections, commands and parameters are Npgsql's.
using System;
using System.Data.Common;
using System.Reflection;
using Npgsql;

namespace PgEntityProvider
{
    public sealed class PgProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly PgProviderFactory Instance = new PgProviderFactory();

        static PgProviderFactory()
        {
            // Mono's System.Data.Entity ships without the schemas it validates metadata against;
            // EntityFramework.dll (EF6) holds resources of the same names.
            AppDomain.CurrentDomain.ResourceResolve += (sender, e) =>
                e.Name.StartsWith("System.Data.Resources.", StringComparison.Ordinal)
                    ? Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                    : null;
        }

        public override DbConnection CreateConnection()
        {
            return new NpgsqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new NpgsqlCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new NpgsqlParameter();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? PgProviderServices.Instance : null;
        }
    }
}
