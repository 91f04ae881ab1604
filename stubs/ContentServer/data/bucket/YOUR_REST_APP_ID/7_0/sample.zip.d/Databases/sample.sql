-- The sample configuration's content database, as SQL: the content server runs it into sample.db
-- (named by dbPointer.txt) when it packs sample.zip. The tables are as sqlite-net creates them from
-- the 006 models; the app creates the tables it misses (Favorite, ViewedContent, ...) when it opens
-- the database. To add content, add rows below (ids are lower-case GUID text; booleans 0/1).
-- Ids by table: 00000001 ApplicationSetting, 00000002 Category, 00000003 Link, 00000004 Content,
-- 00000005 ContentLink, 00000006 Page, 00000007 Image, 00000008 Document, 00000009 Email,
-- 0000000a Phone, 0000000b Command.

CREATE TABLE "ApplicationSetting" (
"SettingId" varchar(36) primary key not null ,
"SettingName" varchar ,
"SettingValue" varchar );
CREATE TABLE "Category" (
"CategoryId" varchar(36) primary key not null ,
"CategoryTitle" varchar ,
"CategoryOrder" integer ,
"CategoryImageUrl" varchar ,
"CategoryIsExpandable" integer ,
"CategoryHideGlobally" integer ,
"CategoryAutoLaunch" integer ,
"CategoryLockAfterCompletion" integer );
CREATE TABLE "Link" (
"LinkId" varchar(36) primary key not null ,
"LinkText" varchar ,
"LinkParentId" varchar(36) ,
"LinkOrder" integer ,
"LinkSecondaryIconImage" varchar ,
"LinkNavigationPreventionMessage" varchar ,
"LinkIsHidden" integer ,
"LinkSubtitle" varchar ,
"LinkShowChildrenSubtitles" integer ,
"LinkIsExpandable" integer ,
"LinkDisableFavorites" integer ,
"LinkExcludeFromSearchResults" integer ,
"LinkActionIconImage" varchar ,
"LinkNavigationConfirmMessage" varchar ,
"LinkHideNavigationControls" integer ,
"LinkCenterText" integer ,
"LinkCourseEndPoint" integer ,
"LinkExtendedAccordionListStyle" varchar ,
"LinkSelectedBackgroundColor" varchar ,
"LinkIsLocked" integer ,
"LinkIsActiveLearningCourseContent" integer );
CREATE TABLE "Content" (
"ContentId" varchar(36) primary key not null ,
"TargetId" varchar(36) ,
"ContentType" varchar ,
"ContentBlockViewedTracking" integer );
CREATE TABLE "ContentLink" (
"ContentLinkId" varchar(36) primary key not null ,
"LinkId" varchar(36) ,
"ContentId" varchar(36) ,
"ContentLinkOrder" integer );
CREATE TABLE "Page" (
"PageId" varchar(36) primary key not null ,
"PageSource" varchar ,
"PageText" varchar ,
"PageMarkViewedOnOpen" integer ,
"PageLoadHomePageOnForwardAction" integer ,
"PageLoadHomePageOnBackAction" integer ,
"PagePreventCertificateAuthentication" integer ,
"PageClearMemoryOnBackgrounded" integer ,
"PageSetHasNavigationBar" integer );
CREATE TABLE "Image" (
"ImageId" varchar(36) primary key not null ,
"ImageSource" varchar );
CREATE TABLE "Document" (
"DocumentId" varchar(36) primary key not null ,
"DocumentDisplayName" varchar ,
"DocumentFileName" varchar ,
"DocumentExtension" varchar ,
"DocumentLocation" varchar );
CREATE TABLE "Email" (
"EmailId" varchar(36) primary key not null ,
"EmailAddress" varchar ,
"EmailSubject" varchar ,
"EmailBody" varchar );
CREATE TABLE "Phone" (
"PhoneId" varchar(36) primary key not null ,
"PhoneNumber" varchar );
CREATE TABLE "Command" (
"CommandId" varchar(36) primary key not null ,
"CommandAction" varchar );

-- Settings the app reads as it starts and shows the menu
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingValue) VALUES
('00000001-0000-0000-0000-000000000001', 'AppType', 'Reference'),
('00000001-0000-0000-0000-000000000002', 'EnableFavorites', 'True'),
('00000001-0000-0000-0000-000000000003', 'EnableViewedContentTracking', 'True'),
('00000001-0000-0000-0000-000000000004', 'HelpPageTitle', 'Help'),
('00000001-0000-0000-0000-000000000005', 'HelpPageLocation', 'html/help.html'),
('00000001-0000-0000-0000-000000000006', 'EnableTutorials', 'False');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('00000002-0000-0000-0000-000000000001', 'Getting Started', 1, 1, 0),
('00000002-0000-0000-0000-000000000002', 'Contact', 2, 1, 0);

-- Getting Started: a page, an image, a document. Contact: "Help Desk" holds an e-mail and a phone
-- link; "Search" runs a command and is left out of search results.
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('00000003-0000-0000-0000-000000000001', 'Welcome', '00000002-0000-0000-0000-000000000001', 1, NULL, 0, 0, 0),
('00000003-0000-0000-0000-000000000002', 'Sample Picture', '00000002-0000-0000-0000-000000000001', 2, NULL, 0, 0, 0),
('00000003-0000-0000-0000-000000000003', 'User Guide', '00000002-0000-0000-0000-000000000001', 3, 'PDF', 0, 0, 0),
('00000003-0000-0000-0000-000000000004', 'Help Desk', '00000002-0000-0000-0000-000000000002', 1, NULL, 0, 1, 0),
('00000003-0000-0000-0000-000000000005', 'Email Support', '00000003-0000-0000-0000-000000000004', 1, NULL, 0, 0, 0),
('00000003-0000-0000-0000-000000000006', 'Call Support', '00000003-0000-0000-0000-000000000004', 2, NULL, 0, 0, 0),
('00000003-0000-0000-0000-000000000007', 'Search', '00000002-0000-0000-0000-000000000002', 2, NULL, 0, 0, 1);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000004-0000-0000-0000-000000000001', '00000006-0000-0000-0000-000000000001', 'PAGE', 0),
('00000004-0000-0000-0000-000000000002', '00000007-0000-0000-0000-000000000001', 'IMAGE', 0),
('00000004-0000-0000-0000-000000000003', '00000008-0000-0000-0000-000000000001', 'DOCUMENT', 0),
('00000004-0000-0000-0000-000000000005', '00000009-0000-0000-0000-000000000001', 'EMAIL', 0),
('00000004-0000-0000-0000-000000000006', '0000000a-0000-0000-0000-000000000001', 'PHONE', 0),
('00000004-0000-0000-0000-000000000007', '0000000b-0000-0000-0000-000000000001', 'COMMAND', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000005-0000-0000-0000-000000000001', '00000003-0000-0000-0000-000000000001', '00000004-0000-0000-0000-000000000001', 1),
('00000005-0000-0000-0000-000000000002', '00000003-0000-0000-0000-000000000002', '00000004-0000-0000-0000-000000000002', 1),
('00000005-0000-0000-0000-000000000003', '00000003-0000-0000-0000-000000000003', '00000004-0000-0000-0000-000000000003', 1),
('00000005-0000-0000-0000-000000000005', '00000003-0000-0000-0000-000000000005', '00000004-0000-0000-0000-000000000005', 1),
('00000005-0000-0000-0000-000000000006', '00000003-0000-0000-0000-000000000006', '00000004-0000-0000-0000-000000000006', 1),
('00000005-0000-0000-0000-000000000007', '00000003-0000-0000-0000-000000000007', '00000004-0000-0000-0000-000000000007', 1);

INSERT INTO Page (PageId, PageSource, PageText, PageMarkViewedOnOpen) VALUES
('00000006-0000-0000-0000-000000000001', 'html/welcome.html', 'Welcome', 1);

INSERT INTO Image (ImageId, ImageSource) VALUES
('00000007-0000-0000-0000-000000000001', 'images/sample.svg');

-- No DocumentLocation: the app opens Assets/documents/<DocumentFileName>.<DocumentExtension>
INSERT INTO Document (DocumentId, DocumentDisplayName, DocumentFileName, DocumentExtension, DocumentLocation) VALUES
('00000008-0000-0000-0000-000000000001', 'User Guide', 'guide', 'pdf', NULL);

INSERT INTO Email (EmailId, EmailAddress, EmailSubject, EmailBody) VALUES
('00000009-0000-0000-0000-000000000001', 'help.desk@mail.example', 'Question about the sample', 'Hello,');

INSERT INTO Phone (PhoneId, PhoneNumber) VALUES
('0000000a-0000-0000-0000-000000000001', '+18005550199');

INSERT INTO Command (CommandId, CommandAction) VALUES
('0000000b-0000-0000-0000-000000000001', 'app://LoadSearchPage');
