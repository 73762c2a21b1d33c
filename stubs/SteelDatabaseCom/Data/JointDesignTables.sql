-- Stand-in data of the steel host's joint-design tables: materials, partial safety factors, bolt areas, section shapes and the joint-design defaults.
CREATE TABLE IF NOT EXISTS JointMaterials (Name TEXT PRIMARY KEY, Kind INTEGER, Fy REAL, Fu REAL, Beta REAL);
INSERT INTO JointMaterials VALUES ('S235', 1, 235, 360, 0.8), ('S275', 1, 275, 430, 0.85), ('S355', 1, 355, 490, 0.9),
  ('S420', 1, 420, 520, 1.0), ('S460', 1, 460, 540, 1.0), ('C20/25', 2, 20, 0, 0), ('C25/30', 2, 25, 0, 0), ('C30/37', 2, 30, 0, 0);
CREATE TABLE IF NOT EXISTS JointSafetyFactors (Name TEXT PRIMARY KEY, Value REAL);
INSERT INTO JointSafetyFactors VALUES ('gammaM0', 1.0), ('gammaM1', 1.0), ('gammaM2', 1.25), ('gammaM3', 1.25), ('gammaM3ser', 1.1), ('gammaMw', 1.25);
CREATE TABLE IF NOT EXISTS JointBoltAreas (Diameter REAL PRIMARY KEY, Area REAL);
INSERT INTO JointBoltAreas VALUES (12, 84.3), (16, 157), (20, 245), (22, 303), (24, 353), (27, 459), (30, 561), (36, 817);
CREATE TABLE IF NOT EXISTS JointSectionShapes (SectionClass TEXT PRIMARY KEY, Shape TEXT);
INSERT INTO JointSectionShapes VALUES ('IPE', 'I'), ('HEA', 'I'), ('HEB', 'I'), ('HEM', 'I'), ('UPN', 'U'), ('UPE', 'U'), ('FLAT', 'F'), ('T', 'W');
CREATE TABLE IF NOT EXISTS JointElementNames (Kind TEXT, Id INTEGER, Name TEXT);
INSERT INTO Defaults VALUES (401, 'Norm', 'ISO 4017'), (401, 'Material', '8.8'), (401, 'Garnitur', 'Standard'), (401, 'Diameter', '20'),
  (401, 'HoleTolerance', '2'), (300, 'Thickness', '10'), (300, 'Material', 'S235'), (0, 'JointDesignReportFormat', '0'),
  (0, 'JointDesignConclusionReportFormat', '0'), (0, 'JointDesignDisplayOptions', '0'), (0, 'JointDesignConcreteClass', '0');
