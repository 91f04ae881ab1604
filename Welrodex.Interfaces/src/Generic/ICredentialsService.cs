using Welrodex.Models.Generic;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface that tracks platform credentials
/// </summary>
public interface ICredentialsService
{
    /// <summary>
    /// Gets the AWS environment configuration from platform secure storage
    /// </summary>
    /// <returns></returns>
    public AwsConfiguration GetAwsEnvironmentInfo();

    /// <summary>
    /// Add AWS environment configuration to platform secure storage
    /// </summary>
    /// <param name="item"></param>
    public void SetAwsEnvironmentInfo(AwsConfiguration item);

    /// <summary>
    /// Remove AWS environment configuration from platform secure storage
    /// </summary>
    public void RemoveAwsEnvironmentInfo();
}
