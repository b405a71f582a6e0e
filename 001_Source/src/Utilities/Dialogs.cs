using System;
using System.Threading;

using FormScreenEngine;

using TALVAVAN.ProtoBuffers;
using TALVAVAN.Managers;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Android.Locations;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace TALVAVAN.Utilities
{
	/// <summary>
	/// Dialog location.
	/// </summary>
	public class DialogLocation : Java.Lang.Object, ILocationListener
	{
		/// <summary>
		/// Shows a non-cancelable dialog and listens on one provider until a fix is accurate enough
		/// and the screen accepts it, the provider is disabled, or the user taps the dialog.
		/// </summary>
		private readonly Context _context = null;
		private Dialog _dialog = null;
		private TextView _text_view_status = null;

		private readonly FormScreenManager _screen_manager = null;
		private readonly int _screen_index = -1;

		private readonly LocationManager _location_manager = null;
		private string _location_provider = null;

		private readonly Action _location_callback = null;

		/// <summary>
		/// Required accuracy radius in meters; it stays 5.0 unless a screen is given. The screen's
		/// value may be null. The lifted comparison in OnLocationChanged is then false, so the
		/// first fix is passed on.
		/// </summary>
		private double? _accuracy = 5.0;
		private string _accuracy_string = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TALVAVAN.Utilities.DialogLocation"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="screen_manager">Screen manager.</param>
		/// <param name="screen_index">Screen index.</param>
		/// <param name="location_manager">Location manager.</param>
		/// <param name="location_provider">Location provider.</param>
		/// <param name="location_callback">Location callback.</param>
		public DialogLocation( Context context, FormScreenManager screen_manager, int screen_index, LocationManager location_manager, string location_provider, Action location_callback = null)
		{
			_context = context;

			_screen_manager = screen_manager;
			_screen_index = screen_index;
			_location_callback = location_callback;

			// A screen index of -1 means there is no screen, and the default accuracy stays.
			if(_screen_manager != null && _screen_index > -1)
			{
				_accuracy = _screen_manager.FormScreenList [_screen_index].LocationAccuracy;
			}

			// Formatted once here because it is shown with every rejected fix.
			_accuracy_string = (_accuracy.HasValue)? Utility.DecimalToString (_accuracy.Value, 2) : string.Empty;

			_location_manager = location_manager;
			_location_provider = location_provider;
		}

		/// <summary>
		/// Shows the location dialog.
		/// </summary>
		public void ShowLocationDialog()
		{
			// Without these nothing is shown and the callback never runs, so the caller gets no
			// signal that the dialog was skipped.
			if(string.IsNullOrEmpty (_location_provider) || _location_manager == null || _screen_manager == null || _screen_index < 0)
			{
				return;
			}

			var view = LayoutInflater.From(_context).Inflate(Resource.Layout.FormLocationDialog, null);

			_text_view_status = view.FindViewById<TextView> (Resource.Id.textViewStatus);

			_dialog = new Dialog(_context);
			// Not cancelable, so it closes only through EndLocationUpdates.
			_dialog.SetCancelable (false);
			_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_dialog.SetContentView(view);
			// A tap ends listening and runs the callback even when no fix was accepted.
			view.Click += delegate 
			{
				EndLocationUpdates();
			};

			_dialog.Show();

			BeginLocationUpdate ();
		}

		private void BeginLocationUpdate()
		{
			// An interval of 0 ms and a distance of 0 m ask for every fix. With no explicit
			// looper, callbacks go to the calling thread's looper, so this must run on a thread
			// that has one, such as the UI thread.
			_location_manager.RequestLocationUpdates (_location_provider, 0, 0, this);
		}

		/// <summary>
		/// Raises the location changed event.
		/// </summary>
		/// <param name="location">Location.</param>
		public void OnLocationChanged (Location location)
		{
			// A rejected fix only updates the text with the current and required accuracy, and
			// listening continues.
			if (location.Accuracy > _accuracy)
			{
				_text_view_status.Text = _context.GetString (Resource.String.DIALOG_LOCATION_CURRENT_CALCULATED, Utility.DecimalToString(location.Accuracy, 2), _accuracy_string);
				return;
			}

			// The screen decides whether the fix is stored. If it returns false, listening
			// continues.
			if (_screen_manager.FormScreenList [_screen_index].IsLocationDataSet (location.Latitude, location.Longitude, location.Altitude, location.Accuracy, location.Bearing, _location_provider)) 
			{
				EndLocationUpdates ();
			}
		}

		public void OnProviderDisabled (string provider)
		{
			// Other providers are ignored.
			if (!_location_provider.Equals (provider)) 
			{
				return;
			}

			// Listening stops and the callback runs before the error appears.
			EndLocationUpdates ();

			DialogUtils.ShowErrorDialog(_context, _context.GetString(Resource.String.APP_ERROR_DIALOG_LOCATION_FAILED), null);
		}

		public void OnProviderEnabled (string provider)
		{
			
		}

		public void OnStatusChanged (string provider, Availability status, Bundle extras)
		{
		
		}

		/// <summary>
		/// Updates are removed first so no further fix arrives, then the callback runs, then the
		/// dialog closes. Exceptions are swallowed, so a throwing callback leaves the dialog open.
		/// </summary>
		private void EndLocationUpdates()
		{
			try
			{
				if (_location_manager != null) 
				{
					_location_manager.RemoveUpdates (this);
				}

				if(_location_callback != null)
				{
					_location_callback.Invoke ();
				}

				if (_dialog != null) 
				{
					_dialog.Dismiss ();
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Dialog utils.
	/// </summary>
	public class DialogUtils
	{
		/// <summary>
		/// Shared by the instance methods. The static Show methods build their own local dialogs
		/// and never touch it.
		/// </summary>
		private Dialog _dialog = null;
		private Context _context = null;

		private ProgressBar _progress_wheel = null;
		private TextView _text_view_status = null;
		private Action _callback = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TALVAVAN.Utilities.DialogUtils"/> class.
		/// </summary>
		public DialogUtils()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TALVAVAN.Utilities.DialogUtils"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		public DialogUtils(Context context)
		{
			// Only ShowProgressDialog reads this. The other methods take a context argument.
			_context = context;
		}

		/// <summary>
		/// Shows the error dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="dialog_text">Dialog text.</param>
		/// <param name="error_callback">Error callback.</param>
		public static void ShowErrorDialog(Context context, string dialog_text, Action error_callback = null)
		{
			// With three arguments this overload wins over the four-parameter one, because C#
			// prefers the candidate that needs no default values. The other overload and its
			// layout are reached only with four arguments.
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.MessageDialogErrorLayout, null);

			var text_view_message = view.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = dialog_text;

			var _error_dialog = new Dialog(context);
			_error_dialog.SetCancelable(false);
			_error_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_error_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_error_dialog.SetContentView(view);
			// The tap runs the callback before dismissing, and it is the only way to close this
			// dialog.
			view.Click += delegate 
			{
				if(error_callback != null)
				{
					error_callback ();
				}

				_error_dialog.Dismiss ();
			};

			_error_dialog.Show();
		}

		/// <summary>
		/// Shows the error dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="error_message">Error message.</param>
		/// <param name="error_callback">Error callback.</param>
		public static void ShowErrorDialog(Context context, string error_message, Action error_callback, bool is_cancelable = false)
		{
			// Chosen only when is_cancelable is passed as a fourth argument.
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.MessageDialogErrorInfoLayout, null);

			var text_view_message = view.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = error_message;

			var _error_dialog = new Dialog(context);
			_error_dialog.SetCancelable (is_cancelable);
			_error_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_error_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_error_dialog.SetContentView(view);
			view.Click += delegate 
			{
				if(error_callback != null)
				{
					error_callback ();
				}

				_error_dialog.Dismiss ();
			};

			_error_dialog.Show();
		}

		/// <summary>
		/// Shows the success dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="success_message">Success message.</param>
		/// <param name="action_callback">Action callback.</param>
		/// <param name="is_cancelable">If set to <c>true</c> is cancelable.</param>
		public static void ShowSuccessDialog(Context context, string success_message, Action action_callback, bool is_cancelable = false)
		{
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.MessageDialogSuccessInfoLayout, null);

			var text_view_message = view.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = success_message;

			var _dialog = new Dialog(context);
			_dialog.SetCancelable (is_cancelable);
			_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_dialog.SetContentView(view);
			view.Click += delegate 
			{
				if(action_callback != null)
				{
					action_callback ();
				}

				_dialog.Dismiss ();
			};

			_dialog.Show();
		}

		/// <summary>
		/// Shows the info dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="info_message">Info message.</param>
		/// <param name="info_callback">Info callback.</param>
		/// <param name="is_cancelable">If set to <c>true</c> is cancelable.</param>
		public static void ShowInfoDialog(Context context, string info_message, Action info_callback = null, bool is_cancelable = false)
		{
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.MessageDialogInfoLayout, null);

			var text_view_message = view.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = info_message;

			var _dialog = new Dialog(context);
			_dialog.SetCancelable (is_cancelable);
			_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_dialog.SetContentView(view);
			view.Click += delegate 
			{
				if(info_callback != null)
				{
					info_callback ();
				}

				_dialog.Dismiss ();
			};

			_dialog.Show();
		}

		/// <summary>
		/// Shows the choice dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="poistive_button_text">Poistive button text.</param>
		/// <param name="nagative_button_text">Nagative button text.</param>
		/// <param name="positive_callback">Positive callback.</param>
		/// <param name="nagative_callback">Nagative callback.</param>
		public static void ShowChoiceDialog(Context context, string title, string message, string poistive_button_text, string nagative_button_text, Action positive_callback, Action nagative_callback)
		{
			Dialog _dialog = null;
			var _alert_builer = new AlertDialog.Builder (context);

			if(!string.IsNullOrEmpty(title))
			{
				_alert_builer.SetTitle(title);
			}

			_alert_builer.SetMessage (message);
			_alert_builer.SetCancelable (false);

			// _dialog is captured here and assigned by Create below, before any button can be
			// pressed.
			_alert_builer.SetPositiveButton (poistive_button_text, delegate(object sender, DialogClickEventArgs e) 
				{
					if(positive_callback != null)
					{
						positive_callback();
					}

					if(_dialog != null)
					{
						_dialog.Dismiss();
					}
				});

			_alert_builer.SetNegativeButton (nagative_button_text, delegate(object sender, DialogClickEventArgs e) 
				{
					if(nagative_callback != null)
					{
						nagative_callback();
					}

					if(_dialog != null)
					{
						_dialog.Dismiss();
					}
				});

			_dialog = _alert_builer.Create ();
			_dialog.Show ();
		}

		/// <summary>
		/// Shows the choice dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="poistive_button_text">Poistive button text.</param>
		/// <param name="nagative_button_text">Nagative button text.</param>
		/// <param name="neutral_button_text">Neutral button text.</param>
		/// <param name="positive_callback">Positive callback.</param>
		/// <param name="nagative_callback">Nagative callback.</param>
		/// <param name="neutral_callback">Neutral callback.</param>
		public static void Show3ChoiceDialog(Context context, string title, string message, string poistive_button_text, string nagative_button_text, string neutral_button_text, Action positive_callback, Action nagative_callback, Action neutral_callback)
		{
			Dialog _dialog = null;
			var _alert_builer = new AlertDialog.Builder (context);

			if(!string.IsNullOrEmpty(title))
			{
				_alert_builer.SetTitle(title);
			}

			_alert_builer.SetMessage (message);
			_alert_builer.SetCancelable (false);

			_alert_builer.SetPositiveButton (poistive_button_text, delegate(object sender, DialogClickEventArgs e) 
				{
					if(positive_callback != null)
					{
						positive_callback();
					}
				});

			_alert_builer.SetNegativeButton (nagative_button_text, delegate(object sender, DialogClickEventArgs e) 
				{
					if(nagative_callback != null)
					{
						nagative_callback();
					}

					if(_dialog != null)
					{
						_dialog.Dismiss();
					}
				});

			_alert_builer.SetNeutralButton (neutral_button_text, delegate(object sender, DialogClickEventArgs e) 
				{
					if(neutral_callback != null)
					{
						neutral_callback();
					}

					if(_dialog != null)
					{
						_dialog.Dismiss();
					}
				});

			_dialog = _alert_builer.Create ();
			_dialog.Show ();
		}

		/// <summary>
		/// Shows the loading dialog.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="loading_message">Loading message.</param>
		/// <param name="loading_callback">Loading callback.</param>
		public void ShowLoadingDialog(Context context, string loading_message, Action loading_callback = null)
		{
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.MessageDialogLoadingLayout, null);

			var text_view_message = view.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = loading_message;

			// Replaces any dialog this instance held, so DismissDialog and UpdateStatusText act
			// only on the latest one. This dialog has no tap handler, so only DismissDialog closes
			// it.
			_dialog = new Dialog(context);
			_dialog.SetCancelable (false);
			_dialog.RequestWindowFeature((int)(WindowFeatures.NoTitle));
			_dialog.Window.SetBackgroundDrawable (new ColorDrawable(Color.Transparent));
			_dialog.SetContentView(view);

			_dialog.Show();
		}

		/// <summary>
		/// Shows the progress dialog.
		/// </summary>
		/// <param name="status_text">Status text.</param>
		/// <param name="progress">Progress.</param>
		/// <param name="click_callback">Click callback.</param>
		/// <param name="finish_callback">Finish callback.</param>
		/// <param name="is_cancelable">If set to <c>true</c> is cancelable.</param>
		public void ShowProgressDialog(string status_text, int progress, Action click_callback, Action finish_callback, bool is_cancelable = false)
		{
			//Make Sure we don't show more than 1 of these
			if (_dialog == null) 
			{
				// Runs only when no dialog is held, and a loading dialog also counts, so later
				// calls ignore their text and progress. Uses the constructor's context; the
				// parameterless constructor leaves it null.
				var view = LayoutInflater.From (_context).Inflate (Resource.Layout.MessageDialogProgressLayout, null);

				_dialog = new Dialog (_context);
				_dialog.SetCancelable (is_cancelable);
				_dialog.RequestWindowFeature ((int)(WindowFeatures.NoTitle));
				_dialog.Window.SetBackgroundDrawable (new ColorDrawable (Color.Transparent));
				_dialog.SetContentView (view);

				_text_view_status = view.FindViewById<TextView> (Resource.Id.textViewDialogProgressStatus);
				_text_view_status.Text = status_text;

				_progress_wheel = view.FindViewById<ProgressBar> (Resource.Id.progressBarDialogProgress);
				_progress_wheel.Progress = progress;

				// Stored for ProcressIncremeant, which runs it once progress reaches 100.
				_callback = finish_callback;

				view.Click += delegate {
					if (click_callback != null) {
						click_callback ();
					}
				};

				_dialog.Show ();
			}
		}

		/// <summary>
		/// Proccresses the incremeant.
		/// </summary>
		/// <param name="status_text">Status text.</param>
		/// <param name="progress">Progress.</param>
		public void ProcressIncremeant(string status_text, int progress)
		{
			//We only want to check the dialog if it ever shows
			if (_dialog == null) 
			{
				// This check runs on the caller's thread. The view updates below are posted to the
				// UI thread, because views may only be touched there.
				return;
			}

			//Use this to update the screen while inside onto the main thread
			Application.SynchronizationContext.Post (_ => {

				_progress_wheel.Progress = progress;
				_text_view_status.Text = status_text;

				// At 100 or more the callback runs, then the dialog closes and the reference is
				// cleared, so the next ShowProgressDialog builds a new one.
				if (progress >= 100) 
				{
					//Run the finished callback
					if(_callback != null)
					{
						_callback ();
					}

					//Hide the dialog
					if (_dialog != null) 
					{
						_dialog.Dismiss ();
						_dialog = null;
					}
				}

			}, null);
		}

		/// <summary>
		/// Updates the status text.
		/// </summary>
		/// <param name="status_text">Status text.</param>
		public void UpdateStatusText(string status_text)
		{
			//We only want to check the dialog if it ever shows
			if (_dialog == null) 
			{
				return;
			}

			// Needs a layout that contains textViewMessage, as the loading dialog has. The
			// progress layout uses a different id.
			var text_view_message = _dialog.FindViewById<TextView>(Resource.Id.textViewMessage);
			text_view_message.Text = status_text;
		}

		/// <summary>
		/// Dismisses the dialog.
		/// </summary>
		public void DismissDialog()
		{
			try
			{
				if (_dialog != null && _dialog.IsShowing)
				{
					_dialog.Dismiss ();
				}

				// Cleared even when the dialog is not showing, so the next ShowProgressDialog
				// creates a fresh dialog.
				_dialog = null;
			}
			catch(Exception e)
			{
				// Failures are logged and not rethrown.
				Utility.Log ("DismissDialog: " + e.ToString ());
			}
		}
	}
}
