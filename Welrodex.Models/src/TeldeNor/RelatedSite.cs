/*
 * Builds a record from one pipe-delimited text line: the first three fields fill Section, Title
 * and Url, and any missing or empty field leaves its property null. Every instance gets its own
 * new random ContentId, LinkId and PageId, so two objects parsed from the same line never share
 * identifiers.
 */
using System;

namespace Welrodex.Models.TeldeNor
{
    public class RelatedSite
    {

        public RelatedSite()
        {
        }

        public RelatedSite(string dataLine)
        {
            if (string.IsNullOrEmpty(dataLine))
            {
                return;
            }

            // Split keeps empty entries, so "A||C" sets Section and Url but leaves Title null, and
            // fields after the third are ignored.
            string[] fields = dataLine.Split('|');

            if (fields.Length > 0 && !string.IsNullOrEmpty(fields[0]))
            {
                Section = fields[0];
            }

            if (fields.Length > 1 && !string.IsNullOrEmpty(fields[1]))
            {
                Title = fields[1];
            }

            if (fields.Length > 2 && !string.IsNullOrEmpty(fields[2]))
            {
                Url = fields[2];
            }
        }

        #region Public Properties

        public string Section { get; }

        public string Title { get; }

        public string Url { get; }

        #endregion

        #region Link Properties

        public Guid ContentId { get; } = Guid.NewGuid();

        public Guid LinkId { get; } = Guid.NewGuid();

        public int LinkOrder { get; set; }

        public Guid PageId { get; } = Guid.NewGuid();

        #endregion
    }
}
