-- Media and the app's own pages: a category "Media" with a video, a news feed
-- and the tutorial, and a category "More" whose links run the app actions for feedback, the store
-- rating and the about page. Ids: 000000a1-<table>-..., tables as in sample.sql, plus 000c Video and
-- 000d RSSFeed. The feed's address names the content server stand-in (it puts its own address in
-- place of http://content-server.invalid when it packs this database).

CREATE TABLE "Video" (
"VideoId" varchar(36) primary key not null ,
"VideoTitle" varchar ,
"VideoSource" varchar ,
"VideoMarkViewedOnOpen" integer ,
"VideoLoadNextContentOnFinished" integer ,
"VideoLoadHelpPageOnFinished" integer ,
"VideoAutoPlay" integer ,
"VideoShowsControls" integer ,
"VideoTrackTimeWatched" integer ,
"LastTimestampWatched" varchar );
CREATE TABLE "RSSFeed" (
"RSSFeedId" varchar(36) primary key not null ,
"RSSFeedLink" varchar ,
"RSSFeedTitle" varchar ,
"RSSShowChannelHeaders" integer ,
"RSSShowFeedImages" integer );

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('000000a1-0002-0000-0000-000000000001', 'Media', 10, 1, 0),
('000000a1-0002-0000-0000-000000000002', 'More', 17, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('000000a1-0003-0000-0000-000000000001', 'Sample Video', '000000a1-0002-0000-0000-000000000001', 1, NULL, 0, 0, 0),
('000000a1-0003-0000-0000-000000000002', 'News', '000000a1-0002-0000-0000-000000000001', 2, NULL, 0, 0, 0),
('000000a1-0003-0000-0000-000000000003', 'Tutorial', '000000a1-0002-0000-0000-000000000001', 3, NULL, 0, 0, 1),
('000000a1-0003-0000-0000-000000000004', 'Send Feedback', '000000a1-0002-0000-0000-000000000002', 1, NULL, 0, 0, 1),
('000000a1-0003-0000-0000-000000000005', 'Rate the App', '000000a1-0002-0000-0000-000000000002', 2, NULL, 0, 0, 1),
('000000a1-0003-0000-0000-000000000006', 'About This App', '000000a1-0002-0000-0000-000000000002', 3, NULL, 0, 0, 1);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('000000a1-0004-0000-0000-000000000001', '000000a1-000c-0000-0000-000000000001', 'VIDEO', 0),
('000000a1-0004-0000-0000-000000000002', '000000a1-000d-0000-0000-000000000001', 'RSSFEED', 0),
('000000a1-0004-0000-0000-000000000003', '000000a1-000b-0000-0000-000000000001', 'COMMAND', 1),
('000000a1-0004-0000-0000-000000000004', '000000a1-000b-0000-0000-000000000002', 'COMMAND', 1),
('000000a1-0004-0000-0000-000000000005', '000000a1-000b-0000-0000-000000000003', 'COMMAND', 1),
('000000a1-0004-0000-0000-000000000006', '000000a1-000b-0000-0000-000000000004', 'COMMAND', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('000000a1-0005-0000-0000-000000000001', '000000a1-0003-0000-0000-000000000001', '000000a1-0004-0000-0000-000000000001', 1),
('000000a1-0005-0000-0000-000000000002', '000000a1-0003-0000-0000-000000000002', '000000a1-0004-0000-0000-000000000002', 1),
('000000a1-0005-0000-0000-000000000003', '000000a1-0003-0000-0000-000000000003', '000000a1-0004-0000-0000-000000000003', 1),
('000000a1-0005-0000-0000-000000000004', '000000a1-0003-0000-0000-000000000004', '000000a1-0004-0000-0000-000000000004', 1),
('000000a1-0005-0000-0000-000000000005', '000000a1-0003-0000-0000-000000000005', '000000a1-0004-0000-0000-000000000005', 1),
('000000a1-0005-0000-0000-000000000006', '000000a1-0003-0000-0000-000000000006', '000000a1-0004-0000-0000-000000000006', 1);

-- A 30-second video (Assets/videos/sample.mp4) that plays at once, shows the app's own play/pause
-- overlay, keeps the place it was left at, and counts as viewed once it has played to the end.
INSERT INTO Video (VideoId, VideoTitle, VideoSource, VideoMarkViewedOnOpen, VideoLoadNextContentOnFinished, VideoLoadHelpPageOnFinished, VideoAutoPlay, VideoShowsControls, VideoTrackTimeWatched, LastTimestampWatched) VALUES
('000000a1-000c-0000-0000-000000000001', 'Sample Video', 'videos/sample.mp4', 0, 0, 0, 1, 0, 1, NULL);

INSERT INTO RSSFeed (RSSFeedId, RSSFeedLink, RSSFeedTitle, RSSShowChannelHeaders, RSSShowFeedImages) VALUES
('000000a1-000d-0000-0000-000000000001', 'http://content-server.invalid/rss/news.xml', 'News', 0, 0);

INSERT INTO Command (CommandId, CommandAction) VALUES
('000000a1-000b-0000-0000-000000000001', 'app://LoadTutorialPage'),
('000000a1-000b-0000-0000-000000000002', 'app://LoadFeedbackPage'),
('000000a1-000b-0000-0000-000000000003', 'app://DoAppRatingPrompt'),
('000000a1-000b-0000-0000-000000000004', 'app://LoadAboutPage');
