using System.ComponentModel.DataAnnotations;
using TelreTo.Selmenex;

namespace TelreTo.Selmenex.Example.Models
{
    public class PersonModel
    {
        [Required]
        [Display(Name = "Full Name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Trims the name before the model is used.
    /// </summary>
    public class PersonComposer : ModelComposerBase<PersonModel>
    {
        public override void Invoke(PersonModel model)
        {
            model.Name = model.Name?.Trim();
        }
    }
}
