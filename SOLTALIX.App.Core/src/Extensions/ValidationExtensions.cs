/*
 * Turns a communication failure during remote validation into a successful service result whose
 * validation outcome depends on the failure type.
 */
using System;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Services.BaseTypes;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Extensions
{
	public static class ValidationExtensions
	{
		/// <summary>
		/// A new binder over the GenericErrors texts is created on every access.
		/// </summary>
		private static IMvxLanguageBinder ErrorTextSource => new MvxLanguageBinder("SOLTALIX.App", "GenericErrors");

		public static ServiceResult<TValidationResult> ToValidationResult<TValidationResult>(this EbCommunicationException ex) where TValidationResult : ValidationResult, new()
		{
			// A timeout counts as passing validation. Every other failure type marks the input
			// invalid and sets the FailedToValidate text as the message.
			if (ex.Type == EbCommunicationException.ExceptionType.Timeout)
			{
				var res = new TValidationResult { IsValid = true };
				return ServiceResult.SuccessResult(res);
			}

			var result = new TValidationResult { IsValid = false, ErrorMessage = ErrorTextSource.GetText("FailedToValidate") };
			// Still returned as a success: the failure is carried by IsValid and ErrorMessage, not
			// by the service result.
			return ServiceResult.SuccessResult(result);
		}
	}
}
