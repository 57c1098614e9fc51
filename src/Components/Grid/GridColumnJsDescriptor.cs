namespace TelreTo.Selmenex.Components.Grid
{
    /// <summary>
    /// Describes how a grid column is emitted to the client script.
    /// </summary>
    public class GridColumnJsDescriptor
    {
        /// <summary>
        /// 1. Plain value for given ColumnType.Data emits propertyName as column data 
        /// - propertyName: "employeeName",
        /// 2. Formatted output for given ColumnType.Formatted emits Render functionName 
        /// - Render: function (data, type, row, meta) { }
        /// </summary>
        public string Data { get; set; }
        /// <summary>
        /// For given ColumnType.Link emits Render RenderColumnUrlProperties(data, type, row)
        /// </summary>
        public string Render { get; set; }
    }
}
