/*
 * A time entry. Fields marked with form attributes drive an edit form, and each picker id is
 * paired with the name property its attribute points to.
 */
using SOLTALIX.App.Core.Forms;
using LiteDB;
using System;

namespace SOLTALIX.App.Core.Models
{
    public class Uur
    {
        public int Id { get; set; }

        [FormField] public DateTime Datum { get; set; }

        public DateTime? InvoerDatum { get; set; }

        [PickerFormField("Medewerker", LabelKey = "Medewerker")]
        public int MedewerkerId { get; set; }

        public string Medewerker { get; set; }

        [PickerFormField("Activiteit", LabelKey = "Activiteit")]
        public int ActiviteitId { get; set; }

        public string Activiteit { get; set; }

        [PickerFormField("Project", LabelKey = "Project")]
        public int ProjectId { get; set; }

        public string Project { get; set; }

        [FormField] public double? AantalKilometers { get; set; }

        [FormField] public double? AantalUren { get; set; }

        [FormField] public string Opmerkingen { get; set; }

        /// <summary>
        /// The key is the date part of Datum, turned into a string, followed by Medewerker. Entries
        /// for the same employee on the same day share a key whatever their time of day, and the
        /// string form follows the current culture.
        /// </summary>
        [BsonIgnore]
        public string DefaultGroupingKey => $"{Datum.Date}{Medewerker}";
    }
}
