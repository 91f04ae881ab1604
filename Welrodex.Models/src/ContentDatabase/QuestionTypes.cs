namespace Welrodex.Models.ContentDatabase;

public enum QuestionTypes
{
    Radio,
    Checkbox,
    DropDown,
    DragAndDrop,
    Unknown,
    OrderedMultipleChoice,
    Assessment,
    TrueOrFalse,
    ApplicationSpecific,
    // Names the services use for the kinds above
    SingleChoice = Radio,
    MultipleChoice = Checkbox,
    Matching = DropDown,
    Sequencing = DragAndDrop
}
