/*
 * Process-wide mutable settings: EnvironmentName starts empty and DbContextTypeName starts null.
 */
namespace TelreTo.Selmenex
{
    public static class AppEnvironments
    {
        public static string EnvironmentName { get; set; } = "";

        public static string DbContextTypeName { get; set; }
    }
}
