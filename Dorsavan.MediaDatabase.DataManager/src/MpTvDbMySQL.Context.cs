/*
 * An EF6 context for the lowercase TV entities, tied to the MySQL configuration and the
 * MpTvDbMySQL connection string. Its sets mirror MpTvDbSQL, so both read the same entity classes
 * through different providers.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(MySQLDatabaseConfiguration))]
    public class MpTvDbMySQL : DbContext
    {
        /// <summary>
        /// The "name=" form requires a connection string of that name in the config file, otherwise
        /// EF throws.
        /// </summary>
        public MpTvDbMySQL()
            : base("name=MpTvDbMySQL")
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
}
