-- The TeldeNor configuration's content database (occupation and credential search), as SQL: the
-- content server runs it into teldenor.db (named by dbPointer.txt) when it packs teldenor.zip. Tables as in
-- sample.sql; the app adds the ones it misses, and in the TeldeNor app (package com.gallaro.teldenor) it
-- imports the occupation data files of Assets/COOLData into their own tables at the first start.
-- One category whose link opens the occupation search (command app://OpenOccupationSearch).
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
CREATE TABLE "Command" (
"CommandId" varchar(36) primary key not null ,
"CommandAction" varchar );

INSERT INTO ApplicationSetting (SettingId, SettingName, SettingValue) VALUES
('7e1de001-0000-0000-0000-000000000001', 'AppType', 'Reference'),
('7e1de001-0000-0000-0000-000000000002', 'HelpPageTitle', 'Occupations Help'),
('7e1de001-0000-0000-0000-000000000003', 'HelpPageLocation', 'html/help.html'),
('7e1de001-0000-0000-0000-000000000004', 'EnableTutorials', 'False');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('7e1de002-0000-0000-0000-000000000001', 'Occupations', 0, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('7e1de003-0000-0000-0000-000000000001', 'Occupation Search', '7e1de002-0000-0000-0000-000000000001', 1, NULL, 0, 0, 1);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('7e1de004-0000-0000-0000-000000000001', '7e1de00b-0000-0000-0000-000000000001', 'COMMAND', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('7e1de005-0000-0000-0000-000000000001', '7e1de003-0000-0000-0000-000000000001', '7e1de004-0000-0000-0000-000000000001', 1);

INSERT INTO Command (CommandId, CommandAction) VALUES
('7e1de00b-0000-0000-0000-000000000001', 'app://OpenOccupationSearch');
