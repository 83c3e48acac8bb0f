/*
 * Maps the EmailSjabloon model to EmailSjabloonDto, and ReverseMap adds the DTO-to-model
 * direction. Destination properties with inaccessible setters are skipped.
 */
using AutoMapper;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto;
using MvvmCross;

namespace SOLTALIX.App.Core.Mappers
{
    [Preserve(AllMembers = true)]
    public class EmailSjabloonProfile : Profile
    {
        public EmailSjabloonProfile()
        {
            CreateMap<EmailSjabloon, EmailSjabloonDto>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter()
                .ReverseMap();
        }
    }
}
