/*
 * Looks up the IModelComposer<TModel> registered for a model type in the request's service
 * provider. If one exists, it returns that composer's Invoke method so the caller can post-process
 * a model.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TelreTo.Selmenex
{
    public static class ModelComposerHelper
    {
        public static Action<TModel> TryGetComposerInvoker<TModel>(this ActionContext context)
        {
            var services = context.HttpContext.RequestServices;
            var composerType = typeof(IModelComposer<TModel>);
            var composer = (IModelComposer<TModel>)services.GetService(composerType);
            if(composer != null)
            {
                return composer.Invoke;
            }
            // A null result means no composer was registered for TModel, so callers must check
            // before invoking.
            return null;
        }
    }
}
