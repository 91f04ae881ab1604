/*
 * Wraps a JSON-serialisable list of AppConfiguration entries so callers can add to it and
 * enumerate it directly, with both enumerators reading the same Items list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections;

namespace WELRODEX.Data.Models
{
	[JsonObject]
	public class AppConfigurationList : IEnumerable<AppConfiguration>
	{
		public List<AppConfiguration> Items { get; set; }

		// Each collection can contain any number of items
		// We need to be able to add items and iterate through them
		public void Add(AppConfiguration item)
		{
			// Items must be assigned before Add is called, because nothing in this class creates
			// the list.
			Items.Add(item);
		}

		public IEnumerator<AppConfiguration> GetEnumerator()
		{
			return (IEnumerator<AppConfiguration>)Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
