namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// The recordingType ids of the recording library (MpTvLibrary); the same values as
    /// StorageHelper.eRecordingType.
    /// </summary>
    public enum enumRecordingType
    {
        TV = 1,
        Radio = 2
    }

    /// <summary>
    /// The values of libraryRecording.isSynchronized; the same values as StorageHelper.comboYN.
    /// </summary>
    public enum enumIsSynchronized
    {
        NO = 0,
        YES = 1
    }
}
