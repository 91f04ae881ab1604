/*
 * Holds a bucket name and an access/secret key pair as three settable strings.
 */
namespace WELRODEX.Data.Models
{
    public class AWSEnvironmentInformation
    {
        public string Bucket { get; set; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
    }
}
