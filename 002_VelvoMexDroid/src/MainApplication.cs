/*
 * Android application class that starts the Firebase push plugin in OnCreate, before any activity
 * runs; the IntPtr constructor lets the Android runtime create the managed object.
 */
using System;
using Android.App;
using Android.Runtime;
using Plugin.FirebasePushNotification;

namespace VelvoMex.Droid
{
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            FirebasePushNotificationManager.Initialize(this, false);
        }
    }
}
