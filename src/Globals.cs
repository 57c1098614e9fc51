/*
 * Shared constants for keys, header names, formats, culture and size limits.
 */
namespace TelreTo.Selmenex
{
    public class Globals
    {
        public static readonly string ProtectorKey = "Selmenex.V1";

        /// <summary>
        /// Built from the const Prefix when the type initializes, giving "selmenex".
        /// </summary>
        public readonly static string PrefixJs = Prefix.ToLower();

        public readonly static string Notification = "nt";

        public readonly static string MetadataHeader = "X-Selmenex-Metadata";

        public readonly static string MetadataInnerHeader = "X-Selmenex-MetadataInner";

        /// <summary>
        /// A composite format: {0} receives a class name, so "grid" gives $('.grid').
        /// </summary>
        public readonly static string JQueryClassSelectorFormat = "$('.{0}')";

        /// <summary>
        /// A composite format: {0} receives an element id, so "form" gives $('#form').
        /// </summary>
        public readonly static string JQueryIdSelectorFormat = "$('#{0}')";

        public const string Prefix = "Selmenex";

        public const string DefaultCulture = "tr-TR";

        public const string AppSettingsKey = "AppSettings";

        public const string ContentTypeJson = "application/json";

        public const string ContentTypeJsonWithEncoding = "application/json; charset=utf-8";

        public const string SortAscending = "asc";

        public const string SortDescending = "desc";

        public const string ModalPrefix = "modal_";

        /// <summary>
        /// These formats are day-first with dot separators, matching the tr-TR DefaultCulture.
        /// </summary>
        public const string TrDateParseFormat = "dd.MM.yyyy";

        public const string TrDateParseFormatWithTime = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// The time part is separated by dashes rather than colons, so standard colon-separated ISO
        /// times do not parse with it.
        /// </summary>
        public const string DateParseFormat = "yyyy-MM-ddTHH-mm-ss";

        public const string FileUploadDirectoryName = "uploads";

        public const string CollectionRequestItemKey = "CollectionRequestItemKey";

        /// <summary>
        /// An alias, so both names hold the same item key.
        /// </summary>
        public const string DataSourceResultItemKey = CollectionRequestItemKey;

        public const string AdditionalPropertiesItemKey = "AdditionalPropertiesItemKey";

        public const string ProtectedSuffix = "Protected";

        public const string ProtectedUrl = "ProtectedUrl";

        public const string AspNetCoreEnvironmentKey = "ASPNETCORE_ENVIRONMENT";

        /// <summary>
        /// 10485760 bytes is 10 × 1024 × 1024, which is 10 MiB.
        /// </summary>
        public const int MaxFileUploadSize = 10485760;

        /// <summary>
        /// 4096 bytes, which is 4 KiB.
        /// </summary>
        public const int ChunkSize = 4096;
    }
}
