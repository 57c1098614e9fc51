/*
 * The upload component: a file input and a startup script whose settings carry the async save and
 * remove URLs, the preset files, the allowed extensions, the size limit and the template id.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using TelreTo.Selmenex.Types;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelreTo.Selmenex.Components.Upload
{
    /// <summary>
    /// Writes a file input tag, then builds the settings for the client widget's startup script
    /// from the properties below; the tag carries only multiple and disabled, while everything else
    /// reaches the client through SerializeSettings.
    /// </summary>
    public class UploadComponent : ComponentBase
    {
        public object Value { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Multiple { get; set; }

        public bool? ShowFileList { get; set; }

        public int? MaxSize { get; set; }

        public string TemplateId { get; set; }

        /// <summary>
        /// Async.Upload starts null, and SerializeSettings writes the "async" block only once it is
        /// set, so filling Save or SaveUrl alone puts nothing in the script.
        /// </summary>
        public UploadAsyncSettings Async { get; } = new UploadAsyncSettings();

        public List<UploadFile> Files { get; } = new List<UploadFile>();

        /// <summary>
        /// Only appended to, never cleared, so calling CreateAllowedFileType twice with the same
        /// flag lists its extensions twice.
        /// </summary>
        public List<string> AllowedExtensions { get; } = new List<string>();

        public UploadComponent(ViewContext viewContext) : base("Upload", viewContext)
        {
        }

        /// <summary>
        /// Adds the extensions of every category set in the flags, so Image | Document allows both
        /// lists.
        /// </summary>
        public void CreateAllowedFileType(CandidateFileType candidate)
        {
            // HasFlag checks that all bits of a key are set in candidate, so a key that itself
            // combines categories is picked only when every one of them is asked for.
            foreach (var type in AllowedFiles.Types.Where(x => candidate.HasFlag(x.Key)))
            {
                AllowedExtensions.AddRange(type.Value);
            }
        }

        protected void WriteUploadHtml(TextWriter writer)
        {
            var tag = HtmlGenerator.CreateTag("input", ViewContext, Id, Name, HtmlAttributes, TagRenderMode.SelfClosing);
            tag.MergeAttribute("type", "file");
            if (Multiple)
            {
                // The attribute is added only when set; leaving it out keeps the input to a single
                // file.
                tag.MergeAttribute("multiple", "multiple");
            }

            if (!Enabled)
            {
                tag.MergeAttribute("disabled", "disabled");
            }

            tag.WriteTo(writer, HtmlEncoder);
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The input tag is written first, ahead of whatever the base class writes.
            WriteUploadHtml(writer);
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            // The settings are built anew on every call, so changes made to the properties before
            // this point all show in the script.
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, SerializeSettings()));
        }

        /// <summary>
        /// Holds no "name" or "templateFor"; the binding variant adds them.
        /// </summary>
        protected override Dictionary<string, object> SerializeSettings()
        {
            // Dictionary.Add throws an ArgumentException on a duplicate key, so the base settings
            // must not already hold any key added below.
            var settings = base.SerializeSettings();
            settings.Add("multiple", Multiple);
            settings.Add("enabled", Enabled);
            // Saving and removing each resolve the same way: when a route or action is set, the
            // URL generator builds the address; otherwise the raw SaveUrl or RemoveUrl string is
            // used, which may be null.
            if (Async.Upload != null)
            {
                settings.Add("async", new Dictionary<string, object>
                {
                    ["saveUrl"] = Async.Save.HasValue() ? UrlGenerator.Generate(ViewContext, Async.Save) : Async.SaveUrl,
                    ["removeUrl"] = Async.Remove.HasValue() ? UrlGenerator.Generate(ViewContext, Async.Remove) : Async.RemoveUrl,
                    ["autoUpload"] = Async.AutoUpload
                });
            }

            if (Files.Any())
            {
                settings.Add("files", Files.Select(x => x.Serialize()).ToList());
            }

            if (AllowedExtensions.Any())
            {
                settings.Add("allowedExtensions", AllowedExtensions);
            }

            // Optional settings are written only when given, so an unset value leaves its key out
            // of the script entirely.
            if (ShowFileList.HasValue)
            {
                settings.Add("showFileList", ShowFileList.Value);
            }

            if (MaxSize.HasValue)
            {
                settings.Add("maxSize", MaxSize.Value);
            }

            if (TemplateId.HasValue())
            {
                settings.Add("templateId", TemplateId);
            }

            return settings;
        }
    }

    /// <summary>
    /// Where files are saved and removed: a route or action (Save, Remove) wins over a plain URL.
    /// </summary>
    public class UploadAsyncSettings
    {
        /// <summary>
        /// Must be set for any of these settings to be serialized.
        /// </summary>
        public UploadComponent Upload { get; set; }

        public INavigatable Save { get; } = new NavigateDescriptor();

        public INavigatable Remove { get; } = new NavigateDescriptor();

        public bool AutoUpload { get; set; }

        public string SaveUrl { get; set; }

        public string RemoveUrl { get; set; }
    }

    /// <summary>
    /// Each setter writes into the UploadFile passed in and returns the builder, so calls chain, as
    /// in Name("a").Extension(".pdf").Size(120).
    /// </summary>
    public class UploadFileBuilder
    {
        private readonly UploadFile _file;

        public UploadFileBuilder(UploadFile file)
        {
            _file = file;
        }

        public UploadFileBuilder Name(string value)
        {
            _file.Name = value;
            return this;
        }

        public UploadFileBuilder Extension(string value)
        {
            _file.Extension = value;
            return this;
        }

        public UploadFileBuilder Size(double value)
        {
            _file.Size = value;
            return this;
        }
    }

    /// <summary>
    /// Hands the upload's events dictionary to the EventBuilder base unchanged.
    /// </summary>
    public class UploadEventBuilder : EventBuilder
    {
        public UploadEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }
    }
}
