-- The sample content: a link "Request support online" (category "Contact") whose page is the helpdesk's web request
-- form, an http page shown in the app with the alternate presentation of its content (SoftInputInterfacePage: the window
-- resizes for the keyboard); content-server.invalid is the server's own address. Ids '00000026-1...'.
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000026-1000-0000-0000-0000000000b1', 'Request support online', 'c0000000-0000-0000-0000-000000000002', 3, 0);
INSERT INTO Page (PageId, PageSource, PageMarkViewedOnOpen) VALUES
('00000026-1000-0000-0000-0000000000f1', 'http://content-server.invalid/helpdesk/requests/new.html', 1);
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking, ContentUseAlternatePresentation) VALUES
('00000026-1000-0000-0000-0000000000e1', '00000026-1000-0000-0000-0000000000f1', 'Page', 0, 1);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000026-1000-0000-0000-0000000000d1', '00000026-1000-0000-0000-0000000000b1', '00000026-1000-0000-0000-0000000000e1');
-- The link "Field kits" (category "Contact"): the command LoadEMCMSPage with a grouping of the server's configurations
-- (ConfigurationDownloadSelectionPage grouped by it: the second configuration under "Units", the rest, the handbook, under
-- "Other").
CREATE TABLE "Grouping" ("GroupingId" varchar(36) primary key not null, "GroupingTitle" varchar, "GroupingHideUngroupedItems" integer);
CREATE TABLE "Group" ("GroupId" varchar(36) primary key not null, "GroupParentId" varchar(36), "GroupOrder" integer, "GroupFilekey" varchar, "GroupName" varchar);
INSERT INTO Grouping (GroupingId, GroupingTitle, GroupingHideUngroupedItems) VALUES ('00000026-2000-0000-0000-0000000000c1', 'Field kits', 0);
INSERT INTO "Group" (GroupId, GroupParentId, GroupOrder, GroupFilekey, GroupName) VALUES
('00000026-2000-0000-0000-0000000000c2', '00000026-2000-0000-0000-0000000000c1', 1, '%CURRENT_ENV%/second.trb', 'Units');
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000026-2000-0000-0000-0000000000b1', 'Field kits', 'c0000000-0000-0000-0000-000000000002', 4, 0);
INSERT INTO Command (CommandId, CommandAction) VALUES ('00000026-2000-0000-0000-0000000000a1', 'app://LoadEMCMSPage?GroupingId=00000026-2000-0000-0000-0000000000c1');
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000026-2000-0000-0000-0000000000e1', '00000026-2000-0000-0000-0000000000a1', 'Command', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000026-2000-0000-0000-0000000000d1', '00000026-2000-0000-0000-0000000000b1', '00000026-2000-0000-0000-0000000000e1');
-- Favorites on (the stars of the category pages, the main interface's Favorites tab).
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('00000036-0000-0000-0000-00000000a001', 'EnableFavorites', 'bool', 'True');
