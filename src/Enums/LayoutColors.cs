/*
 * Gives each layout state a colour string through its Display name; Unset's Display name is the
 * literal text unset.
 */
using System.ComponentModel.DataAnnotations;

namespace TelreTo.Selmenex.Enums
{
    public enum LayoutColors
    {
        [Display(Name = "unset")]
        Unset,
        [Display(Name = "#739E73")]
        Success,
        [Display(Name = "#C79121")]
        Warning,
        [Display(Name = "#A90329")]
        Error
    }
}
