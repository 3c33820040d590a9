-- MpTvClient: the client databases and folders the Media Sync Service keeps in step.
CREATE TABLE ClientDatabase (idClientDatabase INTEGER PRIMARY KEY, databaseName TEXT NOT NULL, isPrimary INTEGER NOT NULL DEFAULT 0);
CREATE TABLE ClientFolder (idClientFolder INTEGER PRIMARY KEY, folderName TEXT NOT NULL);
