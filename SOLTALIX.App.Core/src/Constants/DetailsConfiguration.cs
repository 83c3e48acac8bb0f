/*
 * Defines which properties of a detail screen's model appear, grouped into headed sections, for
 * relaties, facturen, offertes and uren. GetDetailsConfig chooses a configuration by testing the
 * runtime type of the object passed in. Each configuration property builds a new DetailsConfig on
 * every read, so a caller that edits the result does not affect later reads. Property names are
 * plain strings, except the nameof keys in the format dictionary. Renaming a model property is
 * therefore not caught by the compiler for the Properties lists.
 */
using SOLTALIX.App.Core.Models;
using System;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Constants
{
    public static class DetailsConfiguration
    {
        
        /// <summary>
        /// The choice rests on the runtime type of input, not on T, so a Factuur passed as object
        /// still gets FactuurDetailsConfig, and a subclass matches its base type's test. A null
        /// input fails every test and reaches the throw.
        /// </summary>
        public static DetailsConfig GetDetailsConfig<T>(T input)
        {
            if(input is Relatie)
            {
                return RelatieDetailsConfig;
            }
            if (input is Factuur)
            {
                return FactuurDetailsConfig;
            }
            if (input is Offerte)
            {
                return OfferteDetailsConfig;
            }
            if (input is Uur)
            {
                return UrenDetailsConfig;
            }

            // Despite the message naming T, this is reached when the value is null or matches none
            // of Relatie, Factuur, Offerte and Uur.
            throw new MissingMemberException("No configuration for T found");
        }
        /// <summary>
        /// A fresh object, including its lists and dictionary, is built on each get.
        /// </summary>
        public static DetailsConfig FactuurDetailsConfig
        {
            get
            {
                return new DetailsConfig()
                {
                    TextSourceName = "Facturen",
                    SectionConfigs = new List<DetailsSectionConfig>()
                    {
                        new DetailsSectionConfig
                        {
                            // Properties are listed in display order within the section.
                            SectionHeaderKey = "Basis",
                            Properties = new[]
                            {
                                "RelatieNaam",
                                "FactuurNummer",
                                "FactuurDatum",
                                "Kenmerk",
                                "BetalingsTermijn",
                                "FactuurTekst",
                                "Incasseren",
                                "Verwerkt"
                            },
                            PropertyValueFormatFuncs = new Dictionary<string, Func<object, string>>()
                            {
                                {  nameof(Factuur.BedragInclusief), (value) => $"€ {value:n}"},
                                {  nameof(Factuur.BedragExclusief), (value) => $"€ {value:n}"},
                            },
                        },
                        new DetailsSectionConfig {
                            SectionHeaderKey = "Verzendwijze",
                            Properties = new[]
                            {
                                "Printen",
                                "Emailen",
                            }
                        }
                    }
                };
            }
        }

        public static DetailsConfig UrenDetailsConfig
        {
            get
            {
                return new DetailsConfig()
                {
                    TextSourceName = "Uren",
                    SectionConfigs = new List<DetailsSectionConfig>()
                    {
                        new DetailsSectionConfig
                        {
                            // No format functions are set here, so the section keeps the empty
                            // dictionary from DetailsSectionConfig's initializer.
                            SectionHeaderKey = "Registratie",
                            Properties = new[]
                            {
                                "Datum",
                                "Medewerker",
                                "Project",
                                "Activiteit",
                                "AantalUren",
                                "AantalKilometers",
                            },

                        },
                    },
                };
            }
        }

        public static DetailsConfig RelatieDetailsConfig
        {
            get
            {
                return new DetailsConfig()
                {
                    TextSourceName = "Relatie",
                    SectionConfigs = new List<DetailsSectionConfig>()
                    {
                        new DetailsSectionConfig
                        {
                            // This is the only section in the file with a null header key, so code
                            // that reads headers cannot assume every section has one.
                            SectionHeaderKey = null,
                            Properties = new[]
                            {
                                "BedrijfOfParticulier",
                                "Code",
                                "Bedrijf",
                                "KvkNummer",
                                "Contactpersoon",
                                "Geslacht",
                                "Aanhef"
                            }
                        },

                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "Vestigingsadres",
                            Properties = new[]
                            {
                                "Adres",
                                "Postcode",
                                "Plaats",
                                "Land",
                            }
                        },

                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "Postadres",
                            Properties = new[]
                            {
                                "PostAdresAdres",
                                "PostAdresPostcode",
                                "PostAdresPlaats",
                                "PostAdresLand"
                            }
                        },

                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "Contactgegevens",
                            Properties = new[]
                            {
                                "Telefoonnummer",
                                "MobielNummer",
                                "FaxNummer",
                                "Email",
                                "EmailFacturen",
                                "EmailHerinneringen",
                                "Website"
                            }
                        },

                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "Betaalgegevens",
                            Properties = new[]
                            {
                                "Iban",
                                "Bic",
                                "HasSepaMachtiging",
                                "SepaMachtigingSoort",
                                "SepaMachtigingId",
                                "SepaMachtigingDatumOndertekening",
                            }
                        },
                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "MailEnHerken",
                            Properties = new[]
                            {
                                "MenHAllowMail",
                                "MenHAllowHerken",
                            }
                        },
                        new DetailsSectionConfig
                        {
                            SectionHeaderKey = "Overig",
                            Properties = new[]
                            {
                                "Notitie",
                                "BtwNummer",
                                "Soort",
                                "StandaardGrootboekRekeningOmschrijving",
                                "BetalingstermijnDagen",
                                "GeenEmail"
                            }
                        }
                    }
                };
            }
        }

        public static DetailsConfig OfferteDetailsConfig
        {
            get
            {
                return new DetailsConfig()
                {
                    TextSourceName = "Offertes",
                    SectionConfigs = new List<DetailsSectionConfig>()
                    {
                        new DetailsSectionConfig
                        {
                            // A single section holds all offerte fields, with no format functions,
                            // so values fall back to the empty dictionary.
                            SectionHeaderKey = "Basis",
                            Properties = new[]
                            {
                                "RelatieNaam",
                                "Datum",
                                "StatusDisplayName",
                                "OfferteNummer",
                                "BehandelGebruikerNaam",
                                "Kenmerk",
                                "Vervaldatum",
                                "AanmaakDatum",
                                "AanmaakGebruikerNaam"
                            },

                        },
                    },
                };
            }
        }


        /// <summary>
        /// TextSourceName names the text source used for this screen's labels; SectionConfigs keeps
        /// sections in list order.
        /// </summary>
        public class DetailsConfig
        {
            public string TextSourceName { get; set; }
            public IList<DetailsSectionConfig> SectionConfigs { get; set; }
        }

        public class DetailsSectionConfig
        {
            /// <summary>
            /// SectionHeaderKey may be null, as in the first relatie section.
            /// </summary>
            public string SectionHeaderKey { get; set; }
            /// <summary>
            /// Properties holds names as strings, in the order they are listed.
            /// </summary>
            public string[] Properties { get; set; }
            /// <summary>
            /// The initializer ensures a section that never sets this gets an empty dictionary
            /// rather than null, so lookups need no null check unless null is assigned explicitly.
            /// Each function takes the raw value. For example, the factuur amount formatter applied
            /// to decimal 1234.5 under an en-US culture gives "€ 1,234.50", because the n format
            /// adds group separators and two decimals.
            /// </summary>
            public Dictionary<string, Func<object, string>> PropertyValueFormatFuncs { get; set; } = new Dictionary<string, Func<object, string>>();
        }
    }
}
