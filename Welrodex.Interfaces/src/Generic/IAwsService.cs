using Welrodex.Models.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// Implements an interface of methods to make the configuration workflow lifecycle easier
/// </summary>
public interface IAwsService
{
    public Task<AwsConfiguration> GetAwsConfigItem(bool force = false);
}
