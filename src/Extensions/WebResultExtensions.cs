/*
 * Maps Success, Warning and Error to the matching layout color, and any other state falls back to
 * Error.
 */
using TelreTo.Selmenex.Enums;

namespace TelreTo.Selmenex.Extensions
{
    public static class WebResultExtensions
    {
        public static LayoutColors ToLayoutColor(this ResultState resultState)
        {
            switch (resultState)
            {
                case ResultState.Success:
                    return LayoutColors.Success;

                case ResultState.Warning:
                    return LayoutColors.Warning;

                case ResultState.Error:
                    return LayoutColors.Error;

                default:
                    return LayoutColors.Error;
            }
        }

        /// <summary>
        /// Colors a web result by passing its State through ToLayoutColor.
        /// </summary>
        public static LayoutColors GetColor(this BaseWebResult webResult)
        {
            return webResult.State.ToLayoutColor();
        }
    }
}
