// A video outside a learning course: the Razor VideoView's HTML at src, in a web view page.
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    public class VideoPage : GenericInterfacePage
    {
        public VideoPage(string src, Video video) : base(src)
        {
        }
    }
}
