// Stand-in of the Android host (Xamarin.Android.Support.v4): fragments, the fragment activity and
// manager, and the pager adapter that keeps one fragment per page (detached, not dropped, off screen).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		internal FragmentActivity Host;
		internal string Tag;
		bool _created;
		bool _started;
		bool _resumed;

		public Bundle Arguments { get; set; }
		public Android.Views.View View { get; private set; }
		public FragmentActivity Activity { get { return Host; } }
		/// <summary>
		/// With no host this throws NullReferenceException, where the support library throws
		/// IllegalStateException for a fragment not attached to an activity; GetString and
		/// StartActivity below behave the same way.
		/// </summary>
		public Android.Content.Res.Resources Resources { get { return Host.Resources; } }
		public bool IsAdded { get { return Host != null; } }

		/// <summary>Creates (once) and attaches the fragment: its view is made anew.</summary>
		internal Android.Views.View Attach(FragmentActivity activity, ViewGroup container)
		{
			Host = activity;
			if (!_created)
			{
				_created = true;
				OnCreate(null);
			}
			// Only OnCreate, OnCreateView, OnStart and OnResume run in this stub; the support
			// library also calls OnAttach, OnViewCreated and OnActivityCreated.
			View = OnCreateView(LayoutInflater.From(activity), container, null);
			Start();
			Resume();
			return View;
		}

		/// <summary>Starts, resumes, pauses and stops with its activity (once each way).</summary>
		internal void Start()
		{
			if (!_started)
			{
				_started = true;
				OnStart();
			}
		}

		internal void Resume()
		{
			if (!_resumed)
			{
				_resumed = true;
				OnResume();
			}
		}

		internal void Pause()
		{
			if (_resumed)
			{
				_resumed = false;
				OnPause();
			}
		}

		internal void Stop()
		{
			if (_started)
			{
				_started = false;
				OnStop();
			}
		}

		internal void Detach()
		{
			Pause();
			OnSaveInstanceState(new Bundle());
			Stop();
			OnDestroyView();
			View = null;
		}

		public virtual void OnCreate(Bundle saved_instance_state) { }
		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle saved_instance_state) { return null; }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnSaveInstanceState(Bundle out_state) { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void SetMenuVisibility(bool menu_visible) { }
		public virtual void OnActivityResult(int request_code, int result_code, Intent data) { }

		public string GetString(int id)
		{
			return Host.GetString(id);
		}

		public string GetString(int id, params Java.Lang.Object[] args)
		{
			return Host.GetString(id, args);
		}

		public void StartActivity(Intent intent)
		{
			Host.StartActivity(intent);
		}

		/// <summary>The result comes back to this fragment, as the support library routes it.</summary>
		public void StartActivityForResult(Intent intent, int request_code)
		{
			Android.App.Host.StartActivity(Host, intent, request_code, (code, result, data) => OnActivityResult(code, (int)result, data));
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		public FragmentManager SupportFragmentManager { get; }

		public FragmentActivity()
		{
			SupportFragmentManager = new FragmentManager(this);
		}

		/// <summary>Its attached fragments start, resume, pause and stop with it.</summary>
		protected override void OnStart()
		{
			base.OnStart();
			foreach (Fragment fragment in Attached())
				fragment.Start();
		}

		protected override void OnPostResume()
		{
			base.OnPostResume();
			foreach (Fragment fragment in Attached())
				fragment.Resume();
		}

		protected override void OnPause()
		{
			base.OnPause();
			foreach (Fragment fragment in Attached())
				fragment.Pause();
		}

		protected override void OnStop()
		{
			base.OnStop();
			foreach (Fragment fragment in Attached())
				fragment.Stop();
		}

		List<Fragment> Attached()
		{
			return SupportFragmentManager.Fragments.Values.Where(f => f.View != null).ToList();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			foreach (Fragment fragment in SupportFragmentManager.Fragments.Values)
			{
				if (fragment.View != null)
					fragment.Detach();
				fragment.OnDestroy();
			}
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly FragmentActivity Activity;
		internal readonly Dictionary<string, Fragment> Fragments = new Dictionary<string, Fragment>();

		internal FragmentManager(FragmentActivity activity)
		{
			Activity = activity;
		}

		public Fragment FindFragmentByTag(string tag)
		{
			Fragment fragment;
			return Fragments.TryGetValue(tag, out fragment) ? fragment : null;
		}
	}

	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager _manager;

		protected FragmentPagerAdapter(FragmentManager fm)
		{
			_manager = fm;
		}

		public abstract Fragment GetItem(int position);

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			string tag = "android:switcher:" + container.Id + ":" + position;
			Fragment fragment = _manager.FindFragmentByTag(tag);
			if (fragment == null)
			{
				fragment = GetItem(position);
				fragment.Tag = tag;
				_manager.Fragments[tag] = fragment;
			}
			fragment.Attach(_manager.Activity, container);
			return fragment;
		}

		public override void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object)
		{
			((Fragment)@object).Detach();
		}

		/// <summary>
		/// The previous page's fragment never gets SetMenuVisibility(false) here, unlike the
		/// support library's adapter, which turns the old primary item's menu off.
		/// </summary>
		public override void SetPrimaryItem(Android.Views.View container, int position, Java.Lang.Object @object)
		{
			((Fragment)@object).SetMenuVisibility(true);
		}
	}
}
