-- The sample content (command coin log, RSS): a category "Unit" whose links open the command coin log (content
-- Command app://OpenCommandCoinLog) and the news feed the server serves (content RSSFeed; content-server.invalid is the
-- server's own address). Ids '00000025-1...'.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000025-1000-0000-0000-0000000000c1', 'Unit', 26, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000025-1000-0000-0000-0000000000b1', 'Command coin log', '00000025-1000-0000-0000-0000000000c1', 1, 0),
('00000025-1000-0000-0000-0000000000b2', 'News', '00000025-1000-0000-0000-0000000000c1', 2, 0);

INSERT INTO Command (CommandId, CommandAction) VALUES
('00000025-1000-0000-0000-0000000000a1', 'app://OpenCommandCoinLog');

INSERT INTO RSSFeed (RSSFeedId, RSSFeedLink, RSSFeedTitle, RSSShowChannelHeaders) VALUES
('00000025-1000-0000-0000-0000000000a2', 'http://content-server.invalid/rss/news.xml', 'News', 1);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000025-1000-0000-0000-0000000000e1', '00000025-1000-0000-0000-0000000000a1', 'Command', 0),
('00000025-1000-0000-0000-0000000000e2', '00000025-1000-0000-0000-0000000000a2', 'RSSFeed', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000025-1000-0000-0000-0000000000d1', '00000025-1000-0000-0000-0000000000b1', '00000025-1000-0000-0000-0000000000e1'),
('00000025-1000-0000-0000-0000000000d2', '00000025-1000-0000-0000-0000000000b2', '00000025-1000-0000-0000-0000000000e2');
