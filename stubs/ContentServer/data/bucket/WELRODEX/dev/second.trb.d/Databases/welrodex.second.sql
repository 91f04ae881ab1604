-- second.trb, a second configuration beside default.trb: the same base content (welrodex.sql, without the other
-- jobs' parts), told apart by its first category's title; where the app shows the Xamarin.Forms interface, its menu is the
-- list (ReferenceMasterPage) with the help (InstructionsPage), Utilities (the privacy policy), Version and Disclaimer items; the web
-- interface's information page links its privacy policy (EnablePrivacyPolicy).
UPDATE Category SET CategoryTitle = 'Second Configuration' WHERE CategoryId = 'c0000000-0000-0000-0000-000000000001';
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('00000026-0000-0000-0000-000000000001', 'UseLegacyReferenceMasterMenu', 'bool', 'True'),
('00000026-0000-0000-0000-000000000002', 'HelpPageLocation', 'string', 'html/welcome.html'),
('00000026-0000-0000-0000-000000000003', 'PrivacyPolicyLocation', 'string', 'html/about.html'),
('00000036-3000-0000-0000-00000000a001', 'EnablePrivacyPolicy', 'bool', 'True');
-- The way back: a link whose content is the command that boots the default configuration again.
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000026-0000-0000-0000-0000000000b1', 'Back to the default configuration', 'c0000000-0000-0000-0000-000000000001', 3, 0);
INSERT INTO Command (CommandId, CommandAction) VALUES ('00000026-0000-0000-0000-0000000000f1', 'app://LoadDefaultConfiguration');
INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000026-0000-0000-0000-0000000000e1', '00000026-0000-0000-0000-0000000000f1', 'Command', 0);
INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000026-0000-0000-0000-0000000000d1', '00000026-0000-0000-0000-0000000000b1', '00000026-0000-0000-0000-0000000000e1');
