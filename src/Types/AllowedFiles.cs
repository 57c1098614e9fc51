/*
 * Maps each candidate file category to its accepted extensions, written in lowercase without a
 * leading dot.
 */
using TelreTo.Selmenex.Enums;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Types
{
    public static class AllowedFiles
    {
        /// <summary>
        /// Static and mutable, so the dictionary and its lists are shared by the whole process, and
        /// a change to one list is seen by every reader.
        /// </summary>
        public static Dictionary<CandidateFileType, List<string>> Types = new Dictionary<CandidateFileType, List<string>>()
        {
            { CandidateFileType.Image, new List<string>{ "png", "jpg", "jpeg", "gif", "tiff", "tif" }},
            { CandidateFileType.Video, new List<string>{ "mp4", "webm", "avi", "ogv" }},
            { CandidateFileType.Audio, new List<string>{ "mp3", "m4a", "mp4a", "wav", "ogg" }},
            { CandidateFileType.Document, new List<string>{ "txt", "doc", "docx", "pdf", "ppt", "pptx", "xls", "xlsx" }},
            { CandidateFileType.Subtitle, new List<string>{ "srt" }}
        };
    }
}
