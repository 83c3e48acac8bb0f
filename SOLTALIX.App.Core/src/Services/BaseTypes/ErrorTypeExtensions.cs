/*
 * Converts error information into a ServiceErrorType by matching enum names case-insensitively. A
 * null model, or a name that ServiceErrorType does not define, falls back to Generic. For a
 * CommandWarning, the model's own ErrorType string is matched instead of the parsed enum, so a
 * more specific name carried in the model can come through.
 */
using System;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;

namespace SOLTALIX.App.Core.Services.BaseTypes
{
    public static class ErrorTypeExtensions
    {
        public static ServiceErrorType GetServiceErrorType(this EbErrorJsonModel ebErrorJsonModel)
        {
            if (ebErrorJsonModel is null)
            {
                return ServiceErrorType.Generic;
            }

            if (ebErrorJsonModel.ParsedErrorType == ErrorType.CommandWarning)
            {
                return GetServiceErrorType(ebErrorJsonModel.ErrorType);
            }
            
            return ToServiceErrorType(ebErrorJsonModel.ParsedErrorType);
        }

        public static ServiceErrorType ToServiceErrorType(this ErrorType errorType)
        {
            return GetServiceErrorType(errorType.ToString());
        }

        private static ServiceErrorType GetServiceErrorType(string errorTypeString)
        {
            if (!Enum.TryParse(errorTypeString, true, out ServiceErrorType serviceErrorType))
            {
                return ServiceErrorType.Generic;
            }

            return serviceErrorType;
        }
    }
}
