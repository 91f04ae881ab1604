/*
 * Models a user reminder stored in SQLite and builds the text that the display layer uses to list
 * reminders. UserReminders is a single shared instance tied to one UserId. Its ReminderList
 * property reads that user's reminders from the database on each access. SaveToLocation writes
 * them with XmlSerializer to a file named after the user. SynchronizeFromFileInLocation reads such
 * a file back with LINQ to XML and adds one database row for each reminder element. UserId must be
 * set before either file method runs, because both build the file name from it.
 */
using System;
using SQLite;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Linq;
using WELRODEX.Data.Lib;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Text;
using PCLStorage;

namespace WELRODEX.Data.Models
{
    [XmlRoot("Reminders")]
    [DataContract]
    public class Reminder 
    {
        public Reminder()
        {
            ReminderId = Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the reminder id.
        /// </summary>
        /// <value>The reminder id.</value>
        [SQLite.PrimaryKey]
        public Guid ReminderId { get; set; } 
        public string ReminderUtcTimestamp { get; set; }
        public string ReminderTitle { get; set; }
        public string ReminderDescription { get; set; }
        public string ReminderNativeId { get; set; }
        public string ReminderUrl { get; set; }
        public string ReminderRepeatPattern { get; set; }
        public bool AllDay { get; set; }
        public Guid UserId { get; set; }

        public Guid Add()
        {
            return  ReminderLib.AddReminder (this);
        }

        /// <summary>
        /// Calls the same library method as Add.
        /// </summary>
        public Guid AddUpdate()
        {
            return ReminderLib.AddReminder (this);
        }

        public void Delete()
        {
            ReminderLib.DeleteReminder (this);
        }

        public string ToJSON()
        {
            string editReminder = "app://EditReminder?ReminderId=" + this.ReminderId;
            string deleteReminder = "app://DeleteReminder?ReminderId=" + this.ReminderId;
            string convertedString = String.Empty;
            convertedString += "{";
            convertedString += "'date' : " + JsonConvert.ToString(this.ReminderUtcTimestamp, '\'') + ", \n";
            convertedString += "'type' : '', \n";
            convertedString += "'title' : " + JsonConvert.ToString(this.ReminderTitle, '\'') + ", \n";
            convertedString += "'description' : " + JsonConvert.ToString(this.ReminderDescription, '\'') + ", \n";
            convertedString += "'url' : " + JsonConvert.ToString(this.ReminderUrl, '\'') + ", \n";
            convertedString += "'editHref' : '" + editReminder + "', \n";
            convertedString += "'deleteHref' : '" + deleteReminder + "', \n";
            convertedString += "'allDay' : " + this.AllDay.ToString().ToLower() + ", \n";
            convertedString += "'targetId' : '" + this.ReminderId + "' \n";
            convertedString += "}";

            return convertedString;
        }

        /// <summary>
        /// Items are separated by a comma and newline, with none after the last item; an empty list
        /// gives "[]". The list must not be null.
        /// </summary>
        public static string GetReminderDisplayJson(List<Reminder> ReminderList) {
            var builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < ReminderList.Count; i++)
            {
                builder.Append(ReminderList[i].ToJSON());
                if( i < ReminderList.Count - 1 ) builder.Append(",\n");
            }
            builder.Append("]");

            return builder.ToString();
        }
    }

    [DataContract]
    public class UserReminders
    {
        /// <summary>
        /// Created on first access to Instance and then shared by every caller.
        /// </summary>
        private static UserReminders instance;

        /// <summary>
        /// Starts with Guid.Empty, so ReminderList and the file names refer to the empty id until a
        /// caller sets UserId.
        /// </summary>
        private UserReminders() {
            UserId = Guid.Empty;
        }

        public static UserReminders Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new UserReminders();
                }
                return instance;
            }
        }

        public Guid UserId { get; set; }

        [XmlArray("ReminderList")]
        [XmlArrayItem(typeof(Reminder), ElementName="Reminder")]
        public List<Reminder> ReminderList { 
            // Each read queries the database, including the read made while serializing.
            get 
            {
                return ReminderLib.GetRemindersByUserId (UserId);
            }
        }

        public async Task SaveToLocation (string strFileLocation)
        {
            // The name includes the user id, and ReplaceExisting below overwrites an earlier save
            // for the same user.
            var remindersSaveFileName = "remindersSave_" + this.UserId + ".xml";

            var folder = await FileSystem.Current.GetFolderFromPathAsync(strFileLocation);
            var reminderSaveFile = await folder.CreateFileAsync (remindersSaveFileName, CreationCollisionOption.ReplaceExisting);
            using (var writeStream = await reminderSaveFile.OpenAsync (PCLStorage.FileAccess.ReadAndWrite)) 
            {
                // Async = true is required because FlushAsync is called on this writer.
                XmlWriterSettings writerSettings = new XmlWriterSettings { Indent = true, Async = true };
                using (var writer = XmlWriter.Create(writeStream, writerSettings)) {
                    var ser = new XmlSerializer (typeof(UserReminders));
                    ser.Serialize (writer, this);
                    await writer.FlushAsync ();
                }
            }
        }

        public async Task SynchronizeFromFileInLocation (string strFileLocation)
        {
            // Looks for the file name that SaveToLocation writes for the current UserId, and
            // returns quietly when no file comes back.
            var remindersSaveFileName = "remindersSave_" + this.UserId + ".xml";
            string fileToSyncPath = System.IO.Path.Combine(strFileLocation, remindersSaveFileName);

            var remindersToSyncFile = await FileSystem.Current.GetFileFromPathAsync (fileToSyncPath);
            if (remindersToSyncFile == null) return;
            XDocument xDoc = XDocument.Parse(await remindersToSyncFile.ReadAllTextAsync ());
            // Descendants searches at any depth. The file must contain a UserId element holding a
            // valid Guid, or the Guid constructor throws. The reminders are then assigned to the
            // user id found in the file, not to this.UserId.
            XElement xUserId = xDoc.Descendants ("UserId").Select(xml => xml).FirstOrDefault ();
            var checkUserId = new Guid(xUserId.Value);

            var xReminders = xDoc.Descendants("ReminderList").Select(xml=>xml).FirstOrDefault();
            // Value joins all the text under the element, so a list with no text content at all is
            // skipped.
            if (xReminders != null && !String.IsNullOrEmpty(xReminders.Value))
            {
                var xReminderList = xReminders.Descendants("Reminder").ToList();

                foreach (XElement xReminder in xReminderList)
                {
                    // Each element becomes a new row that starts with a Guid.Empty id. Only the
                    // elements checked below are copied, and empty or missing ones leave the
                    // property null.
                    var thisReminder = new Reminder();
                    thisReminder.UserId = checkUserId;

                    XElement XReminderDate = xReminder.Descendants("ReminderUtcTimestamp").FirstOrDefault();
                    if (XReminderDate != null && !String.IsNullOrEmpty(XReminderDate.Value))
                        thisReminder.ReminderUtcTimestamp = XReminderDate.Value;

                    XElement xReminderTitle = xReminder.Descendants("ReminderTitle").FirstOrDefault();
                    if (xReminderTitle != null && !String.IsNullOrEmpty(xReminderTitle.Value))
                        thisReminder.ReminderTitle = xReminderTitle.Value;

                    XElement xReminderDescription = xReminder.Descendants("ReminderDescription").FirstOrDefault();
                    if (xReminderDescription != null && !String.IsNullOrEmpty(xReminderDescription.Value))
                        thisReminder.ReminderDescription = xReminderDescription.Value;

                    XElement xReminderNativeId = xReminder.Descendants("ReminderNativeId").FirstOrDefault();
                    if (xReminderNativeId != null && !String.IsNullOrEmpty(xReminderNativeId.Value))
                        thisReminder.ReminderNativeId = xReminderNativeId.Value;

                    // Ok now populate the Database
                    thisReminder.Add();
                }

            }
        }
    }
}
