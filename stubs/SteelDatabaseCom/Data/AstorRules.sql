-- Stand-in data of the steel host's connection-rules database (data source AstorRules): the trimmer connection's tables.
-- Cold-rolled sections: key, class, section name, maker, thickness, height, width, data key, available (1).
CREATE TABLE UK_SPT_ColdRolled_Profiles (Id INTEGER, Class TEXT, SectionName TEXT, Maker TEXT, Thickness REAL, Height REAL, Width REAL, DataKey TEXT, Available INTEGER);
INSERT INTO UK_SPT_ColdRolled_Profiles VALUES
 (1, 'Cold rolled C', 'MET C20018', 'MET', 1.8, 200, 65, 'C20018', 1),
 (2, 'Cold rolled C', 'MET C14214', 'MET', 1.4, 142, 62, 'C14214', 1),
 (3, 'Cold rolled angle', 'CL 110x60x3', 'MET', 3, 110, 60, 'CL110', 1),
 (4, 'Cold rolled angle', 'CL 160x60x3', 'MET', 3, 160, 60, 'CL160', 1);
-- Section data by key: height, then the web gauge lines (columns 4, 5), the flange gauge line (10) and the hole diameter (13).
CREATE TABLE UK_SPT_ColdRolled_Profiles_Data (DataKey TEXT, Height REAL, C2 REAL, C3 REAL, WebGauge1 REAL, WebGauge2 REAL, C6 REAL, C7 REAL, C8 REAL, C9 REAL, FlangeGauge REAL, C11 REAL, C12 REAL, HoleDia REAL);
INSERT INTO UK_SPT_ColdRolled_Profiles_Data VALUES
 ('C20018', 200, 0, 0, 45, 155, 0, 0, 0, 0, 35, 0, 0, 14),
 ('C14214', 142, 0, 0, 35, 107, 0, 0, 0, 0, 32, 0, 0, 14),
 ('CL110', 110, 0, 0, 25, 85, 0, 0, 0, 0, 35, 0, 0, 14),
 ('CL160', 160, 0, 0, 25, 135, 0, 0, 0, 0, 35, 0, 0, 14);
-- Cleats by secondary member and connection type: cleat name, end distances, bolt diameters (web, flange), bolts on main and secondary.
CREATE TABLE UK_SPT_TrimmerConn_Cleats (Id INTEGER, MemberKey TEXT, Type TEXT, Cleat TEXT, EndDistTop REAL, EndDistBottom REAL, BoltWebDia REAL, BoltFlangeDia REAL, BoltsOnMain INTEGER, BoltsOnSecondary INTEGER);
INSERT INTO UK_SPT_TrimmerConn_Cleats VALUES
 (1, 'C14214', 'Short', 'CL 110x60x3', 20, 20, 12, 12, 1, 1),
 (2, 'C14214', 'Long', 'CL 160x60x3', 20, 20, 12, 12, 1, 1),
 (3, 'C20018', 'Short', 'CL 160x60x3', 20, 20, 12, 12, 1, 1);
-- Standard settings by secondary member: countersunk bolts (main, secondary), pack plate, its thickness, end distance and pack end distances.
CREATE TABLE UK_SPT_TrimmerConn_Standard (MemberKey TEXT, CskMain INTEGER, CskSecondary INTEGER, PackPlate TEXT, PackThickness REAL, C5 REAL, C6 REAL, SecEndDist REAL, PackTopEndDist REAL, PackBottomEndDist REAL);
INSERT INTO UK_SPT_TrimmerConn_Standard VALUES
 ('C14214', 0, 0, 'none', 3, 0, 0, 15, 20, 20),
 ('C20018', 0, 0, 'none', 3, 0, 0, 15, 20, 20);
-- The rule's defaults (row 'Default'); columns are property names.
CREATE TABLE UK2_DFT_TrimmerConnection (Id TEXT, StandardCleat INTEGER, SecEndSetout TEXT, Clearance INTEGER, EndDist INTEGER, AutoFormDirection TEXT, FixingBoltCentres REAL,
 BackMarkMain REAL, BackMarkSecondary REAL, HPlateThickness REAL, HPlateWidth REAL, HPlateEndDistance REAL, HPlateHoleDia REAL,
 CleatModelRole TEXT, CleatMaterial TEXT, PackPlateModelRole TEXT, FormedEndModelRole TEXT, BoltType TEXT, BoltGrade TEXT, BoltAssembly TEXT, BoltModelRole TEXT,
 UW_WeldType TEXT, UW_SurfaceShape TEXT, UW_WeldPreparation TEXT, UW_Thickness REAL, LW_WeldType TEXT, LW_SurfaceShape TEXT, LW_WeldPreparation TEXT, LW_Thickness REAL, WeldContinuous INTEGER);
INSERT INTO UK2_DFT_TrimmerConnection VALUES ('Default', 1, 'Clearance', 10, 15, 'AutoformOut', 70,
 35, 35, 3, 60, 20, 14,
 'Cleat', 'S350', 'Pack plate', 'Formed end', 'HSFG', '8.8', 'Set', 'Bolt',
 '1', '0', '0', 4, '1', '0', '0', 4, 1);
-- Template rows matched on the secondary and main member keys.
CREATE TABLE UK2_TPT_TrimmerConnection_Single (Id INTEGER, SecondaryMember TEXT, MainMember TEXT, Clearance INTEGER);
INSERT INTO UK2_TPT_TrimmerConnection_Single VALUES (1, 'C14214', 'C20018', 10);
-- The base cleat's template rows matched on the member key; the fixing bolt's type, grade and assembly.
CREATE TABLE UK2_TPT_TrimmerConnection_BaseCleat (Id INTEGER, MainMember TEXT, Clearance INTEGER, FixingBoltType TEXT, FixingBoltGrade TEXT, BoltFixingAssembly TEXT);
INSERT INTO UK2_TPT_TrimmerConnection_BaseCleat VALUES (1, 'C14214', 10, 'HSFG', '8.8', 'Set');
-- The double connection's template rows matched on the main and first secondary section names; the second side's setout.
CREATE TABLE UK2_TPT_TrimmerConnection_Double (Id INTEGER, MainMember TEXT, SecondaryMember1 TEXT, Clearance INTEGER, SecEndSetout2 TEXT, Clearance2 INTEGER);
INSERT INTO UK2_TPT_TrimmerConnection_Double VALUES (1, 'MET C20018', 'MET C14214', 10, 'Clearance', 10);
-- Cold-rolled accessories' member catalogue: key, section type, section name, maker, height, thickness, gauge lines (count, 1-3),
-- allowed as side rail (10), as purlin (11), as eaves member (12), standard key.
CREATE TABLE UK_SPT_CR_Accessories (Id INTEGER, SectionType TEXT, SectionName TEXT, Maker TEXT, Height REAL, Thickness REAL, GaugeLines INTEGER,
 GaugeLine1 REAL, GaugeLine2 REAL, GaugeLine3 REAL, SideRail INTEGER, Purlin INTEGER, Eaves INTEGER, StandardKey TEXT);
INSERT INTO UK_SPT_CR_Accessories VALUES
 (1, 'Cold rolled C', 'MET C20018', 'MET', 200, 1.8, 2, 45, 155, 0, 1, 1, 1, 'C20018'),
 (2, 'Cold rolled C', 'MET C14214', 'MET', 142, 1.4, 2, 35, 107, 0, 1, 1, 1, 'C14214');
