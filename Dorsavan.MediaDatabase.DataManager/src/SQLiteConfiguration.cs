/*
 * Registers SQLite with EF6 in code, adding ADO.NET factories for two invariant names and the EF
 * provider services for System.Data.SQLite. EF picks this DbConfiguration up when it sits in the
 * same assembly as the contexts.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Windows;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Data.Entity.Core.Common;
using Dorsavan.MediaDatabase.Common;


namespace Dorsavan.MediaDatabase.DataManager
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            // The Instance field is not public, so it is read through reflection. If the type or
            // field cannot be found, GetType or GetField returns null and the chained call throws.
            var instanceField = Type.GetType("System.Data.SQLite.EF6.SQLiteProviderServices, System.Data.SQLite.EF6").GetField("Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // Without these services, EF cannot produce SQL for connections that name
            // System.Data.SQLite.
            SetProviderServices("System.Data.SQLite", (DbProviderServices)instanceField.GetValue(null));
        }

    }
}
