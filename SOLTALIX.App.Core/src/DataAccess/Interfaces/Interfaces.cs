/*
 * Declares one storage interface per model type, each adding no members to IDaoBase, so code that
 * asks for a store by this name gets exactly the base contract for that model.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.Logging.Models;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    /// <summary>
    /// The stores that need nothing beyond the base storage contract of their model type.
    /// </summary>
    public interface IAdministratieDao : IDaoBase<Administratie> { }

    public interface IBalansDao : IDaoBase<BalansOverzicht> { }

    public interface IBestandenDao : IDaoBase<Directory> { }

    public interface ICustomFieldsDao : IDaoBase<RelatieCustomField> { }

    public interface IEenhedenDao : IDaoBase<Eenheid> { }

    public interface IFacturenDao : IDaoBase<Factuur> { }

    public interface IFileDao : IDaoBase<File> { }

    public interface ILedenDao : IDaoBase<Relatie> { }

    /// <summary>
    /// Log comes from the logging models namespace, not from the app models.
    /// </summary>
    public interface ILogDao : IDaoBase<Log> { }

    public interface IMutatiesDao : IDaoBase<Mutatie> { }

    public interface IOffertesDao : IDaoBase<Offerte> { }

    /// <summary>
    /// Same model type as ILedenDao, but a separate interface, so the two stores stay distinct
    /// types.
    /// </summary>
    public interface IRelatiesDao : IDaoBase<Relatie> { }

    public interface ISaldoDao : IDaoBase<GrootboekSaldoDetails> { }

    public interface IWinstEnVerliesOverzichtDao : IDaoBase<WinstEnVerliesOverzicht> { }
}
