/*
 * Renders the main tabbed page so that tapping the already selected bottom tab pops that tab's
 * navigation stack back to its root page. The bottom navigation view is not handed over directly.
 * Each element change therefore detaches the listener from the previous view and watches
 * ChildViewAdded until an added group contains a BottomNavigationView. The renderer then registers
 * itself as that view's reselect listener and stops watching.
 */
using Android.Content;
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SOLTALIX.App.Core.Ui.Views.MainTabPage), typeof(SOLTALIX.App.Droid.Renderers.MainTabPageRenderer))]
namespace SOLTALIX.App.Droid.Renderers
{
    public class MainTabPageRenderer : TabbedPageRenderer, BottomNavigationView.IOnNavigationItemReselectedListener
    {
        private BottomNavigationView _bottomNavigationView = null;
        
        public MainTabPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TabbedPage> e)
        {
            // Clearing the old view's listener keeps a replaced view from calling back into this
            // renderer.
            if (_bottomNavigationView != null)
            {
                _bottomNavigationView.SetOnNavigationItemReselectedListener(null);
            }
            
            _bottomNavigationView = null;
            
            // WORKAROUND. Um o menu com suporte para "OnNavigationItemReselected", pegamos o BottomNavigationView
            // atraves do ChildViewAdded.
            ChildViewAdded += MainTabPageRenderer_ChildViewAdded;

            base.OnElementChanged(e);
        }

        public void OnNavigationItemReselected(IMenuItem item)
        {
            Element?.CurrentPage?.Navigation?.PopToRootAsync();
        }

        private void MainTabPageRenderer_ChildViewAdded(object sender, ChildViewAddedEventArgs e)
        {
            if (e.Child is ViewGroup childGroup)
            {
                // Only direct children of the added group are searched; a navigation view nested
                // deeper would not be found.
                for (int i = 0; i < childGroup.ChildCount; i++)
                {
                    if (childGroup.GetChildAt(i) is BottomNavigationView bottomNavigationView)
                    {
                        _bottomNavigationView = bottomNavigationView;
                        _bottomNavigationView.SetOnNavigationItemReselectedListener(this);

                        ChildViewAdded -= MainTabPageRenderer_ChildViewAdded;
                        break;
                    }
                }
            }
        }
    }
}
