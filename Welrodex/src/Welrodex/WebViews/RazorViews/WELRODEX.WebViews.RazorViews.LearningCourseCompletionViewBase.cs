namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using WELRODEX.Settings;
    using System.IO;
    using System.Net;
    

    /// <summary>
    /// Base class of the course completion page template
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public abstract class LearningCourseCompletionViewBase
    {
        #region Fields - Private
        
        /// <summary>
        /// The razor writer
        /// </summary>
        private System.IO.TextWriter __razor_writer;
        
        #endregion

        #region Properties - Public
        #endregion

        #region Methods - Public, Abstract, Virtual
        
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public abstract void Execute();
        #endregion

        #region Methods - Public, NonVirtual
        
        /// <summary>
        /// Generates the string.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GenerateString()
        {
            using (var builder = new StringWriter()) 
            {
                Generate(builder);
                return builder.ToString();
            }
        }
        
        /// <summary>
        /// Generates the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Generate(System.IO.TextWriter writer)
        {
            __razor_writer = writer;
            Execute();
            __razor_writer = null;
        }
        
        /// <summary>
        /// Writes the literal.
        /// </summary>
        /// <param name="value">The value.</param>
        protected void WriteLiteral(string value)
        {
            __razor_writer.Write(value);
        }
        
        /// <summary>
        /// Writes the literal to.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="value">The value.</param>
        protected static void WriteLiteralTo(System.IO.TextWriter writer, string value)
        {
            writer.Write(value);
        }
        
        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected void Write(object value)
        {
            WriteTo(__razor_writer, value);
        }
        
        /// <summary>
        /// Writes to.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="value">The value.</param>
        protected static void WriteTo(System.IO.TextWriter writer, object value)
        {
            if (value == null) {
                return;
            }
            var inst = value as System.Action<System.IO.TextWriter>;
            if (inst != null) {
                inst(writer);
            } else {
                writer.Write(System.Net.WebUtility.HtmlEncode(value.ToString()));
            }
        }
        
        /// <summary>
        /// Writes the attribute.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="values">The values.</param>
        protected void WriteAttribute(string name, string prefix, string suffix, params System.Tuple<string, object, bool>[] values) 
        {
            WriteAttributeTo(__razor_writer, name, prefix, suffix, values);
        }
        
        /// <summary>
        /// Writes the attribute to.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="values">The values.</param>
        protected static void WriteAttributeTo(System.IO.TextWriter writer, string name, string prefix, string suffix, params System.Tuple<string, object, bool>[] values)
        {
            var first = true;
            bool wroteSomething = false;
            if (values.Length == 0) {
                // Explicitly empty attribute, so write the prefix and suffix
                writer.Write(prefix);
                writer.Write(suffix);
            } else {
                for (int i = 0; i < values.Length; i++) {
                    var attr = values[i];
                    string attrVal;
                    var val = attr.Item2;
                    var boolVal = attr.Item3;
                    
                    var nullable = val as bool?;
                    if (nullable != null && nullable.Value) {
                        attrVal = name;
                    }
                    else if (nullable != null && !nullable.Value) {
                        continue;
                    }
                    else {
                        attrVal = val as string;
                    }
                    
                    if (val != null) {
                        if (first) {
                            writer.Write(prefix);
                            first = false;
                        } else {
                            writer.Write(attr.Item1);
                        }
                        if (boolVal) {
                            writer.Write(attrVal ?? val);
                        } else {
                            WriteTo(writer, attrVal ?? val);
                        }
                        wroteSomething = true;
                    }
                }
                if (wroteSomething) {
                    writer.Write(suffix);
                }
            }
        }
        
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="LearningCourseCompletionViewBase"/> class.
        /// </summary>
        protected LearningCourseCompletionViewBase()
        {
        }
        #pragma warning restore 1591
    }
}
#pragma warning restore 1591
