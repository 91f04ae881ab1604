-- The tutorials job: the slides of Assets/tutorials/reference (TutorialResourcesLocation's default, shown at the first start
-- where EnableTutorials is set and from the settings menu) and a Tutorial row showing tutorials/feedback over the feedback form.
-- Ids '00000025-3...'.
INSERT INTO Tutorial (TutorialId, TutorialTarget, TutorialIsViewed, TutorialResourceFolderPath, TutorialType) VALUES
('00000025-3000-0000-0000-0000000000a1', 'Feedback', 0, 'tutorials/feedback', 'PageSwipe');
