/*
 * Describes one application setting row stored through SQLite, keyed by a Guid primary key, with
 * its name, data type and value all held as strings.
 */
using System;
using SQLite;

namespace WELRODEX.Data.Models
{
    public class ApplicationSetting
    {
        public ApplicationSetting()
        {
            SettingId = Guid.Empty;
        }
        [PrimaryKey]
        public Guid SettingId { get; set; }
        public string SettingName { get; set; }
        public string SettingDataType { get; set; }
        public string SettingValue { get; set; }
    }
}
