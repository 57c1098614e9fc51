/*
 * These are bit flags that can be combined; Video takes 2 implicitly, so Image | Video is 3.
 */
using System;

namespace TelreTo.Selmenex.Enums
{
    [Flags]
    public enum CandidateFileType : byte
    {
        Unset = 0,
        Image = 1,
        Video,
        Audio = 4,
        Document = 8,
        Subtitle = 16
    }
}
