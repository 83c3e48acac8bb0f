/*
 * Provides a picker whose Kostenplaats items form a tree, so selecting by id searches nested
 * Kostenplaatsen depth-first instead of only the top level. ShowClearButton is re-raised on every
 * value change because it depends on FormValue.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.Forms
{
    public class KostenplaatsPickerFormField : FormField<Kostenplaats>
    {
        private IEnumerable<Kostenplaats> _kostenplaatsen;

        public IEnumerable<Kostenplaats> Kostenplaatsen
        {
            get => _kostenplaatsen;
            set => SetProperty(ref _kostenplaatsen, value);
        }

        public void SetSelectedById(int? id)
        {
            // With no list loaded, the call does nothing and the current selection is kept.
            if (_kostenplaatsen == null)
                return;
            if (!id.HasValue)
                FormValue = null;

            // If no item in the tree matches, FormValue keeps its previous value.
            foreach (var kostenplaats in _kostenplaatsen)
            {
                if (FindById(kostenplaats, id, out var found))
                {
                    FormValue = found;
                    return;
                }
            }
        }

        /// <summary>
        /// Checks the node before its children and returns the first match in that order; a node
        /// whose Kostenplaatsen is null is treated as a leaf.
        /// </summary>
        private bool FindById(Kostenplaats kostenplaats, int? id, out Kostenplaats foundKostenplaats)
        {
            foundKostenplaats = null;
            if (kostenplaats.Id == id)
            {
                foundKostenplaats = kostenplaats;
                return true;
            }
            if (kostenplaats.Kostenplaatsen == null)
                return false;

            foreach (var child in kostenplaats.Kostenplaatsen)
            {
                if (FindById(child, id, out var foundInChild))
                {
                    foundKostenplaats = foundInChild;
                    return true;
                }
            }
            return false;
        }

        public bool ShowClearButton => CanClearValue && FormValue != null;
        public bool CanClearValue { get; set; }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            RaisePropertyChanged(nameof(ShowClearButton));
        }
    }
}
