namespace TelreTo.Contracts
{
    /// <summary>
    /// A value and its text, as select lists and lookup columns carry them.
    /// </summary>
    public class KeyTextPair
    {
        public object Key { get; set; }

        public string Text { get; set; }
    }

    public class IdTextPair
    {
        public object Id { get; set; }

        public string Text { get; set; }
    }
}
