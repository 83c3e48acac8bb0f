/*
 * Lets the user choose one Kostenplaats from the list held by a KostenplaatsPickerFormField. The
 * chosen value is never copied into this view model: SelectedKostenplaats reads and writes the
 * form field's FormValue directly and keeps the IsSelected flags in step. Prepare must run before
 * anything touches SelectedKostenplaats, because it stores the form field. When there is no list
 * and no current value, an alert is shown and the screen closes itself.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    public class KostenplaatsPickerViewModel : BaseViewModel<KostenplaatsPickerViewModel.ViewModelParameter>
    {
        private KostenplaatsPickerFormField _kostenplaatsPickerFormField;
        private MvxObservableCollection<Kostenplaats> _kostenplaatsen;
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public MvxObservableCollection<Kostenplaats> Kostenplaatsen
        {
            get => _kostenplaatsen;
            set => SetProperty(ref _kostenplaatsen, value);
        }

        /// <summary>
        /// The setter clears IsSelected on the old value and sets it on the new one, so at most one
        /// value carries the flag through this property. Assigning null just clears the selection.
        /// It raises no property change of its own.
        /// </summary>
        public Kostenplaats SelectedKostenplaats
        {
            get => _kostenplaatsPickerFormField.FormValue;
            set
            {
                if (_kostenplaatsPickerFormField.FormValue != null)
                {
                    _kostenplaatsPickerFormField.FormValue.IsSelected = false;
                }
                _kostenplaatsPickerFormField.FormValue = value;
                if (_kostenplaatsPickerFormField.FormValue != null)
                {
                    _kostenplaatsPickerFormField.FormValue.IsSelected = true;
                }
            }
        }

        public IMvxAsyncCommand KostenplaatsSelectedCommand { get; set; }

        public KostenplaatsPickerViewModel()
        {
            KostenplaatsSelectedCommand = new MvxAsyncCommand(KostenplaatsSelected);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            if (parameter.KostenplaatsPickerFormField == null)
            {
                throw new ArgumentNullException(nameof(parameter.KostenplaatsPickerFormField));
            }
            Title = parameter.Title;
            _kostenplaatsPickerFormField = parameter.KostenplaatsPickerFormField;
            // A null list on the form field gives a null collection here, which the branch below
            // handles.
            Kostenplaatsen = parameter.KostenplaatsPickerFormField.Kostenplaatsen?.ToMvxObservableCollection();

            if (Kostenplaatsen == null)
            {
                // With no list and no current value there is nothing to show. HandleNoItems is
                // started and not awaited, so Prepare returns at once while the alert and the
                // close run on.
                if (parameter.KostenplaatsPickerFormField.FormValue == null)
                {
                    HandleNoItems().ConfigureAwait(false);
                    return;
                }

                // If a current value exists but the list is null, an empty list is used and only
                // that value gets flagged.
                Kostenplaatsen = new MvxObservableCollection<Kostenplaats>();
            }

            // Every item is reset first, so flags left from an earlier visit do not show as
            // selected.
            foreach (var kostenplaats in Kostenplaatsen)
            {
                kostenplaats.IsSelected = false;
            }

            // The flag is set on the FormValue object itself. A list entry shows as selected only
            // when it is that same instance.
            if (_kostenplaatsPickerFormField.FormValue != null)
            {
                _kostenplaatsPickerFormField.FormValue.IsSelected = true;
            }
        }

        /// <summary>
        /// This does not change the selection. Whatever SelectedKostenplaats holds stays in the
        /// form field, and the screen closes after a 300 ms pause.
        /// </summary>
        private async Task KostenplaatsSelected()
        {
            await Task.Delay(300);
            await NavigationService.Close(this);
        }

        private async Task HandleNoItems()
        {
            await UserDialogs.AlertAsync(SharedTextSource.GetText("NoItemsPopupMessage"),
                    okText: SharedTextSource.GetText("Close"));
            await NavigationService.Close(this);
        }

        public class ViewModelParameter
        {
            public string Title { get; set; }
            public KostenplaatsPickerFormField KostenplaatsPickerFormField { get; set; }
        }
    }
}
