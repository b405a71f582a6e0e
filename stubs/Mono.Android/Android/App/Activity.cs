// Stand-in of the Android host (Mono.Android): an activity, its lifecycle as the host's stack runs it,
// its content view, context menus and results.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		internal Action<int, Result, Intent> Caller;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal bool IsResumed;
		internal bool IsStopped;

		public Intent Intent { get; set; }
		public View ContentView { get; private set; }
		public bool IsFinishing { get; private set; }
		public Window Window { get; } = new Window();
		public IWindowManager WindowManager { get; } = new WindowManagerImpl();
		/// <summary>
		/// CurrentFocus is always null in this stub, whereas Android returns the view in the window
		/// that has focus.
		/// </summary>
		public View CurrentFocus { get { return null; } }
		public MenuInflater MenuInflater { get { return new MenuInflater(this); } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
		public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }

		//----------------------------------------------------------------------------------------
		// lifecycle, as the host runs it
		//----------------------------------------------------------------------------------------
		internal void DoCreate()
		{
			// The stub always passes a null bundle and never hands back what OnSaveInstanceState
			// received, whereas Android passes that saved state when it re-creates an activity.
			OnCreate(null);
			OnStart();
			DoResume();
		}

		internal void DoResume()
		{
			if (IsResumed)
				return;
			if (IsStopped)
			{
				IsStopped = false;
				OnStart();
			}
			IsResumed = true;
			OnResume();
			OnPostResume();
		}

		internal void DoPause()
		{
			if (!IsResumed)
				return;
			IsResumed = false;
			OnPause();
			OnSaveInstanceState(new Bundle());
		}

		/// <summary>Another full-screen activity covers it: paused, then stopped.</summary>
		internal void DoStop()
		{
			DoPause();
			if (IsStopped)
				return;
			IsStopped = true;
			OnStop();
		}

		internal void DoNewIntent(Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void DoDestroy()
		{
			DoStop();
			OnDestroy();
			Host.Dialogs.RemoveAll(d => d.Context == this);
		}

		protected virtual void OnCreate(Bundle saved_instance_state) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnSaveInstanceState(Bundle out_state) { }
		protected virtual void OnActivityResult(int request_code, Result result_code, Intent data) { }

		internal void DeliverResult(int request_code, Result result_code, Intent data)
		{
			OnActivityResult(request_code, result_code, data);
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		/// <summary>As on Android, the activity goes (and the one below resumes) after the current callback returns.</summary>
		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Host.Looper.Post(_ => Host.Finished(this), null);
		}

		public void SetResult(Result result_code)
		{
			ResultCode = result_code;
		}

		public void SetResult(Result result_code, Intent data)
		{
			ResultCode = result_code;
			ResultData = data;
		}

		public override void StartActivity(Intent intent)
		{
			Host.StartActivity(this, intent, -1, null);
		}

		public void StartActivityForResult(Intent intent, int request_code)
		{
			Host.StartActivity(this, intent, request_code, DeliverResult);
		}

		/// <summary>
		/// No transition is played in this stub, whereas Android animates the switch with the given
		/// enter and exit animations.
		/// </summary>
		public void OverridePendingTransition(int enter_anim, int exit_anim)
		{
		}

		/// <summary>
		/// This always answers true and records nothing, whereas Android applies the feature to the
		/// window and throws when asked after the content has been set.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures feature)
		{
			return true;
		}

		//----------------------------------------------------------------------------------------
		// content
		//----------------------------------------------------------------------------------------
		public void SetContentView(int layout_id)
		{
			ContentView = LayoutInflater.From(this).Inflate(layout_id, null);
		}

		public void SetContentView(View view)
		{
			ContentView = view;
		}

		public void SetContentView(View view, ViewGroup.LayoutParams layout_params)
		{
			view.LayoutParameters = layout_params;
			ContentView = view;
		}

		public T FindViewById<T>(int id) where T : View
		{
			return ContentView == null ? null : ContentView.FindViewById<T>(id);
		}

		public View FindViewById(int id)
		{
			return FindViewById<View>(id);
		}

		//----------------------------------------------------------------------------------------
		// context menus
		//----------------------------------------------------------------------------------------
		public void RegisterForContextMenu(View view)
		{
			view.ContextMenuOwner = this;
		}

		/// <summary>The host's long-press on a registered view: builds and shows its context menu.</summary>
		internal ContextMenu ShowContextMenu(View view, IContextMenuContextMenuInfo info)
		{
			ContextMenu menu = new ContextMenu(info);
			OnCreateContextMenu(menu, view, info);
			return menu;
		}

		public virtual void OnCreateContextMenu(IContextMenu menu, View view, IContextMenuContextMenuInfo menu_info)
		{
		}

		public virtual bool OnContextItemSelected(IMenuItem item)
		{
			return false;
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item)
		{
			return false;
		}
	}
}
