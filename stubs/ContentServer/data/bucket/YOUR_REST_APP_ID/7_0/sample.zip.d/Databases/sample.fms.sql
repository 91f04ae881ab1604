-- FMS calculator: a category of its own whose link runs the app action that opens the calculator.
-- The calculator reads its formulas from Assets/CalculationConfigurations, its help pages from Assets/html.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('000000f1-0002-0000-0000-000000000001', 'Advancement', 15, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('000000f1-0003-0000-0000-000000000001', 'FMS Calculator', '000000f1-0002-0000-0000-000000000001', 1, NULL, 0, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('000000f1-0004-0000-0000-000000000001', '000000f1-000b-0000-0000-000000000001', 'COMMAND', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('000000f1-0005-0000-0000-000000000001', '000000f1-0003-0000-0000-000000000001', '000000f1-0004-0000-0000-000000000001', 1);

INSERT INTO Command (CommandId, CommandAction) VALUES
('000000f1-000b-0000-0000-000000000001', 'app://LoadFMSCalculator');
