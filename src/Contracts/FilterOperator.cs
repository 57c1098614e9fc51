/*
 * Enumerates seven comparison kinds and turns each into a two- or three-letter code through a
 * switch extension method; PropertyDescriptorAttribute uses StartsWith as its default.
 */
namespace TelreTo.Contracts
{
    /// <summary>
    /// The comparisons a filter panel offers; Tokenizer gives the short token sent to the client.
    /// </summary>
    public enum FilterOperator
    {
        Equal,
        NotEqual,
        Contains,
        StartsWith,
        EndsWith,
        GreaterThan,
        LessThan
    }

    public static class FilterOperatorExtensions
    {
        public static string Tokenizer(this FilterOperator filterOperator)
        {
            switch (filterOperator)
            {
                case FilterOperator.Equal:
                    return "eq";
                case FilterOperator.NotEqual:
                    return "neq";
                case FilterOperator.Contains:
                    return "ct";
                case FilterOperator.StartsWith:
                    return "sw";
                case FilterOperator.EndsWith:
                    return "ew";
                case FilterOperator.GreaterThan:
                    return "gt";
                // LessThan has no case of its own: it and any value outside the seven, such as a
                // cast integer, fall to this default and give "lt".
                default:
                    return "lt";
            }
        }
    }
}
