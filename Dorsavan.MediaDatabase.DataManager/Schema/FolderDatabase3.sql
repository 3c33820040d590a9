-- FolderDatabase3: MediaPortal's folder settings; tblSetting links to tblPath by idPath.
CREATE TABLE tblPath (idPath INTEGER PRIMARY KEY, strPath TEXT);
CREATE TABLE tblSetting (idSetting INTEGER PRIMARY KEY, idPath INTEGER NOT NULL, tagName TEXT NOT NULL, tagValue TEXT NOT NULL);
