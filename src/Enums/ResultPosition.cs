/*
 * Lists result positions, each with a hyphenated Display name, such as top-right for TopRight;
 * only one bottom position is defined.
 */
using System.ComponentModel.DataAnnotations;

namespace TelreTo.Selmenex.Enums
{
    public enum ResultPosition
    {
        [Display(Name = "top-right")]
        TopRight,
        [Display(Name = "top-center")]
        TopCenter,
        [Display(Name = "top-left")]
        TopLeft,
        [Display(Name = "top-full-width")]
        TopFullWidth,
        [Display(Name = "bottom-right")]
        BottomRight
    }
}
