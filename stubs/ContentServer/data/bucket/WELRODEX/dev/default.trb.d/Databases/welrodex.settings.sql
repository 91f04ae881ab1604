-- Issue 26's sample content: a link "Request support online" (category "Contact") whose page is the helpdesk's web request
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
