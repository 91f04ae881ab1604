/*
 * Lazily builds one shared FmsParameterGroup from the default parameters that ParametersLoader
 * returns. Double-checked locking makes concurrent first reads load only once, and the first
 * caller blocks until the asynchronous load finishes.
 */
using System.Diagnostics.CodeAnalysis;
using Welrodex.FmsCalculator.Parameters;

namespace Welrodex.FmsCalculator.Constants;

[SuppressMessage("ReSharper", "RedundantAssignment")]
public static class ActiveParameterGroup
{
    private static FmsParameterGroup? _parameters;
    private static readonly object ParametersLock = new();
    public static FmsParameterGroup Parameters
    {
        get {
            
            if (_parameters is not null)
            {
                return _parameters;
            }
            
            lock (ParametersLock)
            {
                if (_parameters is null)
                {
                    // Task.Run moves the awaited load onto the thread pool before the caller
                    // blocks on its result.
                    var defaultParameters = Task.Run(async () => await new ParametersLoader().GetDefaultParameters()).GetAwaiter().GetResult();
                    var fmsParameterGroup = new FmsParameterGroup(defaultParameters);
                    _parameters = fmsParameterGroup;
                }
            }
            
            return _parameters ?? throw new NullReferenceException();
            
        }
    }
}
