-- MusicDatabaseV13: MediaPortal's music database.
CREATE TABLE albumartist (idAlbumArtist INTEGER PRIMARY KEY, strAlbumArtist TEXT);
CREATE TABLE albuminfo (idAlbumInfo INTEGER PRIMARY KEY, strAlbum TEXT, strArtist TEXT, strAlbumArtist TEXT, iYear INTEGER NOT NULL DEFAULT 0, idGenre INTEGER NOT NULL DEFAULT 0, strTones TEXT, strStyles TEXT, strReview TEXT, strImage TEXT, strTracks TEXT, iRating INTEGER NOT NULL DEFAULT 0);
CREATE TABLE artist (idArtist INTEGER PRIMARY KEY, strArtist TEXT);
CREATE TABLE artistinfo (idArtistInfo INTEGER PRIMARY KEY, strArtist TEXT, strBorn TEXT, strYearsActive TEXT, strGenres TEXT, strTones TEXT, strStyles TEXT, strInstruments TEXT, strImage TEXT, strAMGBio TEXT, strAlbums TEXT, strCompilations TEXT, strSingles TEXT, strMisc TEXT);
CREATE TABLE composer (idComposer INTEGER PRIMARY KEY, strComposer TEXT);
CREATE TABLE genre (idGenre INTEGER PRIMARY KEY, strGenre TEXT);
CREATE TABLE lastfmusers (idLastFMUser INTEGER PRIMARY KEY, strUserName TEXT, strSK TEXT);
CREATE TABLE tracks (idTrack INTEGER PRIMARY KEY, strPath TEXT, strArtist TEXT, strAlbumArtist TEXT, strAlbum TEXT, strGenre TEXT, strComposer TEXT, strConductor TEXT, strTitle TEXT,
  iTrack INTEGER NOT NULL DEFAULT 0, iNumTracks INTEGER NOT NULL DEFAULT 0, iDuration INTEGER NOT NULL DEFAULT 0, iYear INTEGER NOT NULL DEFAULT 0, iTimesPlayed INTEGER NOT NULL DEFAULT 0,
  iRating INTEGER NOT NULL DEFAULT 0, iFavorite INTEGER NOT NULL DEFAULT 0, iResumeAt INTEGER NOT NULL DEFAULT 0, iDisc INTEGER NOT NULL DEFAULT 0, iNumDisc INTEGER NOT NULL DEFAULT 0,
  strLyrics TEXT, strComment TEXT, strFileType TEXT, strFullCodec TEXT, strBitRateMode TEXT, iBPM INTEGER NOT NULL DEFAULT 0, iBitRate INTEGER NOT NULL DEFAULT 0,
  iChannels INTEGER NOT NULL DEFAULT 0, iSampleRate INTEGER NOT NULL DEFAULT 0, dateLastPlayed TEXT, dateAdded TEXT);
