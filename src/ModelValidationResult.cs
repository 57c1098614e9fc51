/*
 * Holds one named field's validation messages. AllMessages joins them with commas, so "Required"
 * and "Too long" give "Required,Too long".
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
	public class ModelValidationResult
	{
        public string Name { get; set; }

        public List<string> Messages { get; set; }

		public string AllMessages => string.Join(",", Messages.ToArray());

		public ModelValidationResult()
        {
            Messages = new List<string>();
        }
    }
}
