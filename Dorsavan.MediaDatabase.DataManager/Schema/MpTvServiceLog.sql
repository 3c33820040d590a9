-- MpTvServiceLog: errors logged by the TV service, by media server and error type.
CREATE TABLE errorType (idErrorType INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE mediaServer (idMediaServer INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE tvServiceLog (idTvServerLog INTEGER PRIMARY KEY, idMediaServer INTEGER NOT NULL, idErrorType INTEGER NOT NULL, errorTime TEXT, isAcknowledged INTEGER NOT NULL DEFAULT 0);
