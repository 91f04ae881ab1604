-- The older app's default configuration (default.trb): its content database as SQL, run by the content server into
-- welrodex.db (named by dbPointer.txt) when it packs default.trb. The tables are those of WELRODEX.Data.DataAccess.SchemaTypes
-- as sqlite-net creates them from the models (the app adds their indexes when it opens the database). Ids are lower-case
-- GUID text; booleans 0/1. Ids by table: a.. ApplicationSetting, c.. Category, b.. Link, e.. Content, d.. ContentLink,
-- f.. Page. http://content-server.invalid stands for the content server's own address.

CREATE TABLE "ApplicationSetting" ("SettingId" varchar(36) primary key not null, "SettingName" varchar, "SettingDataType" varchar, "SettingValue" varchar);
CREATE TABLE "AppConfiguration" ("AppConfigurationId" varchar(36) primary key not null, "FileKey" varchar, "FileName" varchar, "Title" varchar, "Version" varchar, "Url" varchar, "ETag" varchar, "LastModified" bigint, "size" integer, "BucketName" varchar, "AppName" varchar, "ConfigurationIconPath" varchar, "Comments" varchar, "InheritStyles" integer, "CurrentlyInstalledVersion" varchar, "CurrentlyInstalledVersionLabel" varchar, "IsScheduledForDeletion" integer, "HasBooted" integer, "UsingExternalStorage" integer, "RetainViewedProgressOnConfigurationUpdate" integer, "IsInitializationSelectionConfiguration" integer, "IsActionCancelable" integer, "IsExpanded" integer);
CREATE TABLE "Category" ("CategoryId" varchar(36) primary key not null, "CategoryTitle" varchar, "CategoryOrder" integer, "CategoryImageUrl" varchar, "CategoryCommand" varchar, "CategoryIsExpandable" integer, "CategoryHideGlobally" integer, "CategoryAutoLaunch" integer, "CategoryShowChildrenSubtitles" integer, "CategoryLockAfterCompletion" integer);
CREATE TABLE "Command" ("CommandId" varchar(36) primary key not null, "CommandAction" varchar, "CommandImage" varchar);
CREATE TABLE "Content" ("ContentId" varchar(36) primary key not null, "TargetId" varchar(36), "ContentPages" varchar, "ContentType" varchar, "ContentBlockViewedTracking" integer, "ContentUseAlternatePresentation" integer);
CREATE TABLE "CourseCompletionInfo" ("CourseCompletionInfoId" varchar(36) primary key not null, "CourseCompletionInfoDODID" varchar, "CompletionCertificatePath" varchar, "PretestCourseOverriden" integer, "PretestTaken" integer, "FailStrikes" integer, "CompletionDate" bigint, "CompletionDateIsSet" integer);
CREATE TABLE "ContentLink" ("ContentLinkId" varchar(36) primary key not null, "LinkId" varchar(36), "ContentId" varchar(36), "ContentLinkOrder" integer);
CREATE TABLE "Document" ("DocumentId" varchar(36) primary key not null, "DocumentDisplayName" varchar, "DocumentFileName" varchar, "DocumentExtension" varchar, "DocumentLocation" varchar, "DocumentIsDefaultResource" integer);
CREATE TABLE "Email" ("EmailId" varchar(36) primary key not null, "EmailAddress" varchar);
CREATE TABLE "Favorite" ("FavoriteId" varchar(36) primary key not null, "UserId" varchar(36), "LinkId" varchar(36), "ContentId" varchar(36));
CREATE TABLE "Glossary" ("GlossaryId" varchar(36) primary key not null, "GlossaryName" varchar);
CREATE TABLE "GlossaryEntry" ("GlossaryEntryId" varchar(36) primary key not null, "GlossaryEntryGlossaryId" varchar(36), "GlossaryEntryTerm" varchar, "GlossaryEntryTermDefinition" varchar);
CREATE TABLE "Image" ("ImageId" varchar(36) primary key not null, "ImageSource" varchar);
CREATE TABLE "Interface" ("InterfaceId" varchar(36) primary key not null, "InterfaceTitle" varchar, "InterfaceDbName" varchar, "InterfaceSource" varchar);
CREATE TABLE "Link" ("LinkId" varchar(36) primary key not null, "LinkText" varchar, "LinkParentId" varchar(36), "LinkOrder" integer, "LinkSubtitle" varchar, "LinkSecondaryIconImage" varchar, "LinkActionIconImage" varchar, "LinkNavigationPreventionMessage" varchar, "LinkNavigationConfirmMessage" varchar, "LinkIsHidden" integer, "LinkIsExpandable" integer, "LinkIsLocked" integer, "LinkShowChildrenSubtitles" integer, "LinkDisableFavorites" integer, "LinkExcludeFromSearchResults" integer, "LinkHideNavigationControls" integer, "LinkCenterText" integer, "LinkSelectedBackgroundColor" varchar, "LinkExtendedAccordionListStyle" varchar);
CREATE TABLE "Map" ("MapId" varchar(36) primary key not null, "MapName" varchar, "MapStartingLatitude" float, "MapStartingLongitude" float, "MapStartingDistance" float, "MapUseSplitView" integer);
CREATE TABLE "MapLocation" ("MapLocationId" varchar(36) primary key not null, "MapLocationMapId" varchar(36), "MapLocationChildMapId" varchar(36), "MapLocationTypeId" varchar(36), "MapLocationLabel" varchar, "MapLocationAddress" varchar, "MapLocationGeolocationAddress" varchar, "MapLocationLongitude" float, "MapLocationLatitude" float, "MapLocationPhoneNumber" varchar, "MapLocationFax" varchar, "MapLocationUrl" varchar, "MapLocationDescriptionSource" varchar, "MapLocationFeaturedImage" varchar, "MapLocationStartingDistance" float, "MapLocationHours" varchar, "MapLocationSecondaryPhoneNumber" varchar, "MapLocationSecondaryFax" varchar, "MapLocationPreferAddressForExternalMap" integer);
CREATE TABLE "MapLocationType" ("MapLocationTypeId" varchar(36) primary key not null, "MapLocationTypeName" varchar, "MapLocationTypePinImage" varchar, "MapLocationTypeOrder" integer, "MapLocationTypeBackgroundColor" varchar, "MapLocationTypeTextColor" varchar);
CREATE TABLE "MatchingQuestionChoice" ("MatchingQuestionChoiceId" varchar(36) primary key not null, "MatchingQuestionChoiceQuestionId" varchar(36), "MatchingQuestionChoiceText" varchar, "MatchingQuestionChoiceAnswer" varchar);
CREATE TABLE "MultipleChoiceQuestion" ("MultipleChoiceQuestionId" varchar(36) primary key not null, "MultipleChoiceQuestionAnswerA" varchar, "MultipleChoiceQuestionAnswerB" varchar, "MultipleChoiceQuestionAnswerC" varchar, "MultipleChoiceQuestionAnswerD" varchar, "MultipleChoiceQuestionAnswerE" varchar, "MultipleChoiceQuestionAnswerF" varchar, "MultipleChoiceQuestionCorrectAnswer" varchar);
CREATE TABLE "Notes" ("NotesId" varchar(36) primary key not null, "NotesSource" varchar, "NotesHtml" varchar, "NotesTargetId" varchar(36), "NotesRoleId" varchar(36));
CREATE TABLE "Page" ("PageId" varchar(36) primary key not null, "PageSource" varchar, "PageText" varchar, "PageMarkViewedOnOpen" integer, "PageLoadHomePageOnForwardAction" integer, "PageLoadHomePageOnBackAction" integer, "PagePreventCertificateAuthentication" integer, "PageClearMemoryOnBackgrounded" integer);
CREATE TABLE "Phone" ("PhoneId" varchar(36) primary key not null, "PhoneNumber" varchar);
CREATE TABLE "Question" ("QuestionId" varchar(36) primary key not null, "QuestionText" varchar, "QuestionType" varchar(36), "QuestionImage" varchar, "QuestionQuestionnaireId" varchar(36), "QuestionCategoryId" varchar(36), "QuestionCorrectFeedback" varchar, "QuestionIncorrectFeedback" varchar, "QuestionPreventAnswerRandomization" integer, "QuestionNextPoolQuestionId" varchar, "QuestionNumAllowedAttempts" integer, "CurrentNumOfAttempts" integer, "QuestionRequireCorrectAnswerToMarkViewed" integer, "QuestionTimeToAnswer" integer, "QuestionReviewLinkId" varchar(36));
CREATE TABLE "Questionnaire" ("QuestionnaireId" varchar(36) primary key not null, "QuestionnaireName" varchar, "QuestionnaireRestrictAccess" varchar, "QuestionnaireAllowSetNumberQuestions" varchar, "QuestionnaireMinQuestions" integer, "QuestionnaireMaxQuestions" integer, "QuestionnaireRandomizeQuestions" varchar, "QuestionnaireRandomizeAnswers" varchar, "QuestionnairePassingScore" float, "QuestionnaireIsPreTest" integer, "QuestionnaireIsPostTest" integer, "QuestionnaireProvideFeedback" integer, "QuestionnaireEnableMissedQuestionsReport" integer, "QuestionnaireMaxFails" integer, "QuestionnaireInstructionsLocation" varchar, "QuestionnairePreventBackwardNavigation" integer, "QuestionnaireBeginButtonText" varchar, "QuestionnaireHasBeginButton" integer, "QuestionnaireAllowHomeNavigationOnResults" integer, "QuestionnaireTimeToAnswer" integer, "QuestionnaireEnableAttemptReview" integer);
CREATE TABLE "QuestionnaireScore" ("QuestionnaireScoreId" varchar(36) primary key not null, "QuestionnaireId" varchar(36), "QuestionnaireAttemptId" varchar(36), "CategoryId" varchar(36), "Score" float, "ScoreSent" integer, "IsPreTest" integer);
CREATE TABLE "QuestionType" ("QuestionTypeId" varchar(36) primary key not null, "QuestionTypeName" varchar, "QuestionTypeDisplayAs" varchar, "QuestionTypeHint" varchar, "QuestionTypeIncompleteHint" varchar, "QuestionTypeCompleteHint" varchar);
CREATE TABLE "QuestionnaireQuestionCategory" ("QuestionnaireQuestionCategoryId" varchar(36) primary key not null, "QuestionnaireId" varchar(36), "QuestionCategoryId" varchar(36), "QuestionnaireQuestionCategoryQuestionCount" integer, "QuestionnaireQuestionCategoryOrder" integer);
CREATE TABLE "QuestionnaireAttemptState" ("QuestionnaireAttemptId" varchar(36) primary key not null, "InProgress" integer, "IsComplete" integer, "TimeSaved" integer, "QuestionnaireName" varchar, "JSON" varchar, "QuestionnaireId" varchar(36));
CREATE TABLE "QuestionCategory" ("QuestionCategoryId" varchar(36) primary key not null, "QuestionCategoryName" varchar);
CREATE TABLE "Reminder" ("ReminderId" varchar(36) primary key not null, "ReminderUtcTimestamp" varchar, "ReminderTitle" varchar, "ReminderDescription" varchar, "ReminderNativeId" varchar, "ReminderUrl" varchar, "ReminderRepeatPattern" varchar, "AllDay" integer, "UserId" varchar(36));
CREATE TABLE "Role" ("RoleId" varchar(36) primary key not null, "RoleName" varchar, "RoleImagePath" varchar, "RoleType" varchar, "RoleParentId" varchar(36), "RoleBackgroundImageFolder" varchar, "RoleOrder" integer, "RoleIsReady" integer, "IsExpanded" integer);
CREATE TABLE "RolePermission" ("RolePermissionId" varchar(36) primary key not null, "RoleId" varchar(36), "TargetId" varchar(36));
CREATE TABLE "RSSFeed" ("RSSFeedId" varchar(36) primary key not null, "RSSFeedLink" varchar, "RSSFeedTitle" varchar, "RSSShowChannelHeaders" integer);
CREATE TABLE "Video" ("VideoId" varchar(36) primary key not null, "VideoTitle" varchar, "VideoSource" varchar, "VideoMarkViewedOnOpen" integer, "VideoLoadNextContentOnFinished" integer, "VideoLoadHelpPageOnFinished" integer, "VideoAutoPlay" integer, "VideoShowsControls" integer, "VideoTrackTimeWatched" integer, "LastTimestampWatched" varchar);
CREATE TABLE "Tutorial" ("TutorialId" varchar(36) primary key not null, "TutorialTarget" varchar, "TutorialIsViewed" integer, "TutorialResourceFolderPath" varchar, "TutorialType" varchar);
CREATE TABLE "ViewedContent" ("ViewedContentId" varchar(36) primary key not null, "UserId" varchar(36), "ContentId" varchar(36), "LinkId" varchar(36), "CategoryId" varchar(36), "DateCompleted" bigint, "ViewedContentIsComplete" integer);
-- What the search (LinkLib's full-text query) reads: each link with the document name and page text of its content
CREATE VIEW vw_allContent AS SELECT cl.LinkId, d.DocumentDisplayName, p.PageText FROM ContentLink cl JOIN Content c ON c.ContentId = cl.ContentId LEFT JOIN Document d ON d.DocumentId = c.TargetId LEFT JOIN Page p ON p.PageId = c.TargetId;

-- The settings ApplicationSettings reads from the configuration (the helpdesk's address and the tags of its tickets too)
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('a0000000-0000-0000-0000-000000000001', 'AppType', 'string', 'Reference'),
('a0000000-0000-0000-0000-000000000002', 'EnableTutorials', 'bool', 'False'),
('a0000000-0000-0000-0000-000000000003', 'FilterContentByRoles', 'bool', 'False'),
('a0000000-0000-0000-0000-000000000004', 'RetainViewedProgressOnConfigurationUpdate', 'bool', 'True'),
('a0000000-0000-0000-0000-000000000005', 'ZendeskUrl', 'string', 'http://content-server.invalid/helpdesk'),
('a0000000-0000-0000-0000-000000000006', 'AppTag', 'string', '["welrodex"]');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('c0000000-0000-0000-0000-000000000001', 'Getting Started', 1, 1, 0, 0),
('c0000000-0000-0000-0000-000000000002', 'Contact', 2, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('b0000000-0000-0000-0000-000000000001', 'Welcome', 'c0000000-0000-0000-0000-000000000001', 1, 0),
('b0000000-0000-0000-0000-000000000002', 'About this app', 'c0000000-0000-0000-0000-000000000001', 2, 0),
('b0000000-0000-0000-0000-000000000003', 'Contact us', 'c0000000-0000-0000-0000-000000000002', 1, 0);

INSERT INTO Page (PageId, PageSource, PageMarkViewedOnOpen) VALUES
('f0000000-0000-0000-0000-000000000001', 'html/welcome.html', 1),
('f0000000-0000-0000-0000-000000000002', 'html/about.html', 1),
('f0000000-0000-0000-0000-000000000003', 'html/contact.html', 1);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('e0000000-0000-0000-0000-000000000001', 'f0000000-0000-0000-0000-000000000001', 'Page', 0),
('e0000000-0000-0000-0000-000000000002', 'f0000000-0000-0000-0000-000000000002', 'Page', 0),
('e0000000-0000-0000-0000-000000000003', 'f0000000-0000-0000-0000-000000000003', 'Page', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('d0000000-0000-0000-0000-000000000001', 'b0000000-0000-0000-0000-000000000001', 'e0000000-0000-0000-0000-000000000001'),
('d0000000-0000-0000-0000-000000000002', 'b0000000-0000-0000-0000-000000000002', 'e0000000-0000-0000-0000-000000000002'),
('d0000000-0000-0000-0000-000000000003', 'b0000000-0000-0000-0000-000000000003', 'e0000000-0000-0000-0000-000000000003');
