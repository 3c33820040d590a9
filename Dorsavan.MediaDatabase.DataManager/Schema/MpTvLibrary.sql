-- MpTvLibrary: the recording library. recordingType ids: 1 TV, 2 film/radio (eRecordingType,
-- enumRecordingType); isSynchronized: 1 yes, 0 no (comboYN, enumIsSynchronized).
CREATE TABLE recordingType (idRecordingType INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE recordingCategory (idRecordingCategory INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE libraryRecording (idLibraryRecording INTEGER PRIMARY KEY, idRecordingType INTEGER, fileName TEXT, filePath TEXT, isSynchronized INTEGER NOT NULL DEFAULT 0);
CREATE TABLE libraryCategory (idLibraryCategory INTEGER PRIMARY KEY, idLibraryRecording INTEGER, idRecordingCategory INTEGER, Level INTEGER NOT NULL DEFAULT 0);
