/*
 * Builds URL strings for an action context from a navigation descriptor, from a url string, or
 * from a path to give a full URL.
 */
using Microsoft.AspNetCore.Mvc;
using TelreTo.Contracts;

namespace TelreTo.Selmenex
{
    public interface IUrlGeneratorHelper
    {
        /// <summary>
        /// isRawProtectedUrl defaults to false when omitted.
        /// </summary>
        string Generate(ActionContext context, INavigatable navigateDescriptor, bool isRawProtectedUrl = false);
        string Generate(ActionContext context, string url);
        string GenerateFullUrl(ActionContext context, string path);
    }
}
