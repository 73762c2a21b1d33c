-- Stand-in data of the steel host's database: the material and bolt-set catalogues (read by type through the repository).
-- Materials by key: run name, group (1 steel, 2 concrete, 3 timber, 4 others), density (kg/m3), yield strength (N/mm2).
CREATE TABLE Material (Key TEXT PRIMARY KEY, RunName TEXT, "Group" INTEGER, Density REAL, Fy REAL);
INSERT INTO Material VALUES
 ('S235', 'S235', 1, 7850, 235),
 ('S355', 'S355', 1, 7850, 355),
 ('S390', 'S390', 1, 7850, 390);
-- Bolt sets by standard, set, material (the grade) and diameter: the source standard; Length is one more than the component slots (none here).
CREATE TABLE SetOfBolt (Standard TEXT, "Set" TEXT, Material TEXT, Diameter REAL, Source TEXT, Length INTEGER);
INSERT INTO SetOfBolt VALUES
 ('ISO 4014', 'Nut', '8.8', 16, 'ISO', 1),
 ('ISO 4014', 'Nut', '8.8', 20, 'ISO', 1);
