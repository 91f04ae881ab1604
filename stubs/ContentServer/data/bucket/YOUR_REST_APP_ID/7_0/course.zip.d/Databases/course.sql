-- The learning course configuration's content database, as SQL: the content server runs it into course.db
-- (named by dbPointer.txt) when it packs course.zip. Tables as in sample.sql (as sqlite-net creates them
-- from the 006 models); the app adds the ones it misses (ViewedContent, CourseCompletionInfo, ...).
-- A course of three modules (categories) of HTML topics: the welcome page begins the course, Previous and
-- Next move through the topics, and the Completion tab sends the completion and prints the certificate.
-- Locks: SequentiallyLockCourseModules (a module opens when the modules before it are complete),
-- CategoryLockAfterCompletion on Module 2 (once complete it cannot be viewed again) and
-- HoursToLockCourseModules (hours between completing a module and opening the next; 0 here, so the
-- course can be taken in one sitting).
-- Ids: 000000d1-0001 ApplicationSetting, -0002 Category, -0003 Link, -0004 Content, -0005 ContentLink, -0006 Page.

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
('000000d1-0001-0000-0000-000000000001', 'AppType', 'LearningCourse'),
('000000d1-0001-0000-0000-000000000002', 'EnableViewedContentTracking', 'True'),
('000000d1-0001-0000-0000-000000000003', 'HelpPageTitle', 'Welcome'),
('000000d1-0001-0000-0000-000000000004', 'HelpPageLocation', 'html/welcome.html'),
('000000d1-0001-0000-0000-000000000005', 'EnableFavorites', 'False'),
('000000d1-0001-0000-0000-000000000006', 'SequentiallyLockCourseModules', 'True'),
('000000d1-0001-0000-0000-000000000007', 'HoursToLockCourseModules', '0'),
('000000d1-0001-0000-0000-000000000008', 'EnableCourseCompletion', 'True'),
('000000d1-0001-0000-0000-000000000009', 'EnableCourseCompletionEmail', 'True'),
('000000d1-0001-0000-0000-00000000000a', 'CourseTitle', 'Safe Lifting'),
('000000d1-0001-0000-0000-00000000000b', 'CourseNumber', 'SL-101'),
('000000d1-0001-0000-0000-00000000000c', 'CourseCompletionRecipientEmail', 'training.records@mail.example'),
('000000d1-0001-0000-0000-00000000000d', 'CourseCompletionEmailSubject', 'Course Completion SL-101'),
('000000d1-0001-0000-0000-00000000000e', 'TemplateCompletionCertificatePdfFileLocation', 'certificate/certificate.pdf');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch, CategoryLockAfterCompletion) VALUES
('000000d1-0002-0000-0000-000000000001', 'Module 1: Basics', 1, 1, 0, 0, 0),
('000000d1-0002-0000-0000-000000000002', 'Module 2: Practice', 2, 1, 0, 0, 1),
('000000d1-0002-0000-0000-000000000003', 'Module 3: Review', 3, 1, 0, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults, LinkHideNavigationControls, LinkCourseEndPoint, LinkIsLocked, LinkIsActiveLearningCourseContent) VALUES
('000000d1-0003-0000-0000-000000000001', 'Why Lifting Matters', '000000d1-0002-0000-0000-000000000001', 1, 0, 0, 0, 0, 0, 0, 0),
('000000d1-0003-0000-0000-000000000002', 'Key Terms', '000000d1-0002-0000-0000-000000000001', 2, 0, 0, 0, 0, 0, 0, 0),
('000000d1-0003-0000-0000-000000000003', 'Lifting Step by Step', '000000d1-0002-0000-0000-000000000002', 1, 0, 0, 0, 0, 0, 0, 0),
('000000d1-0003-0000-0000-000000000004', 'Summary', '000000d1-0002-0000-0000-000000000003', 1, 0, 0, 0, 0, 1, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('000000d1-0004-0000-0000-000000000001', '000000d1-0006-0000-0000-000000000001', 'PAGE', 0),
('000000d1-0004-0000-0000-000000000002', '000000d1-0006-0000-0000-000000000002', 'PAGE', 0),
('000000d1-0004-0000-0000-000000000003', '000000d1-0006-0000-0000-000000000003', 'PAGE', 0),
('000000d1-0004-0000-0000-000000000004', '000000d1-0006-0000-0000-000000000004', 'PAGE', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('000000d1-0005-0000-0000-000000000001', '000000d1-0003-0000-0000-000000000001', '000000d1-0004-0000-0000-000000000001', 1),
('000000d1-0005-0000-0000-000000000002', '000000d1-0003-0000-0000-000000000002', '000000d1-0004-0000-0000-000000000002', 1),
('000000d1-0005-0000-0000-000000000003', '000000d1-0003-0000-0000-000000000003', '000000d1-0004-0000-0000-000000000003', 1),
('000000d1-0005-0000-0000-000000000004', '000000d1-0003-0000-0000-000000000004', '000000d1-0004-0000-0000-000000000004', 1);

-- "Key Terms" is not viewed on opening: the learner confirms it (app://SetLastActiveContentAsViewed),
-- and until then Module 2 stays locked.
INSERT INTO Page (PageId, PageSource, PageText, PageMarkViewedOnOpen, PageLoadHomePageOnForwardAction, PageLoadHomePageOnBackAction) VALUES
('000000d1-0006-0000-0000-000000000001', 'html/why-lifting-matters.html', 'Why Lifting Matters', 1, 0, 0),
('000000d1-0006-0000-0000-000000000002', 'html/key-terms.html', 'Key Terms', 0, 0, 0),
('000000d1-0006-0000-0000-000000000003', 'html/lifting-step-by-step.html', 'Lifting Step by Step', 1, 0, 0),
('000000d1-0006-0000-0000-000000000004', 'html/summary.html', 'Summary', 1, 0, 0);
