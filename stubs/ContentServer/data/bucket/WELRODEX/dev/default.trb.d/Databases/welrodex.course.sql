-- The learning course part: two course modules (categories) of one page topic each, for a LearningCourse start
-- (a test turns AppType on in its installed database). Ids start with 00000024-1; c Category, b Link, e Content,
-- d ContentLink, f Page.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000024-1000-0000-0000-00000000c001', 'Module 1: Basics', 25, 1, 0, 0),
('00000024-1000-0000-0000-00000000c002', 'Module 2: Practice', 26, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000024-1000-0000-0000-00000000b001', 'Course basics', '00000024-1000-0000-0000-00000000c001', 1, 0),
('00000024-1000-0000-0000-00000000b002', 'Course practice', '00000024-1000-0000-0000-00000000c002', 1, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000024-1000-0000-0000-00000000e001', '00000024-1000-0000-0000-00000000f001', 'Page', 0),
('00000024-1000-0000-0000-00000000e002', '00000024-1000-0000-0000-00000000f002', 'Page', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000024-1000-0000-0000-00000000d001', '00000024-1000-0000-0000-00000000b001', '00000024-1000-0000-0000-00000000e001', 1),
('00000024-1000-0000-0000-00000000d002', '00000024-1000-0000-0000-00000000b002', '00000024-1000-0000-0000-00000000e002', 1);

INSERT INTO Page (PageId, PageSource, PageMarkViewedOnOpen) VALUES
('00000024-1000-0000-0000-00000000f001', 'course/basics.html', 1),
('00000024-1000-0000-0000-00000000f002', 'course/practice.html', 1);

-- Completion by e-mail, and the certificate's template: Assets/CompletionCertificate.pdf, at the name the web interface's print uses.
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('00000024-1000-0000-0000-00000000a001', 'EnableCourseCompletion', 'bool', 'True'),
('00000024-1000-0000-0000-00000000a002', 'EnableCourseCompletionEmail', 'bool', 'True'),
('00000024-1000-0000-0000-00000000a003', 'CourseCompletionRecipientEmail', 'string', 'completions@example.com'),
('00000024-1000-0000-0000-00000000a004', 'CourseCompletionEmailSubject', 'string', 'Course completion'),
('00000024-1000-0000-0000-00000000a005', 'CourseNumber', 'string', 'WLX-101'),
('00000024-1000-0000-0000-00000000a006', 'CourseTitle', 'string', 'Welrodex basics'),
('00000024-1000-0000-0000-00000000a007', 'TemplateCompletionCertificatePdfFileLocation', 'string', 'CompletionCertificate.pdf');

-- The course's resources, a module before the two (ids 00000024-2): the glossary and the video of the sample's other parts and the
-- overall exam score page (a command); a test of the timed lock (HoursToLockCourseModules) keeps them, the completion test leaves them out.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000024-2000-0000-0000-00000000c001', 'Course resources', 24, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000024-2000-0000-0000-00000000b001', 'Course glossary', '00000024-2000-0000-0000-00000000c001', 1, 0),
('00000024-2000-0000-0000-00000000b002', 'Course video', '00000024-2000-0000-0000-00000000c001', 2, 0),
('00000024-2000-0000-0000-00000000b003', 'Exam scores', '00000024-2000-0000-0000-00000000c001', 3, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000024-2000-0000-0000-00000000e001', '00000022-1000-0000-0000-00000000a001', 'Glossary', 0),
('00000024-2000-0000-0000-00000000e002', '00000022-0000-0000-0000-00000000f004', 'Video', 0),
('00000024-2000-0000-0000-00000000e003', '00000024-2000-0000-0000-00000000a001', 'Command', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000024-2000-0000-0000-00000000d001', '00000024-2000-0000-0000-00000000b001', '00000024-2000-0000-0000-00000000e001', 1),
('00000024-2000-0000-0000-00000000d002', '00000024-2000-0000-0000-00000000b002', '00000024-2000-0000-0000-00000000e002', 1),
('00000024-2000-0000-0000-00000000d003', '00000024-2000-0000-0000-00000000b003', '00000024-2000-0000-0000-00000000e003', 1);

INSERT INTO Command (CommandId, CommandAction) VALUES ('00000024-2000-0000-0000-00000000a001', 'app://LoadOverallExamScorePage');

-- The course's Emergency category (ids 00000024-3): its page loads on the web interface's emergency frame (LoadEmergencyPage);
-- the Forms course tests leave it out.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000024-3000-0000-0000-00000000c001', 'Emergency', 99, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000024-3000-0000-0000-00000000b001', 'Emergency line', '00000024-3000-0000-0000-00000000c001', 1, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000024-3000-0000-0000-00000000e001', '00000022-0000-0000-0000-00000000f006', 'Phone', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('00000024-3000-0000-0000-00000000d001', '00000024-3000-0000-0000-00000000b001', '00000024-3000-0000-0000-00000000e001', 1);
