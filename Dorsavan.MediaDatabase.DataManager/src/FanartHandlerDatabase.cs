/*
 * Maps Entity Framework 6 entities onto a SQLite store, through the configuration type named on
 * the context, with one class per table: images, movie collections, name/value parameters, record
 * labels and album-to-label links. The context reads its connection string from the configuration
 * entry it names in its constructor. Keys come from attributes, and OnModelCreating restates the
 * two composite keys, where the fluent calls take precedence over the attributes.
 */
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("Image")]
    public class Image
    {
        [StringLength(int.MaxValue)]
        public string Category { get; set; }

        [StringLength(int.MaxValue)]
        public string SubCategory { get; set; }

        [StringLength(int.MaxValue)]
        public string Section { get; set; }

        /// <summary>
        /// Id, Provider and Key1 together form the key, with Column orders 0, 1 and 2 matching the
        /// order given to HasKey below.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [StringLength(int.MaxValue)]
        public string Provider { get; set; }

        [Key]
        [Column(Order = 2)]
        [StringLength(int.MaxValue)]
        public string Key1 { get; set; }

        [StringLength(int.MaxValue)]
        public string Key2 { get; set; }

        [StringLength(int.MaxValue)]
        public string Info { get; set; }

        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string Id { get; set; }

        [StringLength(int.MaxValue)]
        public string FullPath { get; set; }

        [StringLength(int.MaxValue)]
        public string SourcePath { get; set; }

        [StringLength(int.MaxValue)]
        public string MBID { get; set; }

        public bool AvailableRandom { get; set; }

        public bool Enabled { get; set; }

        public bool DummyItem { get; set; }

        public bool Protected { get; set; }

        /// <summary>
        /// Ratio, iWidth and iHeight are nullable, so a row can be stored without dimensions, while
        /// the four bools above always hold a value, false when unset.
        /// </summary>
        public float? Ratio { get; set; }

        public long? iWidth { get; set; }

        public long? iHeight { get; set; }

        [StringLength(int.MaxValue)]
        public string Time_Stamp { get; set; }

        [StringLength(int.MaxValue)]
        public string Last_Access { get; set; }
    }

    [Table("MovieCollections")]
    public class MovieCollection
    {
        [Key]
        [StringLength(int.MaxValue)]
        public string ID { get; set; }

        [StringLength(int.MaxValue)]
        public string Name { get; set; }

        [StringLength(int.MaxValue)]
        public string Time_Stamp { get; set; }
    }

    [Table("Params")]
    public class Param
    {
        /// <summary>
        /// A C# member cannot share the name of its enclosing class, so the property is called
        /// Param1 and mapped back to the column Param.
        /// </summary>
        [Key]
        [Column("Param")]
        [StringLength(int.MaxValue)]
        public string Param1 { get; set; }

        [StringLength(int.MaxValue)]
        public string Value { get; set; }
    }

    [Table("RecordLabel")]
    public class RecordLabel
    {
        [Key]
        [StringLength(int.MaxValue)]
        public string mbid { get; set; }

        [StringLength(int.MaxValue)]
        public string name { get; set; }

        [StringLength(int.MaxValue)]
        public string Time_Stamp { get; set; }
    }

    [Table("RecordLabelAlbum")]
    public class RecordLabelAlbum
    {
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string AlbumMBID { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(int.MaxValue)]
        public string RecordLabelMBID { get; set; }
    }

    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class FanartHandler : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up the connection string in the application
        /// configuration and throw if no FanartHandler entry exists, instead of treating the text
        /// as a database name.
        /// </summary>
        public FanartHandler() : base("name=FanartHandler")
        {
        }

        public virtual DbSet<Image> Images { get; set; }
        public virtual DbSet<MovieCollection> MovieCollections { get; set; }
        public virtual DbSet<Param> Params { get; set; }
        public virtual DbSet<RecordLabel> RecordLabels { get; set; }
        public virtual DbSet<RecordLabelAlbum> RecordLabelAlbums { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The order here is the order Find expects its key values in, (Id, Provider, Key1), so
            // it must stay in step with the Column orders.
            modelBuilder.Entity<Image>()
                .HasKey(e => new { e.Id, e.Provider, e.Key1 });

            // The key is the pair itself, so an album can link to several labels and a label to
            // several albums, but the same pair is stored once.
            modelBuilder.Entity<RecordLabelAlbum>()
                .HasKey(e => new { e.AlbumMBID, e.RecordLabelMBID });
        }
    }
}
