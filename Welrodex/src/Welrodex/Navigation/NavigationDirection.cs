/*
 * Three directions: Backward is 0, Forward is 1 and Finish is 2.
 */
namespace Welrodex.Navigation;

public enum NavigationDirection
{
    Backward,
    Forward,
    Finish
}
