// Stand-in of the Android host: the phone's side of the process (services, looper, activity stack,
// dialogs, toasts, system requests). The launcher (stubs/Launcher) and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;

namespace Android.App
{
	public static partial class Host
	{
		static readonly Dictionary<string, Func<Context, Java.Lang.Object>> _services = new Dictionary<string, Func<Context, Java.Lang.Object>>();

		/// <summary>Registers the factory of a system service (location, phone, layout_inflater ...).</summary>
		public static void RegisterService(string name, Func<Context, Java.Lang.Object> factory)
		{
			_services[name] = factory;
		}

		/// <summary>A registered factory's service; else the stand-in's own devices (location, phone); else null.</summary>
		public static Java.Lang.Object GetService(Context context, string name)
		{
			Func<Context, Java.Lang.Object> factory;
			if (_services.TryGetValue(name, out factory))
				return factory(context);
			switch (name)
			{
				case Context.LocationService: return Android.Locations.LocationManager.Service;
				case Context.TelephonyService: return Android.Telephony.TelephonyManager.Service;
				default: return null;
			}
		}

		//----------------------------------------------------------------------------------------
		// the process: application, resources, output
		//----------------------------------------------------------------------------------------
		public static Application App { get; private set; }
		public static Assembly AppAssembly { get; private set; }
		/// <summary>What the phone shows that is not a screen (toasts, dialogs, starts) is written here.</summary>
		public static TextWriter Output = TextWriter.Null;
		public static readonly List<string> Toasts = new List<string>();
		/// <summary>True once the app went to the home screen (Intent MAIN + HOME).</summary>
		public static bool IsHome { get; private set; }

		public static void Print(string line)
		{
			Output.WriteLine(line);
		}

		/// <summary>Starts the app as Android does: the [Application] class, its OnCreate, then the MainLauncher activity.</summary>
		public static void Start(Assembly app_assembly)
		{
			Reset();
			AppAssembly = app_assembly;
			RegisterService(Context.LayoutInflaterService, c => Android.Views.LayoutInflater.From(c));
			RegisterService(Context.InputMethodService, c => new Android.Views.InputMethods.InputMethodManager());
			Looper = new LooperContext();
			_baseline_busy = BusyPoolThreads();
			SynchronizationContext.SetSynchronizationContext(Looper);
			Type app_type = app_assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
			App = app_type != null ? (Application)Activator.CreateInstance(app_type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null) : new Application(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			Application.Context = App;
			App.OnCreate();
			Type main = app_assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
			StartActivity(App, new Intent(App, main), -1, null);
			RunUntilIdle();
		}

		static void Reset()
		{
			foreach (Activity activity in Stack.ToList())
				activity.DoDestroy();
			Stack.Clear();
			Dialogs.Clear();
			Toasts.Clear();
			PendingRequest = null;
			IsHome = false;
		}

		//----------------------------------------------------------------------------------------
		// the main thread's looper
		//----------------------------------------------------------------------------------------
		public static LooperContext Looper { get; private set; }
		/// <summary>Pool threads busy before the app started (a test runner's own): not the app's work.</summary>
		static int _baseline_busy;

		/// <summary>Runs posted callbacks until none is queued and no thread-pool thread is busy.</summary>
		public static void RunUntilIdle(int timeout_ms = 30000)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeout_ms);
			int idle_rounds = 0;
			while (DateTime.UtcNow < end)
			{
				if (Looper.RunOne())
				{
					idle_rounds = 0;
					continue;
				}
				if (BusyPoolThreads() <= _baseline_busy && ThreadPool.PendingWorkItemCount == 0 && ++idle_rounds > 2)
					return;
				Looper.Wait(5);
			}
		}

		static int BusyPoolThreads()
		{
			int max, max_io, free, free_io;
			ThreadPool.GetMaxThreads(out max, out max_io);
			ThreadPool.GetAvailableThreads(out free, out free_io);
			return max - free - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
		}

		//----------------------------------------------------------------------------------------
		// activities
		//----------------------------------------------------------------------------------------
		public static readonly List<Activity> Stack = new List<Activity>();
		public static Activity Top { get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; } }

		/// <summary>A request the system answers (file picker, gallery, camera): the launcher's `pick` answers it.</summary>
		public class Request
		{
			public Intent Intent;
			public int RequestCode;
			public Action<int, Result, Intent> Deliver;
		}
		public static Request PendingRequest { get; private set; }

		internal static void StartActivity(Context from, Intent intent, int request_code, Action<int, Result, Intent> deliver)
		{
			Type type = intent.ComponentType;
			if (type == null)
			{
				StartSystem(intent, request_code, deliver);
				return;
			}
			IsHome = false;
			ActivityAttribute attribute = type.GetCustomAttribute<ActivityAttribute>();
			Activity running = Stack.LastOrDefault(a => a.GetType() == type);
			if (attribute != null && attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTask && running != null)
			{
				while (Top != running)
				{
					Top.DoDestroy();
					Stack.Remove(Top);
				}
				running.Intent = intent;
				running.DoNewIntent(intent);
				running.DoResume();
				Print("screen: " + type.Name);
				return;
			}
			Activity previous = Top;
			if (previous != null)
				previous.DoPause();
			Activity activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			activity.Caller = deliver;
			activity.RequestCode = request_code;
			Stack.Add(activity);
			Print("screen: " + type.Name);
			activity.DoCreate();
		}

		static void StartSystem(Intent intent, int request_code, Action<int, Result, Intent> deliver)
		{
			if (intent.Action == Intent.ActionMain && intent.Categories.Contains(Intent.CategoryHome))
			{
				if (Top != null)
					Top.DoPause();
				IsHome = true;
				Print("HOME");
				return;
			}
			if (request_code >= 0)
			{
				PendingRequest = new Request { Intent = intent, RequestCode = request_code, Deliver = deliver };
				Print("system request: " + intent.Action + (intent.Type != null ? " " + intent.Type : ""));
				return;
			}
			Print("system screen: " + intent.Action);
		}

		/// <summary>Answers the pending system request: a picked file (its file URI in Data) or a camera
		/// picture (copied to the request's EXTRA_OUTPUT); null cancels.</summary>
		public static void AnswerRequest(string path)
		{
			Request request = PendingRequest;
			if (request == null)
				throw new InvalidOperationException("no system request is open");
			PendingRequest = null;
			if (path == null)
			{
				request.Deliver(request.RequestCode, Result.Canceled, null);
				return;
			}
			path = System.IO.Path.GetFullPath(path);
			Android.Net.Uri output = request.Intent.GetParcelableExtra("output") as Android.Net.Uri;
			Intent data = new Intent();
			if (output != null)
				File.Copy(path, output.Path, true);
			else
				data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(path)));
			request.Deliver(request.RequestCode, Result.Ok, output != null ? null : data);
		}

		internal static void Finished(Activity activity)
		{
			bool was_top = Top == activity;
			activity.DoDestroy();
			Stack.Remove(activity);
			if (activity.Caller != null && activity.RequestCode >= 0)
				activity.Caller(activity.RequestCode, activity.ResultCode, activity.ResultData);
			if (was_top && Top != null && !IsHome)
			{
				Print("screen: " + Top.GetType().Name);
				Top.DoResume();
			}
		}

		/// <summary>The Back key: the top dialog if it can be cancelled, else the top activity.</summary>
		public static void Back()
		{
			Dialog dialog = TopDialog;
			if (dialog != null)
			{
				if (dialog.Cancelable)
					dialog.Cancel();
				return;
			}
			if (Top != null && !IsHome)
				Top.OnBackPressed();
		}

		//----------------------------------------------------------------------------------------
		// dialogs and toasts
		//----------------------------------------------------------------------------------------
		public static readonly List<Dialog> Dialogs = new List<Dialog>();
		public static Dialog TopDialog { get { return Dialogs.Count > 0 ? Dialogs[Dialogs.Count - 1] : null; } }

		internal static void Toast(string text)
		{
			Toasts.Add(text);
			Print("toast: " + text);
		}
	}

	/// <summary>The main thread's looper: a single-thread queue of posted callbacks.</summary>
	public sealed class LooperContext : SynchronizationContext
	{
		readonly Queue<Tuple<SendOrPostCallback, object>> _queue = new Queue<Tuple<SendOrPostCallback, object>>();
		readonly Thread _thread = Thread.CurrentThread;

		public override void Post(SendOrPostCallback d, object state)
		{
			lock (_queue)
			{
				_queue.Enqueue(Tuple.Create(d, state));
				Monitor.PulseAll(_queue);
			}
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (Thread.CurrentThread == _thread)
			{
				d(state);
				return;
			}
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				Post(s => { try { d(s); } finally { done.Set(); } }, state);
				done.Wait();
			}
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}

		internal bool RunOne()
		{
			Tuple<SendOrPostCallback, object> item;
			lock (_queue)
			{
				if (_queue.Count == 0)
					return false;
				item = _queue.Dequeue();
			}
			item.Item1(item.Item2);
			return true;
		}

		internal void Wait(int ms)
		{
			lock (_queue)
			{
				if (_queue.Count == 0)
					Monitor.Wait(_queue, ms);
			}
		}
	}
}
