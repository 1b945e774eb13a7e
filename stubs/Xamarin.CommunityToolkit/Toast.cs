// Stand-in for the Xamarin.CommunityToolkit package (not served here): the members the app calls.
// A toast goes to the platform as a MessagingCenter message, as Xamarin.Forms sends its alerts;
// the phone shows it. Its time on screen is the phone's, so the task ends at once.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtension
    {
        public const string ToastSignalName = "Xamarin.CommunityToolkit.Toast";

        public static Task DisplayToastAsync(this VisualElement element, string message, int durationMilliseconds = 3000)
        {
            MessagingCenter.Send(element, ToastSignalName, message);
            return Task.CompletedTask;
        }
    }
}
