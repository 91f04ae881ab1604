-- roles.trb, the base with the reference part's roles (welrodex.glossary.sql) and the tutorials part: its slides
-- (Assets/tutorials/reference) when it is booted or started, then the role list (RoleSelectionPage), then the categories of
-- the role chosen; the slides again from the settings.
UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName IN ('EnableTutorials', 'FilterContentByRoles');
INSERT INTO ApplicationSetting (SettingId, SettingName, SettingDataType, SettingValue) VALUES
('00000036-2000-0000-0000-00000000a001', 'UseRoleSelectionPage', 'bool', 'True');
