// Stand-in for Prime31's Etcetera plugin (EtceteraAndroid, EtceteraAndroidManager): an alert is answered at once with its positive button.
using System;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        internal static void RaiseAlertButtonClicked(string text) { alertButtonClickedEvent?.Invoke(text); }
        public static void StandInReset() { alertButtonClickedEvent = null; }
    }

    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            EtceteraAndroidManager.RaiseAlertButtonClicked(positiveButton);
        }
    }
}
