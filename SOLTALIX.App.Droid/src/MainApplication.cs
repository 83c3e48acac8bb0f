using System;
using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid
{
    /// <summary>
    /// Created by Android before any activity; CrossCurrentActivity follows the activities from
    /// here, so the providers and dialogs always find the one on top.
    /// </summary>
    [Application(Label = "zaldeLix.nl", Icon = "@mipmap/icon", Theme = "@style/MainTheme")]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);
        }
    }
}
