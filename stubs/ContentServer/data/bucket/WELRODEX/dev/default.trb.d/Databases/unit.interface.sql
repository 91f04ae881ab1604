-- unit.db, a second content database of default.trb that the "Field unit" link (ContentType Interface, in
-- welrodex.browse.sql) opens as an interface of its own: the base content (welrodex.sql, without the other jobs' parts),
-- told apart by its first category's title, with a category of its own.
UPDATE Category SET CategoryTitle = 'Unit Handbook' WHERE CategoryId = 'c0000000-0000-0000-0000-000000000001';
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000022-2000-0000-0000-00000000c001', 'Unit Drills', 3, 1, 0, 0);
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000022-2000-0000-0000-00000000b001', 'Morning drill', '00000022-2000-0000-0000-00000000c001', 1, 0);
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000022-2000-0000-0000-00000000e001', 'f0000000-0000-0000-0000-000000000001', 'Page', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000022-2000-0000-0000-00000000d001', '00000022-2000-0000-0000-00000000b001', '00000022-2000-0000-0000-00000000e001');
