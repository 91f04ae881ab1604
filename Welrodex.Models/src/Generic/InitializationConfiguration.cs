namespace Welrodex.Models.Generic;

/// <summary>
/// One entry of the server's configurations.json that the initialization selection lists, with the
/// size, version and ETag read from the package's S3 object and the icon read from its path.
/// </summary>
public sealed class InitializationConfiguration
{
    public bool ConfigurationEnabled { get; set; }

    public string ConfigurationFileName { get; set; }

    public string ConfigurationPath { get; set; }

    public string ConfigurationIconPath { get; set; }

    public byte[] ConfigurationIcon { get; set; }

    public string ConfigurationTile { get; set; }

    public string ConfigurationDescription { get; set; }

    public string ConfigurationVersion { get; set; }

    public string ConfigurationSize { get; set; }

    public string ConfigurationDisplayDownloadSize { get; set; }

    public string ConfigurationETag { get; set; }
}
