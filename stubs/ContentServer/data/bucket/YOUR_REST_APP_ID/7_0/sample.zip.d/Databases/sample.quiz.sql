-- Questionnaires and quizzes: a category "Quizzes" with a questionnaire of four questions
-- (single choice, multiple choice, matching, true or false), each question on its own, and the
-- overall exam score page. The question tables are as sqlite-net creates them from the 006 models.
-- Ids: 000000c1-TTTT-...: 0002 Category, 0003 Link, 0004 Content, 0005 ContentLink, 000b Command,
-- 0010 Questionnaire, 0011 Question (= its MultipleChoiceQuestion), 0013 MatchingQuestionChoice.
-- QuestionType ids are the ones Question.Type knows: a68fa723 single, e5d29b26 multiple, 16737377 matching.

CREATE TABLE IF NOT EXISTS "QuestionType" (
"QuestionTypeId" varchar(36) primary key not null ,
"QuestionTypeName" varchar ,
"QuestionTypeDisplayAs" varchar ,
"QuestionTypeHint" varchar ,
"QuestionTypeIncompleteHint" varchar ,
"QuestionTypeCompleteHint" varchar );
CREATE TABLE IF NOT EXISTS "Questionnaire" (
"QuestionnaireId" varchar(36) primary key not null ,
"QuestionnaireName" varchar ,
"QuestionnaireRestrictAccess" varchar ,
"QuestionnaireAllowSetNumberQuestions" varchar ,
"QuestionnaireMinQuestions" integer ,
"QuestionnaireMaxQuestions" integer ,
"QuestionnaireRandomizeQuestions" varchar ,
"QuestionnaireRandomizeAnswers" varchar ,
"QuestionnairePassingScore" float ,
"QuestionnaireMaxFails" integer ,
"QuestionnaireEnableMissedQuestionsReport" integer ,
"QuestionnaireInstructionsLocation" varchar ,
"QuestionnairePreventBackwardNavigation" varchar ,
"QuestionnaireIsPreTest" integer ,
"QuestionnaireIsPostTest" integer ,
"QuestionnaireProvideFeedback" integer ,
"QuestionnaireBeginButtonText" varchar ,
"QuestionnaireHasBeginButton" integer ,
"QuestionnaireTimeToAnswer" integer ,
"QuestionnaireAllowHomeNavigationOnResults" integer ,
"QuestionnaireEnableAttemptReview" integer );
CREATE TABLE IF NOT EXISTS "Question" (
"QuestionId" varchar(36) primary key not null ,
"QuestionText" varchar ,
"QuestionImage" varchar ,
"QuestionType" varchar(36) ,
"QuestionQuestionnaireId" varchar(36) ,
"QuestionCorrectFeedback" varchar ,
"QuestionIncorrectFeedback" varchar ,
"QuestionPreventAnswerRandomization" integer ,
"QuestionTimeToAnswer" integer ,
"QuestionNumAllowedAttempts" integer ,
"QuestionCategoryId" varchar(36) ,
"QuestionFinalAttemptIncorrectFeedback" varchar ,
"QuestionNextPoolQuestionId" varchar ,
"QuestionRequireCorrectAnswerToMarkViewed" integer ,
"QuestionReviewLinkId" varchar(36) ,
"CurrentNumOfAttempts" integer ,
"QuestionShowCorrectAnswerOnFinalAttempt" integer );
CREATE TABLE IF NOT EXISTS "MultipleChoiceQuestion" (
"MultipleChoiceQuestionId" varchar(36) primary key not null ,
"MultipleChoiceQuestionAnswerA" varchar ,
"MultipleChoiceQuestionAnswerB" varchar ,
"MultipleChoiceQuestionAnswerC" varchar ,
"MultipleChoiceQuestionAnswerD" varchar ,
"MultipleChoiceQuestionAnswerE" varchar ,
"MultipleChoiceQuestionAnswerF" varchar ,
"MultipleChoiceQuestionCorrectAnswer" varchar );
CREATE TABLE IF NOT EXISTS "MatchingQuestionChoice" (
"MatchingQuestionChoiceId" varchar(36) primary key not null ,
"MatchingQuestionChoiceQuestionId" varchar(36) ,
"MatchingQuestionChoiceText" varchar ,
"MatchingQuestionChoiceAnswer" varchar ,
"MatchingQuestionChoiceAudio" varchar );

INSERT INTO Category (CategoryId, CategoryTitle, CategoryOrder, CategoryIsExpandable, CategoryHideGlobally) VALUES
('000000c1-0002-0000-0000-000000000001', 'Quizzes', 12, 1, 0);

INSERT INTO Link (LinkId, LinkText, LinkParentId, LinkOrder, LinkSubtitle, LinkIsHidden, LinkIsExpandable, LinkExcludeFromSearchResults) VALUES
('000000c1-0003-0000-0000-000000000001', 'Sample Quiz', '000000c1-0002-0000-0000-000000000001', 1, NULL, 0, 0, 0),
('000000c1-0003-0000-0000-000000000002', 'Single Choice Question', '000000c1-0002-0000-0000-000000000001', 2, NULL, 0, 0, 0),
('000000c1-0003-0000-0000-000000000003', 'Multiple Choice Question', '000000c1-0002-0000-0000-000000000001', 3, NULL, 0, 0, 0),
('000000c1-0003-0000-0000-000000000004', 'Matching Question', '000000c1-0002-0000-0000-000000000001', 4, NULL, 0, 0, 0),
('000000c1-0003-0000-0000-000000000005', 'True or False Question', '000000c1-0002-0000-0000-000000000001', 5, NULL, 0, 0, 0),
('000000c1-0003-0000-0000-000000000006', 'Quiz Scores', '000000c1-0002-0000-0000-000000000001', 6, NULL, 0, 0, 0);

INSERT INTO Content (ContentId, TargetId, ContentType, ContentBlockViewedTracking) VALUES
('000000c1-0004-0000-0000-000000000001', '000000c1-0010-0000-0000-000000000001', 'QUESTIONNAIRE', 0),
('000000c1-0004-0000-0000-000000000002', '000000c1-0011-0000-0000-000000000001', 'QUESTION', 0),
('000000c1-0004-0000-0000-000000000003', '000000c1-0011-0000-0000-000000000002', 'QUESTION', 0),
('000000c1-0004-0000-0000-000000000004', '000000c1-0011-0000-0000-000000000003', 'QUESTION', 0),
('000000c1-0004-0000-0000-000000000005', '000000c1-0011-0000-0000-000000000004', 'QUESTION', 0),
('000000c1-0004-0000-0000-000000000006', '000000c1-000b-0000-0000-000000000001', 'COMMAND', 1);

INSERT INTO ContentLink (ContentLinkId, LinkId, ContentId, ContentLinkOrder) VALUES
('000000c1-0005-0000-0000-000000000001', '000000c1-0003-0000-0000-000000000001', '000000c1-0004-0000-0000-000000000001', 1),
('000000c1-0005-0000-0000-000000000002', '000000c1-0003-0000-0000-000000000002', '000000c1-0004-0000-0000-000000000002', 1),
('000000c1-0005-0000-0000-000000000003', '000000c1-0003-0000-0000-000000000003', '000000c1-0004-0000-0000-000000000003', 1),
('000000c1-0005-0000-0000-000000000004', '000000c1-0003-0000-0000-000000000004', '000000c1-0004-0000-0000-000000000004', 1),
('000000c1-0005-0000-0000-000000000005', '000000c1-0003-0000-0000-000000000005', '000000c1-0004-0000-0000-000000000005', 1),
('000000c1-0005-0000-0000-000000000006', '000000c1-0003-0000-0000-000000000006', '000000c1-0004-0000-0000-000000000006', 1);

INSERT INTO Command (CommandId, CommandAction) VALUES
('000000c1-000b-0000-0000-000000000001', 'app://LoadOverallExamScorePage');

INSERT INTO QuestionType (QuestionTypeId, QuestionTypeName, QuestionTypeDisplayAs, QuestionTypeHint, QuestionTypeIncompleteHint, QuestionTypeCompleteHint) VALUES
('a68fa723-f25d-4ea6-9052-45e85a88457f', 'Multiple Choice - Single', 'Radio', 'Select one answer.', 'Submit your answer when ready.', 'Answer submitted.'),
('e5d29b26-b125-4d8a-8456-cc961ca4d8f6', 'Multiple Choice - Multiple', 'Checkbox', 'Select all answers that apply.', 'Submit your answers when ready.', 'Answer submitted.'),
('16737377-c171-4eda-a2fe-8b2d97d16776', 'Matching - DropDown', 'DropDown', 'Pick the match of each item.', 'Submit your matches when ready.', 'Answer submitted.');

-- Questions in a fixed order, all of them in each attempt; the whole quiz has 10 minutes and 75% passes.
INSERT INTO Questionnaire (QuestionnaireId, QuestionnaireName, QuestionnaireAllowSetNumberQuestions, QuestionnaireMinQuestions, QuestionnaireMaxQuestions,
    QuestionnaireRandomizeQuestions, QuestionnaireRandomizeAnswers, QuestionnairePassingScore, QuestionnaireMaxFails, QuestionnaireEnableMissedQuestionsReport,
    QuestionnaireInstructionsLocation, QuestionnairePreventBackwardNavigation, QuestionnaireIsPreTest, QuestionnaireIsPostTest, QuestionnaireProvideFeedback,
    QuestionnaireBeginButtonText, QuestionnaireHasBeginButton, QuestionnaireTimeToAnswer, QuestionnaireAllowHomeNavigationOnResults, QuestionnaireEnableAttemptReview) VALUES
('000000c1-0010-0000-0000-000000000001', 'Sample Quiz', 'false', 1, 4,
    'false', 'false', 75, 0, 0,
    'quiz/instructions.html', 'false', 0, 0, 1,
    'Begin', 1, 600, 0, 1);

INSERT INTO Question (QuestionId, QuestionText, QuestionImage, QuestionType, QuestionQuestionnaireId, QuestionCorrectFeedback, QuestionIncorrectFeedback,
    QuestionPreventAnswerRandomization, QuestionTimeToAnswer, QuestionNumAllowedAttempts, QuestionCategoryId, QuestionFinalAttemptIncorrectFeedback,
    QuestionNextPoolQuestionId, QuestionRequireCorrectAnswerToMarkViewed, QuestionReviewLinkId, CurrentNumOfAttempts, QuestionShowCorrectAnswerOnFinalAttempt) VALUES
('000000c1-0011-0000-0000-000000000001', 'Which planet is known as the Red Planet?', NULL, 'a68fa723-f25d-4ea6-9052-45e85a88457f', '000000c1-0010-0000-0000-000000000001',
    'Correct! Mars looks red.', 'Not quite. Please try again.', 1, 0, 2, NULL, 'Incorrect. The answer is Mars.', NULL, 0, NULL, 0, 1),
('000000c1-0011-0000-0000-000000000002', 'Which of these numbers are even?', NULL, 'e5d29b26-b125-4d8a-8456-cc961ca4d8f6', '000000c1-0010-0000-0000-000000000001',
    'Correct! 2 and 4 are even.', 'Incorrect.', 1, 0, 1, NULL, 'Incorrect. 2 and 4 are even.', NULL, 0, NULL, 0, 1),
('000000c1-0011-0000-0000-000000000003', 'Match each country to its capital.', NULL, '16737377-c171-4eda-a2fe-8b2d97d16776', '000000c1-0010-0000-0000-000000000001',
    'Correct! All three match.', 'Incorrect.', 1, 0, 1, NULL, 'Incorrect. Paris, Tokyo and Nairobi.', NULL, 0, NULL, 0, 1),
('000000c1-0011-0000-0000-000000000004', 'True or false: water boils at 100 °C at sea level.', NULL, 'a68fa723-f25d-4ea6-9052-45e85a88457f', '000000c1-0010-0000-0000-000000000001',
    'Correct! It is true.', 'Incorrect.', 1, 0, 1, NULL, 'Incorrect. It is true.', NULL, 0, NULL, 0, 1);

INSERT INTO MultipleChoiceQuestion (MultipleChoiceQuestionId, MultipleChoiceQuestionAnswerA, MultipleChoiceQuestionAnswerB, MultipleChoiceQuestionAnswerC,
    MultipleChoiceQuestionAnswerD, MultipleChoiceQuestionAnswerE, MultipleChoiceQuestionAnswerF, MultipleChoiceQuestionCorrectAnswer) VALUES
('000000c1-0011-0000-0000-000000000001', 'Venus', 'Mars', 'Jupiter', NULL, NULL, NULL, 'B'),
('000000c1-0011-0000-0000-000000000002', 'Two', 'Three', 'Four', 'Five', NULL, NULL, 'A;C'),
('000000c1-0011-0000-0000-000000000004', 'True', 'False', NULL, NULL, NULL, NULL, 'A');

INSERT INTO MatchingQuestionChoice (MatchingQuestionChoiceId, MatchingQuestionChoiceQuestionId, MatchingQuestionChoiceText, MatchingQuestionChoiceAnswer, MatchingQuestionChoiceAudio) VALUES
('000000c1-0013-0000-0000-000000000001', '000000c1-0011-0000-0000-000000000003', 'France', 'Paris', NULL),
('000000c1-0013-0000-0000-000000000002', '000000c1-0011-0000-0000-000000000003', 'Japan', 'Tokyo', NULL),
('000000c1-0013-0000-0000-000000000003', '000000c1-0011-0000-0000-000000000003', 'Kenya', 'Nairobi', NULL);
