-- Stand-in data of the steel host's databases: user-interface strings, defaults and the profile catalogue.
CREATE TABLE GUIStrings (Id INTEGER PRIMARY KEY, Text TEXT);
INSERT INTO GUIStrings VALUES
 (20098, 'The value is not in the table'),
 (83039, 'Member type'),
 (83251, 'The value is not numeric'),
 (83252, 'The value must not be negative'),
 (83253, 'The value must be greater than zero'),
 (83301, 'Selection cancelled'),
 (83302, 'Selection error'),
 (83303, 'Input truncated'),
 (83305, 'Nothing selected'),
 (83306, 'Selection rejected'),
 (83501, 'Select the main member'),
 (83502, 'Select the secondary member'),
 (83503, 'Select the second secondary member'),
 (83562, 'Select another member?'),
 (83563, 'Member not supported'),
 (83567, 'OK'),
 (83568, 'Cancel'),
 (91012, 'Trimmer connection'),
 (91014, 'is not a supported cold-rolled section'),
 (91016, 'The members are of different section types'),
 (91017, 'Position not valid'),
 (91018, 'The members are not perpendicular'),
 (91019, 'The tops of the members are not level');
CREATE TABLE UPSStrings (Id INTEGER PRIMARY KEY, Text TEXT);
INSERT INTO UPSStrings VALUES (91012, 'Trimmer connection');
CREATE TABLE Defaults (ClassId INTEGER, Name TEXT, Value TEXT);
-- The host's profile catalogue: class, name, key and section dimensions (mm).
CREATE TABLE Profiles (SectionClass TEXT, SectionName TEXT, Key TEXT, Height REAL, Width REAL, Web REAL, Flange REAL);
INSERT INTO Profiles VALUES
 ('Cold rolled C', 'MET C20018', 'C20018', 200, 65, 1.8, 1.8),
 ('Cold rolled C', 'MET C14214', 'C14214', 142, 62, 1.4, 1.4),
 ('Cold rolled angle', 'CL 110x60x3', 'CL110', 110, 60, 3, 3),
 ('Cold rolled angle', 'CL 160x60x3', 'CL160', 160, 60, 3, 3),
 ('UB', 'UB 254x146x31', 'UB254', 251.4, 146.1, 6, 8.6);
