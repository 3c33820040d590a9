/*
 * Defines two enums naming the media services and their configuration functions, giving each
 * member a readable label through a Description attribute.
 */
using System.ComponentModel;

namespace Dorsavan.MediaServicesConfiguration.Common
{
    public enum MediaServices
    {
        [Description("Media Service")]
        MediaService = 0,
        [Description("Media Database Backup Service")]
        MediaDatabaseBackupService = 1,
        [Description("Media Sync Service")]
        MediaSyncService = 2,
        [Description("Media Library Service")]
        MediaLibraryService = 3,
        [Description("TV Service")]
        TVService = 4
    }

    /// <summary>
    /// Numbering here starts at 1, sync and backup swap places, and TV has no entry, so integer
    /// values do not carry over from MediaServices.
    /// </summary>
    public enum MediaFunction
    {
        [Description("Media Service Configuration")]
        MediaService = 1,
        [Description("Media Sync Service Configuration")]
        MediaSyncService = 2,
        [Description("Media Database Backup Service Configuration")]
        MediaDatabaseBackupService = 3,
        [Description("Media Library Service Configuration")]
        MediaLibraryService = 4
    }
}
