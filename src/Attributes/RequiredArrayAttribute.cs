/*
 * Validation passes only when the value is an IList holding at least one item; null and other
 * types fail.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace TelreTo.Selmenex.Attributes
{
    public class RequiredArrayAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            var list = value as IList;
            return list != null && list.Count > 0;
        }
    }
}
