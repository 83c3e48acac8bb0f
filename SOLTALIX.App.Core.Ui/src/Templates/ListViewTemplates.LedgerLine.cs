/*
 * Builds in code one list row: a ListItemCard that holds a four-column grid of labels showing a
 * code, a description and debit and credit amounts, all fed through template bindings. Styles and
 * the currency converter are looked up by key in Application.Current.Resources, so those keys must
 * already be registered before any row is created.
 */
namespace SOLTALIX.App.Core.Ui.Templates
{
	public partial class ListViewTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		private sealed partial class LedgerLineTemplate
		{
			/// <summary>
			/// Each call builds and returns a new, independent card tree, so rows share no
			/// controls.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var resources = global::Xamarin.Forms.Application.Current.Resources;

				var card = new global::SOLTALIX.App.Core.Ui.Controls.ListItemCard();
				// Every row gets its own name scope, so the name "Card" registered below resolves
				// to this row's card and does not clash with other rows.
				var nameScope = new global::Xamarin.Forms.Internals.NameScope();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(card, nameScope);
				((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Card", card);
				// The name is only copied into StyleId when nothing has set it already.
				if (card.StyleId == null)
					card.StyleId = "Card";
				// Ties the card's selection state to the Selected property of the templated parent
				// hosting this row.
				card.SetBinding(global::SOLTALIX.App.Core.Ui.Controls.ListItemCard.SelectedProperty,
					new global::Xamarin.Forms.TemplateBinding("Selected"));
				card.SetValue(global::SOLTALIX.App.Core.Ui.Controls.ListItemCard.MultiSelectEnabledProperty, false);

				var layout = new global::Xamarin.Forms.Grid();
				layout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty,
					new global::Xamarin.Forms.Thickness(16, 0));
				layout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				layout.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 8.0);
				// Star widths 1:2:2:2 split the space left after padding and spacing into
				// sevenths, e.g. 350 wide minus 32 padding and 24 spacing leaves 294, giving 42
				// for the code column and 84 for each other.
				layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
					Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star)
				});
				layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
					Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star)
				});
				layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
					Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star)
				});
				layout.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
					Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star)
				});

				var codeLabel = new global::Xamarin.Forms.Label();
				codeLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
				codeLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.TemplateBinding("Parent.BindingContext.GrootboekRekeningCode"));
				codeLabel.Style = (global::Xamarin.Forms.Style)resources["HeaderLabelStyle"];
				codeLabel.FontSize = 12;
				layout.Children.Add(codeLabel);

				var descriptionLabel = new global::Xamarin.Forms.Label();
				descriptionLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
				descriptionLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.TemplateBinding("Parent.BindingContext.GrootboekRekeningOmschrijving"));
				descriptionLabel.Style = (global::Xamarin.Forms.Style)resources["LightLabelStyle"];
				// Long descriptions are capped at two lines so rows keep a similar height.
				descriptionLabel.MaxLines = 2;
				descriptionLabel.FontSize = 12;
				layout.Children.Add(descriptionLabel);

				var debitLabel = new global::Xamarin.Forms.Label();
				debitLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
				debitLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
				// The shared resource converter turns the decimal into currency text; the credit
				// column below uses the same converter.
				debitLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.TemplateBinding("Parent.BindingContext.BedragDebet",
						converter: (global::Xamarin.Forms.IValueConverter)resources["DecimalToCurrencyConverter"],
						converterParameter: ""));
				debitLabel.FontSize = 12;
				layout.Children.Add(debitLabel);

				var creditLabel = new global::Xamarin.Forms.Label();
				creditLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
				creditLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
				creditLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty,
					new global::Xamarin.Forms.TemplateBinding("Parent.BindingContext.BedragCredit",
						converter: (global::Xamarin.Forms.IValueConverter)resources["DecimalToCurrencyConverter"],
						converterParameter: ""));
				creditLabel.FontSize = 12;
				layout.Children.Add(creditLabel);

				// The grid becomes the card's content, and the card is the template's root.
				card.CardContent = layout;
				return card;
			}
		}
	}
}
