/*
 * Models one ProductDienstRegel as a bindable LiteDB entity. Quantity, code, description, discount
 * and line totals raise PropertyChanged from their setters. DisplayValue is computed from
 * Omschrijving, Korting and KortingSoort, and each of those three setters also announces
 * DisplayValue so bound views re-read it. The line totals are stored as given; nothing here
 * recalculates them. TegenrekeningDisplayName and IsBeingDraggedOver are excluded from storage.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Models.Enums;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    // See https://developer.xamarin.com/guides/xamarin-forms/application-fundamentals/notifications/ for INotifyPropertyChanged on entity
    public class ProductDienstRegel : INotifyPropertyChanged
    {
        public int Id { get; set; }

        private double _aantal;
        public double Aantal
        {
            get => _aantal;
            set
            {
                _aantal = value;
                NotifyPropertyChanged(nameof(Aantal));
            }
        }
        public int? EenheidId { get; set; }
        public int? ArtikelId { get; set; }
        private string _code;
        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                NotifyPropertyChanged(nameof(Code));
            }
        }
        private string _omschrijving;
        public string Omschrijving
        {
            get => _omschrijving;
            set
            {
                _omschrijving = value;
                NotifyPropertyChanged(nameof(Omschrijving));
                NotifyPropertyChanged(nameof(DisplayValue));
            }
        }

        public string DisplayValue
        {
            get
            {
                // Without a Korting the plain Omschrijving is shown with no suffix.
                if (!Korting.HasValue)
                {
                    return Omschrijving;
                }
                else
                {
                    // A negative Korting is shown with '+' and any other value, zero included,
                    // with '-', while the magnitude is always shown positive. Example: Korting -5
                    // as Percentage gives "Omschrijving (+5%)", and Korting 12.5 as another
                    // KortingSoort gives "Omschrijving (-€12.50)" in the current culture's number
                    // format.
                    var sign = Korting < 0 ? "+" : "-";
                    // The ?? 0 only satisfies the nullable type, because HasValue was already
                    // checked above.
                    var display = Math.Abs(Korting ?? 0);
                    // Any KortingSoort other than Percentage is shown as a euro amount with two
                    // decimals.
                    var kortingAsString = KortingSoort == KortingSoort.Percentage ? $"{display}%" : $"€{display:F}";
                    return $"{Omschrijving} ({sign}{kortingAsString})";
                }
            }
        }

        public double? PrijsPerEenheidExcl { get; set; }
        public double? PrijsPerEenheidIncl { get; set; }
        public string BtwCode { get; set; }
        public int TegenrekeningId { get; set; }
        public int? KostenplaatsId { get; set; }
        public string Volgorde { get; set; }
        private double? _korting;

        public double? Korting
        {
            get => _korting;
            set
            {
                _korting = value;
                NotifyPropertyChanged(nameof(Korting));
                NotifyPropertyChanged(nameof(DisplayValue));
            }
        }

        private KortingSoort _kortingSoort;

        public KortingSoort KortingSoort
        {
            get => _kortingSoort;
            set
            {
                _kortingSoort = value;
                NotifyPropertyChanged(nameof(KortingSoort));
                NotifyPropertyChanged(nameof(DisplayValue));
            }
        }

        /// <summary>
        /// Holds display text only: it is not persisted and raises no change notification.
        /// </summary>
        [BsonIgnore]
        public string TegenrekeningDisplayName { get; set; }

        private double _regelTotaalExclusief;
        /// <summary>
        /// Setting Aantal, the prices or Korting does not update this value, so whoever changes
        /// those must also set both totals.
        /// </summary>
        public double RegelTotaalExclusief
        {
            get => _regelTotaalExclusief;
            set
            {
                _regelTotaalExclusief = value;
                NotifyPropertyChanged(nameof(RegelTotaalExclusief));
            }
        }

        private double _regelTotaalInclusief;
        public double RegelTotaalInclusief
        {
            get => _regelTotaalInclusief;
            set
            {
                _regelTotaalInclusief = value;
                NotifyPropertyChanged(nameof(RegelTotaalInclusief));
            }
        }

        private bool _isBeingDraggedOver;
        /// <summary>
        /// Transient drag state, kept out of storage but still notifying bindings on every set.
        /// </summary>
        [BsonIgnore]
        public bool IsBeingDraggedOver
        {
            get => _isBeingDraggedOver;
            set
            {
                _isBeingDraggedOver = value;
                NotifyPropertyChanged(nameof(IsBeingDraggedOver));
            }
        }

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
