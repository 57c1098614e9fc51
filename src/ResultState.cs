/*
 * Outcome states, each with a lowercase Display name; Unset is zero, so a default ResultState
 * reads as unset.
 */
using System.ComponentModel.DataAnnotations;

namespace TelreTo.Selmenex
{
    public enum ResultState
    {
        [Display(Name = "unset")]
        Unset,

        [Display(Name = "success")]
        Success,

        [Display(Name = "warning")]
        Warning,

        [Display(Name = "error")]
        Error,

        [Display(Name = "info")]
        Info
    }
}
