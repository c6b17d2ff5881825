// Stand-in for Prime31's Etcetera plugin (EtceteraAndroid, EtceteraAndroidManager): an alert shown is recorded and stays open until the host or a test answers it with one of its buttons.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static void StandInReset() { alertButtonClickedEvent = null; EtceteraAndroid.Alerts.Clear(); }

        // The player presses a button of the last alert shown: its positive or its negative one.
        public static void StandInAnswer(bool positive)
        {
            string[] alert = EtceteraAndroid.Alerts[EtceteraAndroid.Alerts.Count - 1];
            alertButtonClickedEvent?.Invoke(positive ? alert[2] : alert[3]);
        }
    }

    public static class EtceteraAndroid
    {
        // The alerts shown, each as title, message, positive and negative button.
        public static readonly List<string[]> Alerts = new List<string[]>();

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Alerts.Add(new[] { title, message, positiveButton, negativeButton });
        }
    }
}
