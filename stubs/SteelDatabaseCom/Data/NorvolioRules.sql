-- Stand-in data of the steel host's connection-rules database (data source AstorRules): the handrail rules' tables (045).
-- Rule defaults (row Comment 'Default'): handrail type, rail connection, start/end offsets and connections, rail insert, kick-plate bolts, spacing, bend radius, weld, bolts.
CREATE TABLE RULE_Norvolio_Handrail (Comment TEXT, HandRailType INTEGER, RailConType INTEGER, StartOff REAL, StartConType INTEGER, EndOff REAL, EndConType INTEGER,
 RailInsertLength REAL, KPBoltFix INTEGER, MaxSpacing REAL, BendRadius REAL, Weld INTEGER, WeldSize REAL, BoltDiameter REAL, BoltTol REAL, BoltType TEXT, BoltSetName TEXT, BoltGrade TEXT,
 BoltDiameterKP REAL, BoltTolKP REAL, BoltTypeKP TEXT, BoltSetNameKP TEXT, BoltGradeKP TEXT);
INSERT INTO RULE_Norvolio_Handrail VALUES
 ('Default', 0, 2, 300, 0, 300, 0, 100, 2, 1500, 140, 1, 3, 12, 2, 'ISO 4014', 'Nut', '8.8', 10, 2, 'ISO 4017', 'Nut', '8.8');
-- The paneled rule's defaults: handrail type, rail connection, rail insert, bend radius, weld, corner tolerance, bolts.
CREATE TABLE RULE_Norvolio_Handrail_P (Comment TEXT, HandRailType INTEGER, RailConType INTEGER, RailInsertLength REAL, BendRadius REAL, Weld INTEGER, WeldSize REAL, CornerTol REAL,
 BoltDiameter REAL, BoltTol REAL, BoltType TEXT, BoltSetName TEXT, BoltGrade TEXT, BoltDiameterKP REAL, BoltTolKP REAL, BoltTypeKP TEXT, BoltSetNameKP TEXT, BoltGradeKP TEXT);
INSERT INTO RULE_Norvolio_Handrail_P VALUES
 ('Default', 0, 2, 100, 140, 1, 3, 1, 12, 2, 'ISO 4014', 'Nut', '8.8', 10, 2, 'ISO 4017', 'Nut', '8.8');
-- Handrail types by key: rail, mid-rail and post sections (class#@§@#name), bend radius, ball, material, the bend label lists (hand rail, mid rail).
CREATE TABLE RULE_Norvolio_HandrailType (Key INTEGER, Name TEXT, HandRailProfile TEXT, MidRailProfile TEXT, PostProfile TEXT, StandardRadius REAL, AngleBendOffset REAL, HorizBendOffset REAL,
 BallDiameter REAL, Material TEXT, AngleBendLabelDef TEXT, RailBendLabelDef TEXT, HorizBendLabelDef TEXT);
INSERT INTO RULE_Norvolio_HandrailType VALUES
 (0, 'Tube rail', 'CHS#@§@#CHS 42.4x3.2', 'CHS#@§@#CHS 33.7x3.2', 'CHS#@§@#CHS 48.3x3.2', 140, 100, 100, 60, 'S235', 'AB-HR,AB-MR', 'RB-HR,RB-MR', 'HB');
-- Post types by key: name, post style (Norvolio_Enums.mwPostType), start and end values, base plate (length, width, thickness, offsets), holes (diameter, nx, ny, dx, dy),
-- rail heights on the post (each above the one before), the handrail kind, side offset, kick-plate distances (-1: none), bolted to the beam, mass.
CREATE TABLE RULE_Norvolio_PostType (Key INTEGER, Name TEXT, PostName TEXT, PostType INTEGER, StartValue REAL, EndValue REAL, Length REAL, Width REAL, Thickness REAL,
 PlateXOffset REAL, PlateYOffset REAL, PlateZOffset REAL, HoleDia REAL, HoleNX INTEGER, HoleNY INTEGER, HoleDX REAL, HoleDY REAL, RailHeights TEXT,
 HandRailType INTEGER, YOffset REAL, PostToKPBack REAL, PostToKPBrktToe REAL, PostBolted INTEGER, PostMass REAL);
INSERT INTO RULE_Norvolio_PostType VALUES
 (0, 'Top mounted', 'Post_Top', 0, 0, 1100, 150, 150, 10, 0, 0, 0, 14, 2, 2, 100, 100, '500,600', 4, 0, -1, -1, 0, 9.5);
-- Angle-dependent post offsets: angle range (min inclusive, max exclusive), the post keys it applies to (each followed by a comma), offset.
CREATE TABLE RULE_Norvolio_AMPostOffsets (AngleMin REAL, AngleMax REAL, PostKeys TEXT, Offset REAL);
INSERT INTO RULE_Norvolio_AMPostOffsets VALUES (0, 90, '0,', 0);
-- Kick-plate brackets by key (0: no kick plate).
CREATE TABLE RULE_Norvolio_KickPlateBracket (Key INTEGER, Name TEXT, GratingIndex TEXT, BracketCode TEXT, Width REAL, Thickness REAL, LongLeg REAL, ShortLeg REAL, HoleDia REAL,
 HoleSlotSize REAL, HealToHole REAL, Direction INTEGER, DYDirection REAL, NYDirection INTEGER);
INSERT INTO RULE_Norvolio_KickPlateBracket VALUES (0, 'None', 'G0', 'none', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
-- Grating offsets by handrail kind and grating index.
CREATE TABLE RULE_Norvolio_KPGratingOffset (HandRailType INTEGER, GratingIndex TEXT, OffsetCode TEXT, OffsetToCentre REAL);
INSERT INTO RULE_Norvolio_KPGratingOffset VALUES (0, 'G0', 'none', 0), (1, 'G0', 'none', 0), (2, 'G0', 'none', 0), (3, 'G0', 'none', 0);
-- Selector lists of the property pages.
CREATE TABLE RULE_Norvolio_EndConType (Key INTEGER, Name TEXT);
INSERT INTO RULE_Norvolio_EndConType VALUES (0, 'Open end'), (1, 'Closure bend');
CREATE TABLE RULE_Norvolio_RailConType (Key INTEGER, Name TEXT);
INSERT INTO RULE_Norvolio_RailConType VALUES (0, 'Poly beam'), (1, 'Poly beam, cut'), (2, 'Straights and bends, welded');
CREATE TABLE RULE_Norvolio_KickPlateBoltAss (Key INTEGER, Name TEXT);
INSERT INTO RULE_Norvolio_KickPlateBoltAss VALUES (0, 'In shop'), (1, 'On site'), (2, 'Site drill');
