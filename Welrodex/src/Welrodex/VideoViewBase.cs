using System.IO;
using System.Net;
using System;

namespace WELRODEX
{
    /// <summary>
    /// Base type for templates
    /// </summary>
    public abstract class VideoViewBase
    {
        private TextWriter __razor_writer;

        /// <summary>
        /// Code executed on each request
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Generates a string based on the output from the template
        /// </summary>
        /// <returns>Template result as string</returns>
        public string GenerateString()
        {
            using (StringWriter writer = new StringWriter())
            {
                Generate(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Renders the template
        /// </summary>
        /// <param name="writer">Writer to send template result to</param>
        public void Generate(TextWriter writer)
        {
            __razor_writer = writer;
            Execute();
            __razor_writer = null;
        }

        /// <summary>
        /// Writes a literal
        /// </summary>
        /// <param name="value">Literal to write</param>
        protected void WriteLiteral(string value)
        {
            __razor_writer.Write(value);
        }

        /// <summary>
        /// Writes a literal to the given writer
        /// </summary>
        /// <param name="writer">Writer to write value to</param>
        /// <param name="value">Literal to write</param>
        protected static void WriteLiteralTo(TextWriter writer, string value)
        {
            writer.Write(value);
        }

        /// <summary>
        /// Writes a value to the given writer
        /// </summary>
        /// <param name="value">Value to write</param>
        protected void Write(object value)
        {
            WriteTo(__razor_writer, value);
        }

        /// <summary>
        /// Writes a value to the given writer
        /// </summary>
        /// <param name="writer">Writer to write value to</param>
        /// <param name="value">Value to write</param>
        protected static void WriteTo(TextWriter writer, object value)
        {
            if (value == null)
            {
                return;
            }

            Action<TextWriter> action = value as Action<TextWriter>;
            if (action != null)
            {
                action(writer);
            }
            else
            {
                writer.Write(WebUtility.HtmlEncode(value.ToString()));
            }
        }

        /// <summary>
        /// Writes an attribute to the current writer
        /// </summary>
        /// <param name="name">Name of attribute</param>
        /// <param name="prefix">Attribute prefix</param>
        /// <param name="suffix">Attribute suffix</param>
        /// <param name="values">Attribute values</param>
        /// <remarks>
        /// Writes the attribute in the form of <c> name="prefixValue1value2suffix" </c>
        /// Each attribute value is a tuple of (prefix, value, isLiteral)
        /// </remarks>
        protected void WriteAttribute(string name, string prefix, string suffix, params Tuple<string, object, bool>[] values)
        {
            WriteAttributeTo(__razor_writer, name, prefix, suffix, values);
        }

        /// <summary>
        /// Writes an attribute to the current writer
        /// </summary>
        /// <param name="writer">Writer to write attribute to</param>
        /// <param name="name">Name of attribute</param>
        /// <param name="prefix">Attribute prefix</param>
        /// <param name="suffix">Attribute suffix</param>
        /// <param name="values">Attribute values</param>
        /// <remarks>
        /// Writes the attribute in the form of <c> name="prefixValue1value2suffix" </c>
        /// Each attribute value is a tuple of (prefix, value, isLiteral)
        /// </remarks>
        protected static void WriteAttributeTo(TextWriter writer, string name, string prefix, string suffix, params Tuple<string, object, bool>[] values)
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
                Tuple<string, object, bool> attrVal = values[i];
                string partPrefix = attrVal.Item1;
                object val = attrVal.Item2;
                bool literal = attrVal.Item3;


                if (val == null)
                {
                    continue;
                }

                string stringValue;
                bool? boolValue = val as bool?;


                if (boolValue != null)
                {
                    if (boolValue != null && boolValue.Value)
                    {
                        stringValue = name;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {

                    stringValue = val as string;

                }

                if (first)
                {
                    writer.Write(prefix);
                    first = false;
                }
                else
                {
                    writer.Write(partPrefix);
                }

                if (literal)
                {
                    writer.Write(stringValue ?? val);
                }
                else
                {
                    WriteTo(writer, stringValue ?? val);
                }

                wroteSomething = true;
            }

            if (wroteSomething)
            {
                writer.Write(suffix);
            }
        }

    }

}
