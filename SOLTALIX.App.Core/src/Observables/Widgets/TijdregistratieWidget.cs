/*
 * Works as a dashboard stopwatch for logging your own hours. Start and stop add up elapsed time,
 * register turns it into an hours value and opens the hours form, and reset clears it. StartTime
 * and SavedElapsedTime are written to preferences on every set, so a running or paused timer
 * survives restarts, and the constructor reloads them. ElapsedTime adds the saved total to the
 * time since StartTime, all in UTC. While the timer runs, a loop refreshes ElapsedTime every 400
 * ms until stop or reset cancels it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Observables.Widgets
{
    /// <summary>
    /// The class is tagged as needing Create permission on EigenUren.
    /// </summary>
    [PermissionRequired(PermissionKey.EigenUren, new[] { PermissionType.Create })]
    public class TijdregistratieWidget : WidgetBase
    {
        private INotificationManager _notificationManager;
        private IPreferences _preferences;
        private IDateTimeWrapper _dateTimeWrapper;
        private IAnalyticsService _analyticsService;
        // StartTime is the UTC moment of the latest start, and it is non-null only while the timer
        // runs.
        private DateTime? _startTime;
        // SavedElapsedTime is the time collected by earlier start-stop runs, and it is null when
        // nothing is saved.
        private TimeSpan? _savedElapsedTime;
        // A source that is not cancelled means a refresh loop is already running.
        private CancellationTokenSource _updatingCancellationTokenSource;

        private DateTime? StartTime
        {
            get => _startTime;
            set
            {
                // Null and DateTime.MinValue both mean stopped: the key is removed and the field
                // becomes null. MinValue counts as stopped because Initialize reads it as the
                // default when no key is stored.
                if (!value.HasValue || value.Value == DateTime.MinValue)
                {
                    _preferences.Remove("TijdregistratieStartTime");
                    value = null;
                }
                else
                {
                    _preferences.Set("TijdregistratieStartTime", value.Value);
                }

                SetProperty(ref _startTime, value, nameof(StartTime));
                // CanClearAndRegister and TijdregistratieRunning depend on StartTime, so they are
                // raised too.
                RaisePropertyChanged(nameof(CanClearAndRegister));
                RaisePropertyChanged(nameof(TijdregistratieRunning));
            }
        }

        public bool TijdregistratieRunning => StartTime.HasValue;

        public TimeSpan? SavedElapsedTime
        {
            get => _savedElapsedTime;
            set
            {
                // The value is stored as seconds, and null removes the key; Initialize reads a
                // stored 0 back as null.
                if (!value.HasValue)
                {
                    _preferences.Remove("TijdregistratieElapsedSeconds");
                }
                else
                {
                    _preferences.Set("TijdregistratieElapsedSeconds", value.Value.TotalSeconds);
                }

                SetProperty(ref _savedElapsedTime, value, nameof(SavedElapsedTime));
                RaisePropertyChanged(nameof(CanClearAndRegister));
                RaisePropertyChanged(nameof(ElapsedTime));
            }
        }
        public TimeSpan ElapsedTime
        {
            get
            {
                // With 30 minutes saved and a start 15 minutes ago, the result is 45 minutes; with
                // no StartTime, only the saved part counts.
                var savedElapsed = SavedElapsedTime ?? TimeSpan.Zero;
                if (StartTime == null)
                    return savedElapsed;

                return _dateTimeWrapper.CurrentUtcDateTime - StartTime.Value + savedElapsed;
            }
        }

        // True when there is anything to register or reset, whether the timer runs or is paused.
        public bool CanClearAndRegister => TijdregistratieRunning || SavedElapsedTime.HasValue;

        public IMvxAsyncCommand RegisterTimerCommand { get; set; }
        public IMvxCommand StartStopTimerCommand { get; set; }
        public IMvxCommand ResetTimerCommand { get; set; }

        public TijdregistratieWidget() : base()
        {
            RegisterTimerCommand = new MvxAsyncCommand(RegisterTime);
            StartStopTimerCommand = new MvxCommand(StartStopTimerClicked);
            ResetTimerCommand = new MvxCommand(ResetTimer);

            _preferences = Mvx.IoCProvider.Resolve<IPreferences>();
            _dateTimeWrapper = Mvx.IoCProvider.Resolve<IDateTimeWrapper>();
            _notificationManager = Mvx.IoCProvider.Resolve<INotificationManager>();
            _analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();

            // Initialize must run after _preferences is resolved, because the property setters
            // write to it.
            Initialize();
        }

        private void Initialize()
        {
            // The MinValue default makes StartTime null when nothing is stored; the refresh loop
            // is not started here.
            StartTime = _preferences.Get("TijdregistratieStartTime", DateTime.MinValue);

            var savedElapsed = _preferences.Get("TijdregistratieElapsedSeconds", 0D);
            // A stored 0 is treated as nothing saved.
            SavedElapsedTime = savedElapsed != 0 ? TimeSpan.FromSeconds(savedElapsed) : (TimeSpan?)null;

            RaisePropertyChanged(nameof(ElapsedTime));
        }

        private void StartStopTimerClicked()
        {
            if (TijdregistratieRunning)
            {
                // The stop event is tracked here, while the start event is tracked inside
                // StartTimer.
                _analyticsService.TrackEvent(AnalyticsEvents.Tijdregistratie.Stop, null);
                StopTimer();
            }
            else
            {
                StartTimer();
            }
        }

        private void StartTimer()
        {
            _analyticsService.TrackEvent(AnalyticsEvents.Tijdregistratie.Start, null);

            // A restart keeps SavedElapsedTime, so the new run adds to the earlier total.
            StartTime = _dateTimeWrapper.CurrentUtcDateTime;
            // The returned task is not awaited, so the loop keeps running until it is cancelled.
            StartUpdatingUI();
            _notificationManager.SetNotification("Timer", "Timer loopt");
        }

        private void ResetTimer()
        {
            _analyticsService.TrackEvent(AnalyticsEvents.Tijdregistratie.Reset, null);
            // Clearing both values also removes both preference keys through the setters.
            StartTime = null;
            SavedElapsedTime = null;
            _notificationManager.RemoveNotification();
            StopUpdatingUI();
        }

        private async Task RegisterTime()
        {
            _analyticsService.TrackEvent(AnalyticsEvents.Tijdregistratie.Register, null);
            // A running timer is stopped first, so its run is folded into SavedElapsedTime and
            // ElapsedTime then equals that total.
            if (TijdregistratieRunning)
            {
                await StopTimer();
            }

            _preferences.Remove("TijdregistratieStartTime");
            // ResetTimer is passed along with the hours, and the saved time stays until ResetTimer
            // runs.
            await OpenUrenForm(CalculateHours(ElapsedTime));
        }

        private Task StopTimer()
        {
            // Adds the current run to the saved total: 20 minutes saved plus a 10-minute run gives
            // 30. Both callers check TijdregistratieRunning first, so StartTime is set here.
            var savedElapsed = SavedElapsedTime ?? TimeSpan.Zero;
            SavedElapsedTime = StartTime.HasValue
                ? savedElapsed.Add(_dateTimeWrapper.CurrentUtcDateTime - StartTime.Value)
                : (TimeSpan?)null;
            // StartTime is cleared only after the sum, because the sum needs it.
            StartTime = null;

            _notificationManager.RemoveNotification();
            RaisePropertyChanged(nameof(ElapsedTime));

            StopUpdatingUI();

            return Task.CompletedTask;
        }

        private async Task OpenUrenForm(double aantalUren)
        {
            await Mvx.IoCProvider.Resolve<IUrenPresentation>().NewUur(aantalUren, ResetTimer);
        }

        private double CalculateHours(TimeSpan elapsedTime)
        {
            // Rounds to two decimals of an hour: 1 h 20 min is 1.333… hours, which gives 1.33.
            return Math.Round(elapsedTime.TotalHours, 2);
        }

        public async Task StartUpdatingUI()
        {
            // Returns when the timer is stopped or when an uncancelled loop already exists, so at
            // most one loop runs at a time.
            if (!TijdregistratieRunning || (_updatingCancellationTokenSource != null && !_updatingCancellationTokenSource.IsCancellationRequested))
                return;

            _updatingCancellationTokenSource = new CancellationTokenSource();
            while (!_updatingCancellationTokenSource.Token.IsCancellationRequested)
            {
                await RaisePropertyChanged(nameof(ElapsedTime));
                if (!_updatingCancellationTokenSource.Token.IsCancellationRequested)
                {
                    // Cancelling during the delay throws TaskCanceledException out of this method.
                    await Task.Delay(400, _updatingCancellationTokenSource.Token);
                }
            }
        }

        public void StopUpdatingUI()
        {
            // Cancel leaves the source in place, and its cancelled state lets the next
            // StartUpdatingUI create a new one.
            if (_updatingCancellationTokenSource != null && _updatingCancellationTokenSource.Token.CanBeCanceled)
            {
                _updatingCancellationTokenSource.Cancel();
            }
        }
    }
}
