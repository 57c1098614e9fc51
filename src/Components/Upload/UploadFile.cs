/*
 * Describes preset files shown in an upload widget and serializes each file to a settings
 * dictionary holding only the fields that are set. The factory creates each file, links it to its
 * upload component, appends it to the component's file list and hands back a builder for further
 * setup.
 */
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Upload
{
    public class UploadFile
    {
        public string Extension { get; set; }
        public string Name { get; set; }
        public double? Size { get; set; }
        public UploadComponent Upload { get; set; }

        public Dictionary<string, object> Serialize()
        {
            return SerializeSettings();
        }

        /// <summary>
        /// Empty or missing fields are omitted rather than sent as null. For example, a file with
        /// only Name "a.pdf" serializes to {name: "a.pdf"}.
        /// </summary>
        protected Dictionary<string, object> SerializeSettings()
        {
            var settings = new Dictionary<string, object>();
            if(Extension.HasValue())
            {
                settings.Add("extension", Extension);
            }

            if(Name.HasValue())
            {
                settings.Add("name", Name);
            }

            if(Size.HasValue)
            {
                settings.Add("size", Size);
            }

            return settings;
        }
    }

    public class UploadFileFactory
    {
        protected List<UploadFile> Container { get; private set; }

        public UploadComponent Upload { get; set; }

        public UploadFileFactory(List<UploadFile> container)
        {
            Container = container;
        }

        /// <summary>
        /// The file joins the shared list before the builder is returned, so it is kept even if the
        /// builder is never used.
        /// </summary>
        public virtual UploadFileBuilder Add()
        {
            var file = new UploadFile();
            file.Upload = Upload;
            Container.Add(file);
            return new UploadFileBuilder(file);
        }
    }
}
