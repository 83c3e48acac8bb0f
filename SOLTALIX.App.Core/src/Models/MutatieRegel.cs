/*
 * Describes one MutatieRegel as a bindable LiteDB entity. Form-field attributes pair each id or
 * code with the display-name property a form shows for it. PropertyChanged fires only for
 * TegenrekeningDisplayName, KostenplaatsDisplayName and Bedrag, so other properties set in code
 * are not pushed to bound views.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SOLTALIX.App.Core.Forms;
using LiteDB;
using Microsoft.AppCenter.Crashes;

namespace SOLTALIX.App.Core.Models
{
    public class MutatieRegel : INotifyPropertyChanged
    {
        /// <summary>
        /// LiteDB maps a property named Id to the document key by convention, so no BsonId
        /// attribute is needed here.
        /// </summary>
        public int Id { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// The attribute gets the display property's name through nameof, so renaming
        /// TegenrekeningDisplayName keeps this pairing compiling.
        /// </summary>
        [QueryPickerFormField(nameof(TegenrekeningDisplayName))]
        public int TegenrekeningId { get; set; }
        private string _tegenrekening;
        public string TegenrekeningDisplayName { get => _tegenrekening;
            set
            {
                _tegenrekening = value;
                NotifyPropertyChanged(nameof(TegenrekeningDisplayName));
            }
        }

        [PickerFormField(nameof(BtwCodeDisplayName))]
        public string BtwCode { get; set; }
        /// <summary>
        /// Unlike the other display names, this setter raises no PropertyChanged, so a bound view
        /// will not refresh when only this value is set.
        /// </summary>
        public string BtwCodeDisplayName { get; set; }

        [KostenplaatsFormField(nameof(KostenplaatsDisplayName))]
        public int? KostenplaatsId { get; set; }
        private string _kostenplaats;
        public string KostenplaatsDisplayName { get => _kostenplaats;
            set
            {
                _kostenplaats = value;
                NotifyPropertyChanged(nameof(KostenplaatsDisplayName));
            }
        }

        private double _bedrag;
        [CurrencyFormField]
        public double Bedrag
        {
            get => _bedrag;
            set
            {
                _bedrag = value;
                NotifyPropertyChanged(nameof(Bedrag));
            }
        }

        /// <summary>
        /// Btw is a plain auto-property, so changing it does not notify bindings the way Bedrag
        /// does.
        /// </summary>
        [CurrencyFormField] public double Btw { get; set; }
        public string Factuur { get; set; }
        public int? RelatieId { get; set; }

        [BsonIgnore]
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
