/*
 * Fluent builder for the upload component. Each method writes straight onto the component and
 * returns the builder for chaining. The sub-builders for async settings, preset files and events
 * all work on collections the component owns, so whatever the configurator callbacks add ends up
 * in the rendered output. The generic subclasses only carry the model type.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Enums;
using System;

namespace TelreTo.Selmenex.Components.Upload
{
    public class UploadBuilder : ComponentBuilderBase<UploadComponent, UploadBuilder>
    {
        public UploadBuilder(UploadComponent component) : base(component)
        {
        }

        public UploadBuilder Enable(bool value)
        {
            Component.Enabled = value;
            return this;
        }

        public UploadBuilder Async(Action<UploadAsyncSettingsBuilder> configurator)
        {
            // Sets the back-reference before the configurator runs, so the settings are already
            // tied to this component while the callback configures them.
            Component.Async.Upload = Component;
            configurator(new UploadAsyncSettingsBuilder(Component.Async));
            return this;
        }

        public UploadBuilder Files(Action<UploadFileFactory> configurator)
        {
            // The factory writes into the component's own Files list and stamps each new file with
            // this component.
            configurator(new UploadFileFactory(Component.Files) { Upload = Component });
            return this;
        }

        /// <summary>
        /// Only switches multiple selection on; nothing here turns it back off.
        /// </summary>
        public UploadBuilder Multiple()
        {
            Component.Multiple = true;
            return this;
        }

        public UploadBuilder ShowFileList(bool value)
        {
            Component.ShowFileList = value;
            return this;
        }

        public UploadBuilder CandidateFiles(CandidateFileType candidate)
        {
            Component.CreateAllowedFileType(candidate);
            return this;
        }

        /// <summary>
        /// Stored as the component's MaxSize.
        /// </summary>
        public UploadBuilder MaxTotalSize(int maxTotalSize)
        {
            Component.MaxSize = maxTotalSize;
            return this;
        }

        public UploadBuilder TemplateId(string templateId)
        {
            Component.TemplateId = templateId;
            return this;
        }

        public UploadBuilder Events(Action<UploadEventBuilder> configurator)
        {
            // Handlers land directly in the component's Events dictionary.
            configurator(new UploadEventBuilder(Component.Events));
            return this;
        }
    }

    public class UploadBuilder<TModel> : UploadBuilder
    {
        public UploadBuilder(UploadComponent<TModel> component) : base(component)
        {
        }
    }

    public class UploadBindingBuilder<TModel> : UploadBuilder<TModel>
    {
        public UploadBindingBuilder(UploadBindingComponent<TModel> component) : base(component)
        {
        }
    }
}
