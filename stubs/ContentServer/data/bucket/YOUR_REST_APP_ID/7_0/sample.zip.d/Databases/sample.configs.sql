-- Content configurations: a category of its own whose links open the downloads (the
-- configuration manager, grouped by the grouping below), go back to the initialization selection, open
-- the about page (its Update), and a page whose link downloads every configuration not yet installed.
CREATE TABLE "Grouping" (
"GroupingId" varchar(36) primary key not null ,
"GroupingHideUngroupedItems" integer );
CREATE TABLE "Group" (
"GroupId" varchar(36) primary key not null ,
"GroupParentId" varchar(36) ,
"GroupOrder" integer ,
"GroupFilekey" varchar ,
"GroupName" varchar );

-- Two groups of one title (merged into one "Reference Configurations"); the rest show under "Other".
INSERT INTO Grouping (GroupingId, GroupingHideUngroupedItems) VALUES
('00000081-0010-0000-0000-000000000001', 0);

INSERT INTO "Group" (GroupId, GroupParentId, GroupOrder, GroupFilekey, GroupName) VALUES
('00000081-0011-0000-0000-000000000001', '00000081-0010-0000-0000-000000000001', 1, '%CURRENT_ENV%/sample.zip', 'Reference Configurations'),
('00000081-0011-0000-0000-000000000002', '00000081-0010-0000-0000-000000000001', 2, '%CURRENT_ENV%/second.zip', 'Reference Configurations');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('00000081-0002-0000-0000-000000000001', 'Configurations', 18, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('00000081-0003-0000-0000-000000000001', 'Downloads', '00000081-0002-0000-0000-000000000001', 1, NULL, 0, 0, 0),
('00000081-0003-0000-0000-000000000002', 'Download Everything', '00000081-0002-0000-0000-000000000001', 2, NULL, 0, 0, 0),
('00000081-0003-0000-0000-000000000003', 'Change Configuration', '00000081-0002-0000-0000-000000000001', 3, NULL, 0, 0, 0),
('00000081-0003-0000-0000-000000000004', 'About', '00000081-0002-0000-0000-000000000001', 4, NULL, 0, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000081-0004-0000-0000-000000000001', '00000081-000b-0000-0000-000000000001', 'COMMAND', 1),
('00000081-0004-0000-0000-000000000002', '00000081-0006-0000-0000-000000000001', 'PAGE', 0),
('00000081-0004-0000-0000-000000000003', '00000081-000b-0000-0000-000000000002', 'COMMAND', 1),
('00000081-0004-0000-0000-000000000004', '00000081-000b-0000-0000-000000000003', 'COMMAND', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000081-0005-0000-0000-000000000001', '00000081-0003-0000-0000-000000000001', '00000081-0004-0000-0000-000000000001', 1),
('00000081-0005-0000-0000-000000000002', '00000081-0003-0000-0000-000000000002', '00000081-0004-0000-0000-000000000002', 1),
('00000081-0005-0000-0000-000000000003', '00000081-0003-0000-0000-000000000003', '00000081-0004-0000-0000-000000000003', 1),
('00000081-0005-0000-0000-000000000004', '00000081-0003-0000-0000-000000000004', '00000081-0004-0000-0000-000000000004', 1);

INSERT INTO Page (PageId, PageSource, PageText, PageMarkViewedOnOpen) VALUES
('00000081-0006-0000-0000-000000000001', 'html/configs/download-all.html', 'Download Everything', 0);

INSERT INTO Command (CommandId, CommandAction) VALUES
('00000081-000b-0000-0000-000000000001', 'app://LoadEMCMSPage?GroupingId=00000081-0010-0000-0000-000000000001'),
('00000081-000b-0000-0000-000000000002', 'app://ReturnToInitializationSelection'),
('00000081-000b-0000-0000-000000000003', 'app://LoadAboutPage');
