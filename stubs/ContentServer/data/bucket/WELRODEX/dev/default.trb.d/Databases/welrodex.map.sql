-- The sample content (the map and reminders jobs): a category "Places" whose links open a map of clinics and
-- pharmacies (content Map), the reminders (content Command app://LoadReminderPage) and a map shown split (below), with a
-- reminder list (below). Ids '00000023-...'.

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

-- A reminder list (the id that the app's reminder-list view creates, app://LoadPnPReminderList): its items become repeating
-- events of a calendar titled after the list, from the date and time the user enters. The content database's schema has no
-- tables for it, so they are created here.
CREATE TABLE "ReminderList" ("ReminderListId" varchar(36) primary key not null, "ReminderListTitle" varchar, "ReminderListEndTimeSpan" varchar);
CREATE TABLE "ReminderListItem" ("ReminderListItemId" varchar(36) primary key not null, "ReminderListItemTitle" varchar, "ReminderListItemDescription" varchar,
  "ReminderListItemStartTimeSpan" varchar, "ReminderListItemEndTimeSpan" varchar, "ReminderListItemStartTime" varchar, "ReminderListItemFrequency" varchar,
  "ReminderListItemInterval" integer, "ReminderListId" varchar(36));

INSERT INTO ReminderList (ReminderListId, ReminderListTitle, ReminderListEndTimeSpan) VALUES
('f71fc667-919c-4971-af81-00a7b9adca5a', 'Prenatal Care', '84.00:00:00');

INSERT INTO ReminderListItem (ReminderListItemId, ReminderListItemTitle, ReminderListItemDescription, ReminderListItemStartTimeSpan, ReminderListItemEndTimeSpan, ReminderListItemStartTime, ReminderListItemFrequency, ReminderListItemInterval, ReminderListId) VALUES
('00000023-0000-0000-0000-000000000031', 'Prenatal checkup', 'Visit the clinic.', '7.00:00:00', '', '', 'Weekly', 4, 'f71fc667-919c-4971-af81-00a7b9adca5a'),
('00000023-0000-0000-0000-000000000032', 'Take vitamins', 'One a day.', '00:00:00', '', '08:00', 'Daily', 1, 'f71fc667-919c-4971-af81-00a7b9adca5a');

-- A second map shown split (MapUseSplitView): the map above, its list below; a location tapped in the list moves the map to it.
INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000023-0000-0000-0000-0000000000b3', 'Walk-in clinics', '00000023-0000-0000-0000-0000000000c1', 3, 0);

INSERT INTO Map (MapId, MapName, MapStartingLatitude, MapStartingLongitude, MapStartingDistance, MapUseSplitView) VALUES
('00000023-0000-0000-0000-000000000002', 'Walk-in clinics', 38.85, -77.0, 20000, 1);

INSERT INTO MapLocation (MapLocationId, MapLocationMapId, MapLocationTypeId, MapLocationLabel, MapLocationAddress, MapLocationLatitude, MapLocationLongitude, MapLocationPhoneNumber, MapLocationDescriptionSource, MapLocationHours, MapLocationStartingDistance, MapLocationPreferAddressForExternalMap) VALUES
('00000023-0000-0000-0000-000000000024', '00000023-0000-0000-0000-000000000002', '00000023-0000-0000-0000-000000000011', 'Riverside Walk-in', '12 River Rd, Washington, DC', 38.86, -77.02, '555-0103', 'map/mainstreet.html', '0800-2000', 0, 0),
('00000023-0000-0000-0000-000000000025', '00000023-0000-0000-0000-000000000002', '00000023-0000-0000-0000-000000000011', 'Hilltop Walk-in', '40 Hill St, Arlington, VA', 38.95, -77.08, '555-0104', 'map/harbor.html', '0900-1700', 1000, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000023-0000-0000-0000-0000000000e3', '00000023-0000-0000-0000-000000000002', 'Map', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000023-0000-0000-0000-0000000000d3', '00000023-0000-0000-0000-0000000000b3', '00000023-0000-0000-0000-0000000000e3');
