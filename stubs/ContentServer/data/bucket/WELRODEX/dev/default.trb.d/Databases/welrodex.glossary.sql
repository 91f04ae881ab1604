-- Reference part, run after welrodex.sql: a "Reference" category with a glossary, a page with notes,
-- and content kept for one role. Ids 00000022-1000-0000-0000-0000000<t>0nn, <t> by table: c Category, b Link, e Content,
-- d ContentLink, a Glossary, 1 GlossaryEntry.

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000022-1000-0000-0000-00000000c001', 'Reference', 22, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000022-1000-0000-0000-00000000b001', 'Glossary', '00000022-1000-0000-0000-00000000c001', 1, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000022-1000-0000-0000-00000000e001', '00000022-1000-0000-0000-00000000a001', 'Glossary', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000022-1000-0000-0000-00000000d001', '00000022-1000-0000-0000-00000000b001', '00000022-1000-0000-0000-00000000e001', 1);

INSERT INTO Glossary (GlossaryId, GlossaryName) VALUES ('00000022-1000-0000-0000-00000000a001', 'Field terms');
INSERT INTO GlossaryEntry (GlossaryEntryId, GlossaryEntryGlossaryId, GlossaryEntryTerm, GlossaryEntryTermDefinition) VALUES
('00000022-1000-0000-0000-000000001001', '00000022-1000-0000-0000-00000000a001', 'Bearing', 'The direction of a point, measured clockwise from north.'),
('00000022-1000-0000-0000-000000001002', '00000022-1000-0000-0000-00000000a001', 'Azimuth', 'A bearing given in degrees.'),
('00000022-1000-0000-0000-000000001003', '00000022-1000-0000-0000-00000000a001', 'Grid line', 'One of the lines of a map''s grid.');

-- A page whose notes open from its Notes button, and one whose notes name a file the package lacks (f: Page, 5: Notes).
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000022-1000-0000-0000-00000000b002', 'Using a compass', '00000022-1000-0000-0000-00000000c001', 2, 0),
('00000022-1000-0000-0000-00000000b003', 'Reading a map', '00000022-1000-0000-0000-00000000c001', 3, 0);
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000022-1000-0000-0000-00000000e002', '00000022-1000-0000-0000-00000000f002', 'Page', 0),
('00000022-1000-0000-0000-00000000e003', '00000022-1000-0000-0000-00000000f002', 'Page', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000022-1000-0000-0000-00000000d002', '00000022-1000-0000-0000-00000000b002', '00000022-1000-0000-0000-00000000e002', 1),
('00000022-1000-0000-0000-00000000d003', '00000022-1000-0000-0000-00000000b003', '00000022-1000-0000-0000-00000000e003', 1);
INSERT INTO Page (PageId, PageSource, PageMarkViewedOnOpen) VALUES ('00000022-1000-0000-0000-00000000f002', 'glossary/compass.html', 1);
INSERT INTO Notes (NotesId, NotesSource, NotesTargetId) VALUES
('00000022-1000-0000-0000-000000005002', 'glossary/compass-notes.html', '00000022-1000-0000-0000-00000000b002'),
('00000022-1000-0000-0000-000000005003', 'glossary/map-notes.html', '00000022-1000-0000-0000-00000000b003');

-- Two roles (a1nn: Role, a2nn: RolePermission): "Medic" is let see the "Reference" category, "Driver" a "Driving" category; where a
-- test turns FilterContentByRoles on, the chosen role decides which categories the main interface lists. As ratings
-- (RolesAsRatings), RoleType 1 is an officer designator, 2 an enlisted rating.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000022-1000-0000-0000-00000000c002', 'Driving', 23, 1, 0, 0);
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000022-1000-0000-0000-00000000b004', 'Vehicle check', '00000022-1000-0000-0000-00000000c002', 1, 0);
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000022-1000-0000-0000-00000000e004', '00000022-1000-0000-0000-00000000f002', 'Page', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000022-1000-0000-0000-00000000d004', '00000022-1000-0000-0000-00000000b004', '00000022-1000-0000-0000-00000000e004', 1);
INSERT INTO Role (RoleId, RoleName, RoleType, RoleOrder, RoleIsReady) VALUES
('00000022-1000-0000-0000-00000000a101', 'Medic', '1', 1, 1),
('00000022-1000-0000-0000-00000000a102', 'Driver', '2', 2, 1);
INSERT INTO RolePermission (RolePermissionId, RoleId, TargetId) VALUES
('00000022-1000-0000-0000-00000000a201', '00000022-1000-0000-0000-00000000a101', '00000022-1000-0000-0000-00000000c001'),
('00000022-1000-0000-0000-00000000a202', '00000022-1000-0000-0000-00000000a102', '00000022-1000-0000-0000-00000000c002');
