/*
 * Defines the sample model, whose annotations and PropertyDescriptor attributes supply labels,
 * required rules, ordering and filter settings. It also defines two hooks that Program registers:
 * a composer that trims Name before Save returns the model, and a property-definition filter that
 * disables Phone outside view models.
 */
using System;
using System.ComponentModel.DataAnnotations;
using TelreTo.Contracts;
using TelreTo.Selmenex;

namespace TelreTo.Selmenex.Example.Models
{
    public enum Gender
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no declared member.
        /// </summary>
        Male = 1,
        Female = 2
    }

    public class PersonModel
    {
        public int Id { get; set; }

        [Required]
        [Display(Name = "Full Name")]
        [PropertyDescriptor(Order = 1)]
        public string Name { get; set; }

        [Display(Name = "E-mail")]
        public string Email { get; set; }

        [PropertyDescriptor(EnableFilter = false)]
        public string Password { get; set; }

        [PropertyDescriptor(EnableFilter = false)]
        public string Note { get; set; }

        [Required]
        [Display(Name = "Active")]
        public bool IsActive { get; set; }

        public Gender Gender { get; set; }

        [Display(Name = "Birth Date")]
        public DateTime BirthDate { get; set; }

        [Display(Name = "City")]
        public int CityId { get; set; }

        public string Phone { get; set; }

        [PropertyDescriptor(EnableFilter = false)]
        public string Photo { get; set; }

        public AddressModel Address { get; set; }
    }

    public class AddressModel
    {
        public string City { get; set; }
    }

    /// <summary>
    /// Trims the name before the model is used.
    /// </summary>
    public class PersonComposer : ModelComposerBase<PersonModel>
    {
        public override void Invoke(PersonModel model)
        {
            // The null-conditional keeps a missing Name null instead of throwing, and turns "  Jo
            // " into "Jo".
            model.Name = model.Name?.Trim();
        }
    }

    /// <summary>
    /// Keeps the phone number out of filter panels.
    /// </summary>
    public class PhoneFilter : IPropertyDefinitionFilter
    {
        public void Invoke(Microsoft.AspNetCore.Mvc.ActionContext context, System.Reflection.PropertyInfo propertyInfo, PropertyDefinition property, bool forViewModel)
        {
            // The match is on the property name alone, so a property named Phone on any model is
            // disabled when forViewModel is false.
            if (!forViewModel && propertyInfo.Name == nameof(PersonModel.Phone))
            {
                property.Enabled = false;
            }
        }
    }
}
