/*
 * Holds the text, duration, optional action and colours for one snackbar. The colours are nullable
 * so they can stay unset, and the empty constructor allows object-initializer use.
 */
using System;
using System.Drawing;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
	public class EbSnackbarMessage
	{
		public EbSnackbarMessage()
		{
		}

		public EbSnackbarMessage(string message, SnackbarDuration duration, SnackbarAction action)
		{
			Message = message;
			Duration = duration;
			Action = action;
		}

		public string Message { get; set; }

		public SnackbarDuration Duration { get; set; }

		public SnackbarAction Action { get; set; }

		public Color? BackgroundColor { get; set; }

		public Color? TextColor { get; set; }

		public Color? ButtonTextColor { get; set; }
	}
}
