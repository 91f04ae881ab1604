namespace Welrodex.Models.Generic;

/// <summary>
/// The S3 environment the content server names: bucket, region or endpoint, and the keys (none for
/// anonymous access). Read from the server's JSON and kept as JSON between runs.
/// </summary>
public sealed class AwsConfiguration
{
    public string BucketName { get; set; }

    public string Region { get; set; }

    public string ServiceUrl { get; set; }

    public string AccessKey { get; set; }

    public string SecretKey { get; set; }
}
