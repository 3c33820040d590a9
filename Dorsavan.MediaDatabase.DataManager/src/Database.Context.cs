/*
 * Defines the DbConfiguration classes that the contexts name through DbConfigurationType. Only the
 * SQLite one registers anything: provider factories for two invariant names and the provider
 * services that EF needs to build commands. The MySQL and SQL Server configurations register
 * nothing in code, which leaves provider lookup to EF's defaults. EF6 loads one DbConfiguration
 * per application domain.
 */
using System;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    public class MySQLDatabaseConfiguration : DbConfiguration
    {
        public MySQLDatabaseConfiguration()
        {
        }
    }

    public class SQLiteDatabaseConfiguration : DbConfiguration
    {
        public SQLiteDatabaseConfiguration()
        {
            // Maps the invariant name "System.Data.SQLite" to the SQLite ADO.NET factory. A
            // connection string's providerName resolves through this registration.
            SetProviderFactory(
                "System.Data.SQLite",
                SQLiteFactory.Instance

            );
            SetProviderFactory(
                "System.Data.SQLite.EF6",
                SQLiteProviderFactory.Instance
            );

            // The provider-services singleton is not public, so it is fetched by reflection; if
            // the assembly or the field cannot be found, providerServicesType or instanceField is
            // null and construction throws.
            var providerServicesType = System.Type.GetType("System.Data.SQLite.EF6.SQLiteProviderServices, System.Data.SQLite.EF6");
            var instanceField = providerServicesType.GetField("Instance",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Static);

            // The field is static, so GetValue takes null as its target.
            var instance = instanceField.GetValue(null);

            // The services are registered only under "System.Data.SQLite". Connections using the
            // EF6 invariant name get a factory above but no services from this constructor.
            SetProviderServices(
                "System.Data.SQLite",
                (System.Data.Entity.Core.Common.DbProviderServices)instance
            );

        }
    }

    public class SQLServerDatabaseConfiguration : DbConfiguration
    {
        public SQLServerDatabaseConfiguration()
        {


        }
    }
}
