-- course.trb, the default's course part served as a learning course of its own (LearningCourseMainView): the base
-- (welrodex.sql), the browse part for the phone number of its Emergency line and the course part, of which only the two modules
-- and the Emergency category stay; the viewed content is tracked, so Module 2 stays locked until Module 1 is viewed.
UPDATE ApplicationSetting SET SettingValue = 'LearningCourse' WHERE SettingName = 'AppType';
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('00000036-1000-0000-0000-00000000a001', 'EnableViewedContentTracking', 'bool', 'True');
DELETE FROM Category WHERE CategoryId NOT LIKE '00000024-1%' AND CategoryId NOT LIKE '00000024-3%';
DELETE FROM Link WHERE LinkId NOT LIKE '00000024-1%' AND LinkId NOT LIKE '00000024-3%';
