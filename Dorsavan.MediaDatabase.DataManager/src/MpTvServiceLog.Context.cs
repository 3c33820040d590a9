/*
 * An EF6 context over the service log, error-type and media-server tables, using the SQLite
 * configuration and the MpTvServiceLog connection string.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class MpTvServiceLog : DbContext
    {
        public MpTvServiceLog()
            : base("name=MpTvServiceLog")
        {
        }

        
        public virtual DbSet<errorType> errorTypes { get; set; }
        public virtual DbSet<mediaServer> mediaServers { get; set; }
        public virtual DbSet<tvServiceLog> tvServiceLogs { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
      
        }
    }
}
