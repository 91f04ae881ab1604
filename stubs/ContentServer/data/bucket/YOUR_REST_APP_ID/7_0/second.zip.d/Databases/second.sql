-- The second configuration's content database (choosing, switching and updating configurations),
-- as SQL: the content server runs it into second.db (named by dbPointer.txt) when it packs second.zip.
-- Tables as in sample.sql; the app adds the ones it misses. One category with one page.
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

INSERT INTO ApplicationSetting (SettingId, SettingName, SettingValue) VALUES
('00000081-0001-0000-0000-000000000001', 'AppType', 'Reference'),
('00000081-0001-0000-0000-000000000002', 'HelpPageTitle', 'Second Help'),
('00000081-0001-0000-0000-000000000003', 'HelpPageLocation', 'html/help.html'),
('00000081-0001-0000-0000-000000000004', 'EnableTutorials', 'False');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('00000081-0002-0000-0000-000000000101', 'Second Topics', 1, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('00000081-0003-0000-0000-000000000101', 'Second Page', '00000081-0002-0000-0000-000000000101', 1, NULL, 0, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000081-0004-0000-0000-000000000101', '00000081-0006-0000-0000-000000000101', 'PAGE', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000081-0005-0000-0000-000000000101', '00000081-0003-0000-0000-000000000101', '00000081-0004-0000-0000-000000000101', 1);

INSERT INTO Page (PageId, PageSource, PageText, PageMarkViewedOnOpen) VALUES
('00000081-0006-0000-0000-000000000101', 'html/second.html', 'Second Page', 1);
