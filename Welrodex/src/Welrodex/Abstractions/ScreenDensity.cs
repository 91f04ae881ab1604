/*
 * Screen density values. DensityDefault and DensityMedium are both 160, so the value 160 cannot be
 * told apart by name. The members are not listed in ascending order.
 */
namespace WELRODEX.Abstractions
{
    public enum ScreenDensity
    {
        Density280 = 280,
        Density360 = 360,
        Density420 = 420,
        Density400 = 400,
        Density560 = 560,
        DensityDefault = 160,
        DensityHigh = 240,
        DensityLow = 120,
        DensityMedium = 160,
        DensityTv = 213,
        DensityXhigh = 320,
        DensityXxhigh = 480,
        DensityXxxhigh = 640,
        x1 = 1,
        x2 = 2,
        x3 = 3
    }
}
