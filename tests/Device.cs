using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MELRODEX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELRODEX.Tests
{
	/// <summary>
	/// The main window as the program starts it, on a thread of its own that runs its message loop,
	/// with the winmm stand-in writing to a log of its own.
	/// </summary>
	public class Device : IDisposable
	{
		public readonly string Log = Path.GetTempFileName();
		public MainWin Main;

		public Device()
		{
			Environment.SetEnvironmentVariable("WINMM_STUB_LOG", Log);
			ManualResetEvent shown = new ManualResetEvent(false);
			Thread ui = new Thread(() => {
				Main = new MainWin();
				Main.Shown += (s, e) => shown.Set();
				Application.Run(Main);
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			shown.WaitOne();
		}

		public void Dispose()
		{
			Run(Main.Close);
		}

		/// <summary>
		/// Runs action on the windows' own thread.
		/// </summary>
		public void Run(Action action)
		{
			Main.Invoke(action);
		}

		/// <summary>
		/// The messages the stand-in received while action ran, one line of hex bytes each.
		/// </summary>
		public List<string> Sent(Action action)
		{
			long start = new FileInfo(Log).Length;
			Run(action);
			List<string> lines = new List<string>();
			using (FileStream f = new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				f.Seek(start, SeekOrigin.Begin);
				StreamReader r = new StreamReader(f);
				string line;
				while ((line = r.ReadLine()) != null)
					lines.Add(line);
			}
			return lines;
		}

		public T Win<T>(string field)
		{
			return Ui.Get<T>(Main, field);
		}
	}

	[CollectionDefinition("Device")]
	public class DeviceCollection : ICollectionFixture<Device>
	{
	}

	/// <summary>
	/// Reaches the private parts of a window, as the user's clicks and keys do.
	/// </summary>
	public static class Ui
	{
		public static T Get<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(target);
			}
			throw new MissingFieldException(name);
		}

		public static object Call(object target, string name, params object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (m != null)
					return m.Invoke(target, args);
			}
			throw new MissingMethodException(name);
		}

		public static void Click(Control c)
		{
			Call(c, "OnClick", EventArgs.Empty);
		}

		public static void Press(Control c, Keys key)
		{
			Call(c, "OnKeyDown", new KeyEventArgs(key));
		}
	}
}
