/*
 * Turns an MVC ModelStateDictionary into the shapes a client needs. It can produce a key-to-errors
 * dictionary, flat "key:message" strings, lists of ModelValidationResult with HTML-encoded
 * messages, or JsonResult error envelopes built from those lists. The generic variants replace
 * each key with the name in the DisplayAttribute on the matching property of TModel. The
 * validation lists skip entries with an empty key and entries whose state is Valid.
 * SerializeErrors keeps every entry, including those with no errors.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Selmenex.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Reflection;

namespace TelreTo.Selmenex.Extensions
{
    public static class ModelStateExtensions
    {
        /// <summary>
        /// An error without a message is kept empty only when the entry has no raw value; a posted
        /// value with an empty message gets the fallback message.
        /// </summary>
        private static string GetErrorMessage(ModelError error, ModelStateEntry modelState)
        {
            if (error.ErrorMessage.HasValue())
            {
                return error.ErrorMessage;
            }

            if (modelState.RawValue is null)
            {
                return error.ErrorMessage;
            }

            return "Value not valid for property";
        }

        /// <summary>
        /// Select is lazy, so the messages are built only when the result is enumerated, for
        /// example during JSON serialization.
        /// </summary>
        private static Dictionary<string, object> SerializeModelState(ModelStateEntry modelState)
        {
            return new Dictionary<string, object>
            {
                {
                    "errors", modelState.Errors.Select(x => GetErrorMessage(x, modelState))
                }
            };
        }

        /// <summary>
        /// For example, key "Email" with one error "Required" becomes "Email" mapped to an "errors"
        /// sequence holding "Required". An entry with no errors gets an empty sequence.
        /// </summary>
        public static object SerializeErrors(this ModelStateDictionary modelState)
        {
            // Keyed by the model-state key, each entry holding its error messages.
            return modelState.ToDictionary(entry => entry.Key, entry =>
            {
                return SerializeModelState(entry.Value);
            });
        }

        /// <summary>
        /// Each error yields its message, or its exception's message when the message is empty. For
        /// example, key "Age" with an empty message and an exception message "bad" gives "Age:bad".
        /// </summary>
        public static List<string> GetModelStateErrorMessages(this ModelStateDictionary modelStateDictionary)
        {
            var errorMessages = new List<string>();

            foreach (var item in modelStateDictionary)
            {
                var key = item.Key;
                var errorCollection = item.Value.Errors;
                if (errorCollection is null || errorCollection.Count == 0)
                {
                    continue;   
                }

                // An error with neither a message nor an exception adds nothing.
                foreach (var error in errorCollection)
                {
                    string message = null;
                    if (string.IsNullOrEmpty(error.ErrorMessage))
                    {
                        if (error.Exception != null)
                        {
                            message = error.Exception.Message;
                        }
                    }
                    else
                    {
                        message = error.ErrorMessage;
                    }

                    if (!(message is null))
                    {
                        errorMessages.Add(string.Format("{0}:{1}", key, message));
                    }
                }
            }

            return errorMessages;
        }

        /// <summary>
        /// Any state other than Valid, including Unvalidated and Skipped, produces a result.
        /// Messages are HTML-encoded so that a client inserting them as markup shows them as text.
        /// </summary>
        public static List<ModelValidationResult> AsValidationResult(this ModelStateDictionary modelState)
        {
            var result = new List<ModelValidationResult>();
            foreach (var kv in modelState)
            {
                if (string.IsNullOrEmpty(kv.Key))
                {
                    continue;
                }

                if (kv.Value.ValidationState != ModelValidationState.Valid)
                {
                    // The first error carrying an exception with a non-empty message becomes the
                    // only message. Otherwise every ErrorMessage is listed, and that list can
                    // include empty strings.
                    if (kv.Value.Errors.Any(x => x.Exception != null))
                    {
                        var error = kv.Value.Errors.FirstOrDefault(x => x.Exception != null);
                        if (!string.IsNullOrEmpty(error.Exception.Message))
                        {
                            var message = WebUtility.HtmlEncode(error.Exception.Message);
                            result.Add(new ModelValidationResult
                            {
                                Name = kv.Key,
                                Messages = new List<String> { message }
                            });
                            continue;
                        }
                    }
                    result.Add(new ModelValidationResult
                    {
                        Name = kv.Key,
                        Messages = kv.Value.Errors.Select(x => WebUtility.HtmlEncode(x.ErrorMessage)).ToList()
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Copies each result so its Name can be replaced. The lookup uses the key exactly, so keys
        /// such as "Address.City" match no property and keep their key. A DisplayAttribute without
        /// a Name sets the name to null.
        /// </summary>
        public static List<ModelValidationResult> AsValidationResult<TModel>(this ModelStateDictionary modelState)
        {
            var results = new List<ModelValidationResult>();
            var validationResult = AsValidationResult(modelState);
            if (validationResult.Any())
            {
                var type = typeof(TModel);
                foreach (var item in validationResult)
                {
                    var obj = new ModelValidationResult
                    {
                        Name = item.Name,
                        Messages = item.Messages
                    };

                    var prop = type.GetProperty(item.Name);
                    if (!(prop is null))
                    {
                        var attribute = prop.GetCustomAttribute<DisplayAttribute>();
                        if (attribute!=null)
                        {
                            obj.Name = attribute.Name;
                        }
                    }
                    results.Add(obj);
                }
            }

            return results;
        }

        public static JsonResult AsInvalidWebResult(this ModelStateDictionary modelState)
        {
            // Always flagged as an error with the "Invalid" message and the error title.
            return new JsonResult(new WebResult(
                        title: BaseWebResult.DefaultErrorMessage, content: "Invalid", ResultState.Error, position: ResultPosition.TopFullWidth,
                        validations: AsValidationResult(modelState)));
        }

        /// <summary>
        /// Same envelope as the overload above, but the validation names come from the
        /// DisplayAttribute on TModel's properties where one is found.
        /// </summary>
        public static JsonResult AsInvalidWebResult<TModel>(this ModelStateDictionary modelState)
        {
            return new JsonResult(new WebResult(
                        title: BaseWebResult.DefaultErrorMessage, content: "Invalid", ResultState.Error, position: ResultPosition.TopFullWidth,
                        validations: AsValidationResult<TModel>(modelState)));
        }
    }
}
