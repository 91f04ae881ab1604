// Stand-in for Xamarin.Forms.Maps (not served here): no geocoding service here, so addresses are looked up in a table the host fills (empty by default).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public class Geocoder
    {
        /// <summary>Known addresses (compared without case or outer spaces) and their positions.</summary>
        public static readonly ConcurrentDictionary<string, Position> Addresses = new ConcurrentDictionary<string, Position>(StringComparer.OrdinalIgnoreCase);

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            if (address == null)
                throw new ArgumentNullException(nameof(address));
            Position position;
            var found = Addresses.TryGetValue(address.Trim(), out position) ? new[] { position } : Enumerable.Empty<Position>();
            return Task.FromResult(found);
        }
    }
}
