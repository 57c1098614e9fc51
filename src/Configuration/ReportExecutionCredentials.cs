/*
 * Holds domain, user name and password strings as settable properties.
 */
namespace TelreTo.Selmenex.Configuration
{
    public class ReportExecutionCredentials
    {
        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
