// The one base of the preprocessed Razor views: HTML-encoded Write, raw WriteLiteral and WriteAttribute into a TextWriter.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;

namespace WELRODEX.WebViews.RazorViews
{
    public abstract class RazorViewBase
    {
        /// <summary>
        /// Holds the target writer only while Generate runs Execute; the instance helpers write
        /// through it, so calling them outside that window hits a null field.
        /// </summary>
        private TextWriter __razor_writer;

        public abstract void Execute();

        /// <summary>
        /// Renders the whole view into a new StringWriter and returns the collected text.
        /// </summary>
        public string GenerateString()
        {
            using (var writer = new StringWriter())
            {
                Generate(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Binds the writer, runs the subclass's Execute, then clears the field; one instance
        /// shares this field across calls.
        /// </summary>
        public void Generate(TextWriter writer)
        {
            __razor_writer = writer;
            Execute();
            __razor_writer = null;
        }

        protected void WriteLiteral(string value) => __razor_writer.Write(value);

        /// <summary>
        /// Static variants take the writer explicitly, so static page builders that return an
        /// Action&lt;TextWriter&gt; can emit markup without a view instance.
        /// </summary>
        protected static void WriteLiteralTo(TextWriter writer, string value) => writer.Write(value);

        protected void Write(object value) => WriteTo(__razor_writer, value);

        /// <summary>
        /// An Action&lt;TextWriter&gt; value is treated as a nested helper and run on the same
        /// writer without encoding; null writes nothing; anything else is ToString'd and
        /// HTML-encoded, so "a&lt;b" is written as "a&amp;lt;b".
        /// </summary>
        protected static void WriteTo(TextWriter writer, object value)
        {
            if (value is Action<TextWriter> helper)
                helper(writer);
            else if (value != null)
                writer.Write(WebUtility.HtmlEncode(value.ToString()));
        }

        protected void WriteAttribute(string name, string prefix, string suffix, params Tuple<string, object, bool>[] values) =>
            WriteAttributeTo(__razor_writer, name, prefix, suffix, values);

        /// <summary>
        /// Each part is (separator written before it, value, literal flag); literal values are
        /// written raw, others go through WriteTo's encoding. For name "class", prefix ` class="`,
        /// suffix `"` and parts ("", "a", false), (" ", "b", true), the output is ` class="a b"`.
        /// </summary>
        protected static void WriteAttributeTo(TextWriter writer, string name, string prefix, string suffix, params Tuple<string, object, bool>[] values)
        {
            // With no parts at all, the attribute is still written empty, e.g. ` data=""`.
            if (values.Length == 0)
            {
                writer.Write(prefix);
                writer.Write(suffix);
                return;
            }
            var first = true;
            foreach (var part in values)
            {
                // A bool value acts as a boolean attribute: true emits the attribute name, false
                // drops the part.
                var value = part.Item2 is bool flag ? (flag ? name : null) : part.Item2;
                if (value == null)
                    continue;
                // The first part that is written gets the prefix in place of its own separator.
                writer.Write(first ? prefix : part.Item1);
                first = false;
                if (part.Item3)
                    writer.Write(value);
                else
                    WriteTo(writer, value);
            }
            // If every part was null or false, neither prefix nor suffix is written, so the
            // attribute disappears entirely.
            if (!first)
                writer.Write(suffix);
        }

        protected void WriteAttribute(string name, string prefix, string suffix, IStructuralEquatable values) =>
            WriteAttributeTo(__razor_writer, name, prefix, suffix, values);

        /// <summary>
        /// Reads the ItemN properties of the tuple by reflection, sorted by name, and casts each
        /// one to Tuple&lt;string, object, bool&gt;; any other item type makes the cast throw.
        /// </summary>
        protected static void WriteAttributeTo(TextWriter writer, string name, string prefix, string suffix, IStructuralEquatable values) =>
            WriteAttributeTo(writer, name, prefix, suffix, values.GetType().GetProperties().Where(p => p.Name.StartsWith("Item"))
                .OrderBy(p => p.Name).Select(p => (Tuple<string, object, bool>)p.GetValue(values)).ToArray());
    }

    /// <summary>
    /// Empty per-view bases that add nothing to RazorViewBase; each generated view derives from its
    /// own.
    /// </summary>
    public abstract class AboutViewBase : RazorViewBase { }
    public abstract class AddReminderViewBase : RazorViewBase { }
    public abstract class CategoryViewBase : RazorViewBase { }
    public abstract class ContentViewBase : RazorViewBase { }
    public abstract class DragMatchingQuestionViewBase : RazorViewBase { }
    public abstract class DropDownMatchingQuestionViewBase : RazorViewBase { }
    public abstract class FeedbackResultsViewBase : RazorViewBase { }
    public abstract class FeedbackViewBase : RazorViewBase { }
    public abstract class ImageViewBase : RazorViewBase { }
    public abstract class LearningCourseCompletionResultsViewBase : RazorViewBase { }
    public abstract class LearningCourseInfoViewBase : RazorViewBase { }
    public abstract class LearningCourseMainViewBase : RazorViewBase { }
    public abstract class MainViewBase : RazorViewBase { }
    public abstract class ManageCacheViewBase : RazorViewBase { }
    public abstract class NotesViewBase : RazorViewBase { }
    public abstract class PNPReminderListViewBase : RazorViewBase { }
    public abstract class QuestionViewBase : RazorViewBase { }
    public abstract class QuestionnaireContainerViewBase : RazorViewBase { }
    public abstract class QuestionnaireResultsViewBase : RazorViewBase { }
    public abstract class QuestionnaireViewBase : RazorViewBase { }
    public abstract class RateSelectionViewBase : RazorViewBase { }
    public abstract class ReminderListViewBase : RazorViewBase { }
    public abstract class RoleSelectionViewBase : RazorViewBase { }
    public abstract class SettingsViewBase : RazorViewBase { }
    public abstract class TabbedInterfaceViewBase : RazorViewBase { }
    public abstract class TutorialVideoViewBase : RazorViewBase { }
    public abstract class TutorialViewBase : RazorViewBase { }
}
