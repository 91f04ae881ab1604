/*
 * Upper-case content type names, each value equal to its member name. They differ in case from the
 * lower-case schemes in Protocols, so IMAGE here and IMAGE there are unequal under ordinal
 * comparison. MAP is also a prefix of MAPLOCATION.
 */
namespace WELRODEX.Data.Models
{
    public static class ContentTypeConstant
    {
        public const string PHONE = "PHONE";
        public const string DOCUMENT = "DOCUMENT";
        public const string QUESTIONNAIRE = "QUESTIONNAIRE";
        public const string QUESTION = "QUESTION";
        public const string PAGE = "PAGE";
        public const string INTERFACE = "INTERFACE";
        public const string EMAIL = "EMAIL";
        public const string IMAGE = "IMAGE";
        public const string VIDEO = "VIDEO";
        public const string GLOSSARY = "GLOSSARY";
        public const string FORM = "FORM";
        public const string RSSFEED = "RSSFEED";
        public const string MAP = "MAP";
        public const string MAPLOCATION = "MAPLOCATION";
        public const string COMMAND = "COMMAND";
        public const string ROLE = "ROLE";
    }
}
