namespace Welrodex.Models.ContentDatabase;

public enum QuestionTypes
{
    Radio,
    Checkbox,
    DropDown,
    DragAndDrop,
    Unknown
}
