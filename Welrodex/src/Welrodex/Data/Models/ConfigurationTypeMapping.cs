/*
 * Maps a file extension to the kind of content it holds, and builds display names and confirmation
 * messages for those kinds. The constructor fills a new table and only then sets it as the static
 * Definitions table, which GetConfigurationType then reads, so a reader on another thread always
 * sees a whole table. Because the table is static, each new instance replaces it for every caller.
 * The remaining helpers are static and never touch the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WELRODEX.Data.Models
{
	public class ConfigurationTypeMapping
	{
		public static Dictionary<FileExtension, ConfigurationType> Definitions { get; set; }

		public ConfigurationTypeMapping()
		{
			var definitions = new Dictionary<FileExtension, ConfigurationType>();
			definitions.Add(FileExtension.mp4, ConfigurationType.Video);
			definitions.Add(FileExtension.gif, ConfigurationType.Image);
			definitions.Add(FileExtension.jpg, ConfigurationType.Image);
			definitions.Add(FileExtension.jpeg, ConfigurationType.Image);
			definitions.Add(FileExtension.png, ConfigurationType.Image);
			definitions.Add(FileExtension.mp3, ConfigurationType.Audio);
			definitions.Add(FileExtension.pdf, ConfigurationType.PDF);
			definitions.Add(FileExtension.txt, ConfigurationType.TXT);
			definitions.Add(FileExtension.html, ConfigurationType.HTML);
			definitions.Add(FileExtension.dpk, ConfigurationType.DPK);
			definitions.Add(FileExtension.xlsx, ConfigurationType.MS_PowerPoint);
			definitions.Add(FileExtension.docx, ConfigurationType.MS_PowerPoint);
			definitions.Add(FileExtension.zip, ConfigurationType.ZIP);
			definitions.Add(FileExtension.trb, ConfigurationType.TRB);
			ConfigurationTypeMapping.Definitions = definitions;
		}

		public ConfigurationType GetConfigurationType(string Extension)
		{
			if (string.IsNullOrEmpty(Extension))
				return ConfigurationType.None;

			// Normalises the input so that ".JPG" becomes "jpg", which equals
			// FileExtension.jpg.ToString() and returns Image.
			Extension = Extension.ToLower().TrimStart('.');
			// Enum names are compared exactly as written, and a matched value must also have a
			// Definitions entry, or the indexer throws KeyNotFoundException.
			foreach (FileExtension extension in Enum.GetValues(typeof(FileExtension)).Cast<FileExtension>())
			{
				if (Extension.Equals(extension.ToString()))
					return ConfigurationTypeMapping.Definitions[extension];
			}

			// A non-empty extension with no matching enum name, such as "exe", gives Unknown,
			// while null or empty input gives None.
			return ConfigurationType.Unknown;
		}

		public static string GetName(ConfigurationType ConfigurationType)
		{
			// Only three kinds get friendlier labels; the rest fall back to the enum name, so PDF
			// stays "PDF".
			switch (ConfigurationType)
			{
				case ConfigurationType.Video:
					return "Videos";
				case ConfigurationType.Course:
					return "Courses";
				case ConfigurationType.DPK:
					return "Content Pages";
				default:
					return ConfigurationType.ToString();
			}
		}

		public static string GetName(FileExtension FileExtension)
		{
			return FileExtension.ToString();
		}

		public static string GetUpdateWarning(ConfigurationType ConfigurationType)
		{
			return string.Format("Video progress will be lost. Are you sure you want to update this {0}?", ConfigurationType.ToString().ToLower());
		}

		public static string GetDeletionWarning(ConfigurationType ConfigurationType)
		{
			string type = ConfigurationType.ToString().ToLower();
			return string.Format("Are you sure want to delete this item?");
		}
	}
}
