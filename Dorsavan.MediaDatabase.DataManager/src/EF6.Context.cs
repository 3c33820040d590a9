/*
 * Declares an EF6 context over the MP2TVE connection string that exposes seven table sets, letting
 * EF's default conventions build the model.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class MP2TVE : DbContext
    {
        /// <summary>
        /// "name=MP2TVE" makes EF look up that named connection string in the application's config
        /// file instead of creating a database by convention.
        /// </summary>
        public MP2TVE()
            : base("name=MP2TVE")
        {
        }
    
        public virtual DbSet<canceledschedule> canceledschedules { get; set; }
        public virtual DbSet<channel> channels { get; set; }
        public virtual DbSet<history> histories { get; set; }
        public virtual DbSet<program> programs { get; set; }
        public virtual DbSet<recording> recordings { get; set; }
        public virtual DbSet<schedule> schedules { get; set; }
        public virtual DbSet<setting> settings { get; set; }
        /// <summary>
        /// Left empty, so table names, keys and column types all come from conventions and
        /// attributes on the entity classes.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }
}
