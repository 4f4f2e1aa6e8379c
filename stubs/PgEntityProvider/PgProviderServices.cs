// Stand-in: the Entity Framework 4 provider services for PostgreSQL: the provider manifest and
// the command definitions built by PgSqlGenerator.
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Xml;

namespace PgEntityProvider
{
    public sealed class PgProviderServices : DbProviderServices
    {
        public static readonly PgProviderServices Instance = new PgProviderServices();
        private static readonly PgProviderManifest Manifest = new PgProviderManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return CreateCommandDefinition(PgSqlGenerator.Generate(commandTree));
        }

        /// <summary>
        /// The connection is never read: the token is fixed, and GetDbProviderManifest ignores it
        /// anyway.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Manifest;
        }
    }

    internal sealed class PgProviderManifest : DbXmlEnabledProviderManifest
    {
        public PgProviderManifest()
            : base(XmlReader.Create(typeof(PgProviderManifest).Assembly.GetManifestResourceStream("PgEntityProvider.ProviderManifest.xml")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return Convert(storeType, PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return Convert(edmType, GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }

        /// <summary>
        /// Every information type throws here, where a full provider returns readers for its store
        /// schema definition and mapping.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("The PostgreSQL stand-in provider has no " + informationType + ".");
        }

        private static TypeUsage Convert(TypeUsage from, PrimitiveType to)
        {
            if (to.PrimitiveTypeKind != PrimitiveTypeKind.String)
            {
                return TypeUsage.CreateDefaultTypeUsage(to);
            }
            Facet maxLength;
            if (from.Facets.TryGetValue("MaxLength", false, out maxLength) && !maxLength.IsUnbounded && maxLength.Value != null)
            {
                return TypeUsage.CreateStringTypeUsage(to, true, false, (int)maxLength.Value);
            }
            return TypeUsage.CreateStringTypeUsage(to, true, false);
        }
    }
}
