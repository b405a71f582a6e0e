// Stand-in of the Android host (Mono.Android): dialogs and alert dialogs, shown on the host's dialog stack.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public class Dialog : Java.Lang.Object
	{
		public Dialog(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public View ContentView { get; private set; }
		public Window Window { get; } = new Window();
		public bool Cancelable { get; private set; } = true;
		public bool IsShowing { get; private set; }

		public void SetCancelable(bool flag)
		{
			Cancelable = flag;
		}

		/// <summary>
		/// Always true here, with nothing applied, whereas Android's Dialog returns whether the
		/// window accepted the feature.
		/// </summary>
		public bool RequestWindowFeature(int feature_id)
		{
			return true;
		}

		public void SetContentView(View view)
		{
			ContentView = view;
		}

		public T FindViewById<T>(int id) where T : View
		{
			return ContentView == null ? null : ContentView.FindViewById<T>(id);
		}

		public virtual void Show()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			Host.Dialogs.Add(this);
			Host.Print("dialog: " + Describe());
		}

		public void Dismiss()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			Host.Dialogs.Remove(this);
		}

		public void Cancel()
		{
			// Cancel only dismisses in this stub, whereas Android also runs the dialog's cancel
			// listener.
			Dismiss();
		}

		/// <summary>The dialog's texts in one line.</summary>
		public virtual string Describe()
		{
			List<string> texts = new List<string>();
			if (ContentView != null)
			{
				foreach (View view in ContentView.Tree())
				{
					Android.Widget.TextView text = view as Android.Widget.TextView;
					if (text != null && text.Visibility == ViewStates.Visible && text.Text.Length > 0)
						texts.Add(text.Text);
				}
			}
			return string.Join(" | ", texts);
		}
	}

	public class AlertDialog : Dialog
	{
		internal string Title;
		internal string Message;
		/// <summary>positive, negative, neutral: the button's text and its handler.</summary>
		internal readonly Dictionary<string, Tuple<string, EventHandler<DialogClickEventArgs>>> Buttons = new Dictionary<string, Tuple<string, EventHandler<DialogClickEventArgs>>>();

		AlertDialog(Context context) : base(context)
		{
		}

		public override string Describe()
		{
			List<string> parts = new List<string>();
			if (!string.IsNullOrEmpty(Title))
				parts.Add(Title);
			parts.Add(Message);
			foreach (KeyValuePair<string, Tuple<string, EventHandler<DialogClickEventArgs>>> button in Buttons)
				parts.Add("[" + button.Key + ": " + button.Value.Item1 + "]");
			return string.Join(" | ", parts);
		}

		/// <summary>The host's press of a button: the dialog closes and the button's handler runs.</summary>
		public void PressButton(string which)
		{
			Tuple<string, EventHandler<DialogClickEventArgs>> button;
			if (!Buttons.TryGetValue(which, out button))
				throw new InvalidOperationException("the dialog has no " + which + " button");
			Dismiss();
			if (button.Item2 != null)
				button.Item2(this, new DialogClickEventArgs(which == "positive" ? -1 : which == "negative" ? -2 : -3));
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _dialog;

			public Builder(Context context)
			{
				_dialog = new AlertDialog(context);
			}

			public Builder SetTitle(string title) { _dialog.Title = title; return this; }
			public Builder SetMessage(string message) { _dialog.Message = message; return this; }
			public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				_dialog.Buttons["positive"] = Tuple.Create(text, handler);
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				_dialog.Buttons["negative"] = Tuple.Create(text, handler);
				return this;
			}

			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				_dialog.Buttons["neutral"] = Tuple.Create(text, handler);
				return this;
			}

			/// <summary>
			/// Every call returns the one dialog the builder was constructed with, so later setter
			/// calls change that dialog; Android's Builder.create makes a new AlertDialog on each
			/// call.
			/// </summary>
			public AlertDialog Create()
			{
				return _dialog;
			}
		}
	}
}
