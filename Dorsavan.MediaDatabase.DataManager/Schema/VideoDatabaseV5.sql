-- VideoDatabaseV5: MediaPortal's video database.
CREATE TABLE IMDBmovies (idIMDB TEXT PRIMARY KEY, idTmdb TEXT, strPlot TEXT, strCast TEXT, strCredits TEXT, iYear INTEGER NOT NULL DEFAULT 0, strGenre TEXT, strPictureURL TEXT, strTitle TEXT, mpaa TEXT);
CREATE TABLE VideoThumbBList (idVideoThumbBList INTEGER PRIMARY KEY, strPath TEXT, strExpires TEXT, strFileDate TEXT, strFileSize TEXT);
CREATE TABLE actorinfo (idActor INTEGER PRIMARY KEY, dateofbirth TEXT, placeofbirth TEXT, minibio TEXT, biography TEXT, thumbURL TEXT, IMDBActorID TEXT, dateofdeath TEXT, placeofdeath TEXT, lastupdate TEXT);
CREATE TABLE actorinfomovies (idActor INTEGER PRIMARY KEY, idDirector INTEGER, strPlotOutline TEXT, strPlot TEXT, strTagLine TEXT, strVotes TEXT, fRating TEXT, strCast TEXT, strCredits TEXT,
  iYear INTEGER NOT NULL DEFAULT 0, strGenre TEXT, strPictureURL TEXT, strTitle TEXT, IMDBID TEXT, mpaa TEXT, runtime INTEGER NOT NULL DEFAULT 0, iswatched INTEGER NOT NULL DEFAULT 0, role TEXT,
  iUserRating INTEGER NOT NULL DEFAULT 0);
CREATE TABLE actorlinkmovie (idActor INTEGER NOT NULL, idMovie INTEGER NOT NULL, strRole TEXT NOT NULL, PRIMARY KEY (idActor, idMovie, strRole));
CREATE TABLE actors (idActor INTEGER PRIMARY KEY, strActor TEXT, IMDBActorID TEXT);
CREATE TABLE bookmark (idBookmark INTEGER PRIMARY KEY, idFile INTEGER, fPercentage TEXT);
CREATE TABLE duration (idDuration INTEGER PRIMARY KEY, idFile INTEGER, duration INTEGER);
CREATE TABLE files (idFile INTEGER PRIMARY KEY, idPath INTEGER, idMovie INTEGER, strFilename TEXT);
CREATE TABLE filesmediainfo (idFile INTEGER PRIMARY KEY, videoCodec TEXT, videoResolution TEXT, aspectRatio TEXT, hasSubtitles INTEGER, audioCodec TEXT, audioChannels TEXT,
  is3D INTEGER NOT NULL DEFAULT 0, isHDR INTEGER NOT NULL DEFAULT 0);
CREATE TABLE genre (idGenre INTEGER PRIMARY KEY, strGenre TEXT);
CREATE TABLE genrelinkmovie (idGenre INTEGER NOT NULL, idMovie INTEGER NOT NULL, PRIMARY KEY (idGenre, idMovie));
CREATE TABLE movie (idMovie INTEGER PRIMARY KEY, idPath INTEGER, hasSubtitles INTEGER, discid TEXT, watched INTEGER, timeswatched INTEGER, iduration INTEGER, iwatchedPercent INTEGER);
CREATE TABLE moviecollection (idCollection INTEGER PRIMARY KEY, strCollection TEXT, strCollectionDescription TEXT);
CREATE TABLE moviecollectionlinkmovie (idCollection INTEGER NOT NULL, idMovie INTEGER NOT NULL, PRIMARY KEY (idCollection, idMovie));
CREATE TABLE movieinfo (idMovie INTEGER PRIMARY KEY, idDirector INTEGER NOT NULL DEFAULT 0, strDirector TEXT, strPlotOutline TEXT, strPlot TEXT, strTagLine TEXT, strVotes TEXT, fRating TEXT,
  strCast TEXT, strCredits TEXT, iYear INTEGER, strGenre TEXT, strPictureURL TEXT, strTitle TEXT, IMDBID TEXT, mpaa TEXT, runtime INTEGER NOT NULL DEFAULT 0, iswatched INTEGER NOT NULL DEFAULT 0,
  strUserReview TEXT, strFanartURL TEXT, dateAdded TEXT, dateWatched TEXT, studios TEXT, country TEXT, language TEXT, lastupdate TEXT, strSortTitle TEXT, TMDBNumber TEXT, LocalDBNumber TEXT,
  iUserRating INTEGER, MPAAText TEXT, Awards TEXT);
CREATE TABLE path (idPath INTEGER PRIMARY KEY, strPath TEXT, cdlabel TEXT);
CREATE TABLE resume (idResume INTEGER PRIMARY KEY, idFile INTEGER, stoptime INTEGER, resumeData BLOB, bdtitle INTEGER);
CREATE TABLE usergroup (idGroup INTEGER PRIMARY KEY, strGroup TEXT, strRule TEXT);
CREATE TABLE usergrouplinkmovie (idGroup INTEGER NOT NULL, idMovie INTEGER NOT NULL, PRIMARY KEY (idGroup, idMovie));
