-- Issue 23's sample content (the map and reminders jobs): a category "Places" whose links open a map of clinics and
-- pharmacies (content Map) and the reminders (content Command app://LoadReminderPage). Ids '00000023-...'.

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000023-0000-0000-0000-0000000000c1', 'Places', 23, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000023-0000-0000-0000-0000000000b1', 'Clinic map', '00000023-0000-0000-0000-0000000000c1', 1, 0),
('00000023-0000-0000-0000-0000000000b2', 'My reminders', '00000023-0000-0000-0000-0000000000c1', 2, 0);

INSERT INTO Map (MapId, MapName, MapStartingLatitude, MapStartingLongitude, MapStartingDistance, MapUseSplitView) VALUES
('00000023-0000-0000-0000-000000000001', 'Clinics', 38.9, -77.03, 20000, 0);

INSERT INTO MapLocationType (MapLocationTypeId, MapLocationTypeName, MapLocationTypeOrder) VALUES
('00000023-0000-0000-0000-000000000011', 'Clinics', 1),
('00000023-0000-0000-0000-000000000012', 'Pharmacies', 2);

-- Corner Pharmacy has no coordinates: its pin is placed at the address the Geocoder finds.
INSERT INTO MapLocation (MapLocationId, MapLocationMapId, MapLocationTypeId, MapLocationLabel, MapLocationAddress, MapLocationLatitude, MapLocationLongitude, MapLocationPhoneNumber, MapLocationDescriptionSource, MapLocationHours, MapLocationStartingDistance, MapLocationPreferAddressForExternalMap) VALUES
('00000023-0000-0000-0000-000000000021', '00000023-0000-0000-0000-000000000001', '00000023-0000-0000-0000-000000000011', 'Main Street Clinic', '100 Main St, Washington, DC', 38.9, -77.03, '555-0100', 'map/mainstreet.html', '0800-1700', 0, 0),
('00000023-0000-0000-0000-000000000022', '00000023-0000-0000-0000-000000000001', '00000023-0000-0000-0000-000000000011', 'Harbor Clinic', '5 Harbor Rd, Alexandria, VA', 38.8, -77.05, '555-0101', 'map/harbor.html', '0900-1800', 0, 0),
('00000023-0000-0000-0000-000000000023', '00000023-0000-0000-0000-000000000001', '00000023-0000-0000-0000-000000000012', 'Corner Pharmacy', '200 Oak Ave, Arlington, VA', 0, 0, '555-0102', 'map/pharmacy.html', '0700-2200', 0, 1);

INSERT INTO Command (CommandId, CommandAction) VALUES
('00000023-0000-0000-0000-0000000000a1', 'app://LoadReminderPage');

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000023-0000-0000-0000-0000000000e1', '00000023-0000-0000-0000-000000000001', 'Map', 0),
('00000023-0000-0000-0000-0000000000e2', '00000023-0000-0000-0000-0000000000a1', 'Command', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000023-0000-0000-0000-0000000000d1', '00000023-0000-0000-0000-0000000000b1', '00000023-0000-0000-0000-0000000000e1'),
('00000023-0000-0000-0000-0000000000d2', '00000023-0000-0000-0000-0000000000b2', '00000023-0000-0000-0000-0000000000e2');
