using Android.Views;

namespace SOLTALIX.App.Droid.Renderers
{
    public class DroidTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        /// <summary>
        /// Claims the touch gesture for this view and lets the parent intercept again once the
        /// finger lifts.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            // Start by preventing any parent from receiving touches
            v.Parent?.RequestDisallowInterceptTouchEvent(true);

            // Check if the motion event is up or cancel
            if ((e.Action & MotionEventActions.Up) != 0 && (e.ActionMasked & MotionEventActions.Up) != 0)
            {
                // Remove the prevent of intercepting parents
                v.Parent?.RequestDisallowInterceptTouchEvent(false);
            }

            // Returning false leaves the event to the view's own handling, so scrolling and cursor
            // placement still work.
            return false;
        }
    }
}
