/*
 * Sets shared dialog texts and wraps async work in Acr.UserDialogs loading indicators. The text
 * provider is resolved lazily from the MvvmCross IoC container on first use, so
 * ISharedTextProvider must be registered before ConfigureDefaultTexts runs.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using MvvmCross;

namespace SOLTALIX.App.Core.Extensions
{
	public static class UserDialogExtensions
	{
		static readonly Lazy<ISharedTextProvider> _textProvider = new Lazy<ISharedTextProvider>(()
			=> Mvx.IoCProvider.Resolve<ISharedTextProvider>());

		static ISharedTextProvider TextProvider
			=> _textProvider.Value;
		
		public static void ConfigureDefaultTexts()
		{
			ProgressDialogConfig.DefaultTitle = string.Empty;
			AlertConfig.DefaultOkText = TextProvider.GetText("Ok");
			ConfirmConfig.DefaultOkText = TextProvider.GetText("Ok");
			ConfirmConfig.DefaultCancelText = TextProvider.GetText("Cancel");
		}

		/// <summary>
		/// Shows the indicator without hiding it. The returned task only adds an optional delay, so
		/// the caller must call HideLoading.
		/// </summary>
		public static Task ShowDefaultLoading(this IUserDialogs userDialogs, int delay = 0)
		{
			userDialogs.ShowLoading();

			return delay > 0 ? Task.Delay(delay) : Task.CompletedTask;
		}

		public static async Task<T> WrapInLoadingIndicator<T>(this IUserDialogs userDialogs, Func<Task<T>> action)
		{
			// ShowLoading sits inside the try, so HideLoading runs both after success and after an
			// exception from action.
			try
			{
				userDialogs.ShowLoading();

				return await action();
			}
			finally
			{
				userDialogs.HideLoading();
			}
		}

		public static async Task WrapInLoadingIndicator(this IUserDialogs userDialogs, Func<Task> action)
		{
			try
			{
				userDialogs.ShowLoading();

				await action();
			}
			finally
			{
				userDialogs.HideLoading();
			}
		}
	}
}
