/*
 * Declares the MpTvDbEntities context for the MpTvDbEntities connection, which expects a
 * database-first model, with seven table sets.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class MpTvDbEntities : DbContext
    {
        public MpTvDbEntities()
            : base("name=MpTvDbEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when it must build a model from code, so reaching it throws
            // instead of inferring a model that could differ from the mapped database.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<CanceledSchedule> CanceledSchedules { get; set; }
        public virtual DbSet<Channel> Channels { get; set; }
        public virtual DbSet<History> Histories { get; set; }
        public virtual DbSet<Program> Programs { get; set; }
        public virtual DbSet<Recording> Recordings { get; set; }
        public virtual DbSet<Schedule> Schedules { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }
    }
}
