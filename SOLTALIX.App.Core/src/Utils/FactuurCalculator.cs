/*
 * Computes invoice totals locally. It works out line amounts excluding and including VAT, VAT
 * subtotals per VAT code, and the ordered totals rows shown under an invoice. CalculateTotals
 * walks the invoice lines, or a supplied list. It derives whichever price side is missing from the
 * VAT percentage using the two helpers, rounds each amount, and adds it to per-code totals in a
 * dictionary. It then rebuilds factuur.TotalsRows from scratch: the total excluding VAT first,
 * then one row per VAT code except "GEEN", then the bold total including VAT. Results are written
 * back onto the lines and the invoice passed in.
 */
using MvvmCross.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.Utils
{
    [Obsolete("Calculate totals using api, only left here for test purposes")]
    public static class FactuurCalculator
    {
        [Obsolete("Calculate totals using api, only left here for test purposes")]
        public static void CalculateTotals(Factuur factuur, IEnumerable<BtwCode> btwCodes, bool calculateBtwPerRow, IList<ProductDienstRegel> factuurRegels = null)
        {
            // The labels of the first and last totals rows come from the "Facturen" text set.
            var languageBinder = new MvxLanguageBinder("SOLTALIX.App", "Facturen");

            var totaalBedragExcl = 0.0;
            var btwTotalen = new Dictionary<string, (double BedragExclusief, double BtwBedrag)>();

            // A supplied list takes the place of the invoice's own lines. Either way the computed
            // line totals are written onto the list that is iterated.
            if (factuurRegels == null)
            {
                factuurRegels = factuur.FactuurRegels;
            }

            if (factuurRegels != null)
            {
                foreach (var regel in factuurRegels)
                {
                    // Bereken bedrag voor elke regel (om afrondingsfouten te voorkomen)
                    var btwCode = btwCodes.FirstOrDefault(btw => btw.Code == regel.BtwCode);
                    // Each line's VAT code must be present in btwCodes; for an unknown code
                    // FirstOrDefault gives null here.
                    var btwPercentage = btwCode.Rekenpercentage;

                    // The excl amount comes straight from the excl unit price. It is derived from
                    // the incl price only when the invoice is entered incl VAT and the code has a
                    // percentage. Example: incl price 121, quantity 1, 21% gives 121 / 1.21 = 100.
                    var regelTotaalExcl = factuur.InclusiefExclusiefBtw != InclusiefExclusiefBtw.InclusiefBtw || !btwPercentage.HasValue
                        ? regel.Aantal * regel.PrijsPerEenheidExcl.GetValueOrDefault()
                        : CalculateExclBtwPrijs(regel.PrijsPerEenheidIncl.Value, btwPercentage.Value, regel.Aantal, calculateBtwPerRow);
                    regelTotaalExcl = regelTotaalExcl.RoundCurrency();

                    // Mirror of the excl case: the incl amount is derived only for an excl-VAT
                    // invoice whose code has a percentage. Example: excl price 100, quantity 1,
                    // 21% gives 100 × 1.21 = 121.
                    var regelTotaalIncl = factuur.InclusiefExclusiefBtw != InclusiefExclusiefBtw.ExclusiefBtw || !btwPercentage.HasValue
                        ? regel.Aantal * regel.PrijsPerEenheidIncl.GetValueOrDefault()
                        : CalculateInclBtwPrijs(regel.PrijsPerEenheidExcl.Value, btwPercentage.Value, regel.Aantal, calculateBtwPerRow);
                    regelTotaalIncl = regelTotaalIncl.RoundCurrency();
                    
                    regel.RegelTotaalExclusief = regelTotaalExcl;
                    regel.RegelTotaalInclusief = regelTotaalIncl;

                    // Totaal bedrag excl
                    totaalBedragExcl += regelTotaalExcl;

                    // Line VAT is the rounded difference of the two rounded line totals, so it
                    // matches the line amounts stored just above.
                    var btwBedrag = (regelTotaalIncl - regelTotaalExcl).RoundCurrency();

                    // Per-code sums. The excl sum stays unrounded until its row is built, while
                    // the VAT sum is rounded on every addition.
                    if (btwTotalen.TryGetValue(btwCode.Code, out var btwTotaalRegel))
                    {
                        var bedragExcl = btwTotaalRegel.BedragExclusief + regelTotaalExcl;
                        var bedragBtw = btwTotaalRegel.BtwBedrag + btwBedrag;
                        btwTotalen[btwCode.Code] = (bedragExcl, bedragBtw.RoundCurrency());
                    }
                    else
                    {
                        btwTotalen.Add(btwCode.Code, (regelTotaalExcl, btwBedrag));
                    }
                }
            }

            // Any earlier totals rows are discarded.
            factuur.TotalsRows = new List<ITotalsRow>();

            // total bedrag exclusief
            var totaalBedragIncl = totaalBedragExcl;
            // totaalBedragIncl starts from the unrounded excl total and gains each code's VAT
            // amount in the loop below.
            factuur.BedragExclusief = totaalBedragExcl.RoundCurrency();
            factuur.TotalsRows.Add(new FactuurTotalsRow {
                DisplayName = languageBinder.GetText("BedragExclusief"),
                TotaalBedrag = factuur.BedragExclusief.GetValueOrDefault()
            });

            foreach (var btwCode in btwTotalen.Keys)
            {
                var btwCodePercentage = btwCodes.FirstOrDefault(btw => btw.Code == btwCode)?.Rekenpercentage;

                var btwTotalenValues = btwTotalen[btwCode];
                
                // The summed per-line VAT is used when VAT is calculated per row, when the invoice
                // is incl VAT, when the code is "AFW" or "AFW_VERK", or when the code has no
                // percentage. Otherwise VAT is computed once on the code's excl sum, e.g. 200 at
                // 21% gives 42.
                var btwBedrag = calculateBtwPerRow || factuur.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw || btwCode == "AFW" || btwCode == "AFW_VERK" || !btwCodePercentage.HasValue ? btwTotalenValues.BtwBedrag : (btwTotalenValues.BedragExclusief * (btwCodePercentage.Value / 100)).RoundCurrency();

                // VAT under "GEEN" still counts toward the incl total but gets no row of its own.
                if (btwCode != "GEEN")
                {
                    var btwCodeModel = btwCodes.FirstOrDefault(btw => btw.Code == btwCode);
                    factuur.TotalsRows.Add(new FactuurTotalsPerBtwCode
                    {
                        BtwCode = btwCodeModel.Code,
                        BtwCodeDisplayName = btwCodeModel.Omschrijving,
                        BedragExclusief = btwTotalenValues.BedragExclusief.RoundCurrency(),
                        BtwBedrag = btwBedrag
                    });
                }

                // Codes left out of the rows still add their VAT here.
                totaalBedragIncl += btwBedrag;
            }

            factuur.BedragInclusief = totaalBedragIncl.RoundCurrency();
            factuur.TotalsRows.Add(new FactuurTotalsRow {
                DisplayName = languageBinder.GetText("BedragInclusief"),
                TotaalBedrag = factuur.BedragInclusief.GetValueOrDefault(),
                UseBoldText = true
            });
        }

        [Obsolete("Calculate totals using api, only left here for test purposes")]
        public static double CalculateExclBtwPrijs(double prijsIncl, double btwPercentage, double? aantal, bool calculateBtwPerRow)
        {
            // A null quantity counts as one unit. With per-row calculation, the line amount is
            // rounded before VAT is taken out. The result is not rounded here; the caller rounds
            // it.
            var bedragIncl = aantal != null ? aantal.Value * prijsIncl : prijsIncl;
            bedragIncl = calculateBtwPerRow ? bedragIncl.RoundCurrency() : bedragIncl;

            return bedragIncl / ((btwPercentage / 100.0) + 1.0);
        }

        [Obsolete("Calculate totals using api, only left here for test purposes")]
        public static double CalculateInclBtwPrijs(double prijsExcl, double btwPercentage, double? aantal, bool calculateBtwPerRow)
        {
            // Same quantity and rounding rules as CalculateExclBtwPrijs, but VAT is added instead
            // of removed, e.g. 100 at 21% gives 121.
            var bedragExcl = aantal != null ? aantal.Value * prijsExcl : prijsExcl;
            bedragExcl = calculateBtwPerRow ? bedragExcl.RoundCurrency() : bedragExcl;

            return bedragExcl * ((btwPercentage / 100.0) + 1.0);
        }
    }
}
