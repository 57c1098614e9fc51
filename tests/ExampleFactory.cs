using Microsoft.AspNetCore.Mvc.Testing;
using System.Threading.Tasks;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    /// <summary>
    /// Serves the example app in memory; tests read its pages as a browser would.
    /// </summary>
    public class ExampleFactory : WebApplicationFactory<Program>
    {
        public async Task<string> GetPageAsync(string url)
        {
            var response = await CreateClient().GetAsync(url);
            Assert.Equal(200, (int)response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }
    }
}
