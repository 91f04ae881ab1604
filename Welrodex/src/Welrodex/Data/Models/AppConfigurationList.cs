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
		public List<AppConfiguration> Items { get; set; } = new List<AppConfiguration>();

		// Each collection can contain any number of items
		// We need to be able to add items and iterate through them
		public void Add(AppConfiguration item)
		{
			// Items starts as an empty list and may be replaced through its setter.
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
