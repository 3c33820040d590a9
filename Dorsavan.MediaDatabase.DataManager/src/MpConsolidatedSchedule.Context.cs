/*
 * An EF6 context for schedule-matching, favourite-channel and timeshift tables, using the SQLite
 * configuration and the MpConsolidatedSchedule connection string.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class MpConsolidatedSchedule : DbContext
    {
        public MpConsolidatedSchedule()
            : base("name=MpConsolidatedSchedule")
        {
        }
        public virtual DbSet<consolidatedSchedule> consolidatedSchedules { get; set; }
        public virtual DbSet<favoriteChannel> favoriteChannels { get; set; }
        public virtual DbSet<timeshift> timeshifts { get; set; }

        /// <summary>
        /// Nothing is added here, so tables and keys come only from entity attributes and EF
        /// conventions.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
      
        }
    }
}
