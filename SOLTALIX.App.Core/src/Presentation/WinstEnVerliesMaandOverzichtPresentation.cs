/*
 * Adds nothing of its own to WinstEnVerliesPresentationBase; it only passes its service, mapper
 * and user service to the base constructor and exposes its own interface.
 */
using AutoMapper;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;

namespace SOLTALIX.App.Core.Presentation
{
    public class WinstEnVerliesMaandOverzichtPresentation
        : WinstEnVerliesPresentationBase, IWinstEnVerliesMaandOverzichtPresentation
    {
        public WinstEnVerliesMaandOverzichtPresentation(IWinstEnVerliesService winstEnVerliesService, IMapper mapper, IUserService userService)
            : base(winstEnVerliesService, mapper, userService)
        {
        }
    }
}
