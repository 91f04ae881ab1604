using System;
using System.Net;
using System.IO;

namespace WELRODEX.WebViews.RazorViews
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public abstract class ReminderViewBase {

        private TextWriter __razor_writer;
        public abstract void Execute();

        public string GenerateString()
        {
                    using (var sw = new System.IO.StringWriter())
                    {
                        Generate(sw);

                        return sw.ToString();
                    }
        }

        public void Generate(TextWriter writer)
        {
            __razor_writer = writer;
            Execute();
            __razor_writer = null;
        }

        protected void WriteLiteral(string value)
        {
            __razor_writer.Write(value);
        }

        protected static void WriteLiteralTo(TextWriter writer, string value)
        {
            writer.Write(value);
        }

        protected void Write(object value)
        {
            WriteTo(__razor_writer, value);
        }

        protected static void WriteTo(TextWriter writer, object value)
        {
            //recursive rendering is handled 
            if (value == null)
            {
                return;
            }
            var action = value as Action<TextWriter>;
            if (action != null)
            {
                action(writer);
            }
            else
            {
                writer.Write(WebUtility.HtmlEncode(value.ToString()));
            }
        }

        protected void WriteAttribute(string name, string prefix, string suffix,
            params System.Tuple<string, object, bool>[] values)
        {
            WriteAttributeTo(__razor_writer, name, prefix, suffix, values);
        }

        protected static void WriteAttributeTo(TextWriter writer, string name, string prefix, string suffix,
            params System.Tuple<string, object, bool>[] values)
        {
            if (values.Length == 0)
            {
                writer.Write(prefix);
                writer.Write(suffix);
                return;
            }
            bool first = true;
            bool wroteSomething = false;
            for (int i = 0; i < values.Length; i++)
            {
                var value = values[i];
                var name_ = value.Item1;
                var val = value.Item2;
                var isliteral = value.Item3;
                if (val != null)
                {
                    string attVal;
                    var nullable = val as Nullable<bool>;
                    if (nullable == true)
                    {
                        attVal = name;
                    }
                    else if (nullable == false)
                    {
                        continue;
                    }
                    else
                    {
                        attVal = val as string;
                    }
                    if (first)
                    {
                        writer.Write(prefix);
                        first = false;
                    }
                    else
                    {
                        writer.Write(name_);
                    }
                    if (isliteral)
                    {
                        writer.Write(attVal ?? val);
                    }
                    else
                    {
                        WriteTo(writer, attVal ?? val);
                    }
                    wroteSomething = true;
                }
            }
            if (wroteSomething)
            {
                writer.Write(suffix);
            }
        }
    }
}
