#!/usr/bin/env bash
# Makes the sample setup of the Media Sync Service (see README, "The Media Sync Service"):
#   setup.sh <bin folder> [root, default /srv/mediasync]
# Under <root>: the client registry MpTvClient.db3, two client folders clientA and clientB with
# the five primary media databases and one non-primary one, the sync folder, the empty queue
# folder, and media/ with the files the databases name. Each change clears down every primary
# group in the sync folder, so the sync folder needs a copy of each group from the start; only
# the group whose database changes first may be missing, as the changed file seeds it. Here the
# sync folder starts with empty music and picture databases and no video group. It writes <root> into the appSettings of
# the service's <bin folder>/Dorsavan.MediaSyncService.exe.config in place of /srv/mediasync.
# Needs sqlite3. The schemas are those shipped in Dorsavan.MediaDatabase.DataManager/Schema.
set -euo pipefail
bin=$(realpath "$1"); root=${2:-/srv/mediasync}
schema=$(realpath "$(dirname "$0")/../../Dorsavan.MediaDatabase.DataManager/Schema")
[ ! -e "$root/MpTvClient.db3" ] || { echo "$root is set up already" >&2; exit 1; }
mkdir -p "$root"/{clientA,clientB,sync,queue,media/films,media/pictures,media/music}
root=$(realpath "$root")

sqlite3 "$root/MpTvClient.db3" < "$schema/MpTvClient.sql"
sqlite3 "$root/MpTvClient.db3" "
  INSERT INTO ClientDatabase (databaseName, isPrimary) VALUES
    ('FanartHandler.db3', 1), ('FolderDatabase3.db3', 1), ('MusicDatabaseV13.db3', 1),
    ('PictureDatabase.db3', 1), ('VideoDatabaseV5.db3', 1), ('MpConsolidatedSchedule.db3', 0);
  INSERT INTO ClientFolder (folderName) VALUES ('$root/clientA'), ('$root/clientB');"

touch "$root/media/films/"{first,second}.mkv "$root/media/pictures/"{a,b}.jpg "$root/media/music/"{one,two}.mp3
for c in A B; do
  for db in VideoDatabaseV5 FolderDatabase3 FanartHandler MusicDatabaseV13 PictureDatabase MpConsolidatedSchedule; do
    sqlite3 "$root/client$c/$db.db3" < "$schema/$db.sql"
  done
done
# clientA knows the first film, picture and track; clientB the second ones and a favourite channel.
for n in 1 2; do
  c=$([ $n = 1 ] && echo A || echo B); f=$([ $n = 1 ] && echo first || echo second)
  p=$([ $n = 1 ] && echo a || echo b); t=$([ $n = 1 ] && echo one || echo two)
  sqlite3 "$root/client$c/VideoDatabaseV5.db3" "
    INSERT INTO path (idPath, strPath) VALUES ($n, '$root/media/films/');
    INSERT INTO movie (idMovie, idPath, watched, timeswatched, iduration, iwatchedPercent) VALUES ($n, $n, 0, 0, 0, 0);
    INSERT INTO movieinfo (idMovie, strTitle, strDirector) VALUES ($n, 'The $f film', 'Someone');
    INSERT INTO files (idFile, idPath, idMovie, strFilename) VALUES ($n, $n, $n, '$f.mkv');"
  sqlite3 "$root/client$c/PictureDatabase.db3" "INSERT INTO picture (idPicture, strFile) VALUES ($n, '$root/media/pictures/$p.jpg');"
  sqlite3 "$root/client$c/MusicDatabaseV13.db3" "INSERT INTO tracks (idTrack, strPath, strTitle) VALUES ($n, '$root/media/music/$t.mp3', 'Track $t');"
done
sqlite3 "$root/sync/MusicDatabaseV13.db3" < "$schema/MusicDatabaseV13.sql"
sqlite3 "$root/sync/PictureDatabase.db3" < "$schema/PictureDatabase.sql"
sqlite3 "$root/clientB/MpConsolidatedSchedule.db3" "INSERT INTO favoriteChannel (channelName) VALUES ('BBC One');"

sed -i "s|/srv/mediasync|$root|g" "$bin/Dorsavan.MediaSyncService.exe.config"
echo "sample setup in $root; $bin/Dorsavan.MediaSyncService.exe.config points at it"
