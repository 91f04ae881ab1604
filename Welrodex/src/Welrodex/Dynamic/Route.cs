// A route of the dynamic interface: Content and Document name it through a using alias and use no member of it.
namespace WELRODEX.Dynamic
{
    public class Route
    {
    }
}
