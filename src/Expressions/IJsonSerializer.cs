namespace TelreTo.Expressions
{
    public interface IJsonSerializer
    {
        string Serialize(object value);

        /// <summary>
        /// Property and dictionary names are written in camel case.
        /// </summary>
        string SerializeCamelCase(object value);
    }
}
