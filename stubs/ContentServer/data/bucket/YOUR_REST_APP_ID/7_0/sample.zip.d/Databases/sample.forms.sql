-- Digital forms: a category of its own whose link opens a FORM: an inspection form whose
-- HTML (with its own script: a required field, a photo field) and PDF template (AcroForm fields named
-- after the form's question ids) lie under Assets/forms.
CREATE TABLE "Form" (
"FormId" varchar(36) primary key not null ,
"FormName" varchar ,
"FormTemplateSource" varchar ,
"FormPdfTemplateSource" varchar );

INSERT INTO Form (FormId, FormName, FormTemplateSource, FormPdfTemplateSource) VALUES
('000000b1-000f-0000-0000-000000000001', 'Equipment Inspection', 'forms/inspection.html', 'forms/inspection.pdf');

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('000000b1-0002-0000-0000-000000000001', 'Forms', 11, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('000000b1-0003-0000-0000-000000000001', 'Equipment Inspection', '000000b1-0002-0000-0000-000000000001', 1, NULL, 0, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('000000b1-0004-0000-0000-000000000001', '000000b1-000f-0000-0000-000000000001', 'FORM', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('000000b1-0005-0000-0000-000000000001', '000000b1-0003-0000-0000-000000000001', '000000b1-0004-0000-0000-000000000001', 1);
