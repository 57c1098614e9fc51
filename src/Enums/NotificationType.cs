/*
 * Picks how a notification is shown; each member's Display name is a lowercase key string.
 */
using System.ComponentModel.DataAnnotations;

namespace TelreTo.Selmenex.Enums
{
    public enum NotificationType
    {
        [Display(Name = "toastr")]
        Toastr,
        [Display(Name = "messagebox")]
        MessageBox
    }
}
