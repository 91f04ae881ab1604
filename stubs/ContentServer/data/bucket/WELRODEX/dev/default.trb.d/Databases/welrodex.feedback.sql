-- The feedback job: a link "Send feedback" (category "Contact") whose content, the command app://LoadFeedbackPage,
-- opens the feedback form; its categories and the ticket go to the helpdesk (ZendeskUrl). Ids '00000025-2...'.
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000025-2000-0000-0000-0000000000b1', 'Send feedback', 'c0000000-0000-0000-0000-000000000002', 2, 0);
INSERT INTO Command (CommandId, CommandAction) VALUES ('00000025-2000-0000-0000-0000000000a1', 'app://LoadFeedbackPage');
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000025-2000-0000-0000-0000000000e1', '00000025-2000-0000-0000-0000000000a1', 'Command', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000025-2000-0000-0000-0000000000d1', '00000025-2000-0000-0000-0000000000b1', '00000025-2000-0000-0000-0000000000e1');
