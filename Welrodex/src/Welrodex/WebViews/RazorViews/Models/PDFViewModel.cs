/*
 * Holds a document's URI and title for a Razor view, and derives FileName from the URI's last path
 * segment, so "docs/guide.pdf" gives "guide.pdf".
 */
namespace WELRODEX.WebViews.RazorViews.Models
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Runtime.CompilerServices;

	public class PDFViewModel : INotifyPropertyChanged
	{
		public string Uri { get; set; }
		
		public string Title { get; set; }
		
		public string FileName { get; set; }

		public PDFViewModel(string uri, string title)
		{
			this.Uri = uri;
			this.Title = title;
			this.FileName = Path.GetFileName(uri);
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
