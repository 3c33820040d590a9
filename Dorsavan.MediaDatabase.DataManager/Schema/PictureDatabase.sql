-- PictureDatabase: MediaPortal's pictures.
CREATE TABLE picture (idPicture INTEGER PRIMARY KEY, strFile TEXT, iRotation INTEGER NOT NULL DEFAULT 0, strDateTaken TEXT);
