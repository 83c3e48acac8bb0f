/*
 * Holds an observable list of detail sections and keeps each section's Even flag in step with its
 * 1-based position, so alternate sections can be told apart.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Observables.Details
{
    public class Details : ObservableBase
    {
        private MvxObservableCollection<DetailsSection> _sections = new MvxObservableCollection<DetailsSection>();
        public MvxObservableCollection<DetailsSection> Sections { get => _sections; set => SetProperty(ref _sections, value, nameof(Sections)); }

        public void AddSection(DetailsSection section, int? insertAt = null)
        {
            // Inserting a section shifts the ones after it, so every flag is recomputed.
            if (insertAt != null)
            {
                Sections.Insert(insertAt.Value, section);
                UpdateSectionsEven();
                return;
            }
            Sections.Add(section);
            // Appending a section affects only the new one; becoming the second section sets Even
            // to true. If the same instance is already in the list, IndexOf finds the earlier
            // position.
            section.Even = (Sections.IndexOf(section) + 1) % 2 == 0;
        }

        public void RemoveSection(DetailsSection section)
        {
            // Removing a section shifts the ones after it, so all flags are recomputed, even when
            // the section was not in the list.
            Sections.Remove(section);
            UpdateSectionsEven();
        }

        private void UpdateSectionsEven()
        {
            for (var i = 0; i < Sections.Count; i++)
            {
                var section = Sections[i];
                // i is 0-based, so the 2nd, 4th and later even-numbered sections get Even set to
                // true.
                section.Even = (i + 1) % 2 == 0;
            }
        }
    }
}
