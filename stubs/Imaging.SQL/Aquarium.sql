-- Sample Aquarium database for the Imaging.SQL stand-in: sqlite3 Aquarium.db < stubs/Imaging.SQL/Aquarium.sql
CREATE TABLE Playlist (ID INTEGER PRIMARY KEY, Name TEXT, IsInternalLibrary INTEGER);
CREATE TABLE Diagnosis (ID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE Treatment (ID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE Presentation (ID INTEGER PRIMARY KEY, Name TEXT, MediaFile TEXT, DiagnosisID INTEGER, TreatmentID INTEGER);
CREATE TABLE PlaylistItem (PlaylistID INTEGER, PresentationID INTEGER);

INSERT INTO Playlist VALUES (1, 'Anatomy', 1), (2, 'Procedures', 1), (3, 'Morning Consults', 0);
INSERT INTO Diagnosis VALUES (1, 'Cataract'), (2, 'Glaucoma'), (3, 'Macular Degeneration');
INSERT INTO Treatment VALUES (1, 'Surgery'), (2, 'Eye Drops'), (3, 'Laser');
INSERT INTO Presentation VALUES
    (1, 'Cataract Surgery', 'cataract_surgery.mp4', 1, 1),
    (2, 'Glaucoma Eye Drops', 'glaucoma_drops.mp4', 2, 2),
    (3, 'Glaucoma Laser', 'glaucoma_laser.mp4', 2, 3),
    (4, 'Glaucoma Laser Follow-up', 'glaucoma_laser_2.mp4', 2, 3),
    (5, 'Eye Anatomy', 'eye_anatomy.mp4', NULL, NULL);
INSERT INTO PlaylistItem VALUES (1, 5), (2, 1), (2, 2), (2, 3), (3, 2), (3, 4);
