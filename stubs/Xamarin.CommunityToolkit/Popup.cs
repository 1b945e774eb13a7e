// Stand-in for the Xamarin.CommunityToolkit popups: a popup holds its content and its result; the
// platform (the phone) is told to show it through MessagingCenter, and light-dismisses it on back.
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public abstract class BasePopup : VisualElement
    {
        View content;

        public View Content
        {
            get => content;
            set
            {
                content = value;
                if (value != null)
                    value.Parent = this;
            }
        }

        public Size Size { get; set; }
        public bool IsLightDismissEnabled { get; set; }

        public event EventHandler Dismissed;

        protected void OnDismissed() => Dismissed?.Invoke(this, EventArgs.Empty);

        /// <summary>A tap outside the popup (back on the phone) closes it with its light-dismiss result.</summary>
        public abstract void LightDismiss();
    }

    public abstract class Popup<T> : BasePopup
    {
        readonly TaskCompletionSource<T> result = new TaskCompletionSource<T>();

        public Task<T> Result => result.Task;

        public void Dismiss(T value)
        {
            if (result.TrySetResult(value))
                OnDismissed();
        }

        protected virtual T GetLightDismissResult() => default;

        public override void LightDismiss()
        {
            if (IsLightDismissEnabled)
                Dismiss(GetLightDismissResult());
        }
    }

    public class Popup : Popup<object>
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public const string PopupSignalName = "Xamarin.CommunityToolkit.ShowPopup";

        public static Task<T> ShowPopupAsync<T>(this INavigation navigation, Popup<T> popup)
        {
            MessagingCenter.Send<BasePopup>(popup, PopupSignalName);
            return popup.Result;
        }
    }
}
