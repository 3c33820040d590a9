-- FanartHandler: the Fanart Handler plugin's database.
CREATE TABLE Image (Id TEXT NOT NULL, Category TEXT, SubCategory TEXT, Section TEXT, Provider TEXT NOT NULL, Key1 TEXT NOT NULL, Key2 TEXT, Info TEXT, FullPath TEXT, SourcePath TEXT, MBID TEXT,
  AvailableRandom INTEGER NOT NULL DEFAULT 0, Enabled INTEGER NOT NULL DEFAULT 0, DummyItem INTEGER NOT NULL DEFAULT 0, Protected INTEGER NOT NULL DEFAULT 0,
  Ratio REAL, iWidth INTEGER, iHeight INTEGER, Time_Stamp TEXT, Last_Access TEXT, PRIMARY KEY (Id, Provider, Key1));
CREATE TABLE MovieCollections (ID TEXT PRIMARY KEY, Name TEXT, Time_Stamp TEXT);
CREATE TABLE Params (Param TEXT PRIMARY KEY, Value TEXT);
CREATE TABLE RecordLabel (mbid TEXT PRIMARY KEY, name TEXT, Time_Stamp TEXT);
CREATE TABLE RecordLabelAlbum (AlbumMBID TEXT NOT NULL, RecordLabelMBID TEXT NOT NULL, PRIMARY KEY (AlbumMBID, RecordLabelMBID));
