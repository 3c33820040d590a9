/*
 * An EF6 context exposing ClientDatabases and ClientFolders over SQLite, found through the
 * MpTvClient connection string.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class MpTvClient : DbContext
    {
        public MpTvClient()
            : base("name=MpTvClient")
        {
        }

        public virtual DbSet<ClientDatabase> ClientDatabases { get; set; }
        public virtual DbSet<ClientFolder> ClientFolders { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
      
        }
    }
}
