// Stands in for MvvmCross.Forms: what the Forms page presenter gets from the platform.
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    public interface IMvxFormsViewPresenter
    {
        Application FormsApplication { get; }
    }

    public class MvxFormsViewPresenter : IMvxFormsViewPresenter
    {
        public MvxFormsViewPresenter(Application formsApplication)
        {
            FormsApplication = formsApplication;
        }

        public Application FormsApplication { get; }
    }
}
