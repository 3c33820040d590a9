-- MpConsolidatedSchedule: consolidated schedules, favourite channels and timeshift positions.
CREATE TABLE consolidatedSchedule (idConsoldatedSchedule INTEGER PRIMARY KEY, idSchedule INTEGER NOT NULL, nameToMatch TEXT NOT NULL);
CREATE TABLE favoriteChannel (idFavoriteChannel INTEGER PRIMARY KEY, channelName TEXT NOT NULL);
CREATE TABLE timeshift (idTimeshift INTEGER PRIMARY KEY, fileName TEXT NOT NULL, currentPosition REAL NOT NULL DEFAULT 0);
