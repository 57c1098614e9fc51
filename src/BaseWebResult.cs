/*
 * Result objects sent to the browser after an action: a notification, or a web result with an
 * optional redirect and a typed payload. The base constructor does all the setup. It gives each
 * result an id, fills in a default title from the state, and builds a case-insensitive Properties
 * dictionary of toast options from the position, state and duration. NotificationResult adds a
 * notification type name, WebResult adds a redirect URL, and WebResult<T> adds a payload.
 */
using TelreTo.Contracts;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using System;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    public abstract class BaseWebResult
    {
        public const string DefaultSuccessMessage = "Success";

        public const string DefaultFormInvalid = "Invalid";

        public const string DefaultErrorMessage = "Error!";

        public string Id { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string Position { get; set; }

        public int Duration { get; set; }

        public bool ResetForm { get; set; }

        public IDictionary<string, object> Properties { get; set; }

        public ResultState State { get; set; }

        public List<ModelValidationResult> Validations { get; set; }

        public bool IsValid
        {
            get
            {
                // Valid only when the state is Success and there are no validation entries. The
                // constructor never leaves Validations null.
                if (State != TelreTo.Selmenex.ResultState.Success ||
                    Validations.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

        public string ResultState => State.GetDisplayName();

        public string Color => State.ToLayoutColor().GetDisplayName();

        /// <summary>
        /// False for null or empty content, so the HtmlContains check on the string is never
        /// reached with null.
        /// </summary>
        public bool HtmlContains => !string.IsNullOrEmpty(Content) && Content.HtmlContains();

        public BaseWebResult(string title, string content, ResultState resultState = TelreTo.Selmenex.ResultState.Success,
            ResultPosition position = ResultPosition.TopRight, 
            int duration = 2000, List<ModelValidationResult> validations = null,
            bool resetForm = true)
        {
            // The Guid's 32 hex digits with the hyphens removed.
            Id = Guid.NewGuid().ToString().Replace("-", "");
            // The literal "Selmenex" is WebResult's default title, so it is treated like a missing
            // title and replaced by one based on the state. A state outside these four keeps the
            // original title.
            if (title == "Selmenex" || string.IsNullOrWhiteSpace(title))
            {
                switch (resultState)
                {
                    case TelreTo.Selmenex.ResultState.Success:
                        title = DefaultSuccessMessage;
                        break;
                    case TelreTo.Selmenex.ResultState.Error:
                        title = DefaultErrorMessage;
                        break;
                    case TelreTo.Selmenex.ResultState.Warning:
                        title = "Warning!";
                        break;
                    case TelreTo.Selmenex.ResultState.Info:
                        title = "Info";
                        break;
                }
            }

            Title = title;
            Content = content;
            Duration = duration;
            Validations = validations ?? new List<ModelValidationResult>();
            State = resultState;
            // Position is stored as the enum's display name, and the same string becomes
            // positionClass below.
            Position = position.GetDisplayName();
            ResetForm = resetForm;
            // Keys are compared ignoring case, so a later Add of "PositionClass" would clash with
            // "positionClass" and throw.
            Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Properties.Add("positionClass", Position);
            // Error results stay on screen: Duration is forced to 0 whatever was passed, and a
            // close button is added. Other states get a progress bar instead. timeOut is added
            // last so it reflects the override; an error given duration 2000 ends with timeOut 0.
            if (resultState == TelreTo.Selmenex.ResultState.Error)
            {
                Duration = 0;
                Properties.Add("closeButton", true);
                Properties.Add("extendedTimeOut", 0);
            }
            else
            {
                Properties.Add("progressBar", true);
            }
            Properties.Add("timeOut", Duration);
        }
    }

    public class NotificationResult : BaseWebResult
    {
        public string Type { get; set; }

        /// <summary>
        /// Unlike WebResult, the title is required, the position defaults to top right and the
        /// duration to 2000 ms. The form is always reset.
        /// </summary>
        public NotificationResult(string title, string content = DefaultSuccessMessage,
            ResultState state = TelreTo.Selmenex.ResultState.Success,
            ResultPosition position = ResultPosition.TopRight, NotificationType notyType = NotificationType.Toastr,
            int duration = 2000, List<ModelValidationResult> validations = null)
            : base(title, content, state, position, duration, validations, true)
        {
            Type = notyType.GetDisplayName();
        }

        public void SetType(NotificationType type)
        {
            Type = type.GetDisplayName();
        }

        public void SetPosition(ResultPosition position)
        {
            Position = position.GetDisplayName();
            Properties["positionClass"] = Position;
        }
    }

    public class WebResult : BaseWebResult
    {
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Defaults to the "Selmenex" title, which the base replaces with a state-based one. It
        /// also defaults to a full-width top position and a 3500 ms duration.
        /// </summary>
        public WebResult(string title = "Selmenex", string content = DefaultSuccessMessage, ResultState resultState = TelreTo.Selmenex.ResultState.Success,
            ResultPosition position = ResultPosition.TopFullWidth, int duration = 3500,
            List<ModelValidationResult> validations = null, string redirectUrl = null, 
            bool resetForm = true) 
            : base(title, content, resultState, position, duration, validations, resetForm)
        {
            RedirectUrl = redirectUrl;
        }
    }

    public sealed class WebResult<T> : WebResult
    {
        public T Result { get; set; }

        /// <summary>
        /// The payload comes first so it can be passed positionally. The redirect URL is always
        /// null and the form is always reset.
        /// </summary>
        public WebResult(T result = default(T),
            string title = "Selmenex", string content = DefaultSuccessMessage, ResultState resultState = TelreTo.Selmenex.ResultState.Success,
            ResultPosition position = ResultPosition.TopFullWidth, int duration = 3500, List<ModelValidationResult> validations = null)
            : base(title, content, resultState, position, duration, validations, null, true)
        {
            Result = result;
        }
    }
}
