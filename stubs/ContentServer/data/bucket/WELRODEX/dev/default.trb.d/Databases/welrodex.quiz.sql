-- The part of the default configuration: a quiz reached from a link (category "Quizzes"), with a question of each
-- kind: one choice (timed), several choices, matching. Ids start with 00000024.
INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally, CategoryAutoLaunch) VALUES
('00000024-0000-0000-0000-00000000c001', 'Quizzes', 24, 1, 0, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkIsHidden) VALUES
('00000024-0000-0000-0000-00000000b001', 'Safety quiz', '00000024-0000-0000-0000-00000000c001', 1, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('00000024-0000-0000-0000-00000000e001', '00000024-0000-0000-0000-00000000a001', 'Questionnaire', 0);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId) VALUES
('00000024-0000-0000-0000-00000000d001', '00000024-0000-0000-0000-00000000b001', '00000024-0000-0000-0000-00000000e001');

INSERT INTO Questionnaire (QuestionnaireId, QuestionnaireName, QuestionnaireRestrictAccess, QuestionnaireAllowSetNumberQuestions, QuestionnaireMinQuestions,
	QuestionnaireMaxQuestions, QuestionnaireRandomizeQuestions, QuestionnaireRandomizeAnswers, QuestionnairePassingScore, QuestionnaireIsPreTest,
	QuestionnaireIsPostTest, QuestionnaireProvideFeedback, QuestionnaireEnableMissedQuestionsReport, QuestionnaireMaxFails, QuestionnairePreventBackwardNavigation,
	QuestionnaireBeginButtonText, QuestionnaireHasBeginButton, QuestionnaireAllowHomeNavigationOnResults, QuestionnaireTimeToAnswer, QuestionnaireEnableAttemptReview) VALUES
('00000024-0000-0000-0000-00000000a001', 'Safety quiz', 'false', 'false', 1, 3, 'false', 'false', 60, 0, 0, 0, 1, 0, 0, 'Begin', 1, 1, 0, 1);

INSERT INTO QuestionType (QuestionTypeId, QuestionTypeName, QuestionTypeHint) VALUES
('00000024-0000-0000-0000-00000000f001', 'Multiple Choice - Single', 'Pick one answer.'),
('00000024-0000-0000-0000-00000000f002', 'Multiple Choice - Multiple', 'Pick every right answer.'),
('00000024-0000-0000-0000-00000000f003', 'Matching - DropDown', 'Match each item.');

INSERT INTO Question (QuestionId, QuestionText, QuestionType, QuestionQuestionnaireId, QuestionCorrectFeedback, QuestionIncorrectFeedback,
	QuestionPreventAnswerRandomization, QuestionNumAllowedAttempts, CurrentNumOfAttempts, QuestionRequireCorrectAnswerToMarkViewed, QuestionTimeToAnswer) VALUES
('00000024-0000-0000-0000-000000000001', 'Which extinguisher is for electrical fires?', '00000024-0000-0000-0000-00000000f001', '00000024-0000-0000-0000-00000000a001', 'Right.', 'Not quite.', 1, 0, 0, 0, 120),
('00000024-0000-0000-0000-000000000002', 'Which are protective equipment?', '00000024-0000-0000-0000-00000000f002', '00000024-0000-0000-0000-00000000a001', 'Right.', 'Not quite.', 1, 0, 0, 0, 0),
('00000024-0000-0000-0000-000000000003', 'Match each sign to its colour.', '00000024-0000-0000-0000-00000000f003', '00000024-0000-0000-0000-00000000a001', 'Right.', 'Not quite.', 1, 0, 0, 0, 0);

INSERT INTO MultipleChoiceQuestion (MultipleChoiceQuestionId, MultipleChoiceQuestionAnswerA, MultipleChoiceQuestionAnswerB, MultipleChoiceQuestionAnswerC, MultipleChoiceQuestionCorrectAnswer) VALUES
('00000024-0000-0000-0000-000000000001', 'Water', 'Carbon dioxide', 'Foam', 'B'),
('00000024-0000-0000-0000-000000000002', 'Gloves', 'Sandwich', 'Goggles', 'A;C');

INSERT INTO MatchingQuestionChoice (MatchingQuestionChoiceId, MatchingQuestionChoiceQuestionId, MatchingQuestionChoiceText, MatchingQuestionChoiceAnswer) VALUES
('00000024-0000-0000-0000-000000000031', '00000024-0000-0000-0000-000000000003', 'Stop', 'Red'),
('00000024-0000-0000-0000-000000000032', '00000024-0000-0000-0000-000000000003', 'First aid', 'Green');

-- The first question shows an image (under Assets); tapping it opens the image in a popup.
UPDATE Question SET QuestionImage = 'quiz/extinguisher.png' WHERE QuestionId = '00000024-0000-0000-0000-000000000001';
