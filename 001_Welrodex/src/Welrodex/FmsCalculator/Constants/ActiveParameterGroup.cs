using System.Diagnostics.CodeAnalysis;
using Welrodex.FmsCalculator.Parameters;

namespace Welrodex.FmsCalculator.Constants;

[SuppressMessage("ReSharper", "RedundantAssignment")]
public static class ActiveParameterGroup
{
    private static FmsParameterGroup? _parameters;
    public static FmsParameterGroup Parameters
    {
        get {
            
            if (_parameters is not null)
            {
                return _parameters;
            }
            
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var defaultParameters = await new ParametersLoader().GetDefaultParameters();
                var fmsParameterGroup = new FmsParameterGroup(defaultParameters);
                _parameters = fmsParameterGroup;
            });
            
            return _parameters ?? throw new NullReferenceException();
            
        }
    }
}
