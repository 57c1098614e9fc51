/*
 * Runs per property with the action context, the reflected PropertyInfo and its definition;
 * forViewModel marks use for a view model.
 */
using Microsoft.AspNetCore.Mvc;
using System.Reflection;

namespace TelreTo.Selmenex
{
    public interface IPropertyDefinitionFilter
    {
        void Invoke(ActionContext context, PropertyInfo propertyInfo, PropertyDefinition property, bool forViewModel);
    }
}
