// Stand-in of the Android host (Mono.Android): text views, buttons, check boxes, radio buttons.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		string _text = string.Empty;

		public TextView(Context context) : base(context)
		{
		}

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;

		public virtual string Text
		{
			get { return _text; }
			set
			{
				_text = value ?? string.Empty;
				// The event args carry null here, where Android passes the editable text; the
				// event is raised even when the text does not change.
				if (AfterTextChanged != null)
					AfterTextChanged(this, new Android.Text.AfterTextChangedEventArgs(null));
			}
		}

		public Android.Text.ISpanned TextFormatted
		{
			// A new SpannedString is built from the plain text on every get, so any spans that
			// were set are lost.
			get { return new Android.Text.SpannedString(_text); }
			set { Text = value == null ? null : value.ToString(); }
		}

		public Android.Graphics.Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }

		/// <summary>
		/// The style is ignored here, while Android applies the text appearance resource.
		/// </summary>
		public void SetTextAppearance(Context context, int res_id) { }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}

		public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}

		public Button(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public interface ICheckable
	{
		bool Checked { get; set; }
	}

	/// <summary>A button with a checked state that a tap toggles before its click is raised.</summary>
	public class CompoundButton : Button, ICheckable
	{
		public CompoundButton(Context context) : base(context)
		{
		}

		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public bool Checked { get; set; }

		public void SetButtonDrawable(int res_id) { }

		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}

		public virtual void Toggle()
		{
			Checked = !Checked;
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context)
		{
		}

		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context)
		{
		}

		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>A radio button is only checked by a tap; its group unchecks the others.</summary>
		public override void Toggle()
		{
			Checked = true;
			RadioGroup group = Parent as RadioGroup;
			if (group != null)
			{
				for (int i = 0; i < group.ChildCount; i++)
				{
					RadioButton other = group.GetChildAt(i) as RadioButton;
					if (other != null && other != this)
						other.Checked = false;
				}
			}
		}
	}

	/// <summary>The row of Android's choice list layouts: a text with a check mark.</summary>
	public class CheckedTextView : TextView, ICheckable
	{
		public CheckedTextView(Context context) : base(context)
		{
		}

		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public bool Checked { get; set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>The bitmap shown (null when none).</summary>
		public Android.Graphics.Bitmap Bitmap { get; private set; }

		public void SetImageBitmap(Android.Graphics.Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public void SetImageResource(int res_id)
		{
			Bitmap = null;
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}

		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int Progress { get; set; }
	}
}

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		CenterHorizontal = 1,
		Center = 17
	}
}
