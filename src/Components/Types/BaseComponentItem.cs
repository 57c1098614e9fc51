/*
 * A shared abstract base, derived from JsonObject, for named and titled items. Visible starts as
 * true, so an item shows unless it is turned off.
 */
namespace TelreTo.Selmenex.Components.Types
{
    public abstract class BaseComponentItem : JsonObject
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string PropertyName { get; set; }
        public bool Visible { get; set; } = true;

        protected BaseComponentItem()
        {
        }
    }
}
