/*
 * A plain holder for episode details. It has no mapping attributes, and no context here exposes
 * it.
 */
namespace Dorsavan.MediaDatabase.DataManager
{
    public class Episode
    {
        public bool IsSeries { get; set; }
        public string EpisodeName { get; set; }
        public string SeriesNumber { get; set; }
        public string EpisodeNumber { get; set; }
        public string Description { get; set; }
    }
 
}
