// Stands in for MvvmCross: builds view models through the IoC container.
using System;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(Type viewModelType);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(Type viewModelType)
        {
            return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
        }
    }
}
