/*
 * Stores WinstEnVerliesOverzicht documents. Overriding the generic Overwrite makes Overwrite(item)
 * drop this collection and the WinstEnVerliesOverzichtRegel collection before upserting.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class WinstEnVerliesOverzichtDao : DaoBase<WinstEnVerliesOverzicht>, IWinstEnVerliesOverzichtDao
    {
        protected override bool Overwrite<TModel>(TModel item)
        {
            // Both drops rely on the default type-named collections. Overwrite of a list does not
            // pass through this method and keeps the plain delete-and-insert.
            LiteDatabase.DropCollection(nameof(WinstEnVerliesOverzicht));
            LiteDatabase.DropCollection(nameof(WinstEnVerliesOverzichtRegel));

            return AddOrUpdate(item);
        }
    }
}
