/*
 * An EF6 context over the path and setting tables in the SQLite database named by the
 * FolderDatabase3 connection string.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using System.Data.SQLite;
using System.Data.Entity.Core.EntityClient;

namespace Dorsavan.MediaDatabase.DataManager
{
    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class FolderDatabase3 : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF throw when the config file has no connection string of that
        /// name.
        /// </summary>
        public FolderDatabase3()
            : base("name=FolderDatabase3")
        {



        }

        public virtual DbSet<tblPath> tblPaths { get; set; }
        public virtual DbSet<tblSetting> tblSettings { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

        }
    }
}
