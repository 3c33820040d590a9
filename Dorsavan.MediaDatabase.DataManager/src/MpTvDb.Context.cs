/*
 * Two EF6 contexts over the same seven-table TV schema. MpTvDbSQL uses the lowercase, long-keyed
 * entities with the SQLite configuration. MpTvDb uses the PascalCase, int-keyed entities with the
 * SQL Server configuration.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class MpTvDbSQL : DbContext
    {
        /// <summary>
        /// With no base argument, EF falls back to its default convention, keyed on the context
        /// type name, to find or create a connection.
        /// </summary>
        public MpTvDbSQL( )
        {
        }
        public virtual DbSet<canceledschedule> canceledschedules { get; set; }

        public virtual DbSet<channel> channels { get; set; }
        public virtual DbSet<history> histories { get; set; }
        public virtual DbSet<program> programs { get; set; }
        public virtual DbSet<recording> recordings { get; set; }
        public virtual DbSet<schedule> schedules { get; set; }
        public virtual DbSet<setting> settings { get; set; }

  

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

        }

    }

    /// <summary>
    /// The SQL Server configuration registers nothing, so provider resolution for this context
    /// comes entirely from EF defaults and the config file.
    /// </summary>
    [DbConfigurationType(typeof(SQLServerDatabaseConfiguration))]
    public class MpTvDb : DbContext
    {
        public MpTvDb()
            : base("name=MpTvDb")
        {
        }
        public virtual DbSet<CanceledSchedule> CanceledSchedules { get; set; }

        public virtual DbSet<Channel> Channels { get; set; }
        public virtual DbSet<History> Histories { get; set; }
        public virtual DbSet<Program> Programs { get; set; }
        public virtual DbSet<Recording> Recordings { get; set; }
        public virtual DbSet<Schedule> Schedules { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

        }

    }
}
