/*
 * Shows a list of invoice lines with totals and an add button, and lets the user reorder the lines
 * by drag and drop. The host supplies the lines, totals, commands and an order-changed callback
 * through bindable properties. Changes to Even and IsEditEnabled raise change notifications for
 * the derived colour properties so bindings read them again. The constructor reads the logged-in
 * user's administration type once, then wires three drag commands. A drag runs through
 * OnDragStarted, which remembers the line, OnDragOver, which flags the hovered line, and OnDrop,
 * which moves the line and calls DidChangeOrder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MvvmCross.Commands;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using MvvmCross;
using SOLTALIX.App.Core.Models.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class FactuurRegelsView : ContentView
    {
        /// <summary>
        /// Line picked up by the current drag; OnDragStarted sets it and a successful drop clears
        /// it, and while it is null OnDrop does nothing.
        /// </summary>
        private ProductDienstRegel _dragRegel;
        /// <summary>
        /// Fixed at construction and never updated, so AddFactuurRegelText keeps the same answer
        /// for the life of the view.
        /// </summary>
        private bool _verenigingOfStichting;

        public static readonly BindableProperty FactuurRegelsProperty = BindableProperty.Create(
            nameof(FactuurRegels),
            typeof(IList<ProductDienstRegel>),
            typeof(FactuurRegelsView));

        public static readonly BindableProperty FactuurIsInclusiefBtwProperty = BindableProperty.Create(
            nameof(FactuurIsInclusiefBtw),
            typeof(bool),
            typeof(FactuurRegelsView));

        /// <summary>
        /// Defaults to true; its callback refreshes all three colour properties that are computed
        /// from Even.
        /// </summary>
        public static readonly BindableProperty EvenProperty = BindableProperty.Create(
            nameof(Even),
            typeof(bool),
            typeof(FactuurRegelsView),
            true,
            propertyChanged: EvenPropertyChanged);

        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(
            nameof(ShowHeader),
            typeof(bool),
            typeof(FactuurRegelsView),
            true
        );

        /// <summary>
        /// Defaults to false; its callback refreshes the separator and row background colours.
        /// </summary>
        public static readonly BindableProperty IsEditEnabledProperty = BindableProperty.Create(
            nameof(IsEditEnabled),
            typeof(bool),
            typeof(FactuurRegelsView),
            false,
            propertyChanged: IsEditEnabledPropertyChanged);

        public static readonly BindableProperty FactuurTotalsProperty = BindableProperty.Create(
            nameof(FactuurTotals),
            typeof(IEnumerable<ITotalsRow>),
            typeof(FactuurRegelsView),
            default(IEnumerable<ITotalsRow>));

        public static readonly BindableProperty FactuurRegelSelectedCommandProperty =
            BindableProperty.Create(
                nameof(FactuurRegelSelectedCommand),
                typeof(IMvxCommand<ProductDienstRegel>),
                typeof(FactuurRegelsView));

        public static readonly BindableProperty AddFactuurRegelCommandProperty = BindableProperty.Create(
            nameof(AddFactuurRegelCommand),
            typeof(IMvxCommand),
            typeof(FactuurRegelsView));

        /// <summary>
        /// Called with no arguments after a drop has moved a line inside FactuurRegels; null is
        /// allowed and is skipped.
        /// </summary>
        public static readonly BindableProperty DidChangeOrderProperty =
            BindableProperty.Create(
                nameof(DidChangeOrder),
                typeof(Action),
                typeof(FactuurRegelsView));

        private static void EvenPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FactuurRegelsView)bindable).OnPropertyChanged(nameof(ViewBackgroundColor));
            ((FactuurRegelsView)bindable).OnPropertyChanged(nameof(SeperatorColor));
            ((FactuurRegelsView)bindable).OnPropertyChanged(nameof(FactuurRegelsBackgroundColor));
        }

        private static void IsEditEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FactuurRegelsView)bindable).OnPropertyChanged(nameof(SeperatorColor));
            ((FactuurRegelsView)bindable).OnPropertyChanged(nameof(FactuurRegelsBackgroundColor));
        }

        public IMvxLanguageBinder TextSource
        {
            get
            {
                // A new binder is created on every read, so each text lookup builds one.
                return new EbLanguageBinder("SOLTALIX.App", "Facturen");
            }
        }

        public IMvxCommand<ProductDienstRegel> OnDropCommand { get; set; }

        public IMvxCommand<ProductDienstRegel> OnDragStartedCommand { get; set; }

        public IMvxCommand<ProductDienstRegel> OnDragOverCommand { get; set; }

        public IList<ProductDienstRegel> FactuurRegels
        {
            get => (IList<ProductDienstRegel>)GetValue(FactuurRegelsProperty);
            set => SetValue(FactuurRegelsProperty, value);
        }

        public bool Even
        {
            get => (bool)GetValue(EvenProperty);
            set => SetValue(EvenProperty, value);
        }

        public bool IsEditEnabled
        {
            get => (bool)GetValue(IsEditEnabledProperty);
            set => SetValue(IsEditEnabledProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool FactuurIsInclusiefBtw
        {
            get => (bool)GetValue(FactuurIsInclusiefBtwProperty);
            set => SetValue(FactuurIsInclusiefBtwProperty, value);
        }

        public Action DidChangeOrder
        {
            get => (Action)GetValue(DidChangeOrderProperty);
            set => SetValue(DidChangeOrderProperty, value);
        }

        public IEnumerable<ITotalsRow> FactuurTotals
        {
            get => (IEnumerable<ITotalsRow>)GetValue(FactuurTotalsProperty);
            set => SetValue(FactuurTotalsProperty, value);
        }

        public IMvxCommand<ProductDienstRegel> FactuurRegelSelectedCommand
        {
            get => (IMvxCommand<ProductDienstRegel>)GetValue(FactuurRegelSelectedCommandProperty);
            set => SetValue(FactuurRegelSelectedCommandProperty, value);
        }

        public IMvxCommand AddFactuurRegelCommand
        {
            get => (IMvxCommand)GetValue(AddFactuurRegelCommandProperty);
            set => SetValue(AddFactuurRegelCommandProperty, value);
        }

        /// <summary>
        /// The resource indexer throws if the key is absent, and the cast throws if the value is
        /// not a Color.
        /// </summary>
        private Color GetEbBackgroundColor()
        {
            return (Color)Xamarin.Forms.Application.Current.Resources["EbBackgroundColor"];
        }

        public string AddFactuurRegelText
        {
            get
            {
                // Administrations of type VerenigingOfStichting get the general add-line text;
                // every other type gets the product-line text.
                if (!_verenigingOfStichting)
                {
                    return TextSource.GetText("AddProductRegelButtonText");
                }
                return TextSource.GetText("AddRegelButtonText");
            }
        }

        public string RegelHeaderText => TextSource.GetText("ProductenDiensten");

        /// <summary>
        /// With Even true the view is transparent, separators are white and rows use
        /// EbBackgroundColor; with Even false the view and rows are white and separators use
        /// EbBackgroundColor.
        /// </summary>
        public Color ViewBackgroundColor => Even ? Color.Transparent : Color.White;

        public Color SeperatorColor => Even ? Color.White : GetEbBackgroundColor();

        public Color FactuurRegelsBackgroundColor => Even ? GetEbBackgroundColor() : Color.White;

        public FactuurRegelsView()
        {
            // Runs before InitializeComponent because AddFactuurRegelText raises no change
            // notification, so bindings must see the final value on their first read. If
            // LoggedInUser or CurrentAdministratie is null, construction throws.
            _verenigingOfStichting = Mvx.IoCProvider.Resolve<IUserService>().LoggedInUser.CurrentAdministratie.Soort == AdministratieSoort.VerenigingOfStichting;

            InitializeComponent();

            OnDropCommand = new MvxCommand<ProductDienstRegel>(OnDrop);
            OnDragStartedCommand = new MvxCommand<ProductDienstRegel>(OnDragStarted);
            OnDragOverCommand = new MvxCommand<ProductDienstRegel>(OnDragOver);
        }

        private void OnDragOver(ProductDienstRegel factuurRegel)
        {
            // Only the hovered line is flagged, and only when it is not the line being dragged;
            // every other line is cleared, so at most one line is highlighted. Example: dragging A
            // over A flags nothing.
            foreach (var regel in FactuurRegels)
            {
                regel.IsBeingDraggedOver = regel == factuurRegel && regel != _dragRegel;
            }
        }

        private void OnDragStarted(ProductDienstRegel regel)
        {
            _dragRegel = regel;
        }

        private void OnDrop(ProductDienstRegel factuurRegel)
        {
            // Dropping a line onto itself, or dropping when no drag was started, leaves the list
            // unchanged.
            if (factuurRegel == _dragRegel || _dragRegel == null)
            {
                return;
            }

            // The target index is taken before the removal. Example: [A,B,C,D], drag A onto C
            // gives index 2, and removing A gives [B,C,D]. Inserting at 2 then gives [B,C,A,D], so
            // a line moved down lands after its target. Dragging D onto B gives index 1 and then
            // [A,D,B,C], so a line moved up lands before its target.
            var index = FactuurRegels.IndexOf(factuurRegel);

            FactuurRegels.Remove(_dragRegel);

            FactuurRegels.Insert(index, _dragRegel);

            // Clears any highlight left over from OnDragOver.
            foreach (var otherRegel in FactuurRegels)
            {
                otherRegel.IsBeingDraggedOver = false;
            }

            // Reset so that a later drop without a new drag start is ignored.
            _dragRegel = null;

            // Lets the host react to the new order, for example by saving it.
            DidChangeOrder?.Invoke();
        }
    }
}
