-- The sample content (digital forms): a category "Tools" whose link opens a form. The content database's Form table (not among DataAccess.SchemaTypes): an inspection form whose HTML and PDF
-- template (AcroForm fields named after its question ids) lie under Assets/forms. Ids '00000025-...'.
CREATE TABLE "Form" ("FormId" varchar(36) primary key not null, "FormName" varchar, "FormTemplateSource" varchar, "FormPdfTemplateSource" varchar, "FormVersion" varchar, "FormCancelEnabled" integer, "FormResetEnabled" integer, "FormAllowExport" integer);

INSERT INTO Form (FormId, FormName, FormTemplateSource, FormPdfTemplateSource, FormVersion, FormCancelEnabled, FormResetEnabled, FormAllowExport) VALUES
('00000025-0000-0000-0000-0000000000f1', 'Equipment Inspection', 'forms/inspection.html', 'forms/inspection.pdf', '1', 1, 1, 1);

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000025-0000-0000-0000-0000000000c1', 'Tools', 25, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000025-0000-0000-0000-0000000000b1', 'Equipment Inspection', '00000025-0000-0000-0000-0000000000c1', 1, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000025-0000-0000-0000-0000000000e1', '00000025-0000-0000-0000-0000000000f1', 'Form', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000025-0000-0000-0000-0000000000d1', '00000025-0000-0000-0000-0000000000b1', '00000025-0000-0000-0000-0000000000e1');
