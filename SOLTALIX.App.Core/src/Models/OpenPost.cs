/*
 * Represents one open item of a debtor or creditor as stored in LiteDB. Amounts, dates, reminders,
 * remarks and attachments are plain stored properties. The properties marked BsonIgnore are
 * computed on read and are never persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Models.OpenPosten;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Open item of a debtor or creditor, stored in LiteDB under its MutatieNummer; OpenPostTypeValue
    /// holds the OpenPostType as int so the two halves can share one collection.
    /// </summary>
    public class OpenPost
    {
        /// <summary>
        /// With automatic ids switched off, LiteDB does not generate MutatieNummer, so the caller
        /// must set a unique number before insert.
        /// </summary>
        [BsonId(false)] public int MutatieNummer { get; set; }
        public DateTime MutatieDatum { get; set; }
        public string MutatieFactuurNummer { get; set; }
        public int MutatieTermijn { get; set; }
        public string MutatieOmschrijving { get; set; }
        public int FactuurId { get; set; }
        public int RelatieId { get; set; }
        public string RelatieCode { get; set; }
        public string Bedrijf { get; set; }
        /// <summary>
        /// Bedrag, Betaald and OpenstaandBedrag are nullable, so a missing amount stays null rather
        /// than becoming 0.
        /// </summary>
        public double? Bedrag { get; set; }
        public double? Betaald { get; set; }
        public double? OpenstaandBedrag { get; set; }
        public DateTime Vervaldatum { get; set; }
        public DateTime? LaatsteAanmaning { get; set; }
        public string IncassobureauStatus { get; set; }
        public int BijlageCount { get; set; }

        public int OpenPostTypeValue { get; set; }

        [BsonIgnore]
        public Enums.OpenPostType OpenPostType => (Enums.OpenPostType)OpenPostTypeValue;

        public List<OpenPostAanmaning> Aanmaningen { get; set; } = new List<OpenPostAanmaning>();
        public List<OpenPostOpmerking> Opmerkingen { get; set; } = new List<OpenPostOpmerking>();

        public List<File> Bijlagen { get; set; } = new List<File>();

        [BsonIgnore]
        public bool HasBijlage => BijlageCount > 0 || Bijlagen?.Count > 0;

        [BsonIgnore]
        public bool HasAanmaningen => Aanmaningen?.Any() == true;
    }
}
