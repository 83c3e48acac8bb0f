/*
 * Edits which app views sit in the tab bar and in what order, keeping the others in the Meer list
 * sorted by MeerPosition. Initialize loads the saved tabs, copies display data from the full
 * catalogue onto them and fills MeerViews with every view not saved as a tab. Add, remove and
 * drag-and-drop commands move AppViewSetting objects between the two collections, with
 * _dragSetting carrying the dragged item from OnDragStarted to a drop handler and
 * SetTabViewPostions renumbering after each change. Views with HasFixedPosition cannot be added or
 * removed, and Save persists the current order through the settings service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models.AppSettings;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Settings
{
    [TextResource]
    public class UserTabSettingsViewModel : BaseViewModel
    {
        
        #region Services

        private readonly ISettingsService _service;
        private readonly ISnackbar _snackbar;
        #endregion
        #region Properties

        private MvxObservableCollection<AppViewSetting> _tabViews;
        public MvxObservableCollection<AppViewSetting> TabViews
        {
            get => _tabViews;
            private set => SetProperty(ref _tabViews, value);
        }

        private MvxObservableCollection<AppViewSetting> _meerViews;
        public MvxObservableCollection<AppViewSetting> MeerViews
        {
            get => _meerViews;
            private set => SetProperty(ref _meerViews, value);
        }
        
        /// <summary>
        /// Set by OnDragStarted and read by OnDrop and OnDropInMeer to know what moved; set back to
        /// null once the item is placed.
        /// </summary>
        private AppViewSetting _dragSetting;
        
        private bool _isDraggingOverMeerView;
        public bool IsDraggingOverMeerView
        {
            get => _isDraggingOverMeerView;
            private set => SetProperty(ref _isDraggingOverMeerView, value);
        }
        
        #endregion

        #region Commands

        public IMvxCommand<AppViewSetting> AddCommand { get; }

        public IMvxCommand<AppViewSetting> RemoveCommand { get; }

        public IMvxAsyncCommand SaveCommand { get; }
        public IMvxCommand<AppViewSetting> OnDropCommand { get; set; }
        public IMvxCommand<AppViewSetting> OnDragStartedCommand { get; set; }
        public IMvxCommand<AppViewSetting> OnDragOverCommand { get; set; }
        public IMvxCommand OnDragOverMeerCommand { get; set; }
        public IMvxCommand OnDropInMeerCommand { get; set; }
        public IMvxCommand OnDragCompletedCommand { get; set; }
        

        #endregion

        #region ctor
        public UserTabSettingsViewModel(ISettingsService service, ISnackbar snackbar)
        {
            _service = service;
            _snackbar = snackbar;
            AddCommand = new MvxCommand<AppViewSetting>((setting) => { AddViewToTabs(setting); });
            RemoveCommand = new MvxCommand<AppViewSetting>(RemoveViewFromTabs);
            SaveCommand = new MvxAsyncCommand(Save);
            OnDropCommand = new MvxCommand<AppViewSetting>(OnDrop);
            OnDragStartedCommand = new MvxCommand<AppViewSetting>(OnDragStarted);
            OnDragOverCommand = new MvxCommand<AppViewSetting>(OnDragOver);
            OnDragOverMeerCommand = new MvxCommand(OnDragOverMeer);
            OnDropInMeerCommand = new MvxCommand(OnDropInMeer);
            OnDragCompletedCommand = new MvxCommand(OnDragCompleted);
        }


        #endregion

        public override Task Initialize()
        {
            // Set user views
            var settings = _service.GetUserTabSettings();
            TabViews = new MvxObservableCollection<AppViewSetting>(settings.TabViews);

            // Get other possible tab views
            var allViews = AppViewSettings.GetAllPossibleAppViews(SharedTextSource);
            SetTabViewsDisplayNames(allViews);

            // Taken from the saved list, so a saved Meer tab is kept out of MeerViews as well,
            // even though it is removed from TabViews below.
            var tabViewSettingsEnums = settings.TabViews.Select(t => t.View);

            // Set meer views
            var availableViews = allViews.Where(v => !tabViewSettingsEnums.Contains(v.View));
            MeerViews = new MvxObservableCollection<AppViewSetting>(availableViews.OrderBy(v => v.MeerPosition));

            // Exception for MeerButton
            var meerButton = TabViews.FirstOrDefault(i => i.View == AppView.Meer);
            if (meerButton != null)
            {
                TabViews.Remove(meerButton);
            }

            return Task.CompletedTask;
        }

        private bool AddViewToTabs(AppViewSetting view)
        {
            // Fixed views are refused silently here, unlike in RemoveViewFromTabs; the false
            // result stops OnDrop from reordering.
            if (view.HasFixedPosition)
            {
                return false;
            }

            // Caps the bar at four tabs: with three present the view becomes the fourth, with four
            // the snackbar shows and false tells OnDrop nothing was added.
            if (TabViews.Count < 4)
            {
                TabViews.Add(view);
                MeerViews.Remove(view);
                SetTabViewPostions();
                return true;
            }
            _snackbar.ShowSnackbar(TextSource.GetText("Max4Tabs"), 
                SnackbarDuration.Long, null, null);
            return false;
        }

        private void RemoveViewFromTabs(AppViewSetting view)
        {
            if (view.HasFixedPosition)
            {
                _snackbar
                    .ShowSnackbar(TextSource.GetText("HasFixedPositionValidation"), 
                        SnackbarDuration.Long, null, null);
                return;
            }
            
            MeerViews.Add(view);
            // Sorting builds a new collection assigned through the property, so bindings get a new
            // instance with the view back at its MeerPosition place.
            MeerViews = new MvxObservableCollection<AppViewSetting>(MeerViews.OrderBy(v => v.MeerPosition));
            TabViews.Remove(view);
            SetTabViewPostions();
        }

        private async Task Save()
        {
            try
            {
                // CreateUserTabSettings first stamps positions on the live tab objects; only a
                // validation error is caught, and it is shown as an alert.
                await _service.ApplyUserTabSettings(CreateUserTabSettings());
            }
            catch (EbValidationException eve)
            {
                UserDialogs.Alert(eve.Message, null, null);
            }
        }
        
        
        private void SetTabViewsDisplayNames(List<AppViewSetting> allViews)
        {
            foreach (var tabView in TabViews)
            {
                var settings = allViews.FirstOrDefault(v => v.View == tabView.View);
                // Catalogue values for the same view override the display name, Meer position and
                // fixed flag stored with the saved tab.
                tabView.DisplayName = settings.DisplayName;
                tabView.MeerPosition = settings.MeerPosition;
                tabView.HasFixedPosition = settings.HasFixedPosition;
            }
        }



        private UserTabSettings CreateUserTabSettings()
        {
            var settings = new UserTabSettings {TabViews = new List<AppViewSetting>()};

            // Indexes are the new position for each view
            for (var i = 0; i < TabViews.Count; i++)
            {
                var view = TabViews[i];
                view.TabPosition = i;
                settings.TabViews.Add(view);
            }

            return settings;
        }

        private void OnDragOver(AppViewSetting dragOverViewSetting)
        {
            IsDraggingOverMeerView = false;
            foreach (var tabView in TabViews)
            {
                // Highlights only the tab under the pointer, never the dragged tab over its own
                // slot.
                tabView.IsBeingDraggedOver = tabView == dragOverViewSetting && tabView != _dragSetting;
            }
        }

        private void OnDragOverMeer()
        {
            IsDraggingOverMeerView = true;
            foreach (var tabView in TabViews)
            {
                tabView.IsBeingDraggedOver = false;
            }
        }

        private void OnDragStarted(AppViewSetting viewSetting)
        {
            _dragSetting = viewSetting;
        }
        
        private void OnDrop(AppViewSetting viewSetting)
        {
            
            
            if (viewSetting == _dragSetting || _dragSetting == null) return;
            
            var existsInTabBar = TabViews.Contains(_dragSetting);

            if (!existsInTabBar)
            {
                // A view dragged in from the Meer list is first appended; if that fails because
                // the bar is full or the view is fixed, no reorder happens and _dragSetting is
                // kept.
                existsInTabBar = AddViewToTabs(_dragSetting);
            }
            
            if (existsInTabBar)
            {
                // Read before the dragged tab is removed. In A, B, C, D dragging B onto C gives 2,
                // removal leaves A, C, D, and insertion yields A, C, B, D; dragging C onto B gives
                // 1 and also A, C, B, D, so a tab lands after a target to its right and before one
                // to its left.
                var actualIndex = TabViews.IndexOf(viewSetting);
                TabViews.Remove(_dragSetting);
                if (viewSetting.HasFixedPosition)
                {
                    
                    // A fixed target keeps its slot: at index 0 the dragged tab goes right after
                    // it, otherwise just before the last tab. With fixed A and D, dragging B onto
                    // D leaves A, C, D with count 3 and inserts at 2, giving A, C, B, D.
                    var insertIndex = actualIndex == 0 ? 1 : TabViews.Count - 1;
                    TabViews.Insert(insertIndex, _dragSetting);
                }
                else
                {
                    TabViews.Insert(actualIndex, _dragSetting);
                }

                _dragSetting = null;
            }
           
            
            SetTabViewPostions();
            

        }

        /// <summary>
        /// Renumbers TabPosition to match list order and clears every drag highlight and the Meer
        /// hover flag.
        /// </summary>
        private void SetTabViewPostions()
        {
            for (var i = 0; i < TabViews.Count; i++)
            {
                var view = TabViews[i];
                view.TabPosition = i;
                view.IsBeingDraggedOver = false;
            }

            IsDraggingOverMeerView = false;
        }

        private void OnDragCompleted()
        {
            foreach (var tabView in TabViews)
            {
                tabView.IsBeingDraggedOver = false;
            }

            IsDraggingOverMeerView = false;
        }

        private void OnDropInMeer()
        {
            
            
           // A drag that began in the Meer list and ends there only clears highlights; a dragged
           // tab goes back to MeerViews unless it is fixed, in which case RemoveViewFromTabs shows
           // its warning.
           if (!MeerViews.Contains(_dragSetting))
           {
               RemoveViewFromTabs(_dragSetting);    
           }
           else
           {
               OnDragCompleted();
           }

            // Cleared in both cases, so a later drop cannot reuse this drag.
            _dragSetting = null;
        }
    }
}
